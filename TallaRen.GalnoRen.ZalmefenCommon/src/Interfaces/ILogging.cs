/*
 * Declares the calls through which a task reports its progress: its start and category, each
 * operation with its step count, counter steps, comments, its outcome and its close.
 */
namespace TallaRen.GalnoRen.ZalmefenCommon.Interfaces
{
    /// <summary>
    /// Receives the progress of a task made of operations.
    /// </summary>
    public interface ILogging
    {
        void LogTaskStart(string name, string category);

        void LogOperationStart(string name, int stepsCount);

        void LogTaskFailed(int code);

        void LogTaskBreaked();

        void LogTaskSucceeded();

        void AppendComment(string comment);

        void AppendErrorComment(string comment);

        void IncCounter(int steps);

        void LogOperationClose();

        void LogTaskClose();
    }
}
