// Stand-in for AForge.Imaging.Filters.ResizeBicubic (no package here): resizes a bitmap to the
// filter's size with bicubic interpolation, through System.Drawing.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AForge.Imaging.Filters
{
    public class ResizeBicubic
    {
        public ResizeBicubic(int newWidth, int newHeight)
        {
            NewWidth = newWidth;
            NewHeight = newHeight;
        }

        public int NewWidth { get; set; }
        public int NewHeight { get; set; }

        public Bitmap Apply(Bitmap image)
        {
            Bitmap result = new Bitmap(NewWidth, NewHeight);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(image, new Rectangle(0, 0, NewWidth, NewHeight));
            }
            return result;
        }
    }
}
