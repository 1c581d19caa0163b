/*
 * Typed collection of SubAccount entries whose indexer returns a new, unattached SubAccount for an
 * index at or past the end instead of the stored item.
 */
using System;
using newDB;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for SubAccountCollection.
	/// </summary>
	public class SubAccountCollection : myCollectionBase
	{
		public SubAccount this[int index]
		{
			get
			{
                if (index < List.Count) return (SubAccount)List[index];
                else
                {
                    // This object is not added to the list, so changes to it are not kept.
                    SubAccount se = new SubAccount();
                    return se;
                }
			}
		}

		public override string ToString()
		{
			return "SubAccounts";
		}

        public SubAccountCollection() {}
	}
}
