/*
 * Paints the picture box as usual, then adds dark top and bottom edges when FixedSingle is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ImagingWorkstation
{
	/// <summary>Draws the selection border; the members are in MyPictureBox.State.cs.</summary>
	public partial class MyPictureBox : PictureBox
	{
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Base painting comes first so the edges are drawn over the image, not hidden under
			// it.
			base.OnPaint(pe);
			if (this.BorderStyle == BorderStyle.FixedSingle)
			{
				ButtonBorderStyle bbs = ButtonBorderStyle.Solid;
				// Zero widths leave left and right undrawn, while top and bottom get two-pixel
				// lines.
				ControlPaint.DrawBorder(pe.Graphics, this.ClientRectangle,
					Color.FromArgb(232, 238, 247), 0, bbs, //left
					Color.FromArgb(23, 39, 67), 2, bbs,     //top
					Color.FromArgb(232, 238, 247), 0, bbs,   //right
					Color.FromArgb(23, 39, 67), 2, bbs);    //bottom
			}
		}
	}
}
