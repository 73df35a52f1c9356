/*
 * Displays a fixed message label and has no logic beyond building the designer layout.
 */
#region Using directives

using System.Windows.Forms;
using CydaBex.baseForm;
using DevExpress.XtraEditors;

#endregion
namespace CydaBex.DealForm
{
    public partial class UCpayPwdReset : UserControl
    {
        public UCpayPwdReset()
        {
            InitializeComponent();
        }
    }
}
