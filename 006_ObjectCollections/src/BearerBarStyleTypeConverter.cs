using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Limits the property grid to the names of the bearer bar style enum, with no free text.
	/// </summary>
	class BearerBarStyleTypeConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(Enum.GetNames(typeof(Neodynamic.WinControls.BarcodeProfessional.BearerBarStyle)));
		}
	}
}
