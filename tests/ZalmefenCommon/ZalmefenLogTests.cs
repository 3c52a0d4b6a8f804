/*
 * Writes a string entry, a watched integer and an exception through the shared log session and the
 * Log extension, then reads the log file back to check the tab-separated format of each entry.
 */
using System;
using System.IO;
using TallaRen.GalnoRen.ZalmefenCommon;
using TallaRen.GalnoRen.ZalmefenCommon.Log;
using Xunit;

namespace Tests.ZalmefenCommon
{
    [Collection("ZalmefenCommon")]
    public class ZalmefenLogTests
    {
        [Fact]
        public void SessionAndExtensionsLogWriteEntriesToTheLogFile()
        {
            // A fresh id per run ties the assertions to this run's entries, since the log file may
            // hold older ones.
            string id = Guid.NewGuid().ToString("N");
            ZalmefenLog.Session.LogString("title " + id, "value " + id);
            ZalmefenLog.Session.WatchInt("count " + id, 7);
            Extensions.Log(new ArgumentException("bad " + id));

            string log = File.ReadAllText(ZalmefenLog.LogFile);
            Assert.Contains("\tString\ttitle " + id + Environment.NewLine + "value " + id, log);
            Assert.Contains("\tWatch\tcount " + id + " = 7", log);
            Assert.Contains("\tException\tSystem.ArgumentException: bad " + id, log);
        }
    }
}
