using System.Windows.Forms;

namespace CydaBex.KForm
{
    /// <summary>
    /// The chart host shown in FormMain's panelCenter (K-line chart, symbol info, depth and trade
    /// detail). Its content comes with the chart work; these are the members FormMain calls.
    /// </summary>
    public partial class frmkline : Form
    {
        /// <summary>Who changed the symbol ("inside": the main window).</summary>
        public string callFrom { get; set; }

        public void RefreshColInfo() { }
        public void RefreshDepth() { }
        public void RefreshDepthDetail() { }
        public void RefreshDetailPanel() { }
        public void RefreshPortfolio() { }
        public void SetOrders() { }
        public void ChangedSymbol() { }
        public void RefreshSize() { }
    }
}
