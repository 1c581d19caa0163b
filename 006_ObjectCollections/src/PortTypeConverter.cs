using System;
using System.Collections;
using System.ComponentModel;
using System.IO.Ports;

namespace ObjectCollections
{
	/// <summary>
	/// Offers the serial port names present on this computer.
	/// </summary>
	class PortTypeConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Not exclusive, so a port that is not plugged in now can still be typed.
			return new TypeConverter.StandardValuesCollection(SerialPort.GetPortNames());
		}
	}
}
