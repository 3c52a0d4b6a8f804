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
        [Fact]
        public void OnExceptionLogsTheExceptionAndShowsItInTheReport()
        {
            string shown = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var report = Application.OpenForms.OfType<ReporterXtraForm>().FirstOrDefault();
                if (report == null)
                    return;
                timer.Stop();
                shown = report.Controls.OfType<TextBox>().Single().Text;
                report.Close();
            };
            timer.Start();

            string text = "crash " + Guid.NewGuid();
            Bugs.OnException(new InvalidOperationException(text));
            timer.Dispose();

            Assert.Contains("System.InvalidOperationException: " + text, File.ReadAllText(ZalmefenLog.LogFile));
            Assert.Contains("System.InvalidOperationException: " + text, shown);
        }
    }
}
