using System;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing.Design;
using Geom = System.Drawing.Drawing2D;


namespace ObjectCollections
{
	/// <summary>
	/// Expandable in the property grid, each filter showing as its own child property.
	/// </summary>
	[
	RefreshProperties(RefreshProperties.All),
	TypeConverter(typeof(ExpandableObjectConverter))
	]
	public class FilterCollection : myCollectionBase
	{		

		public Filter this[int index]
		{
			get
			{
				// An index past the end yields a fresh Filter rather than throwing, so callers
				// never get null here.
				if (index < this.List.Count)
					return ((Filter) List[index]);
				else
					return new Filter();
			}
		}


		/// <summary>
		/// Builds one descriptor per filter, so the grid lists filters by position; the descriptor
		/// set changes whenever the list does.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			// Create a new collection object PropertyDescriptorCollection
			PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

			// Iterate the list of filters
			for (int i=0; i < List.Count; i++)
			{
				// For each filter create a property descriptor 
				// and add it to the PropertyDescriptorCollection instance
				FilterCollectionPropertyDescriptor pd = new FilterCollectionPropertyDescriptor(this, i);
				pds.Add(pd);
			}
			// return the property descriptor collection
			return pds;
		}

		public override string ToString()
		{
			// Text shown in the grid next to the expandable node.
			return "Filters.";
		}
	}
}
