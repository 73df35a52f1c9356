/*
 * A GridView extension that draws a message inside the given paint bounds when the grid has no
 * rows. It draws in AntiqueWhite 10pt SimSun and does nothing if the message is null or empty.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using System.Drawing;

namespace CydaBex.baseForm
{
    public static class Ext
    {
        public static void DrawNoRowCountMessage(this GridView gridView, CustomDrawEventArgs e, string noRecordMsg)
        {
            if (gridView == null)
                throw new ArgumentNullException("gridView");
            if (gridView.RowCount == 0 && !string.IsNullOrEmpty(noRecordMsg))
            {
                Font font = new Font("宋体", 10, System.Drawing.FontStyle.Regular);
                // The text box is offset from the bounds. For example, bounds of (0,0,400,200)
                // give a rectangle of (15,5,395,195).
                Rectangle rect = new Rectangle(e.Bounds.Left + 15, e.Bounds.Top + 5, e.Bounds.Width - 5, e.Bounds.Height - 5);
                e.Graphics.DrawString(noRecordMsg, font, Brushes.AntiqueWhite, rect);
            }
        }
    }
}
