// Stand-in for DevExpress.Xpo.Metadata.ValueConverter: the base of the model's converters. The
// in-memory store calls ConvertToStorageType when it saves a member marked [ValueConverter] and
// ConvertFromStorageType when it loads it.
using System;

namespace DevExpress.Xpo.Metadata
{
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }
}
