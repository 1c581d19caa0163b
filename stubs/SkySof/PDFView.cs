// Stand-in for the SkySof PDFView control (SkySof.PDFView), a PDF viewer: a plain control with
// the members the PrintPreview forms call. It remembers the file it is asked to open and shows
// nothing of it.
using System.Windows.Forms;

namespace SkySof
{
	public class PDFView : Control
	{
		public string Path { get; set; }
		public short ReaderVersion { get; set; }

		/// <summary>Remembers file as Path.</summary>
		public void OpenPDF(string file)
		{
			Path = file;
		}

		/// <summary>Forgets the open file.</summary>
		public void CloseReader()
		{
			Path = null;
		}
	}
}
