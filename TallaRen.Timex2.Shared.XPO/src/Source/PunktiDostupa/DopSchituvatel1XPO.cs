using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.Devices;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa
{
    /// <summary>
    /// Extra reader of an access point (PunktDostupa2XPO.DopSchitivatel1). It may be read by a
    /// slave device (Vedomiy) and has its own work mode on devices whose type asks for one.
    /// </summary>
    public sealed class DopSchituvatel1XPO : SourceXPO
    {
        public DopSchituvatel1XPO(Session session)
            : base(session)
        {
        }

        #region Properties
        private PunktDostupa2XPO punktDostupa;
        /// <summary>
        /// Two-way link: the access point's DopSchitivatel1 follows this reference, the same way
        /// PunktDostupa2XPO.DopSchitivatel1 keeps this one.
        /// </summary>
        public PunktDostupa2XPO PunktDostupa
        {
            get { return punktDostupa; }
            set
            {
                if (ReferenceEquals(punktDostupa, value))
                    return;
                PunktDostupa2XPO prev = punktDostupa;
                punktDostupa = value;
                if (IsLoading)
                    return;
                if (prev != null && ReferenceEquals(prev.DopSchitivatel1, this))
                    prev.DopSchitivatel1 = null;
                if (punktDostupa != null)
                    punktDostupa.DopSchitivatel1 = this;
                OnChanged("PunktDostupa");
            }
        }

        private Device1XPO vedomiy;
        /// <summary>
        /// Two-way link to the slave device: its VedushhiyDopSchituvatel points back at this
        /// reader, as PunktDostupa2XPO.Vedomiy does for access points.
        /// </summary>
        public Device1XPO Vedomiy
        {
            get { return vedomiy; }
            set
            {
                if (ReferenceEquals(vedomiy, value))
                    return;
                Device1XPO prev = vedomiy;
                vedomiy = value;
                if (IsLoading)
                    return;
                if (prev != null && ReferenceEquals(prev.VedushhiyDopSchituvatel, this))
                    prev.VedushhiyDopSchituvatel = null;
                if (vedomiy != null)
                    vedomiy.VedushhiyDopSchituvatel = this;
                OnChanged("Vedomiy");
            }
        }

        private ZKLPP rejimRaboti;
        [System.ComponentModel.DXDisplayName(typeof(DopSchituvatel1XPO), "Timex", "Rejim")]
        public ZKLPP RejimRaboti
        {
            get { return rejimRaboti; }
            set { SetPropertyValue("RejimRaboti", ref rejimRaboti, value); }
        }
        #endregion
    }
}
