// Stand-in for XPCollection<T> and XPQuery<T>. An XPCollection is either a query (its Session, or the
// default session, and an optional Criteria; loaded on first use, again after Reload) or the
// collection of an [Association] property: one-to-many when T has a reference of the same
// association (Add sets that reference to the owner), many-to-many otherwise (Add stores a pair).
// Deleted objects drop out. Add raises CollectionChanged AfterAdd; an object leaving through a
// changed reference or Delete raises AfterRemove.
// XPQuery<T> is LINQ to objects over the committed objects of T in the session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Only AfterAdd and AfterRemove exist in this stub, which raises nothing else; DevExpress XPO
    /// also has kinds such as BeforeAdd and BeforeRemove.
    /// </summary>
    public enum XPCollectionChangedType
    {
        AfterAdd,
        AfterRemove
    }

    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType collectionChangedType, object changedObject)
        {
            CollectionChangedType = collectionChangedType;
            ChangedObject = changedObject;
        }

        public XPCollectionChangedType CollectionChangedType { get; private set; }
        public object ChangedObject { get; private set; }
    }

    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    internal interface IXPAssociationCollection
    {
        string Association { get; }
        void Attach(XPBaseObject item);
        void Detach(XPBaseObject item);
    }

    public class XPCollection<T> : IEnumerable<T>, IXPAssociationCollection where T : class
    {
        private Session session;
        private CriteriaOperator criteria;
        private readonly XPBaseObject owner;
        private readonly string association;
        private XPMember ownerReference;
        private List<T> items;

        public XPCollection() : this(XpoDefault.Session) { }

        public XPCollection(Session session)
        {
            this.session = session;
        }

        internal XPCollection(Session session, XPBaseObject owner, string association)
        {
            this.session = session;
            this.owner = owner;
            this.association = association;
            ownerReference = XPClassMeta.Get(typeof(T)).Members.FirstOrDefault(m =>
                m.Association == association && m.IsReference && m.MemberType.IsInstanceOfType(owner));
        }

        public event XPCollectionChangedEventHandler CollectionChanged;

        public Session Session
        {
            get { return session; }
            set { session = value; items = null; }
        }

        public CriteriaOperator Criteria
        {
            get { return criteria; }
            set { criteria = value; items = null; }
        }

        string IXPAssociationCollection.Association { get { return association; } }

        private List<T> Items
        {
            get
            {
                if (items == null)
                    items = Load().Cast<T>().ToList();
                items.RemoveAll(i => ((XPBaseObject)(object)i).IsDeleted);
                return items;
            }
        }

        private IEnumerable<XPBaseObject> Load()
        {
            if (owner == null)
                return session.GetObjects(typeof(T), criteria);
            IEnumerable<XPBaseObject> loaded = ownerReference != null
                ? session.GetSessionObjects(typeof(T)).Where(o => ownerReference.GetValue(o) == owner)
                : session.GetLinked(owner, association, typeof(T));
            return criteria == null ? loaded : loaded.Where(o => CriteriaOperator.Fit(session, o, criteria));
        }

        /// <summary>Reads the contents again from the session and the store.</summary>
        public virtual void Reload()
        {
            items = null;
        }

        public int Count { get { return Items.Count; } }

        public void Add(T item)
        {
            if (Items.Contains(item))
                return;
            var obj = (XPBaseObject)(object)item;
            if (owner != null && ownerReference != null)
                ownerReference.SetValue(obj, owner);
            else if (owner != null)
            {
                session.AddLink(association, owner, obj);
                foreach (var other in obj.collections.Values.OfType<IXPAssociationCollection>().Where(c => c.Association == association))
                    other.Attach(owner);
            }
            ((IXPAssociationCollection)this).Attach(obj);
        }

        public void AddRange(IEnumerable<T> newItems)
        {
            foreach (var item in newItems.ToList())
                Add(item);
        }

        void IXPAssociationCollection.Attach(XPBaseObject item)
        {
            var t = item as T;
            if (t == null || items == null || items.Contains(t))
                return;
            items.Add(t);
            Raise(XPCollectionChangedType.AfterAdd, item);
        }

        void IXPAssociationCollection.Detach(XPBaseObject item)
        {
            var t = item as T;
            if (t == null || items == null || !items.Remove(t))
                return;
            Raise(XPCollectionChangedType.AfterRemove, item);
        }

        private void Raise(XPCollectionChangedType type, object item)
        {
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, new XPCollectionChangedEventArgs(type, item));
        }

        /// <summary>
        /// Unlike XPO's XPCollection, this stub has no Remove method, so tests can only take an
        /// object out of a collection by changing its reference or by deleting it.
        /// </summary>
        public bool Contains(T item) { return Items.Contains(item); }
        public IEnumerator<T> GetEnumerator() { return Items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class XPQuery<T> : IOrderedQueryable<T>
    {
        private readonly IQueryable<T> inner;

        public XPQuery(Session session)
        {
            inner = new SessionObjects(session).AsQueryable();
        }

        public Type ElementType { get { return typeof(T); } }
        public Expression Expression { get { return inner.Expression; } }
        public IQueryProvider Provider { get { return inner.Provider; } }
        public IEnumerator<T> GetEnumerator() { return inner.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private sealed class SessionObjects : IEnumerable<T>
        {
            private readonly Session session;
            public SessionObjects(Session session) { this.session = session; }
            public IEnumerator<T> GetEnumerator() { return session.GetObjects(typeof(T), null).Cast<T>().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
}
