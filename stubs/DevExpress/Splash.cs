// Stand-in for DevExpress.XtraSplashScreen.SplashScreenManager and DevExpress.XtraWaitForm.WaitForm:
// the wait form runs on a thread of its own, so it keeps painting while the UI thread is busy.
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    public partial class WaitForm : Form
    {
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
        }

        public virtual void SetCaption(string caption) { }

        public virtual void SetDescription(string description) { }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public partial class SplashScreenManager : Component
    {
        private readonly Type waitFormType;
        private Form waitForm;

        /// <summary>
        /// The parent form and both fade flags are ignored here, so the wait form always opens
        /// centred on the screen with no fading, unlike DevExpress, which fades it in and out when
        /// those flags are set.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type waitFormType, bool useFadeIn, bool useFadeOut)
        {
            this.waitFormType = waitFormType;
        }

        public bool IsSplashFormVisible
        {
            get { return waitForm != null; }
        }

        public void ShowWaitForm()
        {
            if (waitForm != null)
            {
                throw new InvalidOperationException("The wait form is already shown.");
            }
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                waitForm = (Form)Activator.CreateInstance(waitFormType);
                waitForm.Shown += (s, e) => shown.Set();
                Application.Run(waitForm);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            shown.WaitOne(5000);
        }

        public void CloseWaitForm()
        {
            Form form = waitForm;
            waitForm = null;
            if (form == null)
            {
                throw new InvalidOperationException("No wait form is shown.");
            }
            if (form.IsHandleCreated)
            {
                form.BeginInvoke(new Action(form.Close));
            }
        }
    }
}
