// Stand-in for the DevExpress.Utils super tool tip classes (SuperToolTip, ToolTipItem,
// ToolTipTitleItem). It only holds what ToolTip.CreateToolTip sets: the items in the order added,
// each with its text and left indent; it draws nothing itself.
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public class ToolTipItem
    {
        public string Text { get; set; }

        public int LeftIndent { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class SuperToolTip
    {
        private readonly List<ToolTipItem> items = new List<ToolTipItem>();

        public List<ToolTipItem> Items
        {
            get { return items; }
        }
    }
}
