/*
 * Holds one entry in a DiscretOperationXtraForm's list of operations: its name, details, start
 * time, status and progress. The first constructor adds a given entry directly to the form with
 * allItems fixed at 100, while the counted constructors log the start and add through
 * ThreadSafeAdd. Progress changes flow through ExecutedItems, which asks the form to redraw.
 * Dispose only clears Form, after which ImageStatus, AppendDetail and the ExecutedItems setter
 * cannot be used.
 */
using System;
using System.Drawing;
using TallaRen.GalnoRen.ZalmefenCommon.Log;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting.Native;

namespace TallaRen.GalnoRen.ZalmefenCommon.DiscretOperation
{
    public sealed class OperationInfo : IDisposable
    {
        private readonly int allItems;
        private readonly ProgressBarControl progressBarControl;
        private readonly ReflectorBar reflectorBar;
        private int executedItems;

        public OperationInfo(string name, string details, DateTime begin, int status, int percent, DiscretOperationXtraForm form)
        {
            Form = form;
            Name = name;
            Details = details;
            Begin = begin;
            Status = status;
            // Fixing the total at 100 makes the given percent act as executed items, so a percent
            // of 40 gives Progress 40*100/100 = 40.
            allItems = 100;
            executedItems = percent;
            form.OperationInfos.Add(this);
        }

        public OperationInfo(string operationName, int allItems, DiscretOperationXtraForm form)
        {
            form.LogLastOperationDetail();
            ZalmefenLog.Session.LogString(operationName, allItems.ToString());
            Name = operationName;
            Begin = DateTime.Now;
            this.allItems = allItems;
            Form = form;
            form.ThreadSafeAdd(this);
        }

        public OperationInfo(string operationName, DiscretOperationXtraForm form)
            : this(operationName, 100, form)
        {
            // The chained constructor has already set 100 items, so the bar's value is read as a
            // percent.
            progressBarControl = new ProgressBarControl();
            progressBarControl.EditValueChanged += progressBarControl_EditValueChanged;
            reflectorBar = new ReflectorBar(progressBarControl);
        }

        public string Name { get; set; }

        public string Details { get; set; }

        public DateTime Begin { get; set; }

        public ReflectorBar ReflectorBar
        {
            get { return reflectorBar; }
        }

        public int Status { get; set; }

        public Image ImageStatus
        {
            get
            {
                // Status indexes the form's image list, and a status past its end shows no image.
                if (Form.imageCollection1.Images.Count > Status)
                {
                    return Form.imageCollection1.Images[Status];
                }
                else
                    return null;
            }
        }

        public DiscretOperationXtraForm Form { get; private set; }

        public int Progress
        {
            get
            {
                // Zero items counts as complete instead of dividing by zero.
                if (allItems == 0)
                {
                    return 100;
                }
                else
                {
                    // Integer division truncates, so 2 of 3 items gives 66.
                    return ExecutedItems * 100 / allItems;
                }
            }
        }

        public int ExecutedItems
        {
            get { return executedItems; }
            set
            {
                var previousExecutedItems = executedItems;
                executedItems = value;
                ZalmefenLog.Session.WatchInt("Выполнено",executedItems);
                int newProgress = allItems == 0 ? 100 : executedItems * 100 / allItems;
                int oldProgress = allItems == 0 ? 100 : previousExecutedItems * 100 / allItems;
                // Redraws only when the whole percent changes: with 1000 items, moving from 5 to 9
                // stays at 0 and skips the refresh, while 10 gives 1.
                if (oldProgress != newProgress)
                    Form.RefreshGrid(newProgress);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Form = null;
        }

        #endregion

        public void AppendDetail(string text)
        {
            string addedLine = text + Environment.NewLine;
            // Details keeps the full text while the form receives only the new line.
            Details += addedLine;
            Form.AppendDetail(this, addedLine);
        }

        private void progressBarControl_EditValueChanged(object sender, EventArgs e)
        {
            // Copies the bar's value into ExecutedItems, which logs it and may refresh the grid.
            ExecutedItems = (int)progressBarControl.EditValue;
        }
    }
}
