using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// How the user may enter a field's value: Normal, ReadOnly or Hidden (the field.FLD_ constants).
	/// </summary>
	class UserInputConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				field.FLD_NORMAL,
				field.FLD_READ_ONLY,
				field.FLD_HIDDEN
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
