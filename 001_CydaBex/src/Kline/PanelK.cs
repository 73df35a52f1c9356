/*
 * Subclass of PanelObject that declares only an empty constructor.
 */
using System.Drawing.Drawing2D;

namespace CydaBex.Kline
{
    public class PanelK : PanelObject
    {
        public PanelK()
        {
        }
    }
}
