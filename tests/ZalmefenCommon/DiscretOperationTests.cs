/*
 * Drives DiscretOperationXtraForm through its Logger and checks that the calls appear as one
 * operation row with name, status image, progress percent and details. It also checks that a task
 * failure sets the status on both the form and the operation.
 */
using System.Linq;
using System.Windows.Forms;
using TallaRen.GalnoRen.ZalmefenCommon.DiscretOperation;
using Xunit;

namespace Tests.ZalmefenCommon
{
    [Collection("ZalmefenCommon")]
    public class DiscretOperationTests
    {
        [Fact]
        public void TheFormsLoggerFeedsOperationRowsAndTheFailureStatus()
        {
            using (var form = new DiscretOperationXtraForm())
            {
                var logger = form.Logger;
                logger.LogOperationStart("Загрузка", 4);
                logger.IncCounter(1);
                logger.AppendComment("line");
                logger.LogTaskFailed(2);

                var info = Assert.Single(form.OperationInfos);
                Assert.Equal("Загрузка", info.Name);
                // One item counted out of the four announced gives 1 / 4 = 25 percent.
                Assert.Equal(25, info.Progress);
                Assert.Contains("line", info.Details);
                Assert.Equal(2, form.Status);
                Assert.Equal(2, info.Status);
                var row = form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal(new object[] { "Загрузка", info.ImageStatus, 25, info.Details },
                    row.Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                Assert.NotNull(info.ImageStatus);
            }
        }

        [Fact]
        public void AnOperationWithoutItemsCountsAsComplete()
        {
            using (var form = new DiscretOperationXtraForm())
            {
                form.Logger.LogOperationStart("Пусто", 0);
                form.Logger.IncCounter(1);
                // An operation started with zero items must report 100 percent after an increment.
                Assert.Equal(100, form.OperationInfos[0].Progress);
            }
        }
    }
}
