using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;

namespace ObjectCollections
{
	/// <summary>
	/// Offers "PrintMate" (printing goes through the PrintMate) and the printers installed on this
	/// computer for a Windows printer template. Not exclusive, so a printer that is not installed
	/// here can still be typed.
	/// </summary>
	class PrinterConverter : StringConverter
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
			ArrayList a = new ArrayList();
			a.Add("PrintMate");
			try
			{
				foreach (string printer in PrinterSettings.InstalledPrinters)
					a.Add(printer);
			}
			catch
			{
				// No print system available: only PrintMate is offered.
			}
			return new TypeConverter.StandardValuesCollection(a);
		}
	}
}
