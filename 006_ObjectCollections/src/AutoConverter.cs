using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Offers Yes or No for a field's Auto setting (field.AUTO_ON / AUTO_OFF); nothing else can be typed.
	/// </summary>
	class AutoConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				field.AUTO_ON,
				field.AUTO_OFF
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
