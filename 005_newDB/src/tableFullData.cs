namespace newDB
{
	/// <summary>
	/// Summary description for tableFullData.
	/// </summary>
	public class tableFullData : table
	{
		/// <summary>
		/// Base constructor runs implicitly; the table is dataFull.
		/// </summary>
		public tableFullData()
		{
			tableType = "dataFull";
		}
	}
}
