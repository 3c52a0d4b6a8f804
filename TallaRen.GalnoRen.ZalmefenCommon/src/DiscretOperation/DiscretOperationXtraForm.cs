using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using TallaRen.GalnoRen.ZalmefenCommon.Interfaces;
using TallaRen.GalnoRen.ZalmefenCommon.Log;

namespace TallaRen.GalnoRen.ZalmefenCommon.DiscretOperation
{
    /// <summary>
    /// Lists the operations of a long task, one row per OperationInfo (name, status image,
    /// progress percent, details). A caller runs its task through Logger.
    /// </summary>
    public class DiscretOperationXtraForm : XtraForm
    {
        /// <summary>
        /// Status images by OperationInfo.Status; the pictures are blank placeholders.
        /// </summary>
        internal readonly ImageCollection imageCollection1 = new ImageCollection();

        private readonly DataGridView grid = new DataGridView();

        private int status;

        public DiscretOperationXtraForm()
        {
            for (int i = 0; i < 3; i++)
            {
                imageCollection1.Images.Add(new Bitmap(16, 16));
            }

            OperationInfos = new List<OperationInfo>();

            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Операция", Width = 200 });
            var statusColumn = new DataGridViewImageColumn { HeaderText = "", Width = 24 };
            statusColumn.DefaultCellStyle.NullValue = null;
            grid.Columns.Add(statusColumn);
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "%", Width = 40 });
            var detailsColumn = new DataGridViewTextBoxColumn { HeaderText = "Подробности", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
            detailsColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.Columns.Add(detailsColumn);
            Controls.Add(grid);

            Text = "Выполнение операций";
            ClientSize = new Size(600, 300);

            Logger = new DiscretFormLogger(this);
        }

        /// <summary>
        /// Reports the task's operations to this form.
        /// </summary>
        public ILogging Logger { get; private set; }

        public List<OperationInfo> OperationInfos { get; private set; }

        /// <summary>
        /// Status code of the task; it is shown as the status of the current (last) operation.
        /// </summary>
        public int Status
        {
            get { return status; }
            set
            {
                status = value;
                OnUiThread(() =>
                {
                    if (OperationInfos.Count > 0)
                    {
                        OperationInfos[OperationInfos.Count - 1].Status = value;
                    }
                    UpdateRows();
                });
            }
        }

        /// <summary>
        /// Writes the details of the last operation to the log before the next one starts.
        /// </summary>
        public void LogLastOperationDetail()
        {
            if (OperationInfos.Count > 0)
            {
                OperationInfo last = OperationInfos[OperationInfos.Count - 1];
                ZalmefenLog.Session.LogString(last.Name, last.Details);
            }
        }

        public void ThreadSafeAdd(OperationInfo info)
        {
            OnUiThread(() =>
            {
                OperationInfos.Add(info);
                UpdateRows();
            });
        }

        /// <summary>
        /// Shows the rows again after the progress of the current operation changed to progress.
        /// </summary>
        public void RefreshGrid(int progress)
        {
            OnUiThread(UpdateRows);
        }

        public void AppendDetail(OperationInfo info, string text)
        {
            OnUiThread(() =>
            {
                int index = OperationInfos.IndexOf(info);
                if (index >= 0 && index < grid.Rows.Count)
                {
                    DataGridViewCell cell = grid.Rows[index].Cells[3];
                    cell.Value = cell.Value as string + text;
                }
            });
        }

        private void UpdateRows()
        {
            for (int i = 0; i < OperationInfos.Count; i++)
            {
                if (i == grid.Rows.Count)
                {
                    grid.Rows.Add();
                }
                OperationInfo info = OperationInfos[i];
                DataGridViewRow row = grid.Rows[i];
                row.Cells[0].Value = info.Name;
                row.Cells[1].Value = info.ImageStatus;
                row.Cells[2].Value = info.Progress;
                row.Cells[3].Value = info.Details;
            }
        }

        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
