using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Lists the queue columns a filter can test (Filter.filterItems).
	/// </summary>
	class TemplateItemsConverter : StringConverter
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
			// Filter.filterItems is filled by EditFilter (Item1..ItemN, Template, Hopper, Outlet,
			// TimeStamp); before that the list is empty.
			if (Filter.filterItems == null)
				return new TypeConverter.StandardValuesCollection(new string[0]);
			return new TypeConverter.StandardValuesCollection(Filter.filterItems);
		}
	}
}
