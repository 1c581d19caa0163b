namespace newDB
{
	/// <summary>
	/// Summary description for tableArchiveConfig.
	/// </summary>
	public class tableArchiveConfig : table
	{
		/// <summary>
		/// Binds the base table logic to the archiveConfig table.
		/// </summary>
		public tableArchiveConfig()
			: base()
		{
			tableType = "archiveConfig";
		}

		/// <summary>
		/// Column numbers of an archive config record; _id is the record id, s0.
		/// </summary>
		public enum fields
		{
			_id = (int)tableData.fields.id
		}
	}
}
