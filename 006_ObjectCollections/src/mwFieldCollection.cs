/*
 * Indexes the list as mwField, returning a new mwField when index is past the end.
 */
using System;

namespace ObjectCollections
{
	/// <summary>
	/// @wysiwyg fields collection.
	/// </summary>
	[Serializable()]
	public class mwFieldCollection : fieldCollection
	{
		public mwField this[int index] { get{ if(index < List.Count) return (mwField)List[index]; else return new mwField();	} }
	}
}
