namespace ObjectCollections
{
	/// <summary>
	/// Slide writer that prints each slide on demand. It takes microwriter templates and output
	/// over its com port like the slide microwriter, and keeps the same single hopper.
	/// </summary>
	public class DeviceSlideOnDemandLaserwriter : DeviceSlideMicrowriter
	{
		public DeviceSlideOnDemandLaserwriter()
		{
		}
	}
}
