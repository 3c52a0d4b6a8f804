/*
 * Defines a pull-protocol device that owns an aggregated collection of registration points and
 * maps door numbers to access points, points and inputs. Init sets every access point to RF
 * identification and adds one point per type count. Sources lists access points, then points, then
 * any extra readers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi;
using TallaRen.Timex2.Shared.XPO.Source.LogicalRelations;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;


namespace TallaRen.Timex2.Shared.XPO.Source.Devices.PullZK
{
  public sealed class PullZKDevice1XPO : Device1XPO
  {
    public PullZKDevice1XPO(Session session)
      : base(session)
    {
    }

    [Association("PullZKDevice1-PullZKTochkaRegistracii")]
    [Aggregated]
    public XPCollection<PullZKTochkaRegistraciiXPO> PullZKTochkiRegistracii
    {
      get { return GetCollection<PullZKTochkaRegistraciiXPO>("PullZKTochkiRegistracii"); }
    }

    public override string DescriptionV
    {
      // Throws a NullReferenceException when TypeInfo is unset.
      get { return TypeInfo.Name; }
    }

    public override int UptimeTimeout
    {
      get { return 15; }
    }

    public override void AfterConstruction()
    {
      base.AfterConstruction();

      // Default connection settings for a newly created device.
      IP = "192.168.1.201";
      Port = 4370;
      ComPort = 1;
      BaudRate = BaudRate.E38400;
      DevID = 1;
    }

    public SourceXPO GetDoorByNumber(int door, int inOutState)
    {
      // First throws InvalidOperationException if no access point has this door. An inOutState of
      // 1 returns the extra reader, which may be null, and any other value returns the access
      // point itself.
      PunktDostupa2XPO punktDostupa = PunktiDostupa.First(item => item.Door == door);
      return inOutState == 1 ? (SourceXPO)punktDostupa.DopSchitivatel1 : punktDostupa;
    }

    public override List<EmployerXPO> GetEmpsForTerminal()
    {
      var result = base.GetEmpsForTerminal();

      // в упрощённых сотрудниках сразу же исключаем тех, кто информацию неполную, для ускорения
      return result.Where(item => item.CardNumber != 0 || !string.IsNullOrEmpty(item.Password)).ToList();
    }

    public LogicalLinkXPO GetLogicalLinkById(uint id)
    {
      // Comparing the uint with Oid widens both sides, so an unsaved Oid of -1 never matches; the
      // method returns null when nothing is found.
      return LogicalLinks.FirstOrDefault(item => item.Oid == id);
    }

    public TochkaRegistraciiXPO GetTochkaByNumber(int door, int inOutState)
    {
      // The offset is half the point count; for example, with 4 points, door 2 and state 1 selects
      // Door 4. Integer division rounds down for odd counts, and a missing door throws.
      return PullZKTochkiRegistracii.First(tochka => tochka.Door == door + (inOutState == 0 ? 0 : PullZKTochkiRegistracii.Count() / 2));
    }

    public override IEnumerable<TochkaRegistraciiXPO> GetTochkiRegistracii()
    {
      return PullZKTochkiRegistracii;
    }

    public VhodXPO GetVxodByNumber(int door)
    {
      return Vhodi.FirstOrDefault(inp => inp.Index == door);
    }

    public override void Init()
    {
      base.Init();
      PunktiDostupa.ForEach(item => item.RejimIdentifikacii = ERejimIdentifikacii.RF);

      // The collection is not cleared first, so each call adds more points. For example, a device
      // named "Dev" with 2 points gets "Dev F1" and "Dev F2".
      for (int i = 0; i < TypeInfo.FTochekRegistracii; i++)
        PullZKTochkiRegistracii.Add(new PullZKTochkaRegistraciiXPO(Session) { Door = i + 1, Name = String.Format("{0} F{1}", Name, i + 1) });
    }

    public override List<SourceXPO> Sources()
    {
      var result = new List<SourceXPO>();
      result.AddRange(PunktiDostupa);
      result.AddRange(PullZKTochkiRegistracii);
      // Only access points that have an extra reader contribute one here.
      result.AddRange(PunktiDostupa.Where(item => item.DopSchitivatel1 != null).Select(item => item.DopSchitivatel1));
      return result;
    }
  }
}
