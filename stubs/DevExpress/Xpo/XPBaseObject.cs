// Stand-in for the XPO persistent object base classes (XPBaseObject, XPObject), XPDelayedProperty and
// the change notification types. An object belongs to one Session. A new object gets AfterConstruction
// and Oid -1 until its first commit; an object loaded from the store does not get AfterConstruction,
// and has IsLoading true while its members are set (OnLoading before, OnLoaded after). Changes go
// through SetPropertyValue / SetDelayedPropertyValue / OnChanged, which mark the object for saving and
// raise Changed. Delete is deferred until the commit, takes the object out of the association
// collections that hold it (AfterRemove) and takes [Aggregated] parts with it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpo
{
    public enum ObjectChangeReason
    {
        PropertyChanged
    }

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(ObjectChangeReason reason, string propertyName)
        {
            Reason = reason;
            PropertyName = propertyName;
        }

        public ObjectChangeReason Reason { get; private set; }
        public string PropertyName { get; private set; }
    }

    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    /// <summary>Holder of a [Delayed] member's value; the store reads and writes it directly.</summary>
    public sealed class XPDelayedProperty
    {
        public object Value { get; set; }
    }

    public abstract class XPBaseObject
    {
        private readonly Session session;
        private readonly Dictionary<string, object> delayedValues = new Dictionary<string, object>();
        internal readonly Dictionary<string, object> collections = new Dictionary<string, object>();
        internal int oid = -1;
        internal bool isNew;
        internal bool isDeleted;
        internal bool isLoading;
        internal IDictionary<string, object> storedValues;

        protected XPBaseObject(Session session)
        {
            this.session = session;
            if (session.TakeLoadingConstruction())
                return;
            isNew = true;
            session.RegisterNew(this);
            AfterConstruction();
        }

        public Session Session { get { return session; } }
        public bool IsLoading { get { return isLoading; } }
        public bool IsSaving { get { return session.IsCommitting; } }
        public bool IsDeleted { get { return isDeleted; } }

        public event ObjectChangeEventHandler Changed;

        public virtual void AfterConstruction() { }
        protected virtual void OnLoading() { }
        protected virtual void OnLoaded() { }
        protected virtual void OnSaving() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }

        internal void DoLoading() { OnLoading(); }
        internal void DoLoaded() { OnLoaded(); }
        internal void DoSaving() { OnSaving(); }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue))
                return false;
            var oldValue = propertyValueHolder;
            propertyValueHolder = newValue;
            OnChanged(propertyName, oldValue, newValue);
            return true;
        }

        protected T GetDelayedPropertyValue<T>(string propertyName)
        {
            object value;
            return delayedValues.TryGetValue(propertyName, out value) && value != null ? (T)value : default(T);
        }

        protected bool SetDelayedPropertyValue<T>(string propertyName, T newValue)
        {
            var oldValue = GetDelayedPropertyValue<T>(propertyName);
            if (delayedValues.ContainsKey(propertyName) && EqualityComparer<T>.Default.Equals(oldValue, newValue))
                return false;
            delayedValues[propertyName] = newValue;
            OnChanged(propertyName, oldValue, newValue);
            return true;
        }

        protected void OnChanged()
        {
            OnChanged(null, null, null);
        }

        protected void OnChanged(string propertyName)
        {
            OnChanged(propertyName, null, null);
        }

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (isLoading)
                return;
            if (propertyName != null)
                session.SyncAssociation(this, propertyName, oldValue as XPBaseObject, newValue as XPBaseObject);
            session.MarkChanged(this);
            var handler = Changed;
            if (handler != null)
                handler(this, new ObjectChangeEventArgs(ObjectChangeReason.PropertyChanged, propertyName));
        }

        /// <summary>The collection of an [Association] property; made once per object and property.</summary>
        protected XPCollection<T> GetCollection<T>(string propertyName) where T : class
        {
            object collection;
            if (!collections.TryGetValue(propertyName, out collection))
            {
                var member = XPClassMeta.Get(GetType()).Collections.FirstOrDefault(c => c.Property.Name == propertyName);
                if (member == null)
                    throw new InvalidOperationException("'" + propertyName + "' of " + GetType().Name + " is no [Association] collection.");
                collections[propertyName] = collection = new XPCollection<T>(session, this, member.Association);
            }
            return (XPCollection<T>)collection;
        }

        /// <summary>Marks the object deleted; the store drops it on the next commit.</summary>
        public void Delete()
        {
            if (isDeleted)
                return;
            OnDeleting();
            isDeleted = true;
            session.MarkChanged(this);
            session.DetachDeleted(this);
            var meta = XPClassMeta.Get(GetType());
            foreach (var member in meta.Members.Where(m => m.Aggregated && m.IsReference))
            {
                var part = member.GetValue(this) as XPBaseObject;
                if (part != null)
                    part.Delete();
            }
            foreach (var member in meta.Collections.Where(c => c.Aggregated))
                foreach (var part in ((System.Collections.IEnumerable)member.Property.GetValue(this, null)).Cast<XPBaseObject>().ToList())
                    part.Delete();
            OnDeleted();
        }
    }

    public abstract class XPObject : XPBaseObject
    {
        protected XPObject(Session session) : base(session) { }

        /// <summary>The store key: -1 until the first commit.</summary>
        public int Oid { get { return oid; } }
    }
}
