using System;
using System.Reflection;
using System.Windows.Forms;

using ObjectCollections;

namespace SyriRix
{
    /// <summary>
    /// Edits the button and tab texts of the current language (Setup password ADMINLAN). One row
    /// per Language id; OK stores the changed texts in Language and saves the language file.
    /// </summary>
    public partial class LanguageEditor : Form
    {
        public LanguageEditor()
        {
            InitializeComponent();
        }

        private void LanguageEditor_Load(object sender, EventArgs e)
        {
            this.Text = "Language Editor - " + Language.language;
            dgvStrings.Rows.Clear();
            // The ids are the ID_* constants of Language, in declaration order.
            foreach (FieldInfo fi in typeof(Language).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (fi.IsLiteral && fi.FieldType == typeof(string) && fi.Name.StartsWith("ID_"))
                {
                    string id = (string)fi.GetRawConstantValue();
                    dgvStrings.Rows.Add(id, Language.GetVal(id));
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            dgvStrings.EndEdit();
            foreach (DataGridViewRow row in dgvStrings.Rows)
            {
                string id = (string)row.Cells[0].Value;
                string val = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                if (val != Language.GetVal(id))
                    Language.Add(id, val);
            }
            Language.Save();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
