// Stand-in for the XPO Session and UnitOfWork over the in-memory store (see DataStore.cs). A session
// keeps its own instance of each stored object (identity map), loads rows through the members'
// setters (OnLoaded runs once everything one load brings in has its members and references), finds
// objects by criteria evaluated in memory (Criteria.cs), and writes new, changed and deleted objects
// on CommitChanges (IsSaving true and OnSaving called meanwhile; a deleted row keeps the values of
// that save). Objects the session has not changed take the values, and the deletion, that other
// sessions committed when a query or a key look-up meets them again. Queries see the committed rows,
// minus the deleted objects; association collections also see the session's new objects.
// ExecuteScalar understands only "SELECT COUNT(*) FROM <class> WHERE <member> = <n>" and, as the
// database, counts the rows marked deleted too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    public class Session : IDisposable
    {
        private readonly IDataLayer dataLayer;
        private readonly Dictionary<int, XPBaseObject> identityMap = new Dictionary<int, XPBaseObject>();
        private readonly List<XPBaseObject> tracked = new List<XPBaseObject>();
        private readonly HashSet<XPBaseObject> changed = new HashSet<XPBaseObject>();
        private readonly List<StoreLinkRef> addedLinks = new List<StoreLinkRef>();
        private readonly List<XPBaseObject> loadedPending = new List<XPBaseObject>();
        private int loadDepth;
        private bool loadingConstruction;
        private bool committing;

        public Session(IDataLayer layer)
        {
            dataLayer = layer;
        }

        public IDataLayer DataLayer { get { return dataLayer; } }
        internal bool IsCommitting { get { return committing; } }

        public void Dispose() { }

        internal bool TakeLoadingConstruction()
        {
            var value = loadingConstruction;
            loadingConstruction = false;
            return value;
        }

        internal void RegisterNew(XPBaseObject obj) { tracked.Add(obj); }

        internal void MarkChanged(XPBaseObject obj)
        {
            if (!obj.isLoading)
                changed.Add(obj);
        }

        #region loading and queries

        /// <summary>Runs one load; OnLoaded of the objects it brings in runs when the outermost load ends.</summary>
        private T Loading<T>(Func<T> load)
        {
            loadDepth++;
            try
            {
                return load();
            }
            finally
            {
                if (--loadDepth == 0)
                    while (loadedPending.Count > 0)
                    {
                        var obj = loadedPending[0];
                        loadedPending.RemoveAt(0);
                        obj.DoLoaded();
                    }
            }
        }

        private XPBaseObject Load(StoreRow row)
        {
            XPBaseObject obj;
            if (identityMap.TryGetValue(row.Oid, out obj))
            {
                if ((!ReferenceEquals(obj.storedValues, row.Values) || row.Deleted) && !committing && !obj.isLoading && !obj.isDeleted && !IsDirty(obj))
                    Refresh(obj, row);
                return obj;
            }
            loadingConstruction = true;
            try
            {
                obj = (XPBaseObject)Activator.CreateInstance(row.ClassType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
            }
            finally
            {
                loadingConstruction = false;
            }
            obj.oid = row.Oid;
            obj.isDeleted = row.Deleted;
            identityMap[row.Oid] = obj;
            tracked.Add(obj);
            obj.isLoading = true;
            try
            {
                obj.DoLoading();
                SetStoredValues(obj, row.Values, null);
                obj.storedValues = row.Values;
            }
            finally
            {
                obj.isLoading = false;
            }
            loadedPending.Add(obj);
            return obj;
        }

        /// <summary>Takes the values another session committed into an object this session has not changed.</summary>
        private void Refresh(XPBaseObject obj, StoreRow row)
        {
            obj.isDeleted = row.Deleted;
            obj.isLoading = true;
            try
            {
                SetStoredValues(obj, row.Values, obj.storedValues);
                obj.storedValues = row.Values;
            }
            finally
            {
                obj.isLoading = false;
            }
        }

        private void SetStoredValues(XPBaseObject obj, IDictionary<string, object> values, IDictionary<string, object> onlyWhereDiffers)
        {
            foreach (var member in XPClassMeta.Get(obj.GetType()).Members)
            {
                object stored;
                if (!values.TryGetValue(member.Name, out stored))
                    continue;
                object sent;
                if (onlyWhereDiffers != null && onlyWhereDiffers.TryGetValue(member.Name, out sent) && SameStored(sent, stored))
                    continue;
                member.SetValue(obj, FromStorage(member, stored));
            }
        }

        private object FromStorage(XPMember member, object stored)
        {
            if (member.Converter != null)
                return member.Converter.ConvertFromStorageType(stored);
            if (member.IsReference)
                return stored == null ? null : GetLoadedOrLoad((int)stored);
            var bytes = stored as byte[];
            return bytes != null ? bytes.Clone() : stored;
        }

        private static object ToStorage(XPMember member, object value)
        {
            if (member.Converter != null)
                return member.Converter.ConvertToStorageType(value);
            if (member.IsReference)
                return value == null ? null : (object)((XPBaseObject)value).oid;
            var bytes = value as byte[];
            return bytes != null ? bytes.Clone() : value;
        }

        private static bool SameStored(object a, object b)
        {
            var ba = a as byte[];
            var bb = b as byte[];
            if (ba != null && bb != null)
                return ba.SequenceEqual(bb);
            return Equals(a, b);
        }

        /// <summary>The object of a reference: this session's instance as it is, else loaded.</summary>
        private XPBaseObject GetLoadedOrLoad(int oid)
        {
            XPBaseObject obj;
            if (identityMap.TryGetValue(oid, out obj))
                return obj;
            return LoadByKey(oid);
        }

        /// <summary>The object with that key, loaded or brought up to the stored row.</summary>
        private XPBaseObject LoadByKey(int oid)
        {
            var row = dataLayer.DataStore.GetRow(oid);
            return row == null ? null : Loading(() => Load(row));
        }

        /// <summary>The committed, not deleted objects of a class, as this session's instances;
        /// the instances of rows deleted since they were loaded learn of it.</summary>
        internal List<XPBaseObject> GetStoredObjects(Type type)
        {
            return Loading(() => dataLayer.DataStore.GetRows()
                .Where(r => type.IsAssignableFrom(r.ClassType) && (!r.Deleted || identityMap.ContainsKey(r.Oid)))
                .Select(Load)
                .Where(o => !o.isDeleted)
                .ToList());
        }

        /// <summary>Stored and new objects of a class known to this session (for association collections).</summary>
        internal List<XPBaseObject> GetSessionObjects(Type type)
        {
            GetStoredObjects(type);
            return tracked.Where(o => !o.isDeleted && type.IsAssignableFrom(o.GetType())).ToList();
        }

        internal List<XPBaseObject> GetObjects(Type type, CriteriaOperator criteria)
        {
            return GetStoredObjects(type).Where(o => CriteriaOperator.Fit(this, o, criteria)).ToList();
        }

        public T FindObject<T>(CriteriaOperator criteria)
        {
            return GetObjects(typeof(T), criteria).Cast<T>().FirstOrDefault();
        }

        /// <summary>The object with that key, also when it is deleted (then IsDeleted is true).</summary>
        public T GetObjectByKey<T>(object id)
        {
            var obj = LoadByKey(Convert.ToInt32(id, CultureInfo.InvariantCulture));
            return obj is T ? (T)(object)obj : default(T);
        }

        /// <summary>Evaluates an aggregate such as Max(x) over the objects of T that fit the criteria.</summary>
        public object Evaluate<T>(CriteriaOperator expression, CriteriaOperator criteria)
        {
            return CriteriaOperator.EvaluateOver(this, GetObjects(typeof(T), criteria), expression);
        }

        public object ExecuteScalar(string sql)
        {
            var match = Regex.Match(sql, @"^\s*SELECT\s+COUNT\(\*\)\s+FROM\s+\[?(\w+)\]?\s+WHERE\s+\[?(\w+)\]?\s*=\s*(-?\d+)\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new NotSupportedException("The in-memory store runs only SELECT COUNT(*) FROM <class> WHERE <member> = <number>: " + sql);
            var type = XPClassMeta.FindType(match.Groups[1].Value);
            var member = match.Groups[2].Value;
            var number = decimal.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
            return dataLayer.DataStore.GetRows().Count(r =>
            {
                object value;
                return type.IsAssignableFrom(r.ClassType) && r.Values.TryGetValue(member, out value)
                    && value != null && Convert.ToDecimal(value, CultureInfo.InvariantCulture) == number;
            });
        }

        #endregion

        #region associations

        internal sealed class StoreLinkRef
        {
            public string Association;
            public XPBaseObject A, B;
        }

        internal void AddLink(string association, XPBaseObject a, XPBaseObject b)
        {
            addedLinks.Add(new StoreLinkRef { Association = association, A = a, B = b });
            MarkChanged(a);
        }

        /// <summary>Objects linked to owner through a many-to-many association, with this session's pending changes.</summary>
        internal List<XPBaseObject> GetLinked(XPBaseObject owner, string association, Type elementType)
        {
            var result = new List<XPBaseObject>();
            if (owner.oid != -1)
                foreach (var link in dataLayer.DataStore.GetLinks().Where(l => l.Association == association && (l.First == owner.oid || l.Second == owner.oid)))
                {
                    var other = LoadByKey(link.First == owner.oid ? link.Second : link.First);
                    if (other != null && other != owner && elementType.IsInstanceOfType(other))
                        result.Add(other);
                }
            foreach (var link in addedLinks.Where(l => l.Association == association && (l.A == owner || l.B == owner)))
            {
                var other = link.A == owner ? link.B : link.A;
                if (elementType.IsInstanceOfType(other) && !result.Contains(other))
                    result.Add(other);
            }
            return result;
        }

        /// <summary>Keeps loaded one-to-many collections in step when a reference of the association changes.</summary>
        internal void SyncAssociation(XPBaseObject obj, string propertyName, XPBaseObject oldOwner, XPBaseObject newOwner)
        {
            XPMember member;
            if (!XPClassMeta.Get(obj.GetType()).MembersByName.TryGetValue(propertyName, out member) || member.Association == null || !member.IsReference)
                return;
            if (oldOwner != null)
                foreach (var c in oldOwner.collections.Values.OfType<IXPAssociationCollection>().Where(c => c.Association == member.Association))
                    c.Detach(obj);
            if (newOwner != null)
                foreach (var c in newOwner.collections.Values.OfType<IXPAssociationCollection>().Where(c => c.Association == member.Association))
                    c.Attach(obj);
        }

        /// <summary>Takes a deleted object out of the loaded association collections that hold it.</summary>
        internal void DetachDeleted(XPBaseObject obj)
        {
            foreach (var owner in tracked.ToList())
                foreach (var c in owner.collections.Values.OfType<IXPAssociationCollection>().ToList())
                    c.Detach(obj);
        }

        #endregion

        #region saving

        private bool IsDirty(XPBaseObject obj)
        {
            if (obj.isNew)
                return !obj.isDeleted;
            if (obj.isDeleted)
                return obj.storedValues != null && !(dataLayer.DataStore.GetRow(obj.oid) ?? new StoreRow(null, 0, null, true)).Deleted;
            if (changed.Contains(obj))
                return true;
            return XPClassMeta.Get(obj.GetType()).Members.Any(m =>
            {
                object stored;
                obj.storedValues.TryGetValue(m.Name, out stored);
                return !SameStored(ToStorage(m, m.GetValue(obj)), stored);
            });
        }

        /// <summary>The new, changed and deleted objects that the next commit writes.</summary>
        public ICollection GetObjectsToSave()
        {
            return tracked.Where(IsDirty).ToList();
        }

        public virtual void CommitChanges()
        {
            committing = true;
            var assigned = new List<XPBaseObject>();
            try
            {
                var saved = new HashSet<XPBaseObject>();
                List<XPBaseObject> pending;
                while ((pending = tracked.Where(o => !saved.Contains(o) && IsDirty(o)).ToList()).Count > 0)
                    foreach (var obj in pending)
                    {
                        saved.Add(obj);
                        obj.DoSaving();
                    }
                var toSave = tracked.Where(IsDirty).ToList();
                foreach (var obj in toSave.Where(o => o.isNew))
                {
                    obj.oid = dataLayer.DataStore.GetNextOid();
                    assigned.Add(obj);
                }
                var changes = new StoreChanges();
                var sent = new Dictionary<XPBaseObject, IDictionary<string, object>>();
                foreach (var obj in toSave)
                {
                    if (obj.isDeleted)
                        changes.Deleted.Add(obj.oid);
                    var values = XPClassMeta.Get(obj.GetType()).Members.ToDictionary(m => m.Name, m => ToStorage(m, m.GetValue(obj)));
                    sent[obj] = new Dictionary<string, object>(values);
                    var row = new StoreRow(obj.GetType(), obj.oid, values, false);
                    (obj.isNew ? changes.Inserted : changes.Updated).Add(row);
                }
                foreach (var link in addedLinks)
                {
                    if (link.A.isDeleted || link.B.isDeleted || link.A.oid == -1 || link.B.oid == -1)
                        continue;
                    changes.LinksAdded.Add(new StoreLink(link.Association, link.A.oid, link.B.oid));
                }
                dataLayer.DataStore.Commit(changes);
                assigned.Clear();
                foreach (var row in changes.Inserted.Concat(changes.Updated))
                {
                    var obj = toSave.First(o => o.oid == row.Oid);
                    obj.isLoading = true;
                    try { SetStoredValues(obj, row.Values, sent[obj]); }
                    finally { obj.isLoading = false; }
                    obj.storedValues = dataLayer.DataStore.GetRow(obj.oid).Values;
                    obj.isNew = false;
                    identityMap[obj.oid] = obj;
                }
                tracked.RemoveAll(o => o.isNew && o.isDeleted);
                changed.Clear();
                addedLinks.Clear();
            }
            finally
            {
                foreach (var obj in assigned)
                    obj.oid = -1;
                committing = false;
            }
        }

        #endregion
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork(IDataLayer layer) : base(layer) { }
    }
}
