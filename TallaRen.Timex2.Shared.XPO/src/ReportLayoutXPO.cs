/*
 * Stores report templates as raw bytes under a name. Helpers look a template up by name or add
 * one, and saving is left to the caller's session.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    public sealed class ReportLayoutXPO : XPObject
    {
        byte[] layout;
        string name;

        public ReportLayoutXPO(Session session)
            : base(session)
        {
        }

        public byte[] Layout
        {
            get
            {
                return layout;
            }
            set
            {
                SetPropertyValue("Layout", ref layout, value);
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetPropertyValue("Name", ref name, value);
            }
        }

        /// <summary>
        /// Находит отчет по имени, либо создает новый и возвращает его.
        /// </summary>
        public static ReportLayoutXPO FindByNameOrCreate(Session session, string name)
        {
            // Matches on the exact Name; if several rows share that name, the first one found is
            // used.
            ReportLayoutXPO layout = session.FindObject<ReportLayoutXPO>(new BinaryOperator("Name", name));
            if (layout == null)
            {
                // The new object exists only in the session and reaches the store when the caller
                // commits.
                layout = new ReportLayoutXPO(session)
                {
                    Name = name
                };
            }
            return layout;
        }

        /// <summary>
        /// Обновляет шаблон отчета с заданным именем. Если отчет не существует, то создается новый.
        /// </summary>
        public static void UpdateLayoutByNameOrCreate(Session session, String name, byte[] layout)
        {
            ReportLayoutXPO reportLayout = FindByNameOrCreate(session, name);
            // For a name not yet stored, this yields one new unsaved layout carrying the given
            // bytes; for an existing name, it replaces that layout's bytes.
            reportLayout.Layout = layout;
        }
    }
}
