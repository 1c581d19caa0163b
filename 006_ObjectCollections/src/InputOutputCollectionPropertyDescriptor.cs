namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one input/output as an entry named "#index", labelled with its Name.
	/// </summary>
	public class InputOutputCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public InputOutputCollectionPropertyDescriptor(InputOutputCollection coll, int idx) : base(coll, idx, "Input output.", i => coll[i])
		{
		}
	}
}
