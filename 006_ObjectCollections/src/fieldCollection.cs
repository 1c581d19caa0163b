using System;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for Fields.
	/// </summary>
	
	[Serializable()]
	public class fieldCollection : myCollectionBase
	{
		public field this[int index]
		{ 
			// An index past the end returns a new unlisted field instead of throwing. A negative
			// index still throws.
			get{ if(index < List.Count) return (field)List[index]; else return new field();	}
		}
		
	}
}
