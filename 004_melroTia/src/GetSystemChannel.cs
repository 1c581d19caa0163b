using Common;

namespace melroTia
{
	/// <summary>
	/// Axis channels asked for their firmware version (PrintMate.GetFullAxisVersion).
	/// </summary>
	public static class GetSystemChannel
	{
		/// <summary>
		/// The module whose axis firmware version stands for all axes, the one UploadFirmware
		/// reads too (the dispense rotary module, 6).
		/// </summary>
		public const byte CHANNEL_PILOT = Command.AXIS_DISPENSE_ROTARY;
	}
}
