/*
 * Models a Sagem device persisted by XPO. It owns its registration points, links to access groups,
 * and narrows the base employee list to those the terminal can identify by card or password. Its
 * registration points are returned by GetTochkiRegistracii and, copied into a new list, by
 * Sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
namespace TallaRen.Timex2.Shared.XPO.Source.Devices.Sagem {
    public sealed class SagemDevice1XPO : Device1XPO {
        public override IEnumerable<TochkaRegistraciiXPO> GetTochkiRegistracii() {
            return SagemTochkiRegistracii;
        }
        public SagemDevice1XPO(Session session) : base(session) {
        }

        [Association("SagemDevice1-GruppaDostupa")]
        public XPCollection<SagemGruppaDostupaXPO> GruppiDostupa {
            get { return GetCollection<SagemGruppaDostupaXPO>("GruppiDostupa"); }
        }

        [NonPersistent]
        public string PathLog
        {
            get
            {
                return String.Format("{0}\\Sagem{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), IP);
            }
        }

        /// <summary>
        /// Aggregated, so XPO deletes these registration points together with the device.
        /// </summary>
        [Association("SagemDevice1-SagemTochkaRegistracii"), Aggregated]
        public XPCollection<SagemTochkaRegistraciiXPO> SagemTochkiRegistracii {
            get { return GetCollection<SagemTochkaRegistraciiXPO>("SagemTochkiRegistracii"); }
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Port = 11010;
        }
        /// <summary>
        /// Drops every employee with a zero card number and an empty password, even if the base
        /// list included them.
        /// </summary>
        public override List<EmployerXPO> GetEmpsForTerminal()
        {
            var list = base.GetEmpsForTerminal();
            return
                list.Where(
                    item => item.CardNumber != 0 || !string.IsNullOrEmpty(item.Password)).
                    ToList();
        }

        public override List<SourceXPO> Sources()
        {
            return new List<SourceXPO>(GetTochkiRegistracii());
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
