using System;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Direction of an input/output: In, Out or To TalveRio (the InputOutput.DIRECTION_ constants the cache directory scan switches on).
	/// </summary>
	class DirectionTypeConverter : StringConverter
	{
		private static StandardValuesCollection defaultVal = new StandardValuesCollection(new string[]
			{
				InputOutput.DIRECTION_IN,
				InputOutput.DIRECTION_OUT,
				InputOutput.DIRECTION_TALVERIO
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
