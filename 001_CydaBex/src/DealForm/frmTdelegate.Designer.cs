using System.Drawing;
using System.Windows.Forms;

namespace CydaBex.DealForm
{
    partial class frmTdelegate
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.panelTop = new Panel { Dock = DockStyle.Top, Height = 34, Name = "panelTop" };
            DealLayout.Label(panelTop, "当日委托", 10, 6, 120).Font = new Font("宋体", 12F, FontStyle.Bold);
            this.btnCancel = DealLayout.Button(panelTop, "btnCancel", "撤单", 140, 5);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.gridControl1 = DealLayout.Grid(this, "gridControl1");
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = DealLayout.Back;
            this.ClientSize = new Size(1050, 300);
            this.Controls.Add(this.panelTop);
            this.Name = "frmTdelegate";
            this.Text = "frmTdelegate";
            this.ResumeLayout(false);
        }

        private Panel panelTop;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraGrid.GridControl gridControl1;
    }
}
