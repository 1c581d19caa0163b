// Stand-in for the Siberix Report Writer / PDF library (namespace Siberix.Graphics): plain holders
// of the font, brush and image a report is given.
namespace Siberix.Graphics
{
	public class Brush
	{
		public readonly System.Drawing.Color Color;

		public Brush(System.Drawing.Color color)
		{
			Color = color;
		}
	}

	public static class Brushes
	{
		public static readonly Brush Black = new Brush(System.Drawing.Color.Black);
	}

	public class Font
	{
		public readonly System.Drawing.Font Native;

		public Font(System.Drawing.Font font)
		{
			Native = font;
		}
	}

	/// <summary>An image held as a System.Drawing image.</summary>
	public class Image
	{
		private readonly System.Drawing.Image native;

		public Image(System.Drawing.Image image)
		{
			native = image;
		}

		/// <summary>A blank (white) image of width x height pixels.</summary>
		public Image(int width, int height)
		{
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
				g.Clear(System.Drawing.Color.White);
			native = bmp;
		}

		public System.Drawing.Image ToNative()
		{
			return native;
		}
	}
}
