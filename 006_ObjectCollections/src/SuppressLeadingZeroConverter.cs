using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Offers where leading zeroes are removed: None, Barcode, Label or All (the field.SLZ_ constants).
	/// </summary>
	class SuppressLeadingZeroConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				field.SLZ_NONE,
				field.SLZ_BARCODE,
				field.SLZ_LABEL,
				field.SLZ_ALL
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
