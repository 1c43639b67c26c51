using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Melvizo.Forms;
using Melvizo.Tabs;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// LoginForm, ChangepasswordForm, LicenseInfoForm, TaskbarNotifier and the dialer's MediaSlider,
    /// each reached the way the application reaches it, in an application started as the program
    /// starts it (see CoreApp), its window shown.
    /// </summary>
    public class LoginAndAppFormsTests
    {
        // Shown as Application.Run shows it.
        static readonly CoreApp s_app = new CoreApp { Started = () => s_app.Container.Show() };

        static object MainApp { get { return s_app.MainApp; } }
        static string GetString(string id) { return Get<System.Resources.ResourceManager>(MainApp, "ResourceManager").GetString(id); }
        static System.Collections.IList OpenFormsList { get { return Get<System.Collections.IList>(MainApp, "OpenFormsList"); } }

        /// <summary>
        /// Lets the engine's callbacks run (they arrive through BeginInvoke) until done holds for the
        /// caption of the last modal ErrorBox1Form, which is answered with OK as soon as it is up.
        /// </summary>
        static string PumpUntil(Func<string, bool> done)
        {
            string caption = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                ErrorBox1Form box = Application.OpenForms.OfType<ErrorBox1Form>().FirstOrDefault(f => f.Modal);
                if (box == null) return;
                caption = box.Text;
                Click(Get<Button>(box, "buttonOK"));
            };
            timer.Start();
            var watch = Stopwatch.StartNew();
            while (!done(caption) && watch.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            timer.Dispose();
            Assert.True(done(caption), "the engine's answer did not arrive");
            return caption;
        }

        [Fact]
        public void LoginForm_refuses_an_empty_password()
        {
            s_app.Run(() =>
            {
                LoginForm login = s_app.Container.LoginForm;
                TextBox user = Get<TextBox>(login, "txtUserName");
                user.Text = "nobody@127.0.0.1";
                Get<TextBox>(login, "txtPassword").Text = "";

                Click(Get<Button>(login, "btnLogin"));
                ErrorBox1Form box = Open<ErrorBox1Form>();
                Assert.Equal(GetString("IDS_CHECK_USERNAME_PASSWORD"), Get<Label>(box, "lblMessage").Text);
                Assert.Equal(GetString("IDS_TEXT_BLANK"), box.Text);
                Assert.True(user.Enabled);
                Click(Get<Button>(box, "buttonOK"));
                Assert.True(box.IsDisposed);
            });
        }

        [Fact]
        public void ChangepasswordForm_refuses_a_mismatch_then_sends_the_new_password()
        {
            s_app.Run(() =>
            {
                // Change Password is offered only to a signed-in user.
                MainApp.GetType().GetField("m_myJid", Any).SetValue(MainApp, new Melvizo.Core.Jid("formtester@127.0.0.1"));
                ChangepasswordForm.GetChangePasswordForm();
                ChangepasswordForm form = Open<ChangepasswordForm>();
                Assert.Contains(form, OpenFormsList.Cast<Form>());
                Get<TextBox>(form, "txtNewPassword").Text = "n3w-pass";
                Get<TextBox>(form, "txtConfirmPassword").Text = "n3w-pasS";

                Click(Get<Button>(form, "buttonOK"));
                Assert.Equal("Password Change Error", Open<ErrorBox1Form>().Text);
                Assert.False(form.IsDisposed);
                Assert.DoesNotContain(BelsaTo.EnginePeer.ActivityLog(), l => l.StartsWith("change password"));
                Open<ErrorBox1Form>().Dispose();

                Get<TextBox>(form, "txtConfirmPassword").Text = "n3w-pass";
                Click(Get<Button>(form, "buttonOK"));
                Assert.True(form.IsDisposed);
                Assert.DoesNotContain(form, OpenFormsList.Cast<Form>());
                Assert.Equal("change password formtester@127.0.0.1", BelsaTo.EnginePeer.ActivityLog().Last());
                // MainApp shows the server's answer (this session is not the engine's, so it refuses).
                PumpUntil(caption => caption != null);
            });
        }

        [Fact]
        public void LicenseInfoForm_shows_the_licence_details_MainApp_holds()
        {
            s_app.Run(() =>
            {
                var info = Get<System.Collections.Generic.Dictionary<string, string>>(MainApp, "LicenseInfo");
                info.Clear();
                info.Add("TYPE", "Trial");
                info.Add("VERSION", "3.00.03");
                LicenseInfoForm.GetLicenseInfoForm();
                LicenseInfoForm form = LicenseInfoForm.LicenseForm;
                Assert.Same(Open<LicenseInfoForm>(), form);
                Assert.Contains(form, OpenFormsList.Cast<Form>());
                // A detail not reported yet shows empty.
                Assert.Equal(new[] { "Trial", "", "3.00.03" },
                    new[] { "lblType", "lblDate", "lblVersion" }.Select(l => Get<Label>(form, l).Text));

                Click(Get<Button>(form, "buttonOK"));
                Assert.Null(LicenseInfoForm.LicenseForm);
                Assert.DoesNotContain(form, OpenFormsList.Cast<Form>());
                info.Clear();
            });
        }

        [Fact]
        public void TaskbarNotifier_shows_a_buddys_messages_until_they_are_cleared()
        {
            s_app.Run(() =>
            {
                var ann = new Melvizo.Core.Buddy(new Melvizo.Core.Jid("ann@127.0.0.1/pc"), "Ann", "");
                var bob = new Melvizo.Core.Buddy(new Melvizo.Core.Jid("bob@127.0.0.1/pc"), "Bob", "");
                var map = Get<System.Collections.IDictionary>(typeof(TaskbarNotifier), "m_messageMap");
                TaskbarNotifier.ClearMessagesFromMap(); // the map is the process's: other tests' toasts go

                TaskbarNotifier.GetTaskbarNotifier(ann, "Ann: hi");
                TaskbarNotifier.GetTaskbarNotifier(ann, "Ann: are you there?");
                TaskbarNotifier toast = Open<TaskbarNotifier>();
                Assert.True(toast.Visible);
                Assert.Equal("Ann: hi" + Environment.NewLine + "Ann: are you there?", Get<Label>(toast, "lblMessages").Text);

                TaskbarNotifier.GetTaskbarNotifier(bob, "Bob: lunch?");
                Assert.Equal("Bob: lunch?", Get<Label>(toast, "lblMessages").Text);
                // Opening Bob's chat clears only his messages; the toast showing him goes away.
                TaskbarNotifier.ClearMessagesFromMap(bob);
                Assert.False(toast.Visible);
                Assert.Equal(new object[] { ann }, map.Keys.Cast<object>());

                // A new login clears everything.
                TaskbarNotifier.GetTaskbarNotifier(ann, "Ann: bye");
                Assert.Equal(3, ((System.Collections.ICollection)map[ann]).Count);
                TaskbarNotifier.ClearMessagesFromMap();
                Assert.False(toast.Visible);
                Assert.Empty(map);
            });
        }

        [Fact]
        public void Dialer_volume_slider_sets_the_clicked_volume_and_stops_at_its_end()
        {
            s_app.Run(() =>
            {
                Call(MainApp, "SetAudioVideoVolume", 20);
                // Built as MainForm builds it; the constructor also hides the caret (user32 stand-in).
                var dialer = new Melvizo.UserControls.DialerTab();
                var slider = Get<MediaSlider.MediaSlider>(dialer, "myMediaSlider");
                Assert.Equal(20, slider.Value);
                MethodInfo mouseClick = typeof(Control).GetMethod("OnMouseClick", Any);

                mouseClick.Invoke(slider, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 60, 5, 0) });
                Assert.Equal(60, slider.Value);
                Assert.Equal(60, (int)Call(MainApp, "GetAudioVideoVolume"));

                // A click past the end of the track: the value stops at Maximum.
                mouseClick.Invoke(slider, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 500, 5, 0) });
                Assert.Equal(100, slider.Value);
                Assert.Equal(100, (int)Call(MainApp, "GetAudioVideoVolume"));
                dialer.Dispose();
            });
        }
    }
}
