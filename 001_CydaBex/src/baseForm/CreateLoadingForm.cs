/*
 * Shows and hides a DevExpress wait form through one static FormWaiting, whose SplashScreenManager
 * displays WaitForm1. Show creates the host on first use and reuses it after that. Close hides the
 * wait form and drops the host, so the next Show builds a fresh one.
 */
using System;
using System.Windows.Forms;

namespace CydaBex.baseForm
{
    /// <summary>
    /// 加载窗口【窗口的事件在UI线程可能触发不了，主线程进入死循环，界面被冻结】
    /// 有的时候，需要进行大量处理工作，在处理工作期间，可能需要出现一个加载窗口提示现在正在进行处理，请用户等待
    /// </summary>
    public class CreateLoadingForm
    {
        #region 变量定义
        private delegate void CloseForms(); //关闭Form
        private delegate void ShowForms(); //显示Form
        private static FormWaiting fm = null; //启动界面
        #endregion

        #region 显示启动界面
        /// <summary>
        /// Show
        /// </summary>
        public static void Show()
        {
            ShowForm();
        }

        private static void ShowForm()
        {
            try
            {
                if (fm == null)
                {
                    fm = new FormWaiting();
                }
                fm.splashScreenManager1.ShowWaitForm();
            }
            catch (Exception)
            {
                // If showing fails, it tries to close any wait form that might be half-open.
                fm.splashScreenManager1.CloseWaitForm();
            }
        }
        #endregion

        #region 关闭启动界面
        public static void Close()
        {
            if (fm != null)
            {
                CloseForm();
            }
        }

        private static void CloseForm()
        {
            if (fm != null)
            {
                if (fm.splashScreenManager1 != null)
                {
                    try
                    {
                        // Errors from closing, such as no wait form being shown, are ignored. The
                        // reference is still cleared either way.
                        fm.splashScreenManager1.CloseWaitForm();
                    }
                    catch (Exception) { }
                    fm = null;
                }
            }
        }
        #endregion
    }
}
