using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ImagingWorkstation
{
	public class MyPictureBox : PictureBox
	{
		public int mImageId { set; get; }
		public int imageIndex { set; get; }
		public bool IsSelected { set; get; }
		public string fileRealPath { set; get; }
		public DateTime MArchiveDate { set; get; }
		public int mEyeType { set; get; }
		public bool ContentChangedState { set; get; }
		public string mImageNote { set; get; }
		public bool mHeighQualityImg { set; get; }
		public bool mIsImported { set; get; }

		public MyPictureBox()
			:base()
		{
			IsSelected = false;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			if (this.BorderStyle == BorderStyle.FixedSingle)
			{
				ButtonBorderStyle bbs = ButtonBorderStyle.Solid;
				ControlPaint.DrawBorder(pe.Graphics, this.ClientRectangle,
					Color.FromArgb(232, 238, 247), 0, bbs, //left
					Color.FromArgb(23, 39, 67), 2, bbs,     //top
					Color.FromArgb(232, 238, 247), 0, bbs,   //right
					Color.FromArgb(23, 39, 67), 2, bbs);    //bottom
			}
		}
	}
}
