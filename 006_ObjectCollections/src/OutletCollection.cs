using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// The outlets of a device, in device order: an outlet's index in the list is its number on
	/// the device (index 0 is the first outlet).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class OutletCollection : myCollectionBase
	{
		public OutletCollection()
		{
		}

		/// <summary>
		/// Index of the first outlet with this name, or -1.
		/// </summary>
		public int GetOutletIndex(string outletName)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (((Outlet)List[i]).Name == outletName)
					return i;
			}
			return -1;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return myObjectPropertyDescriptor.GetProperties(this);
		}

		public override string ToString()
		{
			return "Outlets";
		}
	}
}
