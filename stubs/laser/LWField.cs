// Stand-in for the Slide LaserWriter driver library (laser.LWField): one text field of a job,
// position and width in the template's units.
namespace laser
{
	public class LWField
	{
		public string JustifyHorizontal = "";
		public string Text = "";
		public int Left;
		public int Top;
		public int Width;
	}
}
