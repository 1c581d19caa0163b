using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Offers the handshake names in the grid, in the style of ParityTypeConverter: other text may still be typed.
	/// </summary>
	class HandshakeTypeConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				ComPort.HANDSHAKE_NONE,
				ComPort.HANDSHAKE_REQUEST_TO_SEND,
				ComPort.HANDSHAKE_XON_XOFF,
				ComPort.HANDSHAKE_BOTH
			});

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return defaultVal;
		}
	}
}
