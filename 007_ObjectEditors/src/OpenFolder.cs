/*
 * Wraps the designer FolderBrowser so code can show a folder picker and then read the chosen
 * directory path.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using newDB;


namespace ObjectEditors
{
    public class OpenFolder : FolderNameEditor
    {
        FolderNameEditor.FolderBrowser fb = null;

        public OpenFolder()
        {
            fb = new FolderNameEditor.FolderBrowser();
        }


        public DialogResult ShowDialog()
        {
            return fb.ShowDialog();
        }

        /// <summary>
        /// Returns the selected directory path after ShowDialog.
        /// </summary>
        public string GetPath()
        {
            return fb.DirectoryPath;
        }
    }
}
