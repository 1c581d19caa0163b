namespace newDB
{
	/// <summary>
	/// Summary description for tableData.
	/// </summary>
	public class tableData : table
	{

		/// <summary>
		/// Binds the base table logic to the data table.
		/// </summary>
		public tableData() : base()
		{
			tableType = "data";
		}

		/// <summary>
		/// Column numbers (s&lt;N&gt;) of a data record, the same s0..s12 as Item.SYSTEM_ITEM_*:
		/// Parent is the archive node holding the record (s11, as ChildArchiveObjectsExist reads it),
		/// Form the parent object (s9), contStatus the step (s2), Type the location (s3).
		/// </summary>
		public enum fields
		{
			id = 0,
			Object = 1,
			contStatus = 2,
			Type = 3,
			Function = 4,
			Time = 5,
			Additional = 6,
			template = 7,
			Lot = 8,
			Form = 9,
			SubAccount = 10,
			Parent = 11,
			XMLData = 12
		}

	}
}
