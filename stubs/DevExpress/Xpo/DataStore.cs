// Stand-in for the XPO data layer and data store. SQL Server cannot run here: InMemoryDataStore keeps
// the rows in process memory, and one default store is shared by every session of the process
// (XpoDefault.DataLayer). A row is a class, an int key and the stored member values; deleted rows
// stay, marked Deleted (deferred deletion), with the values of their last save. Many-to-many pairs
// are kept as links. A commit is applied as a whole or not at all, and unique [Indexed] members of
// the rows it leaves undeleted are checked on it.
// IDataStore is the hook for project code: a class implementing it may stand between the data
// layer and another store, and see or change the rows of each commit (StoreChanges) on their way.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpo
{
    /// <summary>One stored object: its class, key and member values (references as keys, converted
    /// members in their storage form).</summary>
    public sealed class StoreRow
    {
        public StoreRow(Type classType, int oid, IDictionary<string, object> values, bool deleted)
        {
            ClassType = classType;
            Oid = oid;
            Values = values;
            Deleted = deleted;
        }

        public Type ClassType { get; private set; }
        public int Oid { get; private set; }
        public IDictionary<string, object> Values { get; private set; }
        public bool Deleted { get; private set; }
    }

    /// <summary>A many-to-many pair of an association; the smaller key comes first.</summary>
    public sealed class StoreLink : IEquatable<StoreLink>
    {
        public StoreLink(string association, int oid1, int oid2)
        {
            Association = association;
            First = Math.Min(oid1, oid2);
            Second = Math.Max(oid1, oid2);
        }

        public string Association { get; private set; }
        public int First { get; private set; }
        public int Second { get; private set; }

        public bool Equals(StoreLink other)
        {
            return other != null && other.Association == Association && other.First == First && other.Second == Second;
        }

        public override bool Equals(object obj) { return Equals(obj as StoreLink); }
        public override int GetHashCode() { return (Association.GetHashCode() * 31 + First) * 31 + Second; }
    }

    /// <summary>What one commit writes.</summary>
    public sealed class StoreChanges
    {
        public readonly List<StoreRow> Inserted = new List<StoreRow>();
        public readonly List<StoreRow> Updated = new List<StoreRow>();
        public readonly List<int> Deleted = new List<int>();
        public readonly List<StoreLink> LinksAdded = new List<StoreLink>();
    }

    public interface IDataStore
    {
        int GetNextOid();
        IList<StoreRow> GetRows();
        StoreRow GetRow(int oid);
        IList<StoreLink> GetLinks();
        void Commit(StoreChanges changes);
    }

    public interface IDataLayer
    {
        IDataStore DataStore { get; }
    }

    public class SimpleDataLayer : IDataLayer
    {
        public SimpleDataLayer(IDataStore dataStore) { DataStore = dataStore; }
        public IDataStore DataStore { get; private set; }
    }

    public static class XpoDefault
    {
        private static IDataLayer dataLayer = new SimpleDataLayer(new InMemoryDataStore());
        private static Session session;

        /// <summary>The layer used by sessions and collections made without one.</summary>
        public static IDataLayer DataLayer
        {
            get { return dataLayer; }
            set { dataLayer = value; session = null; }
        }

        /// <summary>The session of collections made without one.</summary>
        public static Session Session
        {
            get { return session ?? (session = new Session(dataLayer)); }
        }
    }

    public class InMemoryDataStore : IDataStore
    {
        private readonly object sync = new object();
        private readonly Dictionary<int, StoreRow> rows = new Dictionary<int, StoreRow>();
        private readonly HashSet<StoreLink> links = new HashSet<StoreLink>();
        private int lastOid;

        public virtual int GetNextOid()
        {
            lock (sync) return ++lastOid;
        }

        public virtual IList<StoreRow> GetRows()
        {
            lock (sync) return rows.Values.OrderBy(r => r.Oid).ToList();
        }

        public virtual StoreRow GetRow(int oid)
        {
            lock (sync)
            {
                StoreRow row;
                return rows.TryGetValue(oid, out row) ? row : null;
            }
        }

        public virtual IList<StoreLink> GetLinks()
        {
            lock (sync) return links.ToList();
        }

        public virtual void Commit(StoreChanges changes)
        {
            lock (sync)
            {
                var next = new Dictionary<int, StoreRow>(rows);
                foreach (var row in changes.Inserted.Concat(changes.Updated))
                    next[row.Oid] = new StoreRow(row.ClassType, row.Oid, new Dictionary<string, object>(row.Values), false);
                foreach (var oid in changes.Deleted)
                {
                    StoreRow row;
                    if (next.TryGetValue(oid, out row))
                        next[oid] = new StoreRow(row.ClassType, oid, row.Values, true);
                }
                foreach (var row in changes.Inserted.Concat(changes.Updated).Where(r => !next[r.Oid].Deleted))
                    CheckUniqueIndexes(next, next[row.Oid]);
                foreach (var pair in next)
                    rows[pair.Key] = pair.Value;
                foreach (var link in changes.LinksAdded)
                    links.Add(link);
            }
        }

        private static void CheckUniqueIndexes(Dictionary<int, StoreRow> all, StoreRow row)
        {
            foreach (var index in XPClassMeta.Get(row.ClassType).UniqueIndexes)
            {
                var clash = all.Values.FirstOrDefault(other => other.Oid != row.Oid && !other.Deleted
                    && index.DeclaringType.IsAssignableFrom(other.ClassType)
                    && index.Members.All(m => Equals(Value(other, m), Value(row, m))));
                if (clash != null)
                    throw new ConstraintViolationException(String.Format(
                        "Cannot insert duplicate key row in object '{0}' with unique index on ({1}); key {2} is held by key {3}.",
                        index.DeclaringType.Name, String.Join(", ", index.Members), row.Oid, clash.Oid));
            }
        }

        private static object Value(StoreRow row, string member)
        {
            object value;
            return row.Values.TryGetValue(member, out value) ? value : null;
        }
    }

    /// <summary>Raised when a commit breaks a unique index; nothing of that commit is stored.</summary>
    public class ConstraintViolationException : Exception
    {
        public ConstraintViolationException(string message) : base(message) { }
    }
}
