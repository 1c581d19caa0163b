using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one of a user's functions as an entry named "#index", labelled with the function's name.
	/// </summary>
	public class FunctionNameCollectionPropertyDescriptor : PropertyDescriptor
	{
		private FunctionNameCollection collection = null;
		private int index = -1;

		public FunctionNameCollectionPropertyDescriptor(FunctionNameCollection coll, int idx) : base("#" + idx.ToString(), null)
		{
			this.collection = coll;
			this.index = idx;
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
				FunctionName e = this.collection[index];
				return e.Name;
			}
		}

		public override string Description
		{
			get { return "User function."; }
		}

		public override object GetValue(object component)
		{
			return this.collection[index];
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
			get { return this.collection[index].GetType(); }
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
