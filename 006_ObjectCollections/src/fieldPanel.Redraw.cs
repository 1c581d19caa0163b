using System;
using System.Windows.Forms;
using System.Drawing;
using Common;

namespace ObjectCollections
{
    public partial class fieldPanel : Panel
    {
        /// <summary>
        /// Paints the field with the current item values on white, at actual size from the top
        /// left corner, so GetBitmap reads printed pixels as black. The border is drawn in
        /// borderColor only on screen (forPrint false); LightGray reads as blank for GetBitmap.
        /// </summary>
        public void Redraw(Graphics g, bool forPrint)
        {
            g.Clear(Color.White);
            if (fld != null)
            {
                // The field looks its value up by name, while the item record is keyed by id.
                itemVal record = Item.GetRecord(false);
                Item.ConvertIDToNames(record);
                Bitmap b = fld.GetLabelBitmap(record, Color.White, true, forPrint);
                if (b != null)
                    g.DrawImageUnscaled(b, 0, 0);
            }
            if (!forPrint)
                g.DrawRectangle(new Pen(borderColor), 0, 0, Width - 1, Height - 1);
        }
    }
}
