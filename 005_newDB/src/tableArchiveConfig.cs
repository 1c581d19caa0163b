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
	}
}
