/*
 * Represents one device operation with its device, type, status, operator, creation time and
 * last-change time, plus large text fields loaded on demand. SetStatus and deletion raise a
 * non-persistent Updated flag. OnSaving checks it, stamps ChangingTime from the server UTC clock
 * and clears it. AfterConstruction sets the times and the Created status. Because that status is
 * set through SetStatus, the first save also stamps ChangingTime again.
 */
using System;
using DevExpress.Xpo;

using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Operation {
	public sealed class OperationXPO : XPObject {

		/// <summary>
		/// Delayed properties are loaded from the database on first read, not together with the
		/// object, which keeps the NTEXT columns out of ordinary queries.
		/// </summary>
		private readonly XPDelayedProperty
			changingTime = new XPDelayedProperty(),
			runningDetailes = new XPDelayedProperty();
		[DbType("NTEXT")]
		private readonly XPDelayedProperty
			settingsXML = new XPDelayedProperty();

		public OperationXPO(Session session) : base(session) { }

		DateTime creationTime;
		[DXDisplayName(typeof(OperationXPO), "Timex", "VremyaSozdaniya")]
		public DateTime CreationTime {
			get { return creationTime; }
			set { SetPropertyValue("CreationTime", ref creationTime, value); }
		}

		[DXDisplayName(typeof(OperationXPO), "Timex", "VremyaSozdaniya")]
		public DateTime CreationTimeUI { get { return CreationTime.ToLocalTime(); } }

		/// <summary>
		/// The third argument tells XPO to write this column only when the value was modified.
		/// </summary>
		[Delayed("changingTime", "Update", true)]
		public DateTime ChangingTime {
			get { return (DateTime)changingTime.Value; }
			set { changingTime.Value = value; }
		}

		[NonPersistent]
		[DXDisplayName(typeof(OperationXPO), "Timex", "ChangingTimeUI")]
		public DateTime ChangingTimeUI { get { return ChangingTime.ToLocalTime(); } }

		TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO device;
		[DXDisplayName(typeof(OperationXPO), "Timex", "Device")]
		public TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO Device {
			get { return device; }
			set { SetPropertyValue("Device", ref device, value); }
		}

		OperationTypeXPO operationType;
		[DXDisplayName(typeof(OperationXPO), "Timex", "Type")]
		public OperationTypeXPO OperationType {
			get { return operationType; }
			set { SetPropertyValue("OperationType", ref operationType, value); }
		}

		[Delayed("runningDetailes", "RunningDetailes"), DXDisplayName(typeof(OperationXPO), "Timex", "Comment"), DbType("NTEXT")]
		public string RunningDetailes {
			get { return (string)runningDetailes.Value; }
			set { runningDetailes.Value = value; }
		}
		[Delayed("settingsXML", "SettingsXML"), DbType("NTEXT")]
		public string SettingsXML {
			get { return (string)settingsXML.Value; }
			set { settingsXML.Value = value; }
		}

		OperationStatusXPO status;
		[DXDisplayName(typeof(OperationXPO), "Timex", "Status")]
		public OperationStatusXPO Status {
			get { return status; }
			set { SetPropertyValue("Status", ref status, value); }
		}

		TimexOperator2XPO timexOperator2;
		[DXDisplayName(typeof(OperationXPO), "Timex", "Operator")]
		public TimexOperator2XPO TimexOperator2 {
			get { return timexOperator2; }
			set { SetPropertyValue("TimexOperator2", ref timexOperator2, value); }
		}

		bool updated;
		[NonPersistent]
		private bool Updated {
			get { return updated; }
			// While XPO loads or saves the object, the setter does nothing, so a status assigned
			// during loading does not count as a change.
			set {
				if (IsSaving || IsLoading) return;
				updated = value;
				// Raises the object's change notification so the session treats it as modified and
				// includes it in the next save.
				OnChanged();
			}
		}

		public override void AfterConstruction() {
			base.AfterConstruction();
			CreationTime = MsSqlWithTimeStampProvider.InsertServerBasedDate;
			ChangingTime = MsSqlWithTimeStampProvider.GetServerUTCNow();
			// Goes through SetStatus, which raises Updated, so the first save stamps ChangingTime
			// again.
			SetStatus(OperationStatusXPO.EStatus.Created);
		}
		public void SetStatus(OperationStatusXPO.EStatus eStatus) {
			Status = OperationStatusXPO.Find(Session, eStatus);
			Updated = true;
		}
		public override string ToString() { return OperationType.ToString(); }

		/// <summary>
		/// Raises the flag so that a later OnSaving of this object refreshes ChangingTime.
		/// </summary>
		protected override void OnDeleting() {
			Updated = true;
		}
		protected override void OnSaving() {
			SetChangingTime();
		}
		private void SetChangingTime() {
			if (!Updated) return;
			ChangingTime = MsSqlWithTimeStampProvider.GetServerUTCNow();
			// Clears the field directly because the Updated setter does nothing while IsSaving is
			// set.
			updated = false;
		}
	}
}
