using System;
using TallaRen.GalnoRen.ZalmefenCommon.Log;

namespace TallaRen.GalnoRen.ZalmefenCommon
{
    public static class Extensions
    {
        /// <summary>
        /// Writes the exception to the library log.
        /// </summary>
        public static void Log(this Exception exception)
        {
            ZalmefenLog.Session.LogException(exception);
        }
    }
}
