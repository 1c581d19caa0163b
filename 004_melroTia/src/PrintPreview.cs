/*
 * Shows a PDF in a form. The constructor opens the given file in the viewer, and closing the form
 * closes the reader and disposes the viewer.
 */
using System.Windows.Forms;

using SkySof;

namespace melroTia
{
    public partial class PrintPreview : Form
    {
        public string pdfFile = "";

        public PrintPreview(string _pdfFile)
        {
            InitializeComponent();
            pdfFile = _pdfFile;
            pdfView.OpenPDF (pdfFile);
        }

        private void PrintPreview_FormClosing(object sender, FormClosingEventArgs e)
        {
            pdfView.CloseReader();
            pdfView.Dispose();
        }
    }
}
