using DevExpress.Utils;

namespace TallaRen.Timex2.Shared.CommonClasses
{
    /// <summary>
    /// Class that encapsulated creation and initialization of tooltip object.
    /// </summary>
    public static class ToolTip
    {
        /// <summary>
        /// This function is used for creation and initialization of tool tip.
        /// </summary>
        /// <param name="title"> title in the tooltip</param>
        /// <param name="content">Content in the tooltip</param>
        /// <param name="footer"> footer</param>
        /// <returns> instance of SuperToolTip object</returns>
        public static SuperToolTip CreateToolTip(string title, string content, string footer)
        {
            #region create toolTip
            // Builds a three-part hint in display order: bold title, indented body, then a second
            // title item used as the footer.
            SuperToolTip superToolTip = new SuperToolTip();
            ToolTipTitleItem titleItem = new ToolTipTitleItem();
            ToolTipItem contentItem = new ToolTipItem();
            ToolTipTitleItem footerItem = new ToolTipTitleItem();

            titleItem.Text = title;

            contentItem.LeftIndent = 6;
            contentItem.Text = content;

            // The footer shares the body's indent of 6 so both lines align under the title.
            footerItem.LeftIndent = 6;
            footerItem.Text = footer;


            // Items render in the order added, so title, content and footer must be added in this
            // sequence.
            superToolTip.Items.Add(titleItem);
            superToolTip.Items.Add(contentItem);
            superToolTip.Items.Add(footerItem);
            #endregion
       
            return superToolTip;
        }
    }

}
