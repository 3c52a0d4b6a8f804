/*
 * Classifies the kinds of work that can be queued for a device and maps each kind to a persisted
 * lookup record. ETypes lists the kinds. OperationTypeXPO stores one of them in Type and is found
 * by that value. The extension methods group the kinds for scheduling: internal versus external,
 * which door commands count as substitutes, a numeric priority, and which kinds are dropped when
 * duplicated. ToString turns each kind into a localized ResManager caption.
 */
using System;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Operation {
	public static class OperationTypeExt {
		/// <summary>
		/// True only for the two increment kinds; every other member, ApplySettings and Realtime
		/// included, returns false.
		/// </summary>
		public static bool IsInternal(this OperationTypeXPO.ETypes type) {
			switch (type) {
				case OperationTypeXPO.ETypes.IncrementApplySettings:
				case OperationTypeXPO.ETypes.IncrementUploadData:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// SetNormalDoorState has the same priority as these three but is not a substitute.
		/// </summary>
		public static bool IsSubstitute(this OperationTypeXPO.ETypes type) {
			switch (type) {
				case OperationTypeXPO.ETypes.OpenDoor:
				case OperationTypeXPO.ETypes.BlockDoor:
				case OperationTypeXPO.ETypes.UnblockDoor:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Higher means more urgent: door commands 10, Restart and Shutdown 5, whole-device jobs 3,
		/// increments 1.
		/// </summary>
		public static int Priority(this OperationTypeXPO.ETypes type) {
			switch (type) {
				case OperationTypeXPO.ETypes.OpenDoor:
				case OperationTypeXPO.ETypes.BlockDoor:
				case OperationTypeXPO.ETypes.UnblockDoor:
				case OperationTypeXPO.ETypes.SetNormalDoorState:
					return 10;
				case OperationTypeXPO.ETypes.Restart:
				case OperationTypeXPO.ETypes.Shutdown:
					return 5;
				case OperationTypeXPO.ETypes.ApplySettings:
				case OperationTypeXPO.ETypes.GetData:
				case OperationTypeXPO.ETypes.EraseAllData:
				case OperationTypeXPO.ETypes.LoadSettings:
				case OperationTypeXPO.ETypes.RemoveAdmins:
				case OperationTypeXPO.ETypes.SyncTime:
				case OperationTypeXPO.ETypes.UploadData:
				case OperationTypeXPO.ETypes.UpdateFirmware:
					return 3;
				case OperationTypeXPO.ETypes.IncrementApplySettings:
				case OperationTypeXPO.ETypes.IncrementUploadData:
					return 1;
				// Realtime lands here and gets 0, as does any integer outside the declared
				// members.
				default:
					return 0;
			}
		}
		/// <summary>
		/// OpenDoor, UpdateFirmware and Realtime are the only members that return false.
		/// </summary>
		public static bool RemoveIfDuplicated(this OperationTypeXPO.ETypes type) {
			switch (type) {
				case OperationTypeXPO.ETypes.ApplySettings:
				case OperationTypeXPO.ETypes.GetData:
				case OperationTypeXPO.ETypes.EraseAllData:
				case OperationTypeXPO.ETypes.IncrementApplySettings:
				case OperationTypeXPO.ETypes.IncrementUploadData:
				case OperationTypeXPO.ETypes.LoadSettings:
				case OperationTypeXPO.ETypes.RemoveAdmins:
				case OperationTypeXPO.ETypes.Restart:
				case OperationTypeXPO.ETypes.Shutdown:
				case OperationTypeXPO.ETypes.SyncTime:
				case OperationTypeXPO.ETypes.UploadData:
				case OperationTypeXPO.ETypes.BlockDoor:
				case OperationTypeXPO.ETypes.UnblockDoor:
				case OperationTypeXPO.ETypes.SetNormalDoorState:
					return true;
				default:
					return false;
			}
		}
	}

	public sealed class OperationTypeXPO : XPObject {
		/// <summary>
		/// Members take implicit values 0, 1, 2 and so on in declaration order, and Type stores
		/// this value, so inserting a member in the middle shifts every later value.
		/// </summary>
		public enum ETypes {
			ApplySettings,				//внешняя, внутренняя		//загрузка настроек в устройство
			GetData,					//внешняя					//выгрузка событий из устройства
			EraseAllData,				//внешняя					//удалить события из устройства
			IncrementApplySettings,		//внутренняя				//загрузка измененных полей в устройство
			IncrementUploadData,		//внутренняя				//выгрузка одного события из устройства
			LoadSettings,				//внешняя					//получить настройки из устройства
			OpenDoor,					//внешняя					//открыть дверь в устройстве
			RemoveAdmins,				//внешняя					//очистить список суперадминов в устройстве
			Restart,					//внешняя					//перезагрузить кинду
			Shutdown,					//внешняя					//выключить кинду
			SyncTime,					//внешняя					//синхронизировать время в устройстве
			UploadData,					//внешняя					//выгрузка событий из устройства, если таймер отключен.
			UpdateFirmware,				//внешняя					//обновить прошивку устройства
			Realtime,					//внутренняя				//записанное устройством событие, послали только что через realtime 
			BlockDoor,					//внешняя					//заблокировать дверь в устройстве
			UnblockDoor,					//внешняя					//разблокировать дверь в устройстве
			SetNormalDoorState,					//внешняя					//устанавливает себе в БД состояние двери по факту закрыто/открыто
		}
		public OperationTypeXPO(Session session) : base(session) { }

		ETypes type;
		public ETypes Type {
			get { return type; }
			set { SetPropertyValue("Type", ref type, value); }
		}

		/// <summary>
		/// Matches on the stored enum value and returns the first matching record, or null if none
		/// exists.
		/// </summary>
		public static OperationTypeXPO Find(Session session, ETypes type) {
			return session.FindObject<OperationTypeXPO>(new DevExpress.Data.Filtering.BinaryOperator("Type", type));
		}
		public override string ToString() {
			switch (Type) {
				case ETypes.ApplySettings:
					return ResManager.EventDetailDoApply;
				case ETypes.BlockDoor:
					return ResManager.EventDetailDoBlockDoor;
				case ETypes.GetData:
					return ResManager.EventDetailDownloadData;
				case ETypes.EraseAllData:
					return ResManager.EventDetailDoFlushAllData;
				case ETypes.IncrementApplySettings:
					return ResManager.EventDetailDoIncrementApply;
				case ETypes.IncrementUploadData:
					return ResManager.EventDetailDoIncrementSend;
				case ETypes.LoadSettings:
					return ResManager.EventDetailDoGet;
				case ETypes.OpenDoor:
					return ResManager.OpenDoor;
				case ETypes.RemoveAdmins:
					return ResManager.EventDetailRemoveAdmins;
				case ETypes.Restart:
					return ResManager.EventDetailDoRestart;
				case ETypes.Shutdown:
					return ResManager.EventDetailDoShutdown;
				case ETypes.SyncTime:
					return ResManager.EventDetailTerminalDoSyncTime;
				case ETypes.UnblockDoor:
					return ResManager.EventDetailDoUnblockDoor;
				case ETypes.UploadData:
					return ResManager.EventDetailDoSend;
				case ETypes.UpdateFirmware:
					return ResManager.EventDetailUpdateFirmware;
				case ETypes.SetNormalDoorState:
					return ResManager.NormalDoorState;
				// Realtime has no caption of its own and falls back to its enum name.
				default:
					return Type.ToString();
			}
		}
	}
}
