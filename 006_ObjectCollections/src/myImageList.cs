using System.Windows.Forms;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// A named image list for trees (myTree): images are found by name with GetIndex. AddIndex
	/// loads an image file from the folder in path, taken under the program folder, e.g. path
	/// "/images/archiveobjects/" and image "box.png" load EXE/images/archiveobjects/box.png.
	/// </summary>
	public class myImageList : LMImageList
	{
		public string path = "";

		public myImageList()
		{
		}

		/// <summary>
		/// A name already in the list, or a file that does not load, adds nothing (see
		/// LMImageList.AddFileImage).
		/// </summary>
		public void AddIndex(string image, string name)
		{
			AddFileImage(Application.StartupPath + path + image, name);
		}

		public ImageList GetImageList()
		{
			return il;
		}
	}
}
