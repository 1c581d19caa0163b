using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Offers field lengths 0 to 25 characters (25 is a new field's length; 0 turns padding and
	/// truncation off). Not exclusive, like RotationConverter, so any other length can be typed.
	/// </summary>
	class CharLengthConverter : Int32Converter
	{
		private static TypeConverter.StandardValuesCollection defaultLength;

		static CharLengthConverter()
		{
			int[] lengths = new int[26];
			for (int i = 0; i < lengths.Length; i++)
				lengths[i] = i;
			defaultLength = new TypeConverter.StandardValuesCollection(lengths);
		}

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
			return defaultLength;
		}
	}
}
