using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.Tabs;
using Melvizo.UserControls;
using Microsoft.Win32;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// Session jobs: log in (also with a Google account), register, log out, exit,
    /// change password, hide to the tray and the language, each in an application of its own, since
    /// each ends or changes the session. A sign-in that reaches MSG_LOGGEDIN also starts the
    /// licence check, whose stand-in always refuses: the sign-in test follows it to its end.
    /// </summary>
    public class SessionJobsTests
    {
        static ResourceManager Strings(CoreApp app) { return Get<ResourceManager>(app.MainApp, "ResourceManager"); }

        /// <summary>Fills the login panel as the user does and presses Sign in (TLS options as shown).</summary>
        static void SignIn(LoginForm login, string user, string password, string server, bool register = false)
        {
            Get<TextBox>(login, "txtUserName").Text = user;
            Get<TextBox>(login, "txtPassword").Text = password;
            Get<TextBox>(login, "txtServer").Text = server;
            Get<TextBox>(login, "txtPort").Text = "5222";
            Get<CheckBox>(login, "chkRegister").Checked = register;
            Click(Get<Button>(login, "btnLogin"));
        }

        /// <summary>
        /// Lets the engine's callbacks run until done holds for the boxes seen so far, answering each
        /// modal ErrorBox1Form with OK (and the licence's "server not reached" box, should it come);
        /// returns the boxes seen as { caption, message, detail }. beforeExit runs as the licence box
        /// comes up, while the main window is still there.
        /// </summary>
        static List<string[]> PumpAnsweringBoxes(Func<List<string[]>, bool> done, System.Action beforeExit = null)
        {
            var boxes = new List<string[]>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                ErrorBox1Form box = Application.OpenForms.OfType<ErrorBox1Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (box != null)
                {
                    boxes.Add(new[] { box.Text, Get<Label>(box, "lblMessage").Text, Get<Label>(box, "lblDetail").Text });
                    Click(Get<Button>(box, "buttonOK"));
                }
                Form licence = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f.Text == "server not reached");
                if (licence != null)
                {
                    if (beforeExit != null) beforeExit();
                    boxes.Add(new[] { licence.Text, Get<string>(licence, "msgbox_text"), "" });
                    licence.Close();
                }
            };
            timer.Start();
            try { PumpUntil(() => done(boxes)); }
            finally { timer.Dispose(); }
            return boxes;
        }

        /// <summary>Done once a refusal has been answered and the login panel takes input again.</summary>
        static Func<List<string[]>, bool> Refused(LoginForm login)
        {
            return boxes => boxes.Count > 0 && Get<TextBox>(login, "txtUserName").Enabled
                && !Application.OpenForms.OfType<ErrorBox1Form>().Any(f => f.Modal && f.Visible);
        }

        /// <summary>
        /// A sign-in that reaches MSG_LOGGEDIN runs on, in the same burst of callbacks, into the
        /// licence check and the exit: this pumps until the app has exited and returns what the main
        /// window showed when the licence box came up { user label, status label, buddies... }.
        /// </summary>
        static string[] MainWindowUntilExit(CoreApp app)
        {
            string[] shown = null;
            List<string[]> boxes = PumpAnsweringBoxes(seen => app.Container.IsDisposed, () =>
            {
                MainForm main = app.Container.MainForm;
                if (main != null && main.Visible)
                    shown = new[] { Get<Label>(main, "lblName").Text, Get<Label>(main, "lblStatusText").Text }.Concat(BuddyNames(main)).ToArray();
            });
            Assert.Equal("server not reached", boxes.Last()[0]);
            Assert.StartsWith("The licensing server for CalreFen could not be reached", boxes.Last()[1]);
            Assert.NotNull(shown);
            return shown;
        }

        static string[] BuddyNames(MainForm main)
        {
            var list = Get<ListView>(main.BuddyListTab, "buddyList");
            return list.Items.Cast<BuddyListViewItem>().Select(i => i.m_dataBuddy.BuddyName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void Sign_in_shows_the_users_main_window_then_the_refused_licence_ends_the_app_and_the_account_is_prefilled_next_start()
        {
            var app = new CoreApp();
            var saved = new object[] { "", "", "", "", 0, 0, "" };
            app.Run(() =>
            {
                app.Container.Show();
                Call(Get<object>(app.MainApp, "Registry"), "GetAccountsFromRegistry", saved);
                Get<CheckBox>(app.Container.LoginForm, "chkTLS").Checked = false;
                Get<CheckBox>(app.Container.LoginForm, "chkIgnoreBadCert").Checked = false;
                // Quick messages saved for the user are loaded at sign-in.
                Call(Get<object>(app.MainApp, "Registry"), "SetPDM", new Jid("alice@talkserver.example/Melvizo"), new[] { "Back in five", "Call me later" });
                SignIn(app.Container.LoginForm, "alice", "wonderland", "talkserver.example");
                // The licence stand-in refuses; after the fourth refusal the app asks its own licence
                // host, which does not resolve, says so and exits.
                Assert.Equal(new[] { "alice", "On CalreFen", "Bob Builder", "Carol", "Dave", "Erin", "José Müller" }, MainWindowUntilExit(app));
                Assert.Equal(4, BelsaTo.EnginePeer.ActivityLog().Count(l => l.StartsWith("licence ")));
                Assert.Equal(new[] { "Back in five", "Call me later" }, Get<List<string>>(app.MainApp, "PDMs"));
            });
            // The password is saved encrypted, and the next start offers the account as it was saved.
            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes("wonderland"), (byte[])Registry.CurrentUser.OpenSubKey(@"Software\Melvizo, Inc.\MelvizoTalk\accounts").GetValue("pass"));
            app.Run(() =>
            {
                LoginForm login = app.Container.LoginForm;
                Assert.Equal(new object[] { "alice", "wonderland", "talkserver.example", "5222", false, false },
                    new object[] { Get<TextBox>(login, "txtUserName").Text, Get<TextBox>(login, "txtPassword").Text,
                        Get<TextBox>(login, "txtServer").Text, Get<TextBox>(login, "txtPort").Text,
                        Get<CheckBox>(login, "chkTLS").Checked, Get<CheckBox>(login, "chkIgnoreBadCert").Checked });
                // The account saved before this test, for the applications started after it.
                Call(Get<object>(app.MainApp, "Registry"), "SaveAccountsToRegistry", saved);
            });
        }

        [Fact]
        public void A_Google_account_signs_in_with_a_ClientLogin_token_and_a_refused_one_is_not_authorised()
        {
            var google = new Stubs.Google.GoogleServer(new Dictionary<string, string> { { "sam@gmail.com", "g&secret+1=" } });
            string before = Environment.GetEnvironmentVariable("REST_SERVICE_URL");
            Environment.SetEnvironmentVariable("REST_SERVICE_URL", google.Url.ToString());
            try
            {
                var app = new CoreApp();
                app.Run(() =>
                {
                    app.Container.Show();
                    LoginForm login = app.Container.LoginForm;
                    // The engine asks for the token from its own thread, so the window keeps running.
                    SignIn(login, "sam@gmail.com", "not-it", "");
                    List<string[]> boxes = PumpAnsweringBoxes(Refused(login));
                    Assert.Equal(new[] { Strings(app).GetString("IDS_USER_NOT_AUTHORISED") }, boxes.Select(b => b[1]));

                    SignIn(login, "sam@gmail.com", "g&secret+1=", "");
                    Assert.Equal(new[] { "sam", "On CalreFen" }, MainWindowUntilExit(app));
                    Assert.Equal("sam@gmail.com/Melvizo", Get<Jid>(app.MainApp, "MyJid").Str());
                    Assert.DoesNotContain(BelsaTo.EnginePeer.ActivityLog(), l => l.StartsWith("callback google failed"));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("REST_SERVICE_URL", before);
                google.Dispose();
            }
        }

        [Fact]
        public void Registering_a_name_in_use_is_refused_with_its_message_and_a_new_name_signs_in()
        {
            var app = new CoreApp();
            app.Run(() =>
            {
                app.Container.Show();
                LoginForm login = app.Container.LoginForm;
                SignIn(login, "bob", "anything", "talkserver.example", register: true);
                List<string[]> boxes = PumpAnsweringBoxes(Refused(login));
                ResourceManager strings = Strings(app);
                Assert.Equal(new[] { new[] { strings.GetString("IDS_LOGGED_OUT"), strings.GetString("IDS_USERNAME_ALREADY_INUSE"), strings.GetString("IDS_TRY_ANOTHER_USERNAME") } }, boxes);
                Assert.True(login.Visible);

                string name = "newbie" + Guid.NewGuid().ToString("N").Substring(0, 6);
                SignIn(login, name, "fresh-pw", "talkserver.example", register: true);
                Assert.Equal(new[] { name, "On CalreFen" }, MainWindowUntilExit(app));
                Assert.Contains("login " + name + "@talkserver.example (register)", BelsaTo.EnginePeer.ActivityLog());
            });
        }

        [Fact]
        public void Login_refusals_show_the_message_of_their_code_and_other_codes_retry_silently()
        {
            var app = new CoreApp();
            app.Run(() =>
            {
                app.Container.Show();
                ResourceManager strings = Strings(app);
                string loggedOut = strings.GetString("IDS_LOGGED_OUT");
                var expected = new Dictionary<int, string[]>
                {
                    { 2, new[] { loggedOut, strings.GetString("IDS_SIGNED_IN_FROM_OTHER_LOCATION"), "" } },
                    { 3, new[] { loggedOut, strings.GetString("IDS_VERSION_JABBER_NOT_SUPPORTED"), "" } },
                    { 4, new[] { loggedOut, strings.GetString("IDS_USER_NOT_AUTHORISED"), strings.GetString("IDS_CHECK_USERNAME_PASSWORD") } },
                    { 5, new[] { loggedOut, strings.GetString("IDS_TLS_NOT_NEGOTIATED"), "" } },
                    { 13, new[] { loggedOut, strings.GetString("IDS_USERNAME_ALREADY_INUSE"), strings.GetString("IDS_TRY_ANOTHER_USERNAME") } },
                };
                foreach (var code in expected)
                {
                    // What the engine's MSG_LOGGEDOUT brings to the UI thread: the code, not asked for.
                    bool handled = false;
                    List<string[]> boxes = PumpAnsweringBoxes(seen =>
                    {
                        if (!handled) { handled = true; Call(app.MainApp, "CallBackUIThread", (object)new object[] { JabberMessages.MSG_LOGGEDOUT, code.Key, 0 }); }
                        return true;
                    });
                    Assert.Equal(new[] { code.Value }, boxes);
                }

                // Any other code: no message, a new attempt after 2 s, then 4 s.
                int shown = Application.OpenForms.OfType<ErrorBox1Form>().Count();
                Call(app.MainApp, "CallBackUIThread", (object)new object[] { JabberMessages.MSG_LOGGEDOUT, 7, 0 });
                Assert.Equal(2000, Get<System.Windows.Forms.Timer>(app.MainApp, "m_loginRetryTimer").Interval);
                Call(app.MainApp, "CallBackUIThread", (object)new object[] { JabberMessages.MSG_LOGGEDOUT, 7, 0 });
                var retry = Get<System.Windows.Forms.Timer>(app.MainApp, "m_loginRetryTimer");
                Assert.Equal(4000, retry.Interval);
                Assert.True(retry.Enabled);
                Assert.Equal(shown, Application.OpenForms.OfType<ErrorBox1Form>().Count());
                retry.Stop();
            });
        }

        [Fact]
        public void Logging_out_closes_the_open_forms_and_goes_back_to_the_login_panel()
        {
            var app = new CoreApp("alice", "wonderland", "bob@talkserver.example");
            app.Run(() =>
            {
                app.Container.Show();
                MainForm main = app.Container.MainForm;
                Get<ToolStripMenuItem>(main, "preferencesToolStripMenuItem").PerformClick();
                Form[] open = Get<System.Collections.IList>(app.MainApp, "OpenFormsList").Cast<Form>().ToArray();
                Assert.IsType<PreferrencesForm>(Assert.Single(open));

                Get<ToolStripMenuItem>(main, "logoutToolStripMenuItem").PerformClick();
                List<string[]> boxes = PumpAnsweringBoxes(seen => app.Container.LoginForm.Visible);
                Assert.Empty(boxes);
                Assert.Contains("logout", BelsaTo.EnginePeer.ActivityLog());
                Assert.False(main.Visible);
                Assert.Equal("", Get<Label>(main, "lblName").Text);
                Assert.All(open, f => Assert.True(f.IsDisposed));
                Assert.Empty(Get<System.Collections.IList>(app.MainApp, "OpenFormsList"));
                Assert.True(Get<TextBox>(app.Container.LoginForm, "txtUserName").Enabled);
            });
        }

        [Fact]
        public void Exit_ends_the_programs_message_loop_also_with_a_dialog_open()
        {
            var app = new CoreApp("alice", "wonderland");
            app.Run(() =>
            {
                MainForm main = app.Container.MainForm;
                var steps = new System.Windows.Forms.Timer { Interval = 100 };
                int step = 0;
                steps.Tick += (s, e) =>
                {
                    step++;
                    if (step == 1) Get<ToolStripMenuItem>(main, "preferencesToolStripMenuItem").PerformClick();
                    if (step == 2) Get<ToolStripMenuItem>(main, "exitToolStripMenuItem").PerformClick();
                    // Only if exit failed: end the loop so that the test can say so.
                    if (step == 100) Application.ExitThread();
                };
                steps.Start();
                // The program's Main: it returns, and the process ends, when this loop ends.
                Application.Run(app.Container);
                steps.Dispose();
                Assert.True(step < 100, "the application did not exit");
                Assert.True(app.Container.IsDisposed);
                Assert.Empty(Application.OpenForms.OfType<PreferrencesForm>());
                Assert.Empty(Get<System.Collections.IList>(app.MainApp, "OpenFormsList"));
            });
        }

        [Fact]
        public void Change_password_is_offered_on_talkserver_example_only_and_reports_success()
        {
            var app = new CoreApp("alice", "wonderland");
            app.Run(() =>
            {
                MainForm main = app.Container.MainForm;
                ToolStripMenuItem item = Get<ToolStripMenuItem>(main, "changePasswordToolStripMenuItem");
                Assert.True(item.Enabled);
                item.PerformClick();
                ChangepasswordForm form = Open<ChangepasswordForm>();
                Get<TextBox>(form, "txtNewPassword").Text = "looking-glass";
                Get<TextBox>(form, "txtConfirmPassword").Text = "looking-glass";
                Click(Get<Button>(form, "buttonOK"));
                List<string[]> boxes = PumpAnsweringBoxes(seen => seen.Count > 0 && form.IsDisposed
                    && !Application.OpenForms.OfType<ErrorBox1Form>().Any(f => f.Modal && f.Visible));
                Assert.Equal(new[] { new[] { "Password Changed", "Password Successfully Changed", "" } }, boxes);

                // Any other server: the item is off each time the main panel is shown.
                Call(app.MainApp, "SetServer", "127.0.0.1", 5222);
                app.Container.CreateAndShowMainform();
                Assert.False(item.Enabled);
            });
        }

        [Fact]
        public void Minimising_hides_the_window_to_the_tray_and_a_click_on_the_icon_restores_it()
        {
            var app = new CoreApp();
            app.Run(() =>
            {
                app.Container.Show();
                NotifyIcon icon = Get<NotifyIcon>(app.Container, "notifyIcon");
                Assert.False(icon.Visible);

                // What minimising does (MainFormInvisible_Resize); without a window manager (Xvfb)
                // the window never reports Minimized, so the step is taken here.
                app.Container.HideThisForm();
                Assert.False(app.Container.Visible);
                Assert.True(icon.Visible);

                Call(icon, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(app.Container.Visible);
                Assert.Equal(FormWindowState.Normal, app.Container.WindowState);
                Assert.False(icon.Visible);
            });
        }

        [Fact]
        public void The_language_comes_from_the_registry_and_sets_the_culture()
        {
            const string key = @"Software\Melvizo, Inc.\MelvizoTalk\preferences";
            RegistryKey prefs = Registry.CurrentUser.CreateSubKey(key);
            object before = prefs.GetValue("Language");
            prefs.SetValue("Language", "عربي");
            prefs.Close();
            try
            {
                var app = new CoreApp();
                app.Run(() =>
                {
                    Assert.Equal("ar-JO", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.Equal("عربي", Call(app.MainApp, "GetSelectedLanguage"));
                });
            }
            finally
            {
                prefs = Registry.CurrentUser.CreateSubKey(key);
                if (before == null) prefs.DeleteValue("Language", false); else prefs.SetValue("Language", before);
                prefs.Close();
            }
            // English: the default, and what an unknown value gives.
            var english = new CoreApp();
            english.Run(() => Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name));
        }
    }
}
