/*
 * A hidden host form whose only job is to own a SplashScreenManager bound to WaitForm1.
 * CreateLoadingForm shows and hides the wait form through that manager.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace CydaBex.baseForm
{
    public class FormWaiting : Form
    {
        #region 构造函数
        public FormWaiting()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 设置控件
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), true, true);
            this.SuspendLayout();
            // 
            // FormWaiting
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 157);
            this.Name = "FormWaiting";
            this.Text = "FormWaiting";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Public so that CreateLoadingForm can call ShowWaitForm and CloseWaitForm on it directly.
        /// </summary>
        public DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;

        #endregion
    }
}
