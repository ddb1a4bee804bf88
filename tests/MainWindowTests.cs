using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORVETRO.Pochitter;
using Xunit;

namespace Pochitter.Tests
{
    public class MainWindowTests
    {
        private static string[] Group(FormMain form, string field)
        {
            return World.Get<ListViewGroup>(form, field).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n).ToArray();
        }

        private static void Search(FormMain form, string name)
        {
            World.Get<ToolStripComboBox>(form, "toolStripComboBoxSearchName").Text = name;
            World.Click(form, "toolStripButtonRePochi");
            World.Pump(() => World.Idle(form));
        }

        private static void Select(FormMain form, string name)
        {
            World.Get<ListView>(form, "listViewShow").SelectedItems.Clear();
            World.Row(form, name).Selected = true;
        }

        [Fact]
        public void LoginUsersFriendsAndFollowersLoadIntoGroups()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");

                Assert.Equal(new[] { "alice" }, Group(form, "listViewGroupLoginUser"));
                Assert.Equal(new[] { "bob", "erin" }, Group(form, "listViewGroupEachFollow"));
                Assert.Equal(new[] { "dave", "frank" }, Group(form, "listViewGroupFollowedOnly"));
                Assert.Equal(new[] { "carol" }, Group(form, "listViewGroupFollowingOnly"));
                Assert.All(World.Row(form, "bob").SubItems.Cast<ListViewItem.ListViewSubItem>(), s => Assert.NotEqual("", s.Text));
                Assert.Equal("Followed only (2)", World.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelNumFollowed").Text);
            }
        }

        [Fact]
        public void AnotherUsersListsLoadByNameAndAnUnknownNameShowsTheError()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                Search(form, "bob");
                Assert.Equal("@bob", World.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelCurrentUser").Text);
                Assert.Equal(new[] { "alice" }, Group(form, "listViewGroupEachFollow"));
                Assert.Equal(new[] { "frank" }, Group(form, "listViewGroupFollowedOnly"));
                Assert.Equal(new[] { "carol" }, Group(form, "listViewGroupFollowingOnly"));

                Func<string> caption = World.AnswerMessageBox(DialogResult.OK);
                Search(form, "nobody");
                Assert.Equal("Error", caption());
            }
        }

        [Fact]
        public void NextLoadShowsNewFollowersAndThoseWhoLeft()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                Assert.True(World.SignIn("carol").TwitterFollow("1001", false));
                Assert.True(World.SignIn("dave").TwitterRemove("1001"));
                Search(form, "alice");

                Assert.Equal(new[] { "carol" }, Group(form, "listViewGroupNewFollowed"));
                Assert.Equal(new[] { "dave" }, Group(form, "listViewGroupRemoved"));
            }
        }

        [Fact]
        public void ColumnClicksSortAndStatusCountsJumpToTheirGroup()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                ListView list = World.Get<ListView>(form, "listViewShow");
                MethodInfo columnClick = typeof(FormMain).GetMethod("listViewShow_ColumnClick", BindingFlags.Instance | BindingFlags.NonPublic);
                columnClick.Invoke(form, new object[] { list, new ColumnClickEventArgs(2) });
                Assert.False(list.ShowGroups);
                int[] followers = list.Items.Cast<ListViewItem>().Select(i => int.Parse(i.SubItems[2].Text)).ToArray();
                Assert.Equal(followers.OrderBy(n => n), followers);

                columnClick.Invoke(form, new object[] { list, new ColumnClickEventArgs(2) });
                columnClick.Invoke(form, new object[] { list, new ColumnClickEventArgs(2) });
                Assert.True(list.ShowGroups);
                typeof(FormMain).GetMethod("toolStripStatusLabelNum_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { World.Get<object>(form, "toolStripStatusLabelNumFollowing"), EventArgs.Empty });
                Assert.Equal("carol", list.SelectedItems[0].Text);
            }
        }

        [Fact]
        public void SelectingAUserShowsDetailsAndIconsAreCachedUntilCleared()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                // An icon with no address and one that fails to download do not stop the others.
                List<ListViewItem> queue = World.Get<List<ListViewItem>>(form, "lvis");
                ((TwUserInfo)queue.Single(i => i.Text == "carol").Tag).ImageUrl = "";
                ((TwUserInfo)queue.Single(i => i.Text == "dave").Tag).ImageUrl = world.ServiceUrl + "/missing.png";
                Select(form, "bob");
                Assert.Equal("@bob", World.Get<Label>(form, "labelSelName").Text);
                Assert.Equal("(none)", World.Get<LinkLabel>(form, "linkLabelUrl").Text);
                World.Pump(() => World.Get<PictureBox>(form, "pictureBoxIcon").Image != null);
                World.Pump(() => !World.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelIconLoading").Visible);
                Assert.Equal(4, Directory.GetFiles("iconCache", "*.png").Length);

                World.AnswerMessageBox(DialogResult.OK);
                World.Click(form, "toolStripMenuItemClearIconCache");
                Assert.False(Directory.Exists("iconCache"));
            }
        }

        [Fact]
        public void LinksOpenTheirAddressInTheBrowser()
        {
            using (World world = new World())
            {
                string browser = Path.Combine(Path.GetTempPath(), "pochitter-browser");
                string opened = browser + ".txt";
                File.Delete(opened);
                File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
                System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes\http\shell\open\command"))
                    key.SetValue("", "\"" + browser + "\" \"%1\"");
                try
                {
                    FormMain form = world.StartMain("alice");
                    Select(form, "alice");
                    World.Click(form, "linkLabelUrl");
                    World.Pump(() => File.Exists(opened));
                    World.Click(form, "toolStripMenuItemMyTwilog");
                    World.Pump(() => File.ReadAllLines(opened).Length == 2);
                    FormAuthorize authorize = new FormAuthorize();
                    authorize.Show();
                    World.Get<Button>(authorize, "buttonOpenByBrowser").PerformClick();
                    World.Pump(() => File.ReadAllLines(opened).Length == 3);

                    string[] lines = File.ReadAllLines(opened);
                    Assert.Equal(new[] { "http://example.com/alice", "http://twilog.org/alice" }, lines.Take(2));
                    Assert.StartsWith(world.ServiceUrl + "/oauth/authorize?oauth_token=", lines[2]);
                }
                finally
                {
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\http");
                }
            }
        }

        [Fact]
        public void FollowAndRemoveChangeTheRelationAndTheGroup()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                Select(form, "dave");
                World.Click(form, "toolStripMenuItemFollow");
                Select(form, "carol");
                World.Click(form, "toolStripMenuItemRemove");

                Assert.Same(World.Get<ListViewGroup>(form, "listViewGroupEachFollow"), World.Row(form, "dave").Group);
                Assert.Same(World.Get<ListViewGroup>(form, "listViewGroupUnknown"), World.Row(form, "carol").Group);
                OAuthTwitter alice = World.SignIn("alice");
                Assert.Contains("\"following\": true", alice.TwitterGetUsersStatus(OAuthTwitter.EnumInfoType.GetFriends, "1004"));
                Assert.Contains("\"following\": false", alice.TwitterGetUsersStatus(OAuthTwitter.EnumInfoType.GetFriends, "1003"));
            }
        }

        [Fact]
        public void PostingIsPrefilledLimitedTo140AndSent()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                string prefilled = null;
                bool okPast140 = true;
                string counter = null;
                World.OnDialog(f => f is FormTweet, f =>
                {
                    FormTweet tweet = (FormTweet)f;
                    prefilled = tweet.TextMessage;
                    tweet.TextMessage = new string('a', 141);
                    okPast140 = World.Get<Button>(tweet, "buttonOk").Enabled;
                    counter = World.Get<Label>(tweet, "label1").Text;
                    tweet.TextMessage = "Tea & 50% off=ok 1+1 %41 ☆";
                    World.Get<Button>(tweet, "buttonOk").PerformClick();
                });
                World.Click(form, "toolStripButtonTweet");

                Assert.Equal("@alice following 3, followers 4, mutual 2", prefilled);
                Assert.False(okPast140);
                Assert.Equal("-1", counter);
                Assert.Contains("\"text\": \"Tea & 50% off=ok 1+1 %41 ☆\"", World.SignIn("alice").TwitterUserTimelineLatest200("alice"));
            }
        }

        [Fact]
        public void SorterPutsNegativeNumbersAndDatesBeforeBlankCells()
        {
            ListViewItemSorter sorter = new ListViewItemSorter(0, SortOrder.Ascending, ListViewItemSorter.EnumComparerMode.Integer);
            Assert.True(sorter.Compare(new ListViewItem("-5"), new ListViewItem("")) < 0);
            sorter.Mode = ListViewItemSorter.EnumComparerMode.DateTime;
            Assert.True(sorter.Compare(new ListViewItem("2025-12-01"), new ListViewItem("")) < 0);
        }

        [Fact]
        public void ExportLimitsTimelineAndAbout()
        {
            using (World world = new World())
            {
                FormMain form = world.StartMain("alice");
                TwCore core = World.Get<TwCore>(form, "twCore");
                core.SaveCsvFile("users.csv", false);
                core.SaveCsvFile("users.tsv", true);
                string[] csv = File.ReadAllLines("users.csv");
                Assert.Equal(TwUserInfo.GetCsvHeader(false), csv[0]);
                Assert.Equal(6, csv.Length);
                Assert.Contains(csv, l => l.StartsWith("EachFollow,\"bob\",\"Bob\",True,True,2,2,1,2009-01-05,\"Builder\","));
                Assert.Contains(csv, l => l.Contains(",2010-03-12,\"Photos, \"\"mostly\"\"\","));
                Assert.Contains(File.ReadAllLines("users.tsv"), l => l.StartsWith("FollowingOnly\t\"carol\"\t"));

                string limits = null;
                World.OnDialog(f => f is FormShowInfo, f => { limits = ((FormShowInfo)f).Message; f.Close(); });
                World.Click(form, "toolStripMenuItemShowLimits");
                Assert.Contains("/friends/ids\t178 / 180", limits);

                World.Click(form, "toolStripButton1");
                Assert.Contains("Reading in the park", File.ReadAllText("tl.xml"));
                Assert.Contains("On air at nine", core.GetUserTimelineLatest200("streamer"));

                string about = null;
                World.OnDialog(f => f is FormAbout, f => { about = f.Controls[0].Text; f.Close(); });
                World.Click(form, "toolStripMenuItemAbout");
                Assert.StartsWith("Pochitter! Ver.1.00", about);
            }
        }
    }
}
