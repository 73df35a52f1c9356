/*
 * Attaches the form's private-message handler to WebSocketHelper's static callback, then starts
 * the position chat, so the handler is already attached when that call runs.
 */
using DevExpress.XtraSplashScreen;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using CydaBex.baseForm;
using System.Media;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace CydaBex
{
    public partial class FormMain : DevExpress.XtraEditors.XtraForm
    {
            public void ChatWithPosition()
            {
                WebSocketHelper.CallBackPrivateEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackPrivateEvent);
                WebSocketHelper.ChatWithPosition();
            }
    }
}
