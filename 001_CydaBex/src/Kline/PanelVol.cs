/*
 * Subclass of PanelObject that declares only an empty constructor.
 */
namespace CydaBex.Kline
{
    public class PanelVol : PanelObject
    {
        public PanelVol()
        {
        }
    }
}
