using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using TORVETRO.Pochitter;
using Xunit;

namespace Pochitter.Tests
{
    public class AccountTests
    {
        [Fact]
        public void NewAccountIsAuthorizedByPinAndListedInTheLoginDialog()
        {
            using (World world = new World())
            {
                bool okWithoutPin = true;
                object listed = null;
                World.OnDialog(f => f is FormLogin, login =>
                {
                    World.OnDialog(f => f is FormAuthorize && AuthToken(f) != null, form =>
                    {
                        TextBox pin = World.Get<TextBox>(form, "textBoxPin");
                        Button ok = World.Get<Button>(form, "buttonOk");
                        pin.Text = "";
                        okWithoutPin = ok.Enabled;
                        pin.Text = World.Pin(world.ServiceUrl + "/oauth/authorize?oauth_token=" + AuthToken(form), "alice");
                        World.OnDialog(f => f is FormLogin, again =>
                        {
                            listed = World.Get<ComboBox>(again, "comboBoxUsername").SelectedItem;
                            World.Get<Button>(again, "buttonCancel").PerformClick();
                        });
                        ok.PerformClick();
                    });
                    World.Get<Button>(login, "buttonOk").PerformClick();
                });
                FormMain main = new FormMain();
                main.Show();
                World.Pump(() => listed != null);

                Assert.False(okWithoutPin);
                Assert.Equal("alice", listed);
                TwPochitterInfo saved = TwPochitterInfo.LoadUserInfoFile("alice");
                TwCore core = new TwCore();
                core.SetToken(saved.Token1, saved.Token2);
                core.AsyncVerify();
                World.Pump(() => core.LoginUser != null);
                Assert.Equal("alice", core.LoginUser.ScreenName);
            }
        }

        private static string AuthToken(Form form)
        {
            return World.Get<string>(World.Get<OAuthTwitter>(form, "twAuth"), "authToken");
        }

        [Fact]
        public void AutoLoginSkipsTheDialogAndTheMenuItemTurnsItOffAndOn()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                Assert.Equal("@alice", World.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelCurrentUser").Text);
                ToolStripMenuItem item = World.Get<ToolStripMenuItem>(form, "toolStripMenuItemAutoLogin");
                Assert.True(item.Checked);

                item.PerformClick();
                Assert.Equal("", form.PochitterConfig.AutoLogin);
                item.PerformClick();
                Assert.Equal("alice", form.PochitterConfig.AutoLogin);
            }
        }

        [Fact]
        public void DeletingAnAccountRemovesItsFilesAndListsTheRest()
        {
            using (new World())
            {
                TwPochitterInfo.SaveUserInfoFile("alice", "t1", "s1");
                TwPochitterInfo.SaveUserInfoFile("bob", "t2", "s2");
                File.WriteAllText("alice.puf", "");
                FormLogin login = new FormLogin(new PochitterConfig(), 1);
                login.SetUsers(TwPochitterInfo.CheckUsersInfo());
                login.Show();
                Assert.Equal("alice", World.Get<ComboBox>(login, "comboBoxUsername").Text);

                Func<string> asked = World.AnswerMessageBox(DialogResult.Yes);
                World.Get<Button>(login, "buttonDelete").PerformClick();

                Assert.NotNull(asked());
                Assert.Equal(DialogResult.Retry, login.DialogResult);
                Assert.False(File.Exists("alice.pfi") || File.Exists("alice.puf"));
                Assert.Equal(new[] { "bob" }, TwPochitterInfo.CheckUsersInfo());
            }
        }

        [Fact]
        public void LoginMenuItemShowsTheLoginDialogAgain()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                FormLogin shown = null;
                World.OnDialog(f => f is FormLogin, f => { shown = (FormLogin)f; World.Get<Button>(f, "buttonCancel").PerformClick(); });
                World.Click(form, "toolStripMenuItemLogin");
                World.Pump(() => shown != null);

                Assert.Equal("alice", World.Get<ComboBox>(shown, "comboBoxUsername").Text);
                Assert.False(form.IsDisposed);
            }
        }

        [Fact]
        public void AWrongTokenSecretIsRefusedWithoutRetrying()
        {
            using (new World())
            {
                OAuthTwitter twitter = World.SignIn("alice");
                twitter.TokenSecret = "wrong";
                twitter.WebRequestCount = 0;
                WebException error = Assert.Throws<WebException>(() => twitter.TwitterVerify());
                Assert.Contains("401", error.Message);
                Assert.Equal(1, twitter.WebRequestCount);
            }
        }

        [Fact]
        public void TheAccessTokenNeedsARequestTokenAndItsPin()
        {
            using (new World())
            {
                OAuthTwitter twitter = new OAuthTwitter();
                Assert.Throws<Exception>(() => twitter.TwitterGetToken("1234567"));

                World.Pin(twitter.TwitterGetAuthorizationUrl(), "alice");
                Assert.Contains("401", Assert.Throws<WebException>(() => twitter.TwitterGetToken("wrong")).Message);
            }
        }
    }
}
