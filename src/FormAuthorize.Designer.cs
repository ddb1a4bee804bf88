namespace TORVETRO.Pochitter
{
    partial class FormAuthorize
    {
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxPin;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonOpenByBrowser;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panel3;
        private TORVETRO.Controls.ImageContainer imageContainer1;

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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAuthorize));
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.imageContainer1 = new TORVETRO.Controls.ImageContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPin = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonOpenByBrowser = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.imageContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.webBrowser);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.button_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.imageContainer1);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Controls.Add(this.buttonOpenByBrowser);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // imageContainer1
            // 
            this.imageContainer1.BackColor = System.Drawing.Color.Transparent;
            this.imageContainer1.Controls.Add(this.label2);
            this.imageContainer1.Controls.Add(this.textBoxPin);
            this.imageContainer1.Controls.Add(this.buttonOk);
            this.imageContainer1.CornerR = 7;
            this.imageContainer1.CurrentImage = ((System.Drawing.Bitmap)(resources.GetObject("imageContainer1.CurrentImage")));
            resources.ApplyResources(this.imageContainer1, "imageContainer1");
            this.imageContainer1.Name = "imageContainer1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxPin
            // 
            resources.ApplyResources(this.textBoxPin, "textBoxPin");
            this.textBoxPin.ForeColor = System.Drawing.Color.Gainsboro;
            this.textBoxPin.Name = "textBoxPin";
            this.textBoxPin.TextChanged += new System.EventHandler(this.textBoxPin_TextChanged);
            this.textBoxPin.Enter += new System.EventHandler(this.textBoxPin_Enter);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonOpenByBrowser
            // 
            resources.ApplyResources(this.buttonOpenByBrowser, "buttonOpenByBrowser");
            this.buttonOpenByBrowser.Name = "buttonOpenByBrowser";
            this.buttonOpenByBrowser.UseVisualStyleBackColor = true;
            this.buttonOpenByBrowser.Click += new System.EventHandler(this.button_Click);
            // 
            // FormAuthorize
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAuthorize";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Shown += new System.EventHandler(this.FormAuthorize_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.imageContainer1.ResumeLayout(false);
            this.imageContainer1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
