using System.Collections;

namespace ObjectCollections
{
	/// <summary>
	/// The four Microwriter fonts keyed by their size names (mwField.FONT1 to FONT4), with the
	/// same pixel sizes and character gaps that mwField uses.
	/// </summary>
	public class myFonts : Hashtable
	{
		public myFonts()
		{
			this.Add(mwField.FONT1, new mwField.myFont(23, 2));
			this.Add(mwField.FONT2, new mwField.myFont(27, 3));
			this.Add(mwField.FONT3, new mwField.myFont(34, 4));
			this.Add(mwField.FONT4, new mwField.myFont(56, 4));
		}
	}
}
