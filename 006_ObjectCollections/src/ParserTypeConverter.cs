using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Lists the names of the configured parsers (Parser.list); the property stores the chosen parser's ID, so only listed names are accepted.
	/// </summary>
	class ParserTypeConverter : StringConverter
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
			// Built again on every call, so parsers added later show up without a restart.
			return new TypeConverter.StandardValuesCollection(Parser.list.GetAllNames());
		}
	}
}
