namespace ObjectCollections
{
	/// <summary>
	/// Lets the property grid show one device of a monitor as an entry named "#index", labelled with the device's Name.
	/// </summary>
	public class DeviceCollectionPropertyDescriptor : CollectionPropertyDescriptor
	{
		public DeviceCollectionPropertyDescriptor(DeviceCollection coll, int idx) : base(coll, idx, "Device.", i => coll[i])
		{
		}
	}
}
