using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one entry of a collection as an entry named "#index", labelled with the entry's Name.
	/// The entry is read through the collection's own indexer (given by the subclass) each time, so the descriptor
	/// holds a position, not the entry.
	/// </summary>
	public class CollectionPropertyDescriptor : PropertyDescriptor
	{
		private object collection = null;
		private int index = -1;
		private string description;
		private Func<int, myObjectBase> entry;

		public CollectionPropertyDescriptor(object coll, int idx, string description, Func<int, myObjectBase> entry) : base("#" + idx.ToString(), null)
		{
			this.collection = coll;
			this.index = idx;
			this.description = description;
			this.entry = entry;
		}

		public override AttributeCollection Attributes
		{
			get { return new AttributeCollection(null); }
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get { return this.collection.GetType(); }
		}

		public override string DisplayName
		{
			get
			{
				// The grid shows the entry's Name instead of "#index".
				return entry(index).Name;
			}
		}

		public override string Description
		{
			get { return description; }
		}

		public override object GetValue(object component)
		{
			return entry(index);
		}

		/// <summary>
		/// Read-only: the grid can expand the entry and edit its own properties, but cannot
		/// replace the entry.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override string Name
		{
			get { return "#" + index.ToString(); }
		}

		public override Type PropertyType
		{
			// Taken from the entry itself, so each entry expands into its own class's properties.
			get { return entry(index).GetType(); }
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override void SetValue(object component, object value)
		{
		}
	}
}
