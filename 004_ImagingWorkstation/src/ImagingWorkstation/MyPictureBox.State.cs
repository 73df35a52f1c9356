/*
 * Carries, per picture box, the database and display state of one image, so handlers can read its
 * id, note, eye and original file from the box itself; both flags start false.
 */
using System;
using System.Windows.Forms;

namespace ImagingWorkstation
{
    public partial class MyPictureBox : PictureBox
    {
        private bool mIsSelected;
        private bool mContentChangedState;

        public bool mImageNoteChanged;

        public int index;
        public int mImageId;

        public string mImageNote;

        private DateTime mArchiveDate;
        /// <summary>
        /// Stores the value as given, with no conversion of kind or time zone.
        /// </summary>
        public DateTime MArchiveDate
        {
            get { return mArchiveDate; }
            set { mArchiveDate = value; }
        }

        public ToolTip toolTip;

        /// <summary>
        /// 存储原图位置，Local or Remote file
        /// </summary>
        public string fileRealPath;

        /// <summary>
        /// Plain wrapper over mIsSelected with no side effects; setting it does not redraw the box.
        /// </summary>
        public bool IsSelected
        {
            get { return mIsSelected; }
            set { mIsSelected = value; }
        }

        public bool ContentChangedState
        {
            get { return mContentChangedState; }
            set { mContentChangedState = value; }
        }

        /// <summary>
        /// 1.左眼；2.右眼
        /// </summary>
        public int mEyeType;  // 图像左右眼type

        public MyPictureBox()
        {
            mIsSelected = false;
            mContentChangedState = false;
        }
	}
}
