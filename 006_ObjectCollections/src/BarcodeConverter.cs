using System;
using System.ComponentModel;
using System.Globalization;

namespace ObjectCollections
{
	/// <summary>
	/// Converts a Barcode object to a string represent the Barcode object.
	/// </summary>
	class BarcodeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Allows to convert a Barcode object.
		/// </summary> 
		/// <param name="context">Provides an ITypeDescriptorContext.</param>
		/// <param name="t">Provides the input type.</param>
		/// <returns>boolean values.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			// Allows conversion from a string; anything else is left to the base converter.
			if (t == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, t);
		}   

	
		/// <summary>
		/// Returns a long description that represents the Barcode object values.
		/// </summary> 
		/// <param name="context">Provides an ITypeDescriptorContext.</param>
		/// <param name="culture">Provides a CultureInfo.</param>
		/// <param name="value">Provides the input value.\.</param>
		/// <param name="destType">Provides the destination type.</param>
		/// <returns>string values.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{  
			// The grid shows "Yes" only when both Type and Data are non-empty; otherwise it shows
			// "No", and the expandable sub-properties stay available.
			if (destType == typeof(string) &&  value is Barcode)
			{
				Barcode b = (Barcode)value;
				// Either field being null instead of empty still counts as set and shows "Yes".
				if ((b.Type != "")&&(b.Data != ""))
					return "Yes"; 
				else
					return "No"; 
			}
			return base.ConvertTo(context, culture, value, destType);
		}	
	}
}
