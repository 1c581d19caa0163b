// Stand-in for the Slide LaserWriter driver library (laser.LWTemplate): one print job, the
// template name, its key (the record's time stamp), the hoppers and outlets it may use, and its
// text fields (LWField).
using System;
using System.Collections;

namespace laser
{
	public class LWTemplate
	{
		public string Name = "";
		public DateTime key;
		public int[] Hopper = new int[0];
		public int[] Outlet = new int[0];
		public ArrayList fields = new ArrayList();
	}
}
