using System;
using System.Collections;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// A com port either sends ("Out") or receives, and a receiving port saves each record into the
	/// cache directory its Direction names (ComPort.MoniterRecord). So the list is "Out" plus the
	/// cache directories of the device that owns the port in the running monitor.
	/// </summary>
	class DirectionComPortTypeConverter : StringConverter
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
			ArrayList a = new ArrayList();
			a.Add(InputOutput.DIRECTION_OUT);

			if (context != null && Moniter.thisMoniter != null)
			{
				foreach (Device d in Moniter.thisMoniter.devices)
				{
					// The owning device is the one whose ComPorts hold the port being edited.
					foreach (ComPort cp in d.ComPorts)
					{
						if (cp == context.Instance)
						{
							a.AddRange(d.CacheDirectorys.GetAllNames());
							break;
						}
					}
				}
			}
			return new TypeConverter.StandardValuesCollection(a);
		}
	}
}
