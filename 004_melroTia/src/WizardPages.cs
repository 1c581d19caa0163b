/*
 * A TabControl that, outside design mode, answers TCM_ADJUSTRECT with 1 instead of the default
 * handling, hiding the tab strip at runtime.
 */
using System;
using System.Windows.Forms;

namespace melroTia
{
    public class WizardPages : TabControl
    {
        protected override void WndProc(ref Message m)
        {
            const int TCM_ADJUSTRECT = 0x1328;
            if (m.Msg == TCM_ADJUSTRECT && !this.DesignMode)
                m.Result = new IntPtr(1);
            else base.WndProc(ref m);
        }
    }
}
