/*
 * Dialog built in code for one image's note, with English or Chinese labels chosen by the language
 * setting. The text box starts with the picture's pending note, or else the record's note, or else
 * empty. OK trims the text and copies it to each stored record with the same nonzero key. It then
 * flags the picture and repaints it. Cancel and Escape close the dialog without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImagingWorkstation.SampleCode;

namespace ImagingWorkstation
{
    /// <summary>
    /// Edits the note of one image. OK writes the note to the image record (and to the main
    /// screen's copy of a stored image, so that saving the patient writes it to the database) and
    /// to the picture, which then shows its note mark and tooltip.
    /// </summary>
    public class FormNote : Form
    {
        private readonly ImageListView mParent;
        private readonly IMAGE mImage;
        private readonly MyPictureBox mPicture;
        private readonly int mIndex;
        private TextBox txtNote;
        private Button btnOK;
        private Button btnCancel;

        public FormNote(ImageListView parent, IMAGE img, MyPictureBox pbx, int index)
        {
            mParent = parent;
            mImage = img;
            mPicture = pbx;
            mIndex = index;
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "Image note" : "图片注释";
            // With Manual start position, the dialog opens at whatever Location the caller sets;
            // the constructor sets none.
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 170);
            BackColor = Color.FromArgb(207, 221, 238);
            txtNote = new TextBox { Name = "txtNote", Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(10, 10), Size = new Size(300, 110) };
            // The picture's note takes precedence, so an edit that has not been saved yet is what
            // reappears in the box.
            txtNote.Text = pbx.mImageNote ?? img.ig_ImageNote ?? "";
            btnOK = new Button { Name = "btnOK", Text = english ? "OK" : "确定", Location = new Point(120, 130), Size = new Size(90, 28) };
            btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(220, 130), Size = new Size(90, 28) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            // Escape presses btnCancel, which closes the dialog without touching the image.
            CancelButton = btnCancel;
            Controls.Add(txtNote);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string note = txtNote.Text.Trim();
            mImage.ig_ImageNote = note;
            // Unsaved images have key 0 and are not mirrored. The loop updates every ImgListDB
            // entry with this key, not only the first.
            if (mImage.pk_ig != 0 && mParent.ImgListDB != null)
            {
                foreach (IMAGE img in mParent.ImgListDB)
                {
                    if (img.pk_ig == mImage.pk_ig)
                    {
                        img.ig_ImageNote = note;
                    }
                }
            }
            mPicture.mImageNote = note;
            mPicture.mImageNoteChanged = true;
            // ContentChangedState is the same flag the eye-type commands set when they change a
            // picture; Invalidate makes it redraw with the new note.
            mPicture.ContentChangedState = true;
            mPicture.Invalidate();
            // Set before Close so that a caller using ShowDialog receives OK.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
