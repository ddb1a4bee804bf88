// Test helpers: a fresh program folder and stand-in service for each test, sign-in through the
// stand-in's authorize page, and ways to drive the program's forms from the test thread.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TORVETRO.Pochitter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pochitter.Tests
{
    internal sealed class World : IDisposable
    {
        private readonly Process service;
        private readonly System.Threading.Timer watchdog;
        public readonly string ServiceUrl;

        static World()
        {
            // A failure inside a form's event surfaces in the test instead of an exception dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        }

        public World()
        {
            // A modal dialog that the test never answers would block the run: end it instead.
            watchdog = new System.Threading.Timer(delegate
            {
                Console.Error.WriteLine("a test hung in a dialog");
                Environment.Exit(1);
            }, null, 60000, System.Threading.Timeout.Infinite);
            Directory.SetCurrentDirectory(FileUtility.GetApplicationExecutingPath());
            foreach (string pattern in new[] { "*.pfi", "*.puf", "*.csv", "*.tsv", "tl.xml", Defines.ConfigFilename })
                foreach (string file in Directory.GetFiles(".", pattern)) File.Delete(file);
            if (Directory.Exists("iconCache")) Directory.Delete("iconCache", true);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "service.py"))) dir = Path.GetDirectoryName(dir);
            service = Process.Start(new ProcessStartInfo("python3", "stubs/service.py " + port)
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            service.ErrorDataReceived += delegate { };
            service.BeginErrorReadLine();
            Assert.StartsWith("listening", service.StandardOutput.ReadLine());
            ServiceUrl = "http://127.0.0.1:" + port;
            TORVETRO.Pochitter.Properties.Settings.Default["ServiceUrl"] = ServiceUrl;
        }

        public void Dispose()
        {
            watchdog.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            service.Kill();
            service.WaitForExit();
        }

        /// <summary>The PIN that the stand-in's authorize page shows to the given user.</summary>
        public static string Pin(string authorizeUrl, string user)
        {
            string page = new WebClient().DownloadString(authorizeUrl + "&user=" + user);
            return Regex.Match(page, "<code>(.*?)</code>").Groups[1].Value;
        }

        /// <summary>A user's access token, signed in the way FormAuthorize does it.</summary>
        public static OAuthTwitter SignIn(string user)
        {
            OAuthTwitter twitter = new OAuthTwitter();
            twitter.TwitterGetToken(Pin(twitter.TwitterGetAuthorizationUrl(), user));
            return twitter;
        }

        /// <summary>Saves the user's account file and starts the main window with auto-login.</summary>
        public FormMain StartMain(string user)
        {
            OAuthTwitter twitter = SignIn(user);
            TwPochitterInfo.SaveUserInfoFile(user, twitter.Token, twitter.TokenSecret);
            FormMain form = new FormMain();
            form.PochitterConfig = new PochitterConfig();
            form.PochitterConfig.AutoLogin = user;
            form.Show();
            Pump(() => Get<ListView>(form, "listViewShow").Items.Count > 0 && Idle(form));
            return form;
        }

        public static bool Idle(FormMain form)
        {
            return !Get<Control>(form, "panelMessage").Visible;
        }

        public static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Clicks a FormMain menu item, button or link as its Click event does.</summary>
        public static void Click(FormMain form, string field)
        {
            typeof(FormMain).GetMethod("toolStrip_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { Get<object>(form, field), EventArgs.Empty });
        }

        /// <summary>Acts on the next open form that fits, from inside whatever modal loop is running.</summary>
        public static void OnDialog(Func<Form, bool> fits, Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible && fits(form))
                    {
                        timer.Dispose();
                        act(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next message box, and gives back its caption.</summary>
        public static Func<string> AnswerMessageBox(DialogResult answer)
        {
            string caption = null;
            OnDialog(f => f.GetType().Name == "MessageBoxForm", f => { caption = f.Text; f.DialogResult = answer; });
            return () => caption;
        }

        public static ListViewItem Row(FormMain form, string screenName)
        {
            foreach (ListViewItem item in Get<ListView>(form, "listViewShow").Items)
                if (item.Text == screenName) return item;
            return null;
        }
    }
}
