/*
 * Holds one SmartInspect session shared by the library, writing to a fixed file under the user's
 * local application data folder, whose directory is created when the static fields are first
 * initialized.
 */
using System;
using System.IO;
using Gurock.SmartInspect;

namespace TallaRen.GalnoRen.ZalmefenCommon.Log
{
    /// <summary>
    /// The SmartInspect session shared by the library; entries go to LogFile.
    /// </summary>
    public static class ZalmefenLog
    {
        public static readonly string LogFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            Path.Combine("TallaRen", "ZalmefenCommon.log"));

        /// <summary>
        /// Declared after LogFile because static initializers run in text order, so CreateSession
        /// sees LogFile already set.
        /// </summary>
        public static readonly Session Session = CreateSession();

        private static Session CreateSession()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            return new Session("ZalmefenCommon", LogFile);
        }
    }
}
