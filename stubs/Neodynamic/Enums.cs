// Stand-in for Neodynamic Barcode Professional for Windows Forms
// (namespace Neodynamic.WinControls.BarcodeProfessional): the enums whose names the project's
// barcode classes show in their property grids and store in XML.
namespace Neodynamic.WinControls.BarcodeProfessional
{
	/// <summary>Barcode types. Int2of5 and Interleaved20f5 both mean Interleaved 2 of 5.</summary>
	public enum Symbology
	{
		Code128,
		Code39,
		Int2of5,
		Interleaved20f5,
		Codabar,
		PDF417,
		DataMatrix
	}

	/// <summary>Start and stop characters of Codabar.</summary>
	public enum CodabarStartStopChar
	{
		A,
		B,
		C,
		D
	}

	/// <summary>Bearer bars around a linear barcode: none, a frame, or rules above and below.</summary>
	public enum BearerBarStyle
	{
		None,
		Frame,
		HorizontalRules
	}

	/// <summary>PDF417 data compaction.</summary>
	public enum Pdf417CompactionType
	{
		Auto,
		Text,
		Binary,
		Numeric
	}

	/// <summary>PDF417 error correction level.</summary>
	public enum Pdf417ErrorCorrection
	{
		Level0,
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
		Level6,
		Level7,
		Level8
	}

	/// <summary>Data Matrix encodation.</summary>
	public enum DataMatrixEncoding
	{
		Auto,
		ASCII,
		C40,
		Text,
		X12,
		EDIFACT,
		Base256
	}

	/// <summary>Data Matrix symbol size, rows x columns.</summary>
	public enum DataMatrixFormat
	{
		Auto,
		Format_10x10,
		Format_12x12,
		Format_14x14,
		Format_16x16,
		Format_18x18,
		Format_20x20,
		Format_22x22,
		Format_24x24,
		Format_26x26,
		Format_32x32,
		Format_36x36,
		Format_40x40,
		Format_44x44,
		Format_48x48,
		Format_52x52,
		Format_64x64,
		Format_72x72,
		Format_80x80,
		Format_88x88,
		Format_96x96,
		Format_104x104,
		Format_120x120,
		Format_132x132,
		Format_144x144,
		Format_8x18,
		Format_8x32,
		Format_12x26,
		Format_12x36,
		Format_16x36,
		Format_16x48
	}
}
