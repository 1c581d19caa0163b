namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one filter as an entry named "#index", labelled with the filter's Name.
	/// </summary>
	public class FilterCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public FilterCollectionPropertyDescriptor(FilterCollection coll, int idx) : base(coll, idx, "Filter.", i => coll[i])
		{
		}
	}
}
