using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// The verify objects of a verify function, one per object type, found by name.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class VerifyObjectCollection : myCollectionBase
	{
		public VerifyObjectCollection()
		{
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return myObjectPropertyDescriptor.GetProperties(this);
		}

		public override string ToString()
		{
			return "Verify objects";
		}
	}
}
