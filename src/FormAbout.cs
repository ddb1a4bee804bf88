/*
 * The About box: product name, version and copyright of this file.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
	public class FormAbout : Form
	{
		public FormAbout()
		{
			Label label = new Label();
			label.Location = new Point(12, 12);
			label.Size = new Size(296, 60);
			label.Text = FileUtility.GetMyFileVersionWithProductString() + "\r\n" + FileUtility.GetMyCopyrightString();
			Button buttonOk = new Button();
			buttonOk.Location = new Point(233, 80);
			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;

			this.Text = "About " + FileUtility.GetMyProductString();
			this.ClientSize = new Size(320, 115);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.AcceptButton = this.CancelButton = buttonOk;
			this.Controls.Add(label);
			this.Controls.Add(buttonOk);
		}
	}
}
