namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one group of a function as an entry named "#index", labelled with the group's name.
	/// </summary>
	public class GroupNameCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public GroupNameCollectionPropertyDescriptor(GroupNameCollection coll, int idx) : base(coll, idx, "Function group.", i => coll[i])
		{
		}
	}
}
