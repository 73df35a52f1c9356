/*
 * Starts the desktop application by setting up log4net file logging and routing unhandled
 * exceptions to handlers that log their messages. It then applies DevExpress skins and the
 * baseForm.LocalizationCHS editor localizer, and runs FrmLogin as the main form until that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace CydaBex
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Logs go to CydaBex.log beside the program.
                log4net.Appender.FileAppender logFile = new log4net.Appender.FileAppender();
                logFile.File = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CydaBex.log");
                logFile.Layout = new log4net.Layout.PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                // ActivateOptions applies the File and Layout settings, and the appender must be
                // activated before BasicConfigurator attaches it.
                logFile.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(logFile);
                // The mode must be set before any form is created; CatchException sends UI-thread
                // exceptions to Application_ThreadException instead of the default error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                DevExpress.UserSkins.BonusSkins.Register();
                // Skins are enabled before the first form is built so that FrmLogin picks them up.
                DevExpress.Skins.SkinManager.EnableFormSkins();
                DevExpress.XtraEditors.Controls.Localizer.Active = new baseForm.LocalizationCHS();
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmLogin());
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, at Info level, under the Program logger.
                log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Info(ex.Message);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject can be an object that is not an Exception, and then nothing is
                // logged.
                Exception error = e.ExceptionObject as Exception;
                if (error != null)
                {
                    log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Info(error.Message);
                }
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Info(ex.Message);
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Info(e.Exception.Message);
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Info(ex.Message);
            }
        }
    }
}
