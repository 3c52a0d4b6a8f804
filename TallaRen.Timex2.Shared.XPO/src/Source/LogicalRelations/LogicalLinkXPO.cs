/*
 * Persistent link that ties an input source, and the event type raised on it, to an output source
 * and the action taken there, optionally attached to a terminal device. When the input is a
 * VhodXPO, Input's setter moves a Changed subscription from the old input to the new one. A
 * TipVhoda change on that input then re-raises this link's own change notification, and deletion
 * drops the subscription again. New links get the LogicalLink source type, Action Off and OutTime
 * 10. The error-info interface flags an empty Input, Output or InEventType as critical.
 */
using System;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Source;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using DevExpress.XtraEditors.DXErrorProvider;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi;

namespace TallaRen.Timex2.Shared.XPO.Source.LogicalRelations
{
    public sealed class LogicalLinkXPO : SourceXPO, IDXDataErrorInfo
    {
        ActionType actionType;
        Device1XPO device;
        EventTypeXPO inEventType;
        SourceXPO input;
        int outTime;
        SourceXPO output;

        public enum ActionType
        {
            Off,
            On,
            Pulse
        }
        public LogicalLinkXPO(Session session) : base(session)
        {
        }

        public SourceXPO Input
        {
            get { return input; }
            set
            {
                // Unsubscribing must run before SetPropertyValue, while the field still holds the
                // old input. Reassigning the same VhodXPO removes the handler and then re-adds it,
                // so it stays attached only once.
                UnsubscribeVhodValueChanged();
                SubscribeVhodValueChanged(value);

                SetPropertyValue("Input", ref input, value);
            }
        }
        public EventTypeXPO InEventType
        {
            get { return inEventType; }
            set
            {
                SetPropertyValue("InEventType", ref inEventType, value);
            }
        }
        public SourceXPO Output
        {
            get { return output; }
            set
            {
                SetPropertyValue("Output", ref output, value);
            }
        }
        public ActionType Action
        {
            get { return actionType; }
            set
            {
                SetPropertyValue("Action", ref actionType, value);
            }
        }

        [DXDisplayName(typeof(LogicalLinkXPO), "Timex", "Terminal")]
        [Association("Device-LogicalLinks")]
        public Device1XPO Device
        {
            get { return device; }
            set { SetPropertyValue("Device", ref device, value); }
        }
        /// <summary>
        /// Yields an empty string when no device is attached instead of dereferencing a null
        /// device.
        /// </summary>
        public override string ParentDeviceNameV
        {
            get { return device == null ? string.Empty : Device.Name; }
        }

        public int OutTime
        {
            get { return outTime; }
            set { SetPropertyValue("OutTime", ref outTime, value); }
        }

        void SubscribeVhodValueChanged(XPBaseObject value)
        {
            if (value != null && value is VhodXPO)
                value.Changed += VhodValueChanged;
        }

        /// <summary>
        /// Removing the handler means a deleted link no longer receives the input's Changed
        /// notifications.
        /// </summary>
        protected override void OnDeleted()
        {
            base.OnDeleted();
            UnsubscribeVhodValueChanged();
        }

        void UnsubscribeVhodValueChanged()
        {
            if (input != null && input is VhodXPO)
                input.Changed -= VhodValueChanged;
        }

        /// <summary>
        /// Only a PropertyChanged notification for TipVhoda counts, because that property decides
        /// the input event codes when the link is exported. Every other change on the input is
        /// ignored.
        /// </summary>
        void VhodValueChanged(object sender, ObjectChangeEventArgs objectChangeEventArgs)
        {
            if (objectChangeEventArgs.Reason == ObjectChangeReason.PropertyChanged)
                if (objectChangeEventArgs.PropertyName == "TipVhoda")
                    OnChanged();
    }
    public override void AfterConstruction()
    {
        base.AfterConstruction();

        SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.LogicalLink);
        Action = ActionType.Off;
        // OutTime is used only when Action is Pulse, so this default has no effect until the
        // action changes.
        OutTime = 10;
    }
    #region Implementation of IDXDataErrorInfo

    /// <summary>
    /// Each clause passes unless it names the property being checked and that property is null. For
    /// example, with propertyName "Output" and Output null, the second clause fails and the
    /// critical error is set. Any other property name returns without touching info.
    /// </summary>
    public void GetPropertyError(string propertyName, ErrorInfo info)
    {
        if ((propertyName != "Input" || Input != null) &&
            (propertyName != "Output" || Output != null) &&
            (propertyName != "InEventType" || InEventType != null))
            return;

        info.ErrorText = ResManager.SomeDataNotFill;
        info.ErrorType = ErrorType.Critical;
    }

    /// <summary>
    /// This is left empty, so the object as a whole reports no error beyond the per-property
    /// checks.
    /// </summary>
    public void GetError(ErrorInfo info)
    {
    }
    #endregion

    }
}
