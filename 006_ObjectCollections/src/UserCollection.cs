using System;
using System.ComponentModel;

using Common;
using newDB;

namespace ObjectCollections
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[RefreshProperties(System.ComponentModel.RefreshProperties.All)]
	public class UserCollection : myCollectionBase
	{
		public User this[int index]
		{
			get
			{
				// An index at or past Count returns a new User that is not added to the list.
				if(index < List.Count)return (User)List[index];
				else
				{
					User retval = new User();
					return retval;
				}
			}
		}

		/// <summary>
		/// Builds one descriptor per user, keyed by position, so each user appears as its own entry
		/// in a property grid.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			// Create a new collection object PropertyDescriptorCollection
			PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
			// Iterate the list of users
			for (int i=0;i <List.Count;i++)
			{
				// For each User create a property descriptor and add it to the PropertyDescriptorCollection
				UserCollectionPropertyDescriptor pd = new UserCollectionPropertyDescriptor(this, i);
				pds.Add(pd);
			}
			return pds;
		}

		public override string ToString()
		{
			return "Users.";
		}

        public UserCollection() {}
	}
}
