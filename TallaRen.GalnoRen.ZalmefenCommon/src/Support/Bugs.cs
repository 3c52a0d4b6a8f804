/*
 * Sends unhandled exceptions from both the WinForms UI thread and the application domain into one
 * handler. That handler logs the exception and shows a report dialog, and falls back to a message
 * box if either step throws. CatchException must run at startup before any of this applies.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TallaRen.GalnoRen.ZalmefenCommon.Log;

namespace TallaRen.GalnoRen.ZalmefenCommon.Support
{
    public class Bugs
    {
        /// <summary>
        /// Each call adds another subscription, so calling it twice reports every exception twice.
        /// </summary>
        public static void CatchException(
           )
        {
            AppDomain.CurrentDomain.UnhandledException += DomainUnhandledException;
            Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);
        }

        static private void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            OnException(e.Exception);
        }

        static public void OnException(
            Exception exception
            )
        {
            try
            {
                ZalmefenLog.Session.LogException(
                    exception
                    );
                
                // ShowDialog blocks the calling thread until the user closes the report form.
                new TallaRen.GalnoRen.Support.ReporterXtraForm().ShowDialog();
            }
            catch( Exception exceptionNew )
            {
                // Both the new exception and the original go into the message, so neither is lost
                // when logging or the dialog fails.
                string errorMessage =
                    "Непредвиденная ситуация при работе программы: "
                    + exceptionNew
                    + " при обработке исключения "
                    + exception
                    ;

                MessageBox.Show(
                    errorMessage,
                    Application.ProductName + " " + Application.ProductVersion,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
            }
        }

        static private void DomainUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject is typed as object, so a thrown non-Exception object arrives here as
            // null.
            OnException(
                exception: args.ExceptionObject as Exception
                );

            // When the runtime is already terminating, the process exits with code -1 once
            // reporting is done.
            if (args.IsTerminating)
            {
                Environment.Exit(-1);
            }
        }
    }
}
