using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for AccountCollection.
	/// </summary>
	public class AccountCollection:myCollectionBase
	{
		/// <summary>
		/// Adds nothing to myCollectionBase; the type only gives account lists their own name.
		/// </summary>
		public AccountCollection()
		{
		}
	}
}
