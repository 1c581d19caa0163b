using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Property-grid editor for FilterOrderBy.OrderItems; it opens EditFilterOrder modally, as
	/// UIEditBarcode opens EditBarcode.
	/// </summary>
	class UIEditFilterOrder : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			EditFilterOrder efo = new EditFilterOrder();
			// A new OrderBy filter has no order text yet (null); the dialog then starts empty.
			if (value != null)
				efo.data = value.ToString();
			efo.ShowDialog();
			// The dialog's only way out is its OK button, which writes the list back into data.
			return efo.data;
		}
	}
}
