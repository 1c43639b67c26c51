using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Melvizo.Core;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// A sign-in through the engine stand-in, in an application of its own: the licence check that
    /// follows it ends that application, which the test lets happen.
    /// </summary>
    public class CoreLoginTests
    {
        static readonly CoreApp s_app = new CoreApp();

        [Fact]
        public void Quick_messages_saved_for_the_user_are_loaded_at_sign_in()
        {
            s_app.Run(() =>
            {
                object mainApp = s_app.MainApp;
                string user = "quick" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@127.0.0.1";
                Call(Get<object>(mainApp, "Registry"), "SetPDM", new Jid(user + "/Melvizo"), new[] { "Back in five", "Call me later" });
                Call(mainApp, "SetServer", "127.0.0.1", 5222);
                Call(mainApp, "SetHost", "127.0.0.1");
                Call(mainApp, "SetResource", "Melvizo");

                // The licence check the sign-in starts (its stand-in refuses) ends the application:
                // its box is answered whenever it comes.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Text == "server not reached").ToArray())
                        box.Close();
                };
                timer.Start();
                try
                {
                    // A new account, registered as it signs in.
                    Call(mainApp, "DoLogin", user, "secret", true);
                    PumpUntil(() => s_app.Container.MainForm != null);
                    Assert.Equal(user + "/Melvizo", Get<Jid>(mainApp, "MyJid").Str());
                    Assert.Equal(new[] { "Back in five", "Call me later" }, Get<List<string>>(mainApp, "PDMs"));
                    PumpUntil(() => s_app.Container.IsDisposed);
                }
                finally { timer.Dispose(); }
            });
        }
    }
}
