/*
 * Marked obsolete, this Sagem device stores its own IP and port, access groups and aggregated
 * registration points, under association names separate from SagemDevice1XPO. It reports no access
 * points, and it builds its log path from IP in the same way as the newer class.
 */
using System;
using System.Collections.Generic;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using DevExpress.Xpo;
namespace TallaRen.Timex2.Shared.XPO.Source.Devices.Sagem {
    [Obsolete]
    public class SagemDeviceXPO : DeviceXPO {
        private string ip;
        public string IP {
            get { return ip; }
            // SetPropertyValue with the matching property name lets XPO track the change and save
            // it; Port works the same way.
            set { SetPropertyValue("IP", ref ip, value); }
        }
        private int port;
        public int Port {
            get { return port; }
            set { SetPropertyValue("Port", ref port, value); }
        }
        [Association("SagemDevice-GruppaDostupa")]
        public XPCollection<SagemGruppaDostupaXPO> GruppiDostupa {
            get { return GetCollection<SagemGruppaDostupaXPO>("GruppiDostupa"); }
        }
        [Association("SagemDevice-SagemTochkaRegistracii"), Aggregated]
        public XPCollection<SagemTochkaRegistraciiXPO> TochkiRegistracii {
            get { return GetCollection<SagemTochkaRegistraciiXPO>("TochkiRegistracii"); }
        }
        [NonPersistent]
        public string PathLog
        {
            get
            {
                return String.Format("{0}\\Sagem{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), IP);
            }
        }
        public SagemDeviceXPO(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            // New objects start with port 11010.
            Port = 11010;
        }
        public override IEnumerable<PunktDostupa1XPO> PunktiDostupaV
        {
            get
            {
                // A new empty list on every read, so nothing added to it is kept.
                return new List<PunktDostupa1XPO>();
            }

        }
        public override string ToString() {
            return Name;
        }
    }
}
