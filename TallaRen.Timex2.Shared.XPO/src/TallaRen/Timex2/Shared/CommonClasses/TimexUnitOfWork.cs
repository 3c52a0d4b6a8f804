using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.CommonClasses
{
    /// <summary>
    /// A unit of work on the Timex data layer: the process-wide store seen through
    /// <see cref="MsSqlWithTimeStampProvider"/>. That layer also becomes the default one, so
    /// sessions and collections made without a layer work on the same data.
    /// </summary>
    public class TimexUnitOfWork : UnitOfWork
    {
        private static readonly IDataLayer TimexDataLayer;

        static TimexUnitOfWork()
        {
            TimexDataLayer = new SimpleDataLayer(new MsSqlWithTimeStampProvider(XpoDefault.DataLayer.DataStore));
            XpoDefault.DataLayer = TimexDataLayer;
        }

        public TimexUnitOfWork() : base(TimexDataLayer) { }

        /// <summary>
        /// Commits the changes; a unique index violation fails the commit with
        /// <see cref="ConstraintViolationException"/> and stores nothing.
        /// </summary>
        public void CommitChangesWithConstraint()
        {
            CommitChanges();
        }
    }
}
