namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one of a user's functions as an entry named "#index", labelled with the function's name.
	/// </summary>
	public class FunctionNameCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public FunctionNameCollectionPropertyDescriptor(FunctionNameCollection coll, int idx) : base(coll, idx, "User function.", i => coll[i])
		{
		}
	}
}
