using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// One element of a myCollectionBase as a property grid entry, named "#index" and shown with
	/// the element's Name; the entry expands into the element's own properties. Used by the
	/// hopper, outlet and verify object collections.
	/// </summary>
	public class myObjectPropertyDescriptor : PropertyDescriptor
	{
		private myCollectionBase collection = null;
		private int index = -1;

		public myObjectPropertyDescriptor(myCollectionBase coll, int idx) : base("#" + idx.ToString(), null)
		{
			this.collection = coll;
			this.index = idx;
		}

		/// <summary>
		/// The entries of a collection, one per element in list order.
		/// </summary>
		public static PropertyDescriptorCollection GetProperties(myCollectionBase coll)
		{
			PropertyDescriptorCollection retVal = new PropertyDescriptorCollection(null);
			for (int inc = 0; inc < coll.Count; inc++)
				retVal.Add(new myObjectPropertyDescriptor(coll, inc));
			return retVal;
		}

		private myObjectBase Element
		{
			get { return (myObjectBase)((System.Collections.IList)collection)[index]; }
		}

		public override AttributeCollection Attributes
		{
			get { return new AttributeCollection(new Attribute[] { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) }); }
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
			get { return Element.Name; }
		}

		public override string Description
		{
			get { return Element.GetType().Name + "."; }
		}

		public override object GetValue(object component)
		{
			return Element;
		}

		/// <summary>
		/// The entry itself cannot be replaced, only its properties edited.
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
			get { return Element.GetType(); }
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
