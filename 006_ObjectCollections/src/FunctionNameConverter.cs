using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Lists the names of the configured functions (FunctionBase.list), which FunctionName turns into a function ID.
	/// </summary>
	class FunctionNameConverter : StringConverter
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
			return new TypeConverter.StandardValuesCollection(FunctionBase.list.GetAllNames());
		}
	}
}
