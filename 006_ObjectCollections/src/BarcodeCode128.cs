using System;
using System.Xml;
using Neodynamic.WinControls.BarcodeProfessional;

namespace ObjectCollections
{
	/// <summary>
	/// Code 128 settings. Code 128 has one bar width ratio by definition and its check character is
	/// always part of the symbol, so only the shared linear settings apply.
	/// </summary>
	public class BarcodeCode128 : Barcode1D
	{
		/// <summary>
		/// Sets the symbology first, then defaults: height 0.2, width 0.01, no human-readable text.
		/// </summary>
		public BarcodeCode128()
		{
			bp.Symbology = Symbology.Code128;
			BarHeight = 0.2F;
			BarWidth = 0.01F;
			DisplayCode = false;
		}
	}
}
