/*
 * Base class with no members, extended by PanelIndictor, PanelK and PanelVol.
 */
namespace CydaBex.Kline
{
    public class PanelObject
    {
        public PanelObject()
        {
        }
    }
}
