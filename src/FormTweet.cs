/*
 * Modal dialog for composing a post: the caller sets or reads TextMessage, and OK or Cancel sets
 * DialogResult and closes. Each edit shows 140 minus the text length in label1 and disables OK
 * above 140.
 */
using System;
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
	public partial class FormTweet : Form
	{
		public FormTweet()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// メッセージ
		/// </summary>
		public String TextMessage
		{
			get
			{
				return this.textBoxMessage.Text;
			}
			set
			{
				this.textBoxMessage.Text = value;
			}
		}

		private void FormTweet_Shown(object sender, EventArgs e)
		{
		}

		private void button_Click(object sender, EventArgs e)
		{
			if (sender == this.buttonOk)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			if (sender == this.buttonCancel)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		private void textBoxMessage_TextChanged(object sender, EventArgs e)
		{
			// Example: 150 characters shows -10 and disables OK; exactly 140 shows 0 and keeps OK
			// enabled.
			int len = this.GetLengthByte(this.textBoxMessage.Text);
			//残りのツイート可能文字数を表示する
			this.label1.Text = (140 - len).ToString();
			this.buttonOk.Enabled = (len > 140 ? false : true);
		}
		/// <summary>
		/// 文字列の長さを文字数で取得する
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		private int GetLengthByte(string str)
		{
			if (String.IsNullOrEmpty(str))
			{
				return 0;
			}

			return str.Length;
		}
	}
}
