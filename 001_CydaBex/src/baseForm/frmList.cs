using System.Windows.Forms;
using CydaBex.Entity;

namespace CydaBex.baseForm
{
    /// <summary>
    /// The quote list shown in FormMain's panelCenter. Its grid and behaviour come with the quote
    /// list work; these are the members FormMain calls.
    /// </summary>
    public partial class frmList : Form
    {
        public frmList()
        {
            BackColor = System.Drawing.Color.FromArgb(35, 35, 35);
        }

        /// <summary>The row before the latest trade (symbol and last price).</summary>
        public EntityCollection oldRow { get; set; }

        public void RefreshGrid()
        {
        }

        public void GridView1FocusChanged(string symbol)
        {
        }

        public void GridViewEnter()
        {
        }
    }
}
