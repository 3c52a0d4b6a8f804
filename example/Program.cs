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
    // Calls each job of the two libraries as a caller would and prints what it returns.
    // Jobs 6 to 20 (the Timex2 model) are in Timex.cs.
    internal static partial class Program
    {
        static int failures;
        static bool show;

        [STAThread]
        static int Main(string[] args)
        {
            show = args.Length > 0;
            // Jobs 18 and 19 write the Timex key (language, connection); it is removed at the end unless it was there before.
            const string timexKey = @"Software\TallaRen\Timex";
            bool hadTimexKey;
            using (var key = Registry.CurrentUser.OpenSubKey(timexKey)) hadTimexKey = key != null;
            Job(1, "archives", Archives);
            Job(2, "connection settings", Connection);
            Job(3, "progress form", Progress);
            Job(4, "crash report", Crash);
            Job(5, "logging", Logging);
            Seed();
            Job(6, "persist/find/reload", Persist);
            Job(7, "events", Events);
            Job(8, "event types/filters/view", EventTypes);
            Job(9, "operator settings", OperatorSettings);
            Job(10, "devices", Devices);
            Job(11, "employees for terminal", EmpsForTerminal);
            Job(12, "employee record", Employee);
            Job(13, "worktime events", Worktime);
            Job(14, "logical links", Links);
            Job(15, "operations", Operations);
            Job(16, "workstations/services", Workstations);
            Job(17, "layouts/rounding/settings", Layouts);
            Job(18, "interface texts", Texts);
            Job(19, "membership", Membership);
            Job(20, "UI helpers", UiHelpers);
            if (!hadTimexKey) Registry.CurrentUser.DeleteSubKeyTree(timexKey, false);
            return failures == 0 ? 0 : 1;
        }

        static void Job(int number, string name, Func<string> job)
        {
            string result;
            try { result = job(); }
            catch (Exception ex) { failures++; result = "FAILED " + ex; }
            Console.WriteLine("job {0} {1}: {2}", number, name, result);
        }

        static string Archives()
        {
            byte[] zipped = Archiving.ZipToMemory(new byte[] { 1, 2, 3 }, "a.bin");
            int unzipped = Archiving.Unzip("a.zip", Path.GetTempPath());
            string fromMemory;
            try { fromMemory = "returned " + Archiving.UnzipFromMemory(new byte[0], "a.bin"); }
            catch (NullReferenceException) { fromMemory = "NullReferenceException"; }
            return string.Format("licence check refused: ZipToMemory={0}, Unzip={1}, UnzipFromMemory={2}",
                zipped == null ? "null" : zipped.Length + " bytes", unzipped, fromMemory);
        }

        static string Connection()
        {
            const string key = @"Software\TallaRen\Example";
            var cp = new ConnectionProperties("srv", "sa", "secret", true, "Timex");
            cp.SaveToSecureRegistry(key + @"\secure");
            cp.SaveToUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
            var secure = new ConnectionProperties();
            secure.LoadFromSecureRegistry(key + @"\secure");
            var plain = new ConnectionProperties();
            plain.LoadFromUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
            Registry.CurrentUser.DeleteSubKeyTree(key);
            return string.Format("log form \"{0}\"; loaded back (secure) equal={1}, (plain) equal={2}",
                cp.ConnectionStringForLog, secure.ConnectionString == cp.ConnectionString, plain.ConnectionString == cp.ConnectionString);
        }

        static string Progress()
        {
            using (var form = new DiscretOperationXtraForm())
            {
                if (show) { form.Show(); Application.DoEvents(); }
                ILogging log = form.Logger;
                log.LogOperationStart("Import", 4);
                log.IncCounter(1);
                log.AppendComment("first item");
                log.LogTaskFailed(2);
                if (show) { Application.DoEvents(); System.Threading.Thread.Sleep(1500); form.Close(); }
                var op = form.OperationInfos[0];
                return string.Format("row \"{0}\" progress {1}%, status {2}, details \"{3}\", form status {4}",
                    op.Name, op.Progress, op.Status, op.Details.Trim(), form.Status);
            }
        }

        static string Crash()
        {
            Bugs.CatchException();
            string shown = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var report = Application.OpenForms.OfType<ReporterXtraForm>().FirstOrDefault();
                if (report == null) return;
                timer.Stop();
                shown = report.Controls.OfType<TextBox>().Select(t => t.Text).FirstOrDefault();
                report.Close();
            };
            timer.Start();
            Bugs.OnException(new InvalidOperationException("example crash"));
            timer.Dispose();
            return "report showed: " + (shown ?? "").Split('\n')[0].Trim();
        }

        static string Logging()
        {
            ZalmefenLog.Session.LogString("Example", "hello");
            ZalmefenLog.Session.WatchInt("Count", 3);
            Extensions.Log(new ApplicationException("logged"));
            var lines = File.ReadAllLines(ZalmefenLog.LogFile);
            return string.Format("{0} has {1} lines, last: {2}", ZalmefenLog.LogFile, lines.Length,
                lines.Reverse().First(l => l.Contains("\t")));
        }
    }
}
