/*
 * Drives the crash reporter and checks both the log file and the window it opens.
 * CloseTheFormThatOpens polls with a WinForms timer whose Tick runs on the message loop of the
 * modal dialog opened by show(). The timer grabs the first open form, records it and closes it,
 * which lets show() return.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TallaRen.GalnoRen.Support;
using TallaRen.GalnoRen.ZalmefenCommon.Log;
using TallaRen.GalnoRen.ZalmefenCommon.Support;
using Xunit;

namespace Tests.ZalmefenCommon
{
    [Collection("ZalmefenCommon")]
    public class BugsTests
    {
        /// <summary>Runs show and closes the first form it opens, whatever it is; returns that form's
        /// type name, caption and text box text, or null when none opened.</summary>
        static string[] CloseTheFormThatOpens(Action show)
        {
            string[] seen = null;
            // This is the WinForms timer, whose Tick runs on this thread's message loop while the
            // dialog is open; if no form opens, it never fires and seen stays null.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (form == null)
                    return;
                // The timer is stopped before Close, so a later tick cannot capture a second form.
                timer.Stop();
                seen = new[] { form.GetType().Name, form.Text, string.Concat(form.Controls.OfType<TextBox>().Select(t => t.Text)) };
                form.Close();
            };
            timer.Start();
            show();
            timer.Dispose();
            return seen;
        }

        [Fact]
        public void OnExceptionLogsTheExceptionAndShowsItInTheReport()
        {
            string text = "crash " + Guid.NewGuid();
            var seen = CloseTheFormThatOpens(() => Bugs.OnException(new InvalidOperationException(text)));

            // The report must be written to the log file as well as shown in the report form's
            // text box.
            Assert.Contains("System.InvalidOperationException: " + text, File.ReadAllText(ZalmefenLog.LogFile));
            Assert.Equal(nameof(ReporterXtraForm), seen[0]);
            Assert.Contains("System.InvalidOperationException: " + text, seen[2]);
        }

        // With the log file held by another writer, logging fails and a message box reports it.
        [Fact]
        public void WhenLoggingFailsAMessageBoxIsShownInstead()
        {
            // Writing a line first makes sure the log file exists, because FileMode.Open throws if
            // it is missing.
            ZalmefenLog.Session.LogString("before", "the file is held");
            string[] seen;
            // FileShare.None keeps every other writer out of the file, so the logger's write fails
            // while this stream is open.
            using (new FileStream(ZalmefenLog.LogFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                seen = CloseTheFormThatOpens(() => Bugs.OnException(new InvalidOperationException("unlogged")));

            Assert.NotEqual(nameof(ReporterXtraForm), seen[0]);
            // The message box caption is expected to be the product name followed by the product
            // version.
            Assert.Equal(Application.ProductName + " " + Application.ProductVersion, seen[1]);
            Assert.DoesNotContain("unlogged", File.ReadAllText(ZalmefenLog.LogFile));
        }

        // CatchException hooks the interface thread's exceptions to the same report.
        [Fact]
        public void CaughtThreadExceptionsAreReported()
        {
            Bugs.CatchException();
            string text = "thread " + Guid.NewGuid();
            // OnThreadException raises the Application.ThreadException event on this thread, as an
            // unhandled exception on the interface thread would.
            var seen = CloseTheFormThatOpens(() => Application.OnThreadException(new InvalidOperationException(text)));

            Assert.Equal(nameof(ReporterXtraForm), seen[0]);
            Assert.Contains("System.InvalidOperationException: " + text, seen[2]);
        }
    }
}
