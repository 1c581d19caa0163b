using System;
using System.Windows.Forms;

namespace SyriRix
{
    /// <summary>
    /// Picks one of the user's functions after a logon; the caller fills lstFunctions with the
    /// function names and reads SelectedItem after OK.
    /// </summary>
    public partial class getFunction : Form
    {
        public getFunction()
        {
            InitializeComponent();
        }

        private void getFunction_Load(object sender, EventArgs e)
        {
            // OK always has a selection to hand back.
            if (lstFunctions.Items.Count > 0 && lstFunctions.SelectedIndex == -1)
                lstFunctions.SelectedIndex = 0;
        }

        private void lstFunctions_DoubleClick(object sender, EventArgs e)
        {
            if (lstFunctions.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
