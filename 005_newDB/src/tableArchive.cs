namespace newDB
{
	/// <summary>
	/// Summary description for tableArchive.
	/// </summary>
	public class tableArchive : table
	{
		/// <summary>
		/// Binds the base table logic to the archive table.
		/// </summary>
		public tableArchive() : base()
		{
			tableType = "archive";
		}

		/// <summary>
		/// Column numbers of an archive record: the same columns as tableData.fields.
		/// </summary>
		public enum fields
		{
			id = (int)tableData.fields.id,
			Object = (int)tableData.fields.Object,
			Type = (int)tableData.fields.Type,
			Additional = (int)tableData.fields.Additional,
			Parent = (int)tableData.fields.Parent
		}
	}
}
