using System;
using System.Windows.Forms;

namespace SyriRix
{
    /// <summary>
    /// Logon dialog: the caller reads txtUsername and txtPassword after OK.
    /// </summary>
    public partial class UserLogin : Form
    {
        public UserLogin()
        {
            InitializeComponent();
        }

        private void UserLogin_Shown(object sender, EventArgs e)
        {
            txtUsername.Focus();
        }
    }
}
