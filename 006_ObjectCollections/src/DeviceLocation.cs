namespace ObjectCollections
{
	/// <summary>
	/// Where a device is: the id of its monitor and the device id within that monitor, as picked
	/// in EditDeviceLocation. -1 means not set.
	/// </summary>
	public class DeviceLocation
	{
		public int moniterID = -1;
		public int deviceID = -1;

		public DeviceLocation()
		{
		}
	}
}
