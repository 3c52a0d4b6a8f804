// Stand-in for DevExpress.XtraEditors.XtraUserControl: a plain Windows Forms UserControl, with no
// skinning or look-and-feel of its own.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }
}
