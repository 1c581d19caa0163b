namespace ObjectCollections
{
	/// <summary>
	/// The list of label templates (Template.list); lookups by id and name come from
	/// myCollectionBase.
	/// </summary>
	public class templateCollection : myCollectionBase
	{
		public templateCollection()
		{
		}
	}
}
