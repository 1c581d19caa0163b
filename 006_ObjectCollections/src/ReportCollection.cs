namespace ObjectCollections
{
	/// <summary>
	/// The list of report definitions (Report.reports); lookups by id and name come from
	/// myCollectionBase.
	/// </summary>
	public class ReportCollection : myCollectionBase
	{
		public ReportCollection()
		{
		}
	}
}
