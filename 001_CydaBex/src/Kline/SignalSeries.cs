/*
 * Describes one chart signal marker: a value, a shape type, a color and a drag flag, all settable
 * after construction. GetGPByType turns the shape type into a new closed GraphicsPath anchored at
 * (x, y), which the caller then draws and disposes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CydaBex.Kline
{
    public class SignalSeries
    {
        private SignalType signal;
        private double value;
        private Color signalColor = Color.Red;
        private bool canDrag;

        public SignalSeries(double value, SignalType st, Color stColor, bool canDrag)
        {
            this.value = value;
            this.signal = st;
            this.signalColor = stColor;
            this.canDrag = canDrag;
        }

        public SignalType Signal { get { return signal; } set { signal = value; } }
        public double Value { get { return value; } set { this.value = value; } }
        public bool CanDrag { get { return canDrag; } set { canDrag = value; } }
        public Color SignalColor { get { return signalColor; } set { signalColor = value; } }

        public GraphicsPath GetGPByType(float x, float y, int width)
        {
            // Any width above 10 becomes 14, so 11 grows while 40 shrinks, and widths up to 10 are
            // kept. Half, quarter and three-halves widths use integer division; e.g. 14 gives 7, 3
            // and 21.
            if (width>10)
            {
                width = 14;
            }
            GraphicsPath gp = new GraphicsPath();
            switch (signal)
            {
                // The tip is at (x, y) and the shape extends toward larger y: a head down to
                // y+width spanning x±width/2, then a tail x±width/4 wide down to y+width*3/2.
                case SignalType.UpArrow:
                    gp.AddLine(x, y, x + width / 2, y + width);
                    gp.AddLine(x + width / 2, y + width, x + width / 4, y + width);
                    gp.AddLine(x + width / 4, y + width, x + width / 4, y + width * 3 / 2);
                    gp.AddLine(x + width / 4, y + width * 3 / 2, x - width / 4, y + width * 3 / 2);
                    gp.AddLine(x - width / 4, y + width * 3 / 2, x - width / 4, y + width);
                    gp.AddLine(x - width / 4, y + width, x - width / 2, y + width);
                    gp.AddLine(x - width / 2, y + width, x, y);
                    gp.CloseFigure();
                    break;
                // Mirror of the previous case about y, so the shape extends toward smaller y.
                case SignalType.DownArrow:
                    gp.AddLine(x, y, x + width / 2, y - width);
                    gp.AddLine(x + width / 2, y - width, x + width / 4, y - width);
                    gp.AddLine(x + width / 4, y - width, x + width / 4, y - width * 3 / 2);
                    gp.AddLine(x + width / 4, y - width * 3 / 2, x - width / 4, y - width * 3 / 2);
                    gp.AddLine(x - width / 4, y - width * 3 / 2, x - width / 4, y - width);
                    gp.AddLine(x - width / 4, y - width, x - width / 2, y - width);
                    gp.AddLine(x - width / 2, y - width, x, y);
                    gp.CloseFigure();
                    break;
                // Only the head triangle of the matching tailed shape, with no tail.
                case SignalType.UpArrowWithOutTail:
                    gp.AddLine(x, y, x + width / 2, y + width);
                    gp.AddLine(x + width / 2, y + width, x - width / 2, y + width);
                    gp.AddLine(x - width / 2, y + width, x, y);
                    gp.CloseFigure();
                    break;
                case SignalType.DownArrowWithOutTail:
                    gp.AddLine(x, y, x + width / 2, y - width);
                    gp.AddLine(x + width / 2, y - width, x - width / 2, y - width);
                    gp.AddLine(x - width / 2, y - width, x, y);
                    gp.CloseFigure();
                    break;
                // A triangle centered on (x, y), width across in both directions, with one vertex
                // at (x+width/2, y) and the opposite side on the vertical line x-width/2.
                case SignalType.LeftArrow:
                    gp.AddLine(x + width / 2, y, x - width / 2, y - width / 2);
                    gp.AddLine(x - width / 2, y - width / 2, x - width / 2, y + width / 2);
                    gp.AddLine(x - width / 2, y + width / 2, x + width / 2, y);
                    gp.CloseFigure();
                    break;
                // The same triangle mirrored about x, with its vertex at (x-width/2, y).
                case SignalType.RightArrow:
                    gp.AddLine(x - width / 2, y, x + width / 2, y - width / 2);
                    gp.AddLine(x + width / 2, y - width / 2, x + width / 2, y + width / 2);
                    gp.AddLine(x + width / 2, y + width / 2, x - width / 2, y);
                    gp.CloseFigure();
                    break;
            }
            // Any other signal value returns an empty path.
            return gp;
        }
    }
}
