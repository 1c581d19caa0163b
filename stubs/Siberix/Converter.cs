// Stand-in for the Siberix Report Writer / PDF library (Siberix.Utils.Converter): the unit
// conversions. 25.4 millimetres = 1 inch = 72 points; pixels are screen pixels at 96 per inch.
namespace Siberix.Utils
{
	public static class Converter
	{
		public const float PointsPerInch = 72f;
		public const float MillimetersPerInch = 25.4f;
		public const float PixelsPerInch = 96f;

		public static float MillimetersToPoints(float mm)
		{
			return mm * PointsPerInch / MillimetersPerInch;
		}

		public static float PointsToMillimeters(float pt)
		{
			return pt * MillimetersPerInch / PointsPerInch;
		}

		public static float PixelsToPoints(float px)
		{
			return px * PointsPerInch / PixelsPerInch;
		}

		public static float PointsToPixels(float pt)
		{
			return pt * PixelsPerInch / PointsPerInch;
		}
	}
}
