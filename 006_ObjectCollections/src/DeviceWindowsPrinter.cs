namespace ObjectCollections
{
	/// <summary>
	/// A printer driven through Windows. It adds nothing to Device: the printer itself is named by
	/// the template (lblTemplate.DefaultPrinter), so one device serves every such template.
	/// </summary>
	public class DeviceWindowsPrinter : Device
	{
		public DeviceWindowsPrinter()
		{
		}
	}
}
