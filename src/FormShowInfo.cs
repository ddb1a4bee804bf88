/*
 * A modal box that shows Message in a read-only multi-line text box; the caller sets the title.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
	public class FormShowInfo : Form
	{
		private TextBox textBoxMessage = new TextBox();

		public FormShowInfo()
		{
			textBoxMessage.Multiline = true;
			textBoxMessage.ReadOnly = true;
			textBoxMessage.ScrollBars = ScrollBars.Both;
			textBoxMessage.WordWrap = false;
			textBoxMessage.Dock = DockStyle.Fill;
			Button buttonOk = new Button();
			buttonOk.Text = "OK";
			buttonOk.Dock = DockStyle.Bottom;
			buttonOk.DialogResult = DialogResult.OK;

			this.ClientSize = new Size(480, 360);
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.AcceptButton = this.CancelButton = buttonOk;
			this.Controls.Add(textBoxMessage);
			this.Controls.Add(buttonOk);
		}

		/// <summary>
		/// 表示する内容
		/// </summary>
		public string Message
		{
			get { return textBoxMessage.Text; }
			set { textBoxMessage.Text = value; }
		}
	}
}
