using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Lists the template groups (Template.GetGroups), which a LabWriter function offers in its Groups box.
	/// </summary>
	class GroupNameConverter : StringConverter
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
			return new TypeConverter.StandardValuesCollection(Template.GetGroups());
		}
	}
}
