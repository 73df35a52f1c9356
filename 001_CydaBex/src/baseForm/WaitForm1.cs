/*
 * Draws a small dark wait panel with a caption line and a description line, which the splash
 * screen manager updates through the two overrides.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CydaBex.baseForm
{
    /// <summary>The wait form that FormWaiting's splash screen manager shows.</summary>
    public class WaitForm1 : DevExpress.XtraWaitForm.WaitForm
    {
        private readonly Label lblCaption = new Label();
        private readonly Label lblDescription = new Label();

        /// <summary>
        /// Both labels start with default text until SetCaption or SetDescription replaces it.
        /// </summary>
        public WaitForm1()
        {
            BackColor = Color.FromArgb(58, 58, 58);
            ClientSize = new Size(240, 64);
            lblCaption.SetBounds(12, 10, 216, 20);
            lblCaption.ForeColor = Color.FromArgb(240, 240, 240);
            lblCaption.Text = "请稍候";
            lblDescription.SetBounds(12, 34, 216, 20);
            lblDescription.ForeColor = Color.FromArgb(205, 205, 205);
            lblDescription.Text = "正在加载...";
            Controls.Add(lblCaption);
            Controls.Add(lblDescription);
        }

        /// <summary>
        /// Only the label text changes; size and position stay as the constructor set them.
        /// </summary>
        public override void SetCaption(string caption)
        {
            lblCaption.Text = caption;
        }

        public override void SetDescription(string description)
        {
            lblDescription.Text = description;
        }
    }
}
