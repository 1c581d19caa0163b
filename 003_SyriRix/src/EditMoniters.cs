/*
 * Dialog that lists each entry of ObjectCollections.Moniter.list as "[id] Name" when the form
 * loads, clearing the list box first; the OK button only closes it.
 */
using System;
using System.Windows.Forms;

namespace SyriRix
{
    public partial class EditMoniters : Form
    {
    
        public EditMoniters()
        {
            InitializeComponent();
        }

        private void EditMoniters_Load(object sender, EventArgs e)
        {
            lstMoniters.Items.Clear();

            foreach (ObjectCollections.Moniter mon in ObjectCollections.Moniter.list)
            {
                string item = string.Format("[{0}] {1}", mon.id, mon.Name);
                lstMoniters.Items.Add(item);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
