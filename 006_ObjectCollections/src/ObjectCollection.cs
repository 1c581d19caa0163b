/*
 * Untyped collection whose indexer returns a new empty Object for positions at or past Count
 * instead of throwing.
 */
using System;

namespace ObjectCollections
{
	public class ObjectCollection : myCollectionBase
	{
		public ObjectCollection()
		{
		}
		public Object this[int index] 
		{ 
			get 
			{ 
				if (index < this.List.Count)
					return ((Object)(this.List[index])); 
				else
					return new Object();
			} 
		}

	}
}
