/*
 * Drives the sign-in exchange inside an embedded browser and collects the numeric code needed to
 * finish it. The shared twAuth object produces the authorization page address, and later turns the
 * entered code into a token and verifies it. After the form is shown, a one-shot timer loads that
 * page. When a page finishes loading, a numeric code found on it is copied into the PIN box. The
 * OK button verifies the code, and on success it saves and re-reads the token pair for the single
 * returned user before closing with OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TORVETRO.Pochitter
{
    public partial class FormAuthorize : Form
    {
        private Timer timer;
        private OAuthTwitter twAuth = new OAuthTwitter();

        public FormAuthorize()
        {
            InitializeComponent();

            // Placeholder page shown until the timer navigates to the real authorization page.
            webBrowser.DocumentText = "<html><head><title></title><style type='text/css'>body {background-color:#ffffff;color:#ffffff;font-family:arial;color:Black;}img{border:none}</style></head><body>Requesting ...</body></html>";
        }

        private void FormAuthorize_Shown(object sender, EventArgs e)
        {
            // The first network call is deferred to a timer tick, so Shown returns and the form
            // appears before the call runs on the UI thread.
            timer = new Timer();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = 300;
            timer.Enabled = true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped, disposed and cleared on the first tick, so the authorization
            // page is requested only once.
            timer.Enabled = false;
            timer.Dispose();
            timer = null;
            
            string url = twAuth.TwitterGetAuthorizationUrl();           
            webBrowser.Url = new Uri(url);
        }

        private void Alive()
        {
            // Only the placeholder string is cleared, so a code already typed or filled in is
            // kept; the colour changes from the designer's pale grey to black.
            if (textBoxPin.Text == "暗証番号") textBoxPin.Text = "";
            textBoxPin.ForeColor = Color.Black;
        }

        private void textBoxPin_Enter(object sender, EventArgs e)
        {
            Alive();
        }


        private void button_Click(object sender, EventArgs e)
        {
            if (sender == buttonOk)
            {
                // The trimmed value is written back into the box, so the shown text matches what
                // is sent.
                textBoxPin.Text = textBoxPin.Text.Trim();
                twAuth.TwitterGetToken(textBoxPin.Text);

                string response = twAuth.TwitterVerify();
                if (!string.IsNullOrEmpty(response))
                {
                    TwCore core = new TwCore();
                    long cursor;
                    core.AddFollowXmlText(response, TwCore.EnumType.FollowerGetIDs, out cursor);
                    this.webBrowser.DocumentText = HttpUtility.HtmlEncode(response);

                    // The response must resolve to exactly one user; zero or several falls through
                    // to the failure message below.
                    if (core.TwInfoTable.Count == 1)
                    {
                        foreach (DictionaryEntry i in core.TwInfoTable)
                        {
                            TwUserInfo info = (TwUserInfo)i.Value;
                            // The saved file is read back straight away and both tokens are
                            // compared with the live values, so a save that did not persist is
                            // caught before the dialog reports OK.
                            TwPochitterInfo.SaveUserInfoFile(info.ScreenName, twAuth.Token, twAuth.TokenSecret);

                            TwPochitterInfo authData = TwPochitterInfo.LoadUserInfoFile(info.ScreenName);
                            if (null != authData)
                            {
                                if (authData.Token1 != twAuth.Token) throw new Exception("token1 error!");
                                if (authData.Token2 != twAuth.TokenSecret) throw new Exception("token2 error!");
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                                return;
                            }
                        }
                    }
                }

                MessageBox.Show(this, "Failed, Verifyed", "Error");                                
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }

            if (sender == buttonCancel)
            {                
                this.DialogResult = DialogResult.Cancel;
                this.Close();                
            }

            if (sender == buttonOpenByBrowser)
            {
                webBrowser.DocumentText = "<html><head><title></title><style type='text/css'>body {background-color:#ffffff;color:#ffffff;font-family:arial;color:Black;}img{border:none}</style></head><body>Launching your Web browser ...</body></html>";
                // A fresh authorization address is requested from the same twAuth instance and
                // opened in the system browser; the user then types the code by hand.
                string url = twAuth.TwitterGetAuthorizationUrl();
                FileUtility.OpenByDefaultBrowser(url);
            }
        }

        private void textBoxPin_TextChanged(object sender, EventArgs e)
        {
            // Setting the box's text from code also fires this handler, so a code filled in from
            // the page enables OK as well.
            this.buttonOk.Enabled = !string.IsNullOrEmpty(textBoxPin.Text);
        }


        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {

        }
        
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string str = this.webBrowser.DocumentText;
            // The lazy, single-line pattern captures each code element separately, even when one
            // spans several lines.
            Regex regKey = new Regex("<code>(?<text>.*?)</code>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            MatchCollection matches = regKey.Matches(str);
            foreach (Match m in matches)
            {
                string codekey = m.Groups[1].Value;                
                int dummy;
                // Only text that parses as an int is taken, and the original text is used, so
                // leading zeros survive. With several numeric matches, the last one wins.
                if (int.TryParse(codekey, out dummy))
                {
                    textBoxPin.Text = codekey;
                    Alive();
                }
            }
        }

    }
}
