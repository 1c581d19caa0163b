using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Offers the values the queue holds in the filter's column (Filter.itemValues); any other value can still be typed.
	/// </summary>
	class QueueValuesConverter : StringConverter
	{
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
			// Filter.itemValues is refreshed by EditFilter from the queue whenever the filter's item
			// changes; before that the list is empty.
			if (Filter.itemValues == null)
				return new TypeConverter.StandardValuesCollection(new string[0]);
			return new TypeConverter.StandardValuesCollection(Filter.itemValues);
		}
	}
}
