// Stand-in for DevExpress SimpleButton (continued): a caption keeps showing when the font's line is
// taller than the button less its frame (the deal forms' 20 px buttons with 宋体 9pt). Mono's
// Button draws no text at all then; a negative vertical padding gives the line its room.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class SimpleButton
    {
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitCaption();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitCaption();
        }

        private void FitCaption()
        {
            int lack = TextRenderer.MeasureText("字", Font).Height + 8 - Height;
            Padding = lack > 0 ? new Padding(0, -(lack + 1) / 2, 0, -(lack + 1) / 2) : Padding.Empty;
        }
    }
}
