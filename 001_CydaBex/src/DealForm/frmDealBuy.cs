using System.Windows.Forms;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's buy and sell form; its content comes with the deal area work.</summary>
    public partial class frmDealBuy : Form
    {
        public void RefreshSymbolName() { }
        public void BindgridControlDeal() { }
        public void BindgridControlDelegate() { }
        public void BindgridControlPosition() { }
        public void RefreshMoneyDisplay() { }
        public void RefreshlblQuantity() { }
        public void GetPrice() { }
    }
}
