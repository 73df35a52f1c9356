/*
 * A base XtraForm that sets a shared blue foreground colour, font-based autoscaling and
 * KeyPreview, so the form sees key presses before its focused control does.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CydaBex.baseForm
{
    /// <summary>
    /// 基础窗体
    /// </summary>
    public class FormBase : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;

        public FormBase()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // FormBase
            //
            this.Appearance.ForeColor = Color.FromArgb(73, 134, 183);
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 288);
            this.KeyPreview = true;
            this.Name = "FormBase";
            this.Text = "FormBase";
            this.ResumeLayout(false);
        }
    }
}
