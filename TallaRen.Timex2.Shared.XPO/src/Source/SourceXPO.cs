using System.Text;
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source
{
    /// <summary>
    /// Base of every event source: devices, access points, registration points, extra readers,
    /// inputs, outputs, logical links and workstations. Subclasses set SourceType in
    /// AfterConstruction and override the V properties that describe them.
    /// </summary>
    public class SourceXPO : XPObject
    {
        public SourceXPO(Session session)
            : base(session)
        {
        }

        #region Properties
        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        private string comment;
        public string Comment
        {
            get { return comment; }
            set { SetPropertyValue("Comment", ref comment, value); }
        }

        private SourceTypeXPO sourceType;
        public SourceTypeXPO SourceType
        {
            get { return sourceType; }
            set { SetPropertyValue("SourceType", ref sourceType, value); }
        }

        /// <summary>
        /// The other end of FilterControlXPO.SelectedDevices (many-to-many).
        /// </summary>
        [Association("FilterControl-Source")]
        public XPCollection<FilterControlXPO> FilterControls
        {
            get { return GetCollection<FilterControlXPO>("FilterControls"); }
        }

        /// <summary>
        /// The kind of the source (its SourceType text), or an empty string when no type is set.
        /// </summary>
        [NonPersistent]
        public virtual string DescriptionV
        {
            get { return SourceType == null ? string.Empty : SourceType.DisplayName; }
        }

        /// <summary>
        /// Where the source sits on its device (door, reader, input number); empty here.
        /// </summary>
        [NonPersistent]
        public virtual string AddressDescriptionV
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Name of the device the source belongs to; empty for sources without a device.
        /// </summary>
        [NonPersistent]
        public virtual string ParentDeviceNameV
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The slave device that reads for this source, or null.
        /// </summary>
        [NonPersistent]
        public virtual Device1XPO VedomiyV
        {
            get { return null; }
        }

        /// <summary>
        /// Plain-text summary with Russian labels, in the form Device1XPO.Info uses.
        /// </summary>
        [NonPersistent]
        public virtual string Info
        {
            get
            {
                var builder = new StringBuilder();
                builder.AppendLine("Имя: " + Name);
                builder.AppendLine("Тип: " + (SourceType != null ? SourceType.DisplayName : string.Empty));
                builder.AppendLine("Комментарий: " + Comment);
                return builder.ToString();
            }
        }
        #endregion
    }
}
