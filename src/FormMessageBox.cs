/*
 * The program's message box, shown over its owner.
 */
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
	public class FormMessageBox
	{
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}
	}
}
