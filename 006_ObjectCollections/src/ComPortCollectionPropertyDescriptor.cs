namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one com port of a device as an entry named "#index", labelled with the port's Name.
	/// </summary>
	public class ComPortCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public ComPortCollectionPropertyDescriptor(ComPortCollection coll, int idx) : base(coll, idx, "Com port.", i => coll[i])
		{
		}
	}
}
