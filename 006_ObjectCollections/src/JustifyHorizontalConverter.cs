using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Horizontal justification of a field: Left, Centre or Right, as Item.JustifyConverter offers for items.
	/// </summary>
	class JustifyHorizontalConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				field.JUSTIFY_LEFT,
				field.JUSTIFY_CENTRE,
				field.JUSTIFY_RIGHT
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
