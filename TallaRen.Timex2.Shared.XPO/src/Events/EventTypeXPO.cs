/*
 * Persists the known event type IDs and holds the fixed, ordered list of event types shown in
 * realtime with their display colours. GetTypeByID turns an ID into the stored EventTypeXPO row,
 * using a per-session cache so the table is read once per session. EventFilterXPO and
 * EventViewSettingsXPO both rely on these lookups.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.Xpo;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Drawing;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events
{
    /// <summary>
    /// ListRealtimeEvents is a static, shared List and is not read-only at the element level, so
    /// code that adds to it changes the set for every user. Each ID must match a TypeV string of an
    /// event class and a stored ID value for GetTypeByID to succeed.
    /// </summary>
    public sealed class EventTypeXPO : XPObject
    {
        //------------------------------------------------
        /// <summary> Список отображаемых в реальном времени событий
        /// Item1 - ID события, 
        /// Item2 - цвет события (Color.Empty - не менять)</summary>
        public static readonly List<Tuple<string, Color>> ListRealtimeEvents = new List<Tuple<string, Color>> { 
                // Доступ Разрешен
                new Tuple<string, Color>("DoorClosedEvent", Color.FromArgb(192, 255, 192)),
                new Tuple<string, Color>("DoorBlockedByTimeZone", Color.FromArgb(192, 255, 192)),
               
                // Доступ Запрещен
                new Tuple<string, Color>("DoorOpenedTooLong", Color.FromArgb(255, 192, 192)),
                new Tuple<string, Color>("DoorOpenedUnxpectedlyEvent", Color.FromArgb(255, 192, 192)),
                new Tuple<string, Color>("VzlomUstroystvaEvent", Color.FromArgb(255, 192, 192)),
                new Tuple<string, Color>("DeviceConnectedEvent", Color.FromArgb(192, 255, 192)),
                new Tuple<string, Color>("DeviceDisconnectedEvent", Color.FromArgb(255, 192, 192)),
                new Tuple<string, Color>("NeizvestniyIdentificatorEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("NeverniyUrovenDoostupaEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("NevernayaVremennayaZonaEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("NarushenieZppEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("NarushenieRejimaShluzaEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("IstekSrokDeystviyaEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("ZaderjkaSchitivaniyaEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("NeverniyKodEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("DostupRazreshenPodPrinuzhdeniemEvent", Color.FromArgb(255, 192, 192)),
                new Tuple<string, Color>("DverDeaktivirovanaEvent", Color.FromArgb(255, 255, 192)),
                new Tuple<string, Color>("OperationFailedEvent", Color.FromArgb(255, 255, 192)), 
                
                // Внимание
                new Tuple<string, Color>("DoorOpenedEvent", Color.Empty),
                new Tuple<string, Color>("DoorUnblockedByTimeZone", Color.Empty),
                new Tuple<string, Color>("ExitButtonEvent", Color.Empty),
                new Tuple<string, Color>("VosstanovlenieVhoda", Color.Empty),
                new Tuple<string, Color>("SrabativanieVhodaEvent", Color.Empty),
                new Tuple<string, Color>("DostupRazreshenEvent", Color.Empty),
                new Tuple<string, Color>("WorktimeEvent", Color.Empty),
                // Информационные события (без статуса)
                new Tuple<string, Color>("OperationStartedEvent", Color.Empty),
                new Tuple<string, Color>("OperationCanceledEvent", Color.Empty),
                new Tuple<string, Color>("OperationCompletedEvent", Color.Empty),
                new Tuple<string, Color>("OperatorEvent", Color.Empty),
                new Tuple<string, Color>("TriggerLinkageEvent", Color.Empty),
                new Tuple<string, Color>("DeviceRebootedEvent", Color.Empty),

                // младший приоритет
                new Tuple<string, Color>("DostupRazreshenEmergencyCodeEvent", Color.FromArgb(255, 192, 192)),
                new Tuple<string, Color>("DoorUnblockedByFirstCard", Color.Empty),
                new Tuple<string, Color>("DoorUnblockedByRemote", Color.Empty ),
                new Tuple<string, Color>("DoorBlockedByRemote", Color.Empty)
        };

        //------------------------------------------------
        public EventTypeXPO(Session session) : base(session) { }

        //------------------------------------------------
        string id;
        public string ID
        {
            get { return this.id; }
            // The ID is the key used by GetTypeByID and ResManager, so it must equal the TypeV
            // string of the matching event class.
            set { SetPropertyValue("ID", ref id, value); }
        }

        //------------------------------------------------
        [NonPersistent]
        public string IDDescription
        {
            // Text comes from ResManager by this ID, so every ID needs a resource entry for the
            // description to be filled.
            get { return ResManager.GetString(this.ID); }
        }
        //------------------------------------------------
        static readonly ConditionalWeakTable<Session, List<EventTypeXPO>> _dicSessionTypes = new ConditionalWeakTable<Session, List<EventTypeXPO>>();

        //-----------------------------------
        public static EventTypeXPO GetTypeByID(Session session, string id)
        {
            // All types of the session are read into memory once and cached per session. Types
            // saved afterwards in that session are not found.
            // The cache holds the session weakly, so it goes with the session.
            List<EventTypeXPO> types = _dicSessionTypes.GetValue(session, s => new XPCollection<EventTypeXPO>(s).ToList());

            // The comparison is ordinal and case-sensitive. If IDs repeat, the first row in the
            // cached collection wins. If none matches, First throws InvalidOperationException.
            return types.First(item => item.ID == id);
        }
    }
}
