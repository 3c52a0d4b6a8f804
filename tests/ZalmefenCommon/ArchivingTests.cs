/*
 * Checks that the packing calls yield nothing: ZipToMemory returns null, UnzipFromMemory throws
 * NullReferenceException, and Unzip of a missing archive returns -1.
 */
using System;
using System.IO;
using TallaRen.GalnoRen.ZalmefenCommon;
using Xunit;

namespace Tests.ZalmefenCommon
{
    /// <summary>
    /// xUnit runs classes in the same collection one after another, never in parallel with each
    /// other.
    /// </summary>
    [Collection("ZalmefenCommon")]
    public class ArchivingTests
    {
        [Fact]
        public void BehindTheRefusedLicenceCheckNothingIsPackedOrUnpacked()
        {
            Assert.Null(Archiving.ZipToMemory(new byte[] { 1, 2, 3 }, "a.bin"));
            Assert.Throws<NullReferenceException>(() => Archiving.UnzipFromMemory(new byte[] { 1 }, "a.bin"));
            Assert.Equal(-1, Archiving.Unzip("missing.zip", Path.GetTempPath()));
        }
    }
}
