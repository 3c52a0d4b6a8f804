using System.Threading;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Source of candidate keys for EmployerXPO.SetNextFreeKeys: each call returns the next number
    /// (1, 2, 3, ...) of this process; the caller skips the ones already taken.
    /// </summary>
    public static class PinXPO
    {
        private static int last;

        public static int GetNext()
        {
            return Interlocked.Increment(ref last);
        }
    }
}
