using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Placement of a Microwriter field: beside the previous field (KeepWithLast) or at the start of a new line (StartNewLine).
	/// </summary>
	class PositionConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				mwField.POSITION_KEEP_WITH_LAST,
				mwField.POSITION_START_NEW_LINE
			});

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return defaultVal;
		}
	}
}
