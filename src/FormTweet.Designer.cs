namespace TORVETRO.Pochitter
{
	partial class FormTweet
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTweet));
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.imageContainer2 = new TORVETRO.Controls.ImageContainer();
			this.label1 = new System.Windows.Forms.Label();
			this.imageContainer1 = new TORVETRO.Controls.ImageContainer();
			this.textBoxMessage = new System.Windows.Forms.TextBox();
			this.imageContainer2.SuspendLayout();
			this.imageContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = null;
			this.buttonOk.AccessibleName = null;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.BackgroundImage = null;
			this.buttonOk.Font = null;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.button_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = null;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.button_Click);
			// 
			// imageContainer2
			// 
			this.imageContainer2.AccessibleDescription = null;
			this.imageContainer2.AccessibleName = null;
			resources.ApplyResources(this.imageContainer2, "imageContainer2");
			this.imageContainer2.BackColor = System.Drawing.Color.Transparent;
			this.imageContainer2.BackgroundImage = null;
			this.imageContainer2.Controls.Add(this.label1);
			this.imageContainer2.CornerR = 7;
			this.imageContainer2.CurrentImage = ((System.Drawing.Bitmap)(resources.GetObject("imageContainer2.CurrentImage")));
			this.imageContainer2.Font = null;
			this.imageContainer2.Name = "imageContainer2";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// imageContainer1
			// 
			this.imageContainer1.AccessibleDescription = null;
			this.imageContainer1.AccessibleName = null;
			resources.ApplyResources(this.imageContainer1, "imageContainer1");
			this.imageContainer1.BackColor = System.Drawing.Color.Transparent;
			this.imageContainer1.BackgroundImage = null;
			this.imageContainer1.Controls.Add(this.textBoxMessage);
			this.imageContainer1.CornerR = 7;
			this.imageContainer1.CurrentImage = ((System.Drawing.Bitmap)(resources.GetObject("imageContainer1.CurrentImage")));
			this.imageContainer1.Font = null;
			this.imageContainer1.Name = "imageContainer1";
			// 
			// textBoxMessage
			// 
			this.textBoxMessage.AccessibleDescription = null;
			this.textBoxMessage.AccessibleName = null;
			resources.ApplyResources(this.textBoxMessage, "textBoxMessage");
			this.textBoxMessage.BackgroundImage = null;
			this.textBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxMessage.Font = null;
			this.textBoxMessage.Name = "textBoxMessage";
			this.textBoxMessage.TextChanged += new System.EventHandler(this.textBoxMessage_TextChanged);
			// 
			// FormTweet
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.BackgroundImage = null;
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.imageContainer2);
			this.Controls.Add(this.imageContainer1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = null;
			this.Name = "FormTweet";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Shown += new System.EventHandler(this.FormTweet_Shown);
			this.imageContainer2.ResumeLayout(false);
			this.imageContainer1.ResumeLayout(false);
			this.imageContainer1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button buttonOk;
		private TORVETRO.Controls.ImageContainer imageContainer1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox textBoxMessage;
		private System.Windows.Forms.Label label1;
		private TORVETRO.Controls.ImageContainer imageContainer2;
	}
}
