/*
 * Shows a read-only dialog with the tail of the library log, starting at the last line marked as
 * an exception header. The text is read once, when the form is constructed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TallaRen.GalnoRen.ZalmefenCommon.Log;

namespace TallaRen.GalnoRen.Support
{
    /// <summary>
    /// Crash report dialog: shows what the log holds for the last exception.
    /// </summary>
    public class ReporterXtraForm : XtraForm
    {
        private readonly TextBox reportTextBox = new TextBox();

        public ReporterXtraForm()
        {
            reportTextBox.Multiline = true;
            reportTextBox.ReadOnly = true;
            reportTextBox.ScrollBars = ScrollBars.Both;
            reportTextBox.WordWrap = false;
            reportTextBox.Dock = DockStyle.Fill;
            reportTextBox.Text = LastExceptionEntry();

            var closeButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // Order matters: WinForms docks the later-added button first, so the Fill text box
            // takes the space left above it.
            Controls.Add(reportTextBox);
            Controls.Add(closeButton);
            AcceptButton = closeButton;

            Text = "Непредвиденная ситуация";
            ClientSize = new Size(600, 400);
        }

        /// <summary>
        /// The log text from the header of the last exception entry to the end of the log.
        /// </summary>
        private static string LastExceptionEntry()
        {
            string[] lines = File.ReadAllLines(ZalmefenLog.LogFile);
            // Starting at lines.Length means that, if no header is found, the copy below is empty
            // and the dialog shows no text.
            int start = lines.Length;
            for (int i = lines.Length - 1; i >= 0; i--)
            {
                string[] fields = lines[i].Split('\t');
                // A header has at least four tab-separated fields with "Exception" third, e.g.
                // "a\tb\tException\tmsg"; the backward scan stops at the newest one.
                if (fields.Length >= 4 && fields[2] == "Exception")
                {
                    start = i;
                    break;
                }
            }
            var entry = new string[lines.Length - start];
            Array.Copy(lines, start, entry, 0, entry.Length);
            return string.Join(Environment.NewLine, entry);
        }
    }
}
