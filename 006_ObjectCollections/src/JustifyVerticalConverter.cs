/*
 * Gives the property grid a fixed drop-down of the three vertical justification values: Top,
 * Middle and Bottom.
 */
using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Vertical justification of a field: Top, Middle or Bottom.
	/// </summary>
	class JustifyVerticalConverter : StringConverter
	{
		/// <summary>
		/// Built once and returned by every GetStandardValues call.
		/// </summary>
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				field.JUSTIFY_TOP,
				field.JUSTIFY_MIDDLE,
				field.JUSTIFY_BOTTOM
			});

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// True, so the grid accepts only the three listed values and no typed text.
		/// </summary>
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
