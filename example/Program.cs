/*
 * Runs each library call through Run, which catches any exception, counts it as a failure and
 * prints one line per step, so Main exits with 0 only when no step threw. Steps run in a fixed
 * order: Seed writes the catalogue rows that later model steps look up, and those steps pass Oids
 * to each other through static fields. Any command-line argument sets show, which makes the
 * progress form visible. Main also notes whether the Timex registry key existed beforehand, so it
 * can delete the key at the end if it did not.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using TallaRen.GalnoRen.Support;
using TallaRen.GalnoRen.ZalmefenCommon;
using TallaRen.GalnoRen.ZalmefenCommon.DiscretOperation;
using TallaRen.GalnoRen.ZalmefenCommon.Interfaces;
using TallaRen.GalnoRen.ZalmefenCommon.Log;
using TallaRen.GalnoRen.ZalmefenCommon.Support;

namespace Example
{
    // Calls each part of the two libraries as a caller would and prints what it returns.
    // The Timex2 model calls are in Timex.cs.
    internal static partial class Program
    {
        /// <summary>
        /// Raised only by Run's catch block; a nonzero value turns the exit code into 1.
        /// </summary>
        static int failures;
        /// <summary>
        /// True when at least one argument is given; only Progress reads it.
        /// </summary>
        static bool show;

        [STAThread]
        static int Main(string[] args)
        {
            show = args.Length > 0;
            // The interface texts and the membership provider write the Timex key (language, connection); it is removed at the end unless it was there before.
            const string timexKey = @"Software\TallaRen\Timex";
            // Read before any step runs, because Texts and Membership write under this key.
            bool hadTimexKey;
            // The key is only opened to test that it exists, and the using block closes it again
            // at once.
            using (var key = Registry.CurrentUser.OpenSubKey(timexKey)) hadTimexKey = key != null;
            Run("archives", Archives);
            Run("connection settings", Connection);
            Run("progress form", Progress);
            Run("crash report", Crash);
            Run("logging", Logging);
            // Seed is not wrapped in Run, so an exception here ends the program instead of being
            // counted as a failure.
            Seed();
            Run("persist/find/reload", Persist);
            Run("events", Events);
            Run("event types/filters/view", EventTypes);
            Run("operator settings", OperatorSettings);
            Run("devices", Devices);
            Run("employees for terminal", EmpsForTerminal);
            Run("employee record", Employee);
            Run("worktime events", Worktime);
            Run("logical links", Links);
            Run("operations", Operations);
            Run("workstations/services", Workstations);
            Run("layouts/rounding/settings", Layouts);
            Run("interface texts", Texts);
            Run("membership", Membership);
            Run("UI helpers", UiHelpers);
            // The false argument stops DeleteSubKeyTree from throwing when the key is missing.
            if (!hadTimexKey) Registry.CurrentUser.DeleteSubKeyTree(timexKey, false);
            return failures == 0 ? 0 : 1;
        }

        static void Run(string name, Func<string> call)
        {
            string result;
            // The whole exception, with its stack trace, is printed after FAILED.
            try { result = call(); }
            catch (Exception ex) { failures++; result = "FAILED " + ex; }
            Console.WriteLine("{0}: {1}", name, result);
        }

        static string Archives()
        {
            byte[] zipped = Archiving.ZipToMemory(new byte[] { 1, 2, 3 }, "a.bin");
            // No step in this program writes a.zip; the returned count is printed exactly as
            // received.
            int unzipped = Archiving.Unzip("a.zip", Path.GetTempPath());
            string fromMemory;
            // An empty array goes in, and a NullReferenceException is turned into text, so this
            // case does not add to failures.
            try { fromMemory = "returned " + Archiving.UnzipFromMemory(new byte[0], "a.bin"); }
            catch (NullReferenceException) { fromMemory = "NullReferenceException"; }
            return string.Format("licence check refused: ZipToMemory={0}, Unzip={1}, UnzipFromMemory={2}",
                zipped == null ? "null" : zipped.Length + " bytes", unzipped, fromMemory);
        }

        static string Connection()
        {
            // A separate Example key is used, so this step never touches the Timex key that Main
            // restores.
            const string key = @"Software\TallaRen\Example";
            var cp = new ConnectionProperties("srv", "sa", "secret", true, "Timex");
            // The same properties go through both the secure and the plain registry paths, and
            // each is loaded back into a fresh object below.
            cp.SaveToSecureRegistry(key + @"\secure");
            cp.SaveToUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
            var secure = new ConnectionProperties();
            secure.LoadFromSecureRegistry(key + @"\secure");
            var plain = new ConnectionProperties();
            plain.LoadFromUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
            // Both subkeys are removed before the comparison, so nothing is left behind even when
            // the equality checks print False.
            Registry.CurrentUser.DeleteSubKeyTree(key);
            // The log form is printed instead of ConnectionString, and the round trips are
            // reported only as equal or not.
            return string.Format("log form \"{0}\"; loaded back (secure) equal={1}, (plain) equal={2}",
                cp.ConnectionStringForLog, secure.ConnectionString == cp.ConnectionString, plain.ConnectionString == cp.ConnectionString);
        }

        static string Progress()
        {
            // The form is disposed when the using block ends, whether or not it was shown.
            using (var form = new DiscretOperationXtraForm())
            {
                if (show) { form.Show(); Application.DoEvents(); }
                // All calls go through the ILogging interface taken from the form, so what is
                // printed is what the form recorded from those calls.
                ILogging log = form.Logger;
                log.LogOperationStart("Import", 4);
                log.IncCounter(1);
                log.AppendComment("first item");
                log.LogTaskFailed(2);
                // Pumps messages once and waits 1.5 s so the visible form can repaint before it
                // closes; none of this happens without show.
                if (show) { Application.DoEvents(); System.Threading.Thread.Sleep(1500); form.Close(); }
                // The first row is read only after all four logging calls, so its progress and
                // status reflect every one of them.
                var op = form.OperationInfos[0];
                return string.Format("row \"{0}\" progress {1}%, status {2}, details \"{3}\", form status {4}",
                    op.Name, op.Progress, op.Status, op.Details.Trim(), form.Status);
            }
        }

        static string Crash()
        {
            Bugs.CatchException();
            string shown = null;
            // A Windows Forms timer ticks only while a message loop is pumping, so it reaches the
            // report only while OnException keeps such a loop running.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var report = Application.OpenForms.OfType<ReporterXtraForm>().FirstOrDefault();
                // While no report form is open yet, the tick does nothing and the timer keeps
                // polling every 200 ms.
                if (report == null) return;
                // Stopped before Close, so a later tick cannot act on the form while it is
                // closing.
                timer.Stop();
                // Only the first TextBox placed directly on the form is read; if there is none,
                // shown stays null.
                shown = report.Controls.OfType<TextBox>().Select(t => t.Text).FirstOrDefault();
                report.Close();
            };
            timer.Start();
            Bugs.OnException(new InvalidOperationException("example crash"));
            timer.Dispose();
            // A null text becomes empty, so the result still prints, and only the first line of
            // the report text is kept.
            return "report showed: " + (shown ?? "").Split('\n')[0].Trim();
        }

        static string Logging()
        {
            ZalmefenLog.Session.LogString("Example", "hello");
            ZalmefenLog.Session.WatchInt("Count", 3);
            Extensions.Log(new ApplicationException("logged"));
            // The log file is read back after the three writes above.
            var lines = File.ReadAllLines(ZalmefenLog.LogFile);
            return string.Format("{0} has {1} lines, last: {2}", ZalmefenLog.LogFile, lines.Length,
                lines.Reverse().First(l => l.Contains("\t")));
        }
    }
}
