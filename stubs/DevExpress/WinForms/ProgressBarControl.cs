// Stand-in for DevExpress.XtraEditors.ProgressBarControl (DevExpress WinForms progress bar).
// How far it goes: a System.Windows.Forms.ProgressBar with EditValue, which raises
// EditValueChanged when it changes and moves the bar when the value is in its range.
using System;

namespace DevExpress.XtraEditors
{
	public class ProgressBarControl : System.Windows.Forms.ProgressBar
	{
		private object editValue = 0;

		public event EventHandler EditValueChanged;

		public object EditValue
		{
			get { return editValue; }
			set
			{
				if (Equals(editValue, value))
					return;
				editValue = value;
				int position = Convert.ToInt32(value);
				if (position >= Minimum && position <= Maximum)
					Value = position;
				if (EditValueChanged != null)
					EditValueChanged(this, EventArgs.Empty);
			}
		}
	}
}
