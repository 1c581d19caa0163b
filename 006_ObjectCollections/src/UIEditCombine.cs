using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Property-grid editor for ProcessorCombine.Value: the value is text with item names in
	/// braces, e.g. "{Name}-{Number}", edited in EditDisplayString, which lists all items.
	/// </summary>
	class UIEditCombine : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// EditDisplayString holds its text as item IDs and shows names, so the names held by
			// the property go in as IDs and come back as names.
			EditDisplayString eds = new EditDisplayString();
			eds.SetData(Item.ConvertNamesToID(value == null ? "" : value.ToString()));
			if (eds.ShowDialog() == DialogResult.OK)
				value = Item.ConvertIDToNames(eds.data);
			// On Cancel the value stays as it was.
			return value;
		}
	}
}
