/*
 * Declares one sealed XPO collection class per persistent object type, each a concrete subclass of
 * XPCollection<T> for that type. Most add nothing, so they only provide a named, non-generic type
 * for each kind of object. Four of them override Reload: each first reloads its own items, then
 * reloads one or two nested collections on every loaded item, so related data is refreshed along
 * with the list. The real-time event collection instead fixes a filter in its constructor, so it
 * loads only events flagged as real-time.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// No members of its own; all loading and filtering behaviour comes from
    /// XPCollection&lt;DeviceFirmwareXPO&gt;.
    /// </summary>
    public sealed class FirmwaresXpoCollection : XPCollection<DeviceFirmwareXPO>
    {
    }

    public sealed class EmploeeXpoCollection : XPCollection<EmployerXPO>
    {
    }

    public sealed class DepartmentsXpoCollection : XPCollection<DepartmentXPO>
    {
    }

    public sealed class CompaniesXpoCollection : XPCollection<CompanyXPO>
    {
    }

    public sealed class EventViewSettingsXpoCollection : XPCollection<EventViewSettingsXPO>
    {
    }

    public sealed class CategoriesXpoCollection : XPCollection<CategoryXPO>
    {
        /// <summary>
        /// Reloads the categories first so the loop below walks the freshly loaded items and not
        /// stale ones.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            // Each category gets two extra reloads, one for Departments and one for Emploee, so 10
            // categories mean 20 nested reloads after the main one.
            foreach (CategoryXPO category in this)
            {
                category.Departments.Reload();
                category.Emploee.Reload();
            }
        }
    }

    public sealed class PostXpoCollection : XPCollection<PostXPO>
    {
    }

    public sealed class PerenosiXpoCollection : XPCollection<PerenosDnyaXPO>
    {
    }

    public sealed class UrovniDostupaXpoCollection : XPCollection<UrovenDostupaXPO>
    {
    }

    public sealed class OblastiXpoCollection : XPCollection<OblastXPO>
    {
        /// <summary>
        /// Refreshes the zone list first, then each zone's TochkiRegistracii collection, so 5 zones
        /// mean 5 extra reloads.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            foreach (OblastXPO zone in this)
            {
                zone.TochkiRegistracii.Reload();
            }
        }
    }

    public sealed class VremennieZoniXpoCollection : XPCollection<VremennayaZonaXPO>
    {
    }

    public sealed class ServicesXpoCollection : XPCollection<ServiceXPO>
    {
    }

    public sealed class RazresheniyaXpoCollection : XPCollection<RazreshenieXPO>
    {
    }

    public sealed class RoliXpoCollection : XPCollection<RoleXPO>
    {
    }

    public sealed class SmeniXpoCollection : XPCollection<SmenaXPO>
    {
        /// <summary>
        /// After the shift list reloads, each shift's Intervali collection is reloaded so its
        /// intervals match the database.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            foreach (SmenaXPO smena in this)
            {
                smena.Intervali.Reload();
            }            
        }
    }

    public sealed class GrafikiRabotXpoCollection : XPCollection<GrafikRabotiXPO>
    {
        /// <summary>
        /// Goes one level down only: each schedule's Smeni collection is reloaded as a plain
        /// collection, and this method does not reload the Intervali of those shifts.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            foreach (GrafikRabotiXPO grafik in this)
            {
                grafik.Smeni.Reload();
            }
        }
    }

    public sealed class RulesXpoCollection : XPCollection<RuleXPO>
    {
    }

    public sealed class SagemGruppaDostupaXpoCollection : XPCollection<SagemGruppaDostupaXPO>
    {
    }

    public sealed class CalendarXpoCollection : XPCollection<CalendarXPO>
    {
    }

    public sealed class KontrolnieTochkiXpoCollection : XPCollection<KontrolnayaTochkaXPO>
    {
    }

    public sealed class GruppiKontolnixTochekXpoCollection : XPCollection<GruppaKontrolnixTochekXPO>
    {
    }

    public sealed class TimexOperatorsXpoCollection : XPCollection<TimexOperator2XPO>
    {
    }

    public sealed class RabStanciiXpoCollection : XPCollection<RabochayaStanciyaXPO>
    {
    }

    public sealed class PhotoVerificationXpoCollection : XPCollection<PhotoVerificationXPO>
    {
    }

    public sealed class AspUsersXpoCollection : XPCollection<AspUserXPO>
    {
    }

    public sealed class CommandTypesXpoCollection : XPCollection<CommandTypeXPO>
    {
    }

    public sealed class ScheduleCommandsXpoCollection : XPCollection<ScheduleCommandXPO>
    {
    }

    public sealed class SourcesCollection : XPCollection<SourceXPO>
    {
    }

    public sealed class HirschTochkaRegistraciiCollection : XPCollection<Source.TochkiRegistracii.HirschTochkaRegistraciiXPO>
    {
    }

    public sealed class KeriTochkaRegistraciiCollection : XPCollection<Source.TochkiRegistracii.KeriTochkaRegistraciiXPO>
    {
    }

    public sealed class LenelTochkaRegistraciiCollection : XPCollection<Source.TochkiRegistracii.LenelTochkaRegistraciiXPO>
    {
    }

    public sealed class PunktDostupaCollection : XPCollection<Source.PunktiDostupa.PunktDostupa2XPO>
    {
    }

    public sealed class SagemDevice1Collection : XPCollection<Source.Devices.Sagem.SagemDevice1XPO>
    {
    }

    public sealed class TochkaRegistraciiCollection : XPCollection<Source.TochkiRegistracii.TochkaRegistraciiXPO>
    {
    }

    public sealed class ZKDevice1Collection : XPCollection<Source.Devices.ZKSoftware.ZKDevice1XPO>
    {
    }

    public sealed class RealtimeEventCollection : XPCollection<Event1XPO>
    {
        /// <summary>
        /// The filter is set once here, so every load through this collection returns only matching
        /// events unless Criteria is replaced later.
        /// </summary>
        public RealtimeEventCollection()
        {
            // BinaryOperator with a value defaults to an equality test, so this keeps only events
            // whose IsRealtime property is true.
            Criteria = new BinaryOperator("IsRealtime", true);
        }
    }
}
