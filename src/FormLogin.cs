/*
 * Presents the account choice shown at launch: either start a new authorization or pick a saved
 * user, with an optional auto-login name stored in the shared PochitterConfig. The caller fills
 * the list through SetUsers, which also preselects the auto-login user. The Shown handler can then
 * press OK on its own. OK records the choice in ModeResult and SelectUser, Cancel returns Cancel,
 * and Delete removes the chosen user's files and returns Retry.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace TORVETRO.Pochitter
{
    public partial class FormLogin : Form
    {
        public enum EnumModeResult
        {
            NewAuth,
            SelectUser,
        }

        /// <summary>
        /// Keeps its default, NewAuth, unless OK is pressed while the select-user option is
        /// checked.
        /// </summary>
        private EnumModeResult modeResult;
        private PochitterConfig PochitterConfig;
        private string selectUser = string.Empty;
        private int launchCount;

        public EnumModeResult ModeResult
        {
            get { return this.modeResult; }
            set { this.modeResult = value; }
        }          	
	
        public string SelectUser
        {
            get { return this.selectUser; }
            set { this.selectUser = value; }
        }          	

        public bool AutoLogin
        {
            get { return this.checkBoxAutoLogin.Checked; }
        }

        
        public FormLogin(PochitterConfig pochitterInf, int launchCount)
        {
            this.PochitterConfig = pochitterInf;
            this.launchCount = launchCount;
            InitializeComponent();
        }
    
        private void FormLogin_Shown(object sender, EventArgs e)
        {
            // Auto-login fires only when the selected name matches the stored one, the box is
            // still checked, and launchCount is at most 1; a later launch, such as a count of 2,
            // always shows the dialog.
            if ((this.comboBoxUsername.Text == this.PochitterConfig.AutoLogin) &&
                this.checkBoxAutoLogin.Checked &&
                (this.launchCount <= 1))
            {
                this.buttonOk.PerformClick();
            }

        }
        private void button_Click(object sender, EventArgs e)
        {
            if (sender == this.buttonOk)
            {
                // Unchecking clears the stored auto-login name, so the next launch will not skip
                // the dialog.
                if (checkBoxAutoLogin.Checked) this.PochitterConfig.AutoLogin = this.comboBoxUsername.Text;
                else this.PochitterConfig.AutoLogin = "";

                this.DialogResult = DialogResult.OK;
                if (radioButtonSelectUser.Checked)
                {
                    modeResult = EnumModeResult.SelectUser;
                    selectUser = comboBoxUsername.Text;
                }
                this.Close();
            }

            if (sender == this.buttonCancel)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }

            if (sender == this.buttonAbout)
            {
                FormAbout f = new FormAbout();
                f.ShowDialog();
            }

            if (sender == this.buttonDelete)
            {
                if (FormMessageBox.Show(this, 
                    Properties.Resources.StringRemoveAccount, 
                    "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.Yes)
                {
                    // The two files are looked up by user name plus extension, relative to the
                    // current directory.
                    string check1 = comboBoxUsername.Text + ".pfi";
                    string check2 = comboBoxUsername.Text + ".puf";
                    try
                    {
                        if (File.Exists(check1)) File.Delete(check1);
                        if (File.Exists(check2)) File.Delete(check2);
                    }
                    catch (Exception ex)
                    {
                        FormMessageBox.Show(this, ex.Message, "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                    // Retry is returned even if deleting failed, so the caller gets a result
                    // distinct from OK and Cancel.
                    this.DialogResult = DialogResult.Retry;
                    this.Close();
                }
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both option buttons raise this event on every switch; reacting only to the
            // select-user button avoids handling each change twice.
            if (sender == radioButtonSelectUser)
            {
                this.comboBoxUsername.Enabled = checkBoxAutoLogin.Enabled = buttonDelete.Enabled = radioButtonSelectUser.Checked;
            }
        }


        public void SetUsers(string[] users)
        {
            if (users == null) return;

            this.radioButtonSelectUser.Enabled = true;
            // Auto-login is reset first, then checked only if a listed user matches the stored
            // name.
            this.checkBoxAutoLogin.Checked = false;
            foreach (string user in users)
            {

                this.comboBoxUsername.Items.Add(user);
                if (this.PochitterConfig.AutoLogin == user)
                {
                    this.checkBoxAutoLogin.Checked = true;
                }
            }
            this.comboBoxUsername.SelectedItem = users[0];
            if (this.checkBoxAutoLogin.Checked) this.comboBoxUsername.SelectedItem = this.PochitterConfig.AutoLogin;

            // Checking this option raises CheckedChanged, which enables the list, the auto-login
            // box and Delete.
            this.radioButtonSelectUser.Checked = true;
        }

    }


}
