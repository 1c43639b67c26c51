/*
 * Checks three application forms inside the running, shown application: the login form refusing an
 * empty password, the password change refusing a mismatched confirmation, and the toast that
 * gathers incoming messages per buddy. Error texts are compared with the application's resource
 * strings. The password check reads the engine's activity log to see that no change request went
 * out.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Melvizo.Forms;
using Melvizo.Tabs;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// LoginForm, ChangepasswordForm and TaskbarNotifier, each reached the way the application
    /// reaches it, in an application started as the program starts it (see CoreApp), its window
    /// shown.
    /// </summary>
    public class LoginAndAppFormsTests
    {
        // Shown as Application.Run shows it.
        static readonly CoreApp s_app = new CoreApp { Started = () => s_app.Container.Show() };

        static object MainApp { get { return s_app.MainApp; } }
        /// <summary>
        /// Looks strings up in the application's ResourceManager so the assertions match whatever
        /// language it loaded.
        /// </summary>
        static string GetString(string id) { return Get<System.Resources.ResourceManager>(MainApp, "ResourceManager").GetString(id); }
        static System.Collections.IList OpenFormsList { get { return Get<System.Collections.IList>(MainApp, "OpenFormsList"); } }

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
                // The user name box stays enabled, so the user can correct the entry and try
                // again.
                Assert.True(user.Enabled);
                Click(Get<Button>(box, "buttonOK"));
                Assert.True(box.IsDisposed);
            });
        }

        [Fact]
        public void ChangepasswordForm_refuses_a_mismatch()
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
                // The form stays open after the error, so the user can retype the confirmation.
                Assert.Equal("Password Change Error", Open<ErrorBox1Form>().Text);
                Assert.False(form.IsDisposed);
                // No change password entry in the engine's log shows the mismatch stopped the form
                // before any request.
                Assert.DoesNotContain(BelsaTo.EnginePeer.ActivityLog(), l => l.StartsWith("change password"));
                Open<ErrorBox1Form>().Dispose();
                form.Close();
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
                // Messages from one buddy are joined with newlines in order of arrival.
                Assert.Equal("Ann: hi" + Environment.NewLine + "Ann: are you there?", Get<Label>(toast, "lblMessages").Text);

                TaskbarNotifier.GetTaskbarNotifier(bob, "Bob: lunch?");
                // A message from another buddy replaces the shown text with only that buddy's
                // messages.
                Assert.Equal("Bob: lunch?", Get<Label>(toast, "lblMessages").Text);
                // Opening Bob's chat clears only his messages.
                TaskbarNotifier.ClearMessagesFromMap(bob);
                // Only Ann's entry is left in the map.
                Assert.Equal(new object[] { ann }, map.Keys.Cast<object>());

                // A new login clears everything.
                TaskbarNotifier.ClearMessagesFromMap();
                Assert.Empty(map);
            });
        }
    }
}
