// Stand-in for the DevExpress XPO mapping attributes that the Timex2 model uses. They only carry
// what the in-memory store reads: association names, [Aggregated], [NonPersistent], the [Delayed]
// field name, [ValueConverter] and unique [Indexed] members; the rest of their arguments and
// [DbType] are taken and not kept.
// DXDisplayName here is System.ComponentModel.DXDisplayNameAttribute under the XPO namespace.
using System;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class AggregatedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    public sealed class NonPersistentAttribute : Attribute
    {
    }

    /// <summary>Marks a member that is read on first access; the store keeps it like any other value.
    /// When a field name is given, the value lives in that <see cref="XPDelayedProperty"/> field.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DelayedAttribute : Attribute
    {
        public DelayedAttribute() { }
        public DelayedAttribute(bool updateModifiedOnly) { }
        public DelayedAttribute(string fieldName, bool updateModifiedOnly) { FieldName = fieldName; }
        public DelayedAttribute(string fieldName, string groupName) { FieldName = fieldName; }
        public DelayedAttribute(string fieldName, string groupName, bool updateModifiedOnly) { FieldName = fieldName; }
        public string FieldName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class ValueConverterAttribute : Attribute
    {
        public ValueConverterAttribute(Type converterType) { ConverterType = converterType; }
        public Type ConverterType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DbTypeAttribute : Attribute
    {
        public DbTypeAttribute(string dbColumnTypeName) { }
    }

    /// <summary>An index on the member it is put on plus the members named in the ';'-separated list.
    /// With <see cref="Unique"/> the store refuses a commit that would give two rows the same values.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class IndexedAttribute : Attribute
    {
        public IndexedAttribute(string additionalFields) { AdditionalFields = additionalFields; }
        public string AdditionalFields { get; private set; }
        public bool Unique { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class DXDisplayNameAttribute : System.ComponentModel.DXDisplayNameAttribute
    {
        public DXDisplayNameAttribute(Type resourceFinder, string resourceFile, string resourceName)
            : base(resourceFinder, resourceFile, resourceName) { }
    }
}
