/*
 * Maps ILogging calls onto a discrete operation form. Starting an operation creates an
 * OperationInfo bound to the form, comments and counter steps go to that operation, and a failed
 * task writes its code to the form's Status. The other task and close calls do nothing.
 * LogOperationStart must come before AppendComment or IncCounter, because currentOperation is null
 * until then.
 */
namespace TallaRen.GalnoRen.ZalmefenCommon.DiscretOperation
{
    using Interfaces;

    /// <summary>
    ///     Reports operation progress to a discrete operation form
    /// </summary>
    internal sealed class DiscretFormLogger : ILogging
    {
        private readonly DiscretOperationXtraForm form;

        /// <summary>
        /// Replaced on every LogOperationStart, so later comments and steps go only to the newest
        /// operation.
        /// </summary>
        private OperationInfo currentOperation;

        /// <summary>
        ///     Initializes logger for the given form.
        /// </summary>
        public DiscretFormLogger(DiscretOperationXtraForm form)
        {
            this.form = form;
        }

        #region ILogging Members

        public void LogTaskStart(string name, string category)
        {
        }

        public void LogOperationStart(string name, int stepsCount)
        {
            currentOperation = new OperationInfo(name, stepsCount, form);
        }

        public void LogTaskFailed(int code)
        {
            form.Status = code;
        }

        public void LogTaskBreaked()
        {
        }

        public void LogTaskSucceeded()
        {
        }

        public void AppendComment(string comment)
        {
            currentOperation.AppendDetail(comment);
        }

        /// <summary>
        /// Error comments go into the same detail list as ordinary ones.
        /// </summary>
        public void AppendErrorComment(string comment)
        {
            AppendComment(comment);
        }

        public void IncCounter(int steps)
        {
            currentOperation.ExecutedItems += steps;
        }

        public void LogOperationClose()
        {
        }

        public void LogTaskClose()
        {
        }

        #endregion
    }
}
