using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.CommonClasses
{
    /// <summary>
    /// The Timex data store: it passes everything to the store below it and, when rows are
    /// inserted, replaces every value equal to <see cref="InsertServerBasedDate"/> with the
    /// server's UTC time of that insert.
    /// </summary>
    public sealed class MsSqlWithTimeStampProvider : IDataStore
    {
        /// <summary>
        /// Placeholder for "the server's time at insert"; no real time stamp holds this value.
        /// </summary>
        public static readonly DateTime InsertServerBasedDate = new DateTime(1753, 1, 1, 0, 0, 0, 3, DateTimeKind.Utc);

        private readonly IDataStore store;

        public MsSqlWithTimeStampProvider(IDataStore store)
        {
            this.store = store;
        }

        /// <summary>
        /// The database server's clock, which here is this machine's.
        /// </summary>
        public static DateTime GetServerUTCNow()
        {
            return DateTime.UtcNow;
        }

        public int GetNextOid() { return store.GetNextOid(); }
        public IList<StoreRow> GetRows() { return store.GetRows(); }
        public StoreRow GetRow(int oid) { return store.GetRow(oid); }
        public IList<StoreLink> GetLinks() { return store.GetLinks(); }

        public void Commit(StoreChanges changes)
        {
            var now = GetServerUTCNow();
            foreach (var values in changes.Inserted.Select(row => row.Values))
                foreach (var name in values.Keys.ToList())
                    if (values[name] is DateTime && (DateTime)values[name] == InsertServerBasedDate)
                        values[name] = now;
            store.Commit(changes);
        }
    }
}
