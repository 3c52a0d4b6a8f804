using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// One finger slot of an employee for one algorithm version; empty until a template is stored.
    /// </summary>
    public sealed class FingerPrintXPO : XPObject
    {
        public enum EType
        {
            ZK9,
            ZK10,
            New_ZK
        }

        private EType algoVersion;
        private EmployerXPO employer;
        private int index;
        private Byte[] template;

        public FingerPrintXPO(Session session)
            : base(session)
        {
        }

        public EType AlgoVersion { get { return algoVersion; } set { SetPropertyValue("AlgoVersion", ref algoVersion, value); } }

        [Association("EmployerXPO-FingerPrint")]
        public EmployerXPO Employer { get { return employer; } set { SetPropertyValue("Employer", ref employer, value); } }

        public int Index { get { return index; } set { SetPropertyValue("Index", ref index, value); } }

        /// <summary>
        /// True once a template is stored in the slot.
        /// </summary>
        [NonPersistent]
        public bool IsFingerPrint { get { return Template != null && Template.Length != 0; } }

        public Byte[] Template { get { return template; } set { SetPropertyValue("Template", ref template, value); } }
    }
}
