/*
 * Gives a ForEach over any sequence and maps an operator command status to the text shown in the
 * interface.
 */
using System;
using System.Collections.Generic;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO.Events.Operator;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Extension methods called by the model classes.
    /// </summary>
    public static class SharedExtensions
    {
        /// <summary>
        /// Enumerates once and calls action on each item in order; an exception from action stops
        /// the loop.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Interface text of an operator command's outcome.
        /// </summary>
        public static string ToDetailString(this OperatorEventXPO.ECommandStatus status)
        {
            // Success, Fail and Break map to resource texts; any other value shows its enum name.
            switch (status)
            {
                case OperatorEventXPO.ECommandStatus.Success:
                    return ResManager.Success;
                case OperatorEventXPO.ECommandStatus.Fail:
                    return ResManager.Failed;
                case OperatorEventXPO.ECommandStatus.Break:
                    return ResManager.Canceled;
                default:
                    return status.ToString();
            }
        }
    }
}
