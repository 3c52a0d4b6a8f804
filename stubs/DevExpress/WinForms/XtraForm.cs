// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress WinForms skinned form).
// How far it goes: a plain System.Windows.Forms.Form, no skins.
namespace DevExpress.XtraEditors
{
	public class XtraForm : System.Windows.Forms.Form
	{
	}
}
