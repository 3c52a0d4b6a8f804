/*
 * Turns a logical link into one tab-separated text record with the fields Index, EventType,
 * InAddr, OutType, OutAddr and OutTime, a fixed Reserved=0, and a closing CRLF. ToPullZk drives
 * the work: it uses the link's Oid as the index and asks GetPullZkInEventType for the numeric
 * event code. It then asks GetAddressIndex for the input and output addresses and GetPullZkOutTime
 * for the action value. The helpers share no state. A link without an input, output or event type
 * yields an empty string, while an unknown event ID or action throws.
 */
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
using TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi;

namespace TallaRen.Timex2.Shared.XPO.Source.LogicalRelations
{
    public static class LogicalLinkExt
    {
        /// <summary>
        /// Each record carries its own CRLF, so callers can join results directly, and an
        /// incomplete link adds nothing. OutType is 0 only when the output is a PunktDostupa2XPO
        /// and 1 for every other output type.
        /// </summary>
        public static string ToPullZk(this LogicalLinkXPO link)
        {
            if ((link.Input != null) && (link.Output != null) && (link.InEventType != null))
            {
                return string.Format("Index={0}\tEventType={1}\tInAddr={2}\tOutType={3}\tOutAddr={4}\tOutTime={5}\tReserved=0\r\n",
                    /*Index    */ link.Oid,
                    /*EventType*/ GetPullZkInEventType(link.InEventType.ID, link.Input),
                    /*InAddr   */ link.Input.GetAddressIndex(),
                    /*OutType  */ link.Output is PunktDostupa2XPO ? 0 : 1,
                    /*OutAddr  */ link.Output.GetAddressIndex(),
                    /*OutTime  */ link.GetPullZkOutTime());
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The event type ID is matched by exact, case-sensitive comparison. The source matters
        /// only for the two input events, where a VhodXPO's TipVhoda swaps the code. The thrown
        /// exception's message includes the unmatched ID.
        /// </summary>
        private static int GetPullZkInEventType(string eventTypeId, SourceXPO source)
        {
            switch (eventTypeId)
            {
                case "DostupRazreshenEvent":
                    return 0;
                case "DoorUnblockedByFirstCard":
                    return 2;
                case "DostupRazreshenEmergencyCodeEvent":
                    return 4;
                case "DoorUnblockedByTimeZone":
                    return 5;
                case "DverDeaktivirovanaEvent":
                    return 21;
                case "NevernayaVremennayaZonaEvent":
                    return 22;
                case "NeverniyUrovenDoostupaEvent":
                    return 23;
                case "NarushenieZppEvent":
                    return 24;
                case "NarushenieRejimaShluzaEvent":
                    return 25;
                case "NeizvestniyIdentificatorEvent":
                    return 27;
                case "IstekSrokDeystviyaEvent":
                    return 29;
                case "ZaderjkaSchitivaniyaEvent":
                    return 20;
                case "DoorOpenedTooLong":
                    return 28;
                case "NeverniyKodEvent":
                    return 30;
                case "DoorOpenedUnxpectedlyEvent":
                    return 102;
                case "DostupRazreshenPodPrinuzhdeniemEvent":
                    return 101;
                case "DoorClosedEvent":
                    return 201;
                case "DoorOpenedEvent":
                    return 200;
                case "ExitButtonEvent":
                    return 202;
                case "DoorBlockedByTimeZone":
                    return 204;
                // A NormallyOpen VhodXPO yields 221 and any other TipVhoda yields 220. A source
                // that isn't a VhodXPO gets 221.
                case "SrabativanieVhodaEvent":
                    if (source is VhodXPO)
                        return (source as VhodXPO).TipVhoda == VhodXPO.EnterType.NormallyOpen ? 221 : 220;
                    return 221;
                // This mirrors the case above: NormallyOpen gives 220, other TipVhoda values give
                // 221, and non-VhodXPO sources give 220. The two events therefore always get
                // opposite codes for the same input.
                case "VosstanovlenieVhoda":
                    if (source is VhodXPO)
                        return (source as VhodXPO).TipVhoda == VhodXPO.EnterType.NormallyOpen ? 220 : 221;
                    return 220;
                default:
                    throw new System.Exception(string.Format("Код события {0} не найден", eventTypeId));
            }
        }

        /// <summary>
        /// On and Off map to the fixed values 255 and 0, so the link's own OutTime is written only
        /// for Pulse. For example, a Pulse link with OutTime 10 produces OutTime=10.
        /// </summary>
        private static int GetPullZkOutTime(this LogicalLinkXPO link)
        {
            switch (link.Action)
            {
                case LogicalLinkXPO.ActionType.On:
                    return 255;
                case LogicalLinkXPO.ActionType.Off:
                    return 0;
                case LogicalLinkXPO.ActionType.Pulse:
                    return link.OutTime;
                default:
                    throw new System.Exception("Неизвестный ActionType");
            }
        }

        /// <summary>
        /// The source must be a LogicalElementXPO (always 0), a PunktDostupa2XPO (its Door), or a
        /// VhodXPO or VihodXPO whose nullable Index has a value. Value throws when that Index is
        /// null.
        /// </summary>
        private static int GetAddressIndex(this SourceXPO source)
        {
            if (source is LogicalElementXPO)
                return 0;
            if (source is PunktDostupa2XPO)
                return (source as PunktDostupa2XPO).Door;
            return (source is VhodXPO ? (source as VhodXPO).Index : (source as VihodXPO).Index).Value;
        }
    }
}
