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
	}
}
