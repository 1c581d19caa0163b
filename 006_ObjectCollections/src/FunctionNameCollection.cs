using System;
using System.ComponentModel;
using newDB;

namespace ObjectCollections
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[RefreshProperties(System.ComponentModel.RefreshProperties.All)]
	public class FunctionNameCollection : myCollectionBase
	{
		public FunctionName this[int index]
		{
			get
			{
                // An index at or past Count returns a fresh FunctionName instead of throwing. That
                // object is not added to the list.
                if (index < List.Count) return (FunctionName)List[index];
                else return new FunctionName();
			}
		}

		/// <summary>
		/// Builds one descriptor per item, keyed by position, so a property grid shows each
		/// function as its own entry.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			// Create a new collection object PropertyDescriptorCollection
			PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
			// Iterate the list of functions
			for (int i=0;i <List.Count;i++)
			{
				// For each FunctionName create a property descriptor and add it to the PropertyDescriptorCollection
				FunctionNameCollectionPropertyDescriptor pd = new FunctionNameCollectionPropertyDescriptor(this, i);
				pds.Add(pd);
			}
			return pds;
		}

		public override string ToString()
		{
			return "Users functions.";
		}

        public FunctionNameCollection() {}
	}
}
