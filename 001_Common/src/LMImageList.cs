/*
 * Keeps a WinForms ImageList and a list of names in step, so that a name's position in inames is
 * the index of its image in il; images are loaded from files and looked up by name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Common {
	//==================================================================
	// This object contains two lists: one keeps track of the image
	// names, the other - the images.
	//==================================================================
	public class LMImageList {
		public ImageList il = new ImageList();
		public ArrayList inames  = new ArrayList();

		
		public LMImageList() {
		}

		public virtual void Reset(bool large) {
			il.Images.Clear();
			if(large)
				il.ImageSize = new Size(32,32);
			else
				il.ImageSize = new Size(16,16);
			il.ColorDepth = ColorDepth.Depth32Bit;

			inames.Clear();
		}

		public void Init(ImageList _il) {
			il = _il;
		}

		public void AddFileImage(string ipath, string iname) {
			if(inames.Contains(iname))
				return;
			try {
				// The name is added only after the image loads, so a failed load changes neither
				// list and the two stay aligned.
				il.Images.Add(Image.FromFile(ipath));
				inames.Add(iname);
			} catch(Exception) {
			}
		}

		public int GetIndex(string iname) {
			return inames.IndexOf(iname);
		}
	}
}
