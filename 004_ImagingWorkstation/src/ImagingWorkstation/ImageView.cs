/*
 * Opens one image in a black, centered 1000×780 window, zoomed to fit while keeping its
 * proportions; a double-click on the picture or Escape closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation
{
    /// <summary>Shows one image large, scaled to the window.</summary>
    public class ImageView : Form
    {
        public ImageView(Image image)
        {
            Text = Language.getInstance().getLanguageState() ? "Image" : "图像";
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1000, 780);
            BackColor = Color.Black;
            KeyPreview = true;
            PictureBox picture = new PictureBox { Name = "pbImage", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            if (image != null)
            {
                // Draws into a new Bitmap so the view keeps its own copy; a null image leaves the
                // window empty.
                picture.Image = new Bitmap(image);
            }
            picture.DoubleClick += (s, e) => Close();
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Controls.Add(picture);
        }
    }
}
