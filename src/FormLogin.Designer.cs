namespace TORVETRO.Pochitter
{
    partial class FormLogin
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.RadioButton radioButtonNewUser;
        private System.Windows.Forms.RadioButton radioButtonSelectUser;
        private System.Windows.Forms.ComboBox comboBoxUsername;
        private TORVETRO.Controls.ImageContainer imageContainer1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAbout;
        private System.Windows.Forms.CheckBox checkBoxAutoLogin;
        private System.Windows.Forms.Button buttonDelete;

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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogin));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAbout = new System.Windows.Forms.Button();
            this.imageContainer1 = new TORVETRO.Controls.ImageContainer();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.checkBoxAutoLogin = new System.Windows.Forms.CheckBox();
            this.radioButtonNewUser = new System.Windows.Forms.RadioButton();
            this.comboBoxUsername = new System.Windows.Forms.ComboBox();
            this.radioButtonSelectUser = new System.Windows.Forms.RadioButton();
            this.imageContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonAbout
            // 
            resources.ApplyResources(this.buttonAbout, "buttonAbout");
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.UseVisualStyleBackColor = true;
            this.buttonAbout.Click += new System.EventHandler(this.button_Click);
            // 
            // imageContainer1
            // 
            resources.ApplyResources(this.imageContainer1, "imageContainer1");
            this.imageContainer1.BackColor = System.Drawing.Color.Transparent;
            this.imageContainer1.Controls.Add(this.buttonDelete);
            this.imageContainer1.Controls.Add(this.checkBoxAutoLogin);
            this.imageContainer1.Controls.Add(this.radioButtonNewUser);
            this.imageContainer1.Controls.Add(this.comboBoxUsername);
            this.imageContainer1.Controls.Add(this.radioButtonSelectUser);
            this.imageContainer1.CornerR = 7;
            this.imageContainer1.CurrentImage = ((System.Drawing.Bitmap)(resources.GetObject("imageContainer1.CurrentImage")));
            this.imageContainer1.Name = "imageContainer1";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.button_Click);
            // 
            // checkBoxAutoLogin
            // 
            resources.ApplyResources(this.checkBoxAutoLogin, "checkBoxAutoLogin");
            this.checkBoxAutoLogin.Name = "checkBoxAutoLogin";
            this.checkBoxAutoLogin.UseVisualStyleBackColor = true;
            // 
            // radioButtonNewUser
            // 
            resources.ApplyResources(this.radioButtonNewUser, "radioButtonNewUser");
            this.radioButtonNewUser.Checked = true;
            this.radioButtonNewUser.Name = "radioButtonNewUser";
            this.radioButtonNewUser.TabStop = true;
            this.radioButtonNewUser.UseVisualStyleBackColor = true;
            this.radioButtonNewUser.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // comboBoxUsername
            // 
            resources.ApplyResources(this.comboBoxUsername, "comboBoxUsername");
            this.comboBoxUsername.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUsername.FormattingEnabled = true;
            this.comboBoxUsername.Name = "comboBoxUsername";
            // 
            // radioButtonSelectUser
            // 
            resources.ApplyResources(this.radioButtonSelectUser, "radioButtonSelectUser");
            this.radioButtonSelectUser.Name = "radioButtonSelectUser";
            this.radioButtonSelectUser.UseVisualStyleBackColor = true;
            this.radioButtonSelectUser.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // FormLogin
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.imageContainer1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAbout);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormLogin";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.FormLogin_Shown);
            this.imageContainer1.ResumeLayout(false);
            this.imageContainer1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


    }


}
