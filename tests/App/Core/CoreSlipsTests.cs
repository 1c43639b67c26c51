using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// The core's mended slips, each through the code the application runs, in an application
    /// started as the program starts it (no user signed in unless a test sets one).
    /// </summary>
    public class CoreSlipsTests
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
        public void Exit_closes_open_dialogs_that_unregister_themselves_and_then_the_window()
        {
            s_app.Run(() =>
            {
                PreferrencesForm.GetPrefferenceForm();
                var preferences = Application.OpenForms.OfType<PreferrencesForm>().Single();
                MainFormInvisible container = s_app.Container;

                Call(MainApp, "ExitApplication");
                Assert.True(preferences.IsDisposed);
                Assert.DoesNotContain(preferences, Get<System.Collections.IList>(MainApp, "OpenFormsList").Cast<Form>());
                Assert.True(container.IsDisposed);
            });
        }

        [Fact]
        public void Chat_keeps_web_links_whole_and_still_shows_the_smileys()
        {
            s_app.Run(() =>
            {
                object chat = Activator.CreateInstance(Exe.GetType("Melvizo.Core.Chat"), AddBuddy("ann@127.0.0.1"));
                // What Chat.Append does with a message before it hands it to the page.
                var args = new object[] { (string)Call(chat, "ReplaceEmoticons", System.Web.HttpUtility.HtmlEncode("see http://www.example.org/a :/ it's gone :'(")) };
                Call(chat, "MyLinkify", args);
                string html = (string)args[0];

                Assert.Contains("<a href=\"http://www.example.org/a\"", html);
                Assert.Contains(">http://www.example.org/a</a>", html);
                Assert.Contains("confused_smiley.png", html);
                Assert.Contains("crying_face.png", html);
            });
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
        }

        [Fact]
        public void Saved_preferences_are_all_read_back()
        {
            s_app.Run(() =>
            {
                var saved = new SettingsStruct
                {
                    videoDevice = "Camera 2", fileSharePath = "Received Files", streamToWebBuddy = "3001@127.0.0.1",
                    sipServer = "sip@127.0.0.1", conferenceServer = "conference.127.0.0.1", sharedFolderPath = "Shared Files",
                    alertIncomingChat = true, alertActiveChat = true, disableIncomingCall = true,
                    inputaudiodevice = "", outputaudiodevice = "", speakerVolume = 35, micVolume = 65, timestamp = true, senderTimeStamp = true, compactBuddyList = true
                };
                // What the Preferences dialog's OK does.
                Call(MainApp, "SetPreferences", saved);

                var args = new object[] { new SettingsStruct() };
                Call(Get<object>(MainApp, "Registry"), "GetSettings", args);
                var read = (SettingsStruct)args[0];
                Assert.Equal(saved.videoDevice, read.videoDevice);
                Assert.Equal(saved.sharedFolderPath, read.sharedFolderPath);
                Assert.Equal(new[] { 35, 65 }, new[] { read.speakerVolume, read.micVolume });
                Assert.True(read.timestamp && read.senderTimeStamp && read.compactBuddyList);
                Assert.Equal(saved.conferenceServer, read.conferenceServer);
                Assert.True(read.disableIncomingCall);
            });
        }

        static SIPInfo SipAccount(string server)
        {
            var info = new SIPInfo { m_server = server, m_sipGateway = "gateway.127.0.0.1", m_settingsMap = new MelvizoMap() };
            info.m_settingsMap.push_back("username", "4711");
            return info;
        }

        static Timer SipRetryTimer { get { return Get<Timer>(MainApp, "m_sipRetryTimer"); } }

        [Fact]
        public void Sip_registration_keeps_retrying_until_the_gateway_reports_it_registered()
        {
            s_app.Run(() =>
            {
                Set(MainApp, "m_myJid", new Jid("coretester@127.0.0.1/Melvizo"));
                Set(MainApp, "m_jabberState", JabberState.STATE_OPEN);
                Set(MainApp, "m_sipInfo", SipAccount("sip@127.0.0.1"));

                Call(MainApp, "RegisterSip");
                Assert.NotNull(SipRetryTimer);
                Assert.True(SipRetryTimer.Enabled);
                Assert.Equal(60000, SipRetryTimer.Interval);
            });
        }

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

        [Fact]
        public void A_file_transfer_starting_opens_the_chat_of_the_buddy_it_names()
        {
            s_app.Run(() =>
            {
                Buddy ann = AddBuddy("filer@127.0.0.1");
                IntPtr file = Marshal.StringToHGlobalAnsi("notes.txt"), jid = Marshal.StringToHGlobalAnsi("filer@127.0.0.1/pc");
                try
                {
                    // As the engine reports it: 319 MSG_FILESTATE, transfer 7, state 2 FT_STARTED.
                    Call(MainApp, "FileShareCallBack", 319, 7, 2, 1, 0, 0, file, jid, IntPtr.Zero, IntPtr.Zero, true);
                    PumpUntil(() => ann.m_audioVideoChatForm != null);
                    Assert.True(ann.m_audioVideoChatForm.Visible);
                }
                finally
                {
                    Marshal.FreeHGlobal(file);
                    Marshal.FreeHGlobal(jid);
                }
            });
        }

        [Fact]
        public void A_joined_room_is_available_and_lists_its_participants_while_they_are_there()
        {
            s_app.Run(() =>
            {
                Set(MainApp, "m_myJid", new Jid("coretester@127.0.0.1/Melvizo"));
                s_app.Container.CreateAndShowMainform();
                AddBuddy("bob@127.0.0.1");
                Func<object[], object> ui = p => Call(MainApp, "CallBackUIThread", new object[] { p });

                // 356 MSG_MUC_JOINED: the room, and the buddy whose chat became the room.
                ui(new object[] { 356, "private-chat-1@conference.127.0.0.1", "bob@127.0.0.1/pc" });
                var room = Store.GetBuddy(new Jid("private-chat-1@conference.127.0.0.1")) as ChatRoom;
                Assert.NotNull(room);
                Assert.True(room.BuddyStatus.Available);
                Assert.Equal(ShowStatus.SHOW_ONLINE, room.BuddyStatus.Show);

                // 357 MSG_MUC_STATUS_UPDATE for an occupant coming and going.
                Func<bool, object[]> occupant = available => new object[] { 357, "private-chat-1@conference.127.0.0.1/carol_127.0.0.1",
                    0, 5, "", "Carol", "", available, 0, "", false, true, true, true, true, false, false, false, "", "" };
                ui(occupant(true));
                Assert.True(room.IsParticipant("carol_127.0.0.1"));
                Assert.Equal("Carol", room.GetMucParticipantName("carol_127.0.0.1"));
                ui(occupant(false));
                Assert.False(room.IsParticipant("carol_127.0.0.1"));
            });
        }
    }
}
