/*
 * Checks report layouts found by name, the single general settings row, time rounding and the
 * mapping between fingerprint types and engine version strings.
 */
using System;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using Xunit;

namespace Tests.Timex
{
    public class SettingsTests
    {
        // Report layouts by name, rounding, general settings, fingerprint engine versions.
        [Fact]
        public void LayoutsRoundingAndSettingsWork()
        {
            var name = "Report" + Guid.NewGuid().ToString("N");
            using (var uow = new TimexUnitOfWork())
                Assert.Equal(-1, ReportLayoutXPO.FindByNameOrCreate(uow, name).Oid);
            using (var uow = new TimexUnitOfWork())
            {
                ReportLayoutXPO.UpdateLayoutByNameOrCreate(uow, name, new byte[] { 1, 2, 3 });
                (GeneralSettingsXPO.Find(uow) ?? new GeneralSettingsXPO(uow)).OperationsVisibleSpanOfDays = 7;
                uow.CommitChanges();
            }
            using (var uow = new TimexUnitOfWork())
            {
                var layout = ReportLayoutXPO.FindByNameOrCreate(uow, name);
                Assert.NotEqual(-1, layout.Oid);
                Assert.Equal(new byte[] { 1, 2, 3 }, layout.Layout);
                Assert.Equal(7, GeneralSettingsXPO.Find(uow).OperationsVisibleSpanOfDays);
                // Worked example: 68 minutes is 8 past the 60-minute mark, and with startMinute 8
                // that rounds up to the next 15-minute step, 75.
                Assert.Equal(TimeSpan.FromMinutes(75), new OkruglenieXPO(uow) { RoundTo = 15 }.GetRoundedTime(TimeSpan.FromMinutes(68), 8));
            }
            Assert.Equal(FingerPrintXPO.EType.ZK10, ETypeExt.GetEType("10"));
            Assert.Equal("9", ETypeExt.GetEType("").ToFPEngineVersion());
        }

        // Rounding down below startMinute, exact multiples and RoundTo 0; unknown versions throw.
        [Fact]
        public void RoundingBranchesAndVersionErrors()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var r = new OkruglenieXPO(uow) { RoundTo = 15 };
                // 67 minutes is only 7 past the mark, which is below startMinute 8, so it rounds
                // down to 60; an exact multiple stays where it is.
                Assert.Equal(TimeSpan.FromMinutes(60), r.GetRoundedTime(TimeSpan.FromMinutes(67), 8));
                Assert.Equal(TimeSpan.FromMinutes(60), r.GetRoundedTime(TimeSpan.FromMinutes(60), 0));
                // A rounding object whose RoundTo was never set returns the time unchanged, even a
                // fractional 67.5.
                Assert.Equal(TimeSpan.FromMinutes(67.5), new OkruglenieXPO(uow).GetRoundedTime(TimeSpan.FromMinutes(67.5), 8));
            }
            // The leading space is not trimmed, so " 9" is rejected with an exception.
            Assert.Throws<ArgumentException>(() => ETypeExt.GetEType(" 9"));
            Assert.Throws<ArgumentException>(() => FingerPrintXPO.EType.New_ZK.ToFPEngineVersion());
        }
    }
}
