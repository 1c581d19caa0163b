using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Property-grid editor for a template's TalveRio ObjectType / ID / ParentID: text with the
	/// names of the template's own fields in braces, e.g. "{Block}-{Slide}". At print time these
	/// tokens are filled from the printed record, which only holds the template's fields, so only
	/// those are offered.
	/// </summary>
	class UIEditCombineTemplateItems : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Template t = null;
			if (context != null)
				t = context.Instance as Template;
			if (t == null)
				t = Template.currentTemplate;

			EditDisplayString eds = new EditDisplayString();
			eds.SetData(Item.ConvertNamesToID(value == null ? "" : value.ToString()));
			if (t != null)
			{
				// EditDisplayString fills its list with every item; narrow it to this template's
				// fields (a field is named after its item).
				ListBox lst = eds.Controls["lstItems"] as ListBox;
				if (lst != null)
				{
					lst.Items.Clear();
					lst.Items.AddRange(t.fields.GetAllNames());
				}
			}
			if (eds.ShowDialog() == DialogResult.OK)
				value = Item.ConvertIDToNames(eds.data);
			return value;
		}
	}
}
