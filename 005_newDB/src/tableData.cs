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

	}
}
