// Stand-in for DevExpress.XtraPrinting.Native.ReflectorBar (reflects printing progress on a
// progress bar). How far it goes: only the constructor that binds it to its ProgressBarControl.
using DevExpress.XtraEditors;

namespace DevExpress.XtraPrinting.Native
{
	public class ReflectorBar
	{
		private readonly ProgressBarControl progressBar;

		public ReflectorBar(ProgressBarControl progressBar)
		{
			this.progressBar = progressBar;
		}
	}
}
