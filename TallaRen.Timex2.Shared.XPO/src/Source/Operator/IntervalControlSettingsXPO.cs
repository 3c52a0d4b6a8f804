/*
 * Persistent holder of one operator's interval choices. Each setter goes through SetPropertyValue,
 * so the unit of work sees the change and saves it on commit. The fields are independent: no
 * member derives one from another or checks them against each other.
 */
using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Operator
{
    /// <summary>
    /// Reporting interval chosen by an operator: period kind, year, quarter, month, day and the
    /// start choice.
    /// </summary>
    public sealed class IntervalControlSettingsXPO : XPObject
    {
        private DateTime day;
        /// <summary>
        /// Stored as plain ints with no range check, so a quarter of 0 or a month of 13 persists
        /// exactly as given.
        /// </summary>
        private int kvartal;
        private int month;
        private int selectedPeriod;
        private int selectedStartWith;
        private int year;

        public IntervalControlSettingsXPO(Session session)
            : base(session)
        {
        }

        public DateTime Day { get { return day; } set { SetPropertyValue("Day", ref day, value); } }

        public int Kvartal { get { return kvartal; } set { SetPropertyValue("Kvartal", ref kvartal, value); } }

        public int Month { get { return month; } set { SetPropertyValue("Month", ref month, value); } }

        /// <summary>
        /// These two are plain codes; this class gives them no meaning and no range.
        /// </summary>
        public int SelectedPeriod { get { return selectedPeriod; } set { SetPropertyValue("SelectedPeriod", ref selectedPeriod, value); } }

        public int SelectedStartWith { get { return selectedStartWith; } set { SetPropertyValue("SelectedStartWith", ref selectedStartWith, value); } }

        public int Year { get { return year; } set { SetPropertyValue("Year", ref year, value); } }
    }
}
