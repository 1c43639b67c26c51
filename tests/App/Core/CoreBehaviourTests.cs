using System;
using System.Drawing;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// Core behaviour, each case through the code the application runs, in an application
    /// started as the program starts it (no user signed in unless a test sets one).
    /// </summary>
    public class CoreBehaviourTests
    {
        static readonly CoreApp s_app = new CoreApp();

        static object MainApp { get { return s_app.MainApp; } }
        static BuddyStore Store { get { return Get<BuddyStore>(MainApp, "BuddyStore"); } }

        static Buddy AddBuddy(string jid)
        {
            var buddy = new Buddy(new Jid(jid), "", "");
            buddy.SubscriptionType = "both";
            Store.AddBuddy(buddy);
            return buddy;
        }

        [Fact]
        public void CropImage_cuts_the_area_out_of_the_background_within_its_bounds()
        {
            var background = new Bitmap(40, 30);
            background.SetPixel(10, 5, Color.Red);
            background.SetPixel(39, 29, Color.Blue);
            Func<Image, Rectangle, Bitmap> crop = (img, area) => (Bitmap)Call(typeof(HelperFunctions), "CropImage", img, area);

            Bitmap part = crop(background, new Rectangle(10, 5, 20, 10));
            Assert.Equal(new Size(20, 10), part.Size);
            Assert.Equal(Color.Red.ToArgb(), part.GetPixel(0, 0).ToArgb());
            // Partly outside: the part outside is cut off. A copy made in memory (no resolution
            // under Mono) crops as well.
            part = crop(new Bitmap(background), new Rectangle(30, 20, 50, 50));
            Assert.Equal(new Size(10, 10), part.Size);
            Assert.Equal(Color.Blue.ToArgb(), part.GetPixel(9, 9).ToArgb());

            Assert.Null(crop(background, new Rectangle(50, 50, 10, 10)));
            Assert.Null(crop(null, new Rectangle(0, 0, 10, 10)));

            // Resizing fits the image into the box (height, then width) keeping its aspect.
            System.Type processor = typeof(HelperFunctions).Assembly.GetType("Melvizo.Core.ImageProcessor");
            Assert.Equal(new Size(30, 40), ((Bitmap)Call(processor, "ResizeBitmap", new Bitmap(60, 80), 40, 60)).Size);
            Assert.Equal(new Size(60, 30), ((Bitmap)Call(processor, "ResizeBitmap", new Bitmap(120, 60), 100, 60)).Size);
        }

        static SIPInfo SipAccount(string server)
        {
            var info = new SIPInfo { m_server = server, m_sipGateway = "gateway.127.0.0.1", m_settingsMap = new MelvizoMap() };
            info.m_settingsMap.push_back("username", "4711");
            return info;
        }

        static Timer SipRetryTimer { get { return Get<Timer>(MainApp, "m_sipRetryTimer"); } }

        [Fact]
        public void Sip_gateway_dropping_the_registration_starts_a_new_one()
        {
            s_app.Run(() =>
            {
                Set(MainApp, "m_myJid", new Jid("coretester@127.0.0.1/Melvizo"));
                Set(MainApp, "m_jabberState", JabberState.STATE_OPEN);
                SIPInfo sip = SipAccount("sipdrop@127.0.0.1");
                sip.m_registered = true;
                Set(MainApp, "m_sipInfo", sip);
                AddBuddy("sipdrop@127.0.0.1");
                var unavailable = new Status { Jid = new Jid("sipdrop@127.0.0.1/gw"), Available = false };

                // The last attempt was a moment ago: the next one waits for the retry timer.
                Get<TransportInfo>(MainApp, "m_sipOp").m_lastTransportLoginRetry = DateTime.Now;
                Call(MainApp, "CheckSipStatusUnavailable", unavailable);
                Assert.True(SipRetryTimer != null && SipRetryTimer.Enabled);

                // Long ago: it registers again at once.
                SipRetryTimer.Stop();
                Get<TransportInfo>(MainApp, "m_sipOp").m_lastTransportLoginRetry = DateTime.Now.AddMinutes(-5);
                sip.m_registered = true;
                Call(MainApp, "CheckSipStatusUnavailable", unavailable);
                Assert.True(sip.m_registered);
                Assert.True((DateTime.Now - Get<TransportInfo>(MainApp, "m_sipOp").m_lastTransportLoginRetry).TotalSeconds < 5);
                Assert.True(SipRetryTimer.Enabled);
            });
        }
    }
}
