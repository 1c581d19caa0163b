namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one user as an entry named "#index", labelled with the user's Name.
	/// </summary>
	public class UserCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public UserCollectionPropertyDescriptor(UserCollection coll, int idx) : base(coll, idx, "User.", i => coll[i])
		{
		}
	}
}
