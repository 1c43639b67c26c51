using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.UserControls;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// The chat and call window (MainAudioVideoChatForm with MainAudioVideoChatContrl) opened for a
    /// buddy the way the buddy list opens it, driven through its own controls, with MainApp and the
    /// engine stand-in behind it, signed in (see CoreApp) with engine data of its own: Bob and Carol
    /// online with every capability, Carol answering calls.
    /// </summary>
    public class ChatControlTests
    {
        const string Me = "chatter@talkserver.example", Bob = "bob@talkserver.example", Carol = "carol@talkserver.example";
        static readonly string s_dir = Path.Combine(Path.GetTempPath(), "chat-test-" + Guid.NewGuid().ToString("N"));
        static readonly CoreApp s_app = new CoreApp("chatter", "secret", Bob, Carol) { EngineDataFile = WriteEngineData() };

        static string WriteEngineData()
        {
            Directory.CreateDirectory(Path.Combine(s_dir, "received"));
            string data = Path.Combine(s_dir, "engine-data.txt");
            File.WriteAllLines(data, new[]
            {
                "[user " + Me + "]",
                "password = secret",
                "presence = online",
                "caps = voice video fileshare pmuc",
                "roster = " + Bob + " | Bob | Friends | both",
                "roster = " + Carol + " | Carol | Friends | both",
                "[user " + Bob + "]",
                "password = builder",
                "presence = online | Around",
                "caps = voice video fileshare pmuc",
                "[user " + Carol + "]",
                "password = singer",
                "presence = online",
                "caps = voice video fileshare pmuc",
                "flags = autoanswer",
            });
            return data;
        }

        static Buddy BuddyOf(string jid) { return ((BuddyStore)Get<object>(s_app.MainApp, "BuddyStore")).GetBuddy(new Jid(jid)); }

        /// <summary>Opens the conversation as the buddy list's chat icon does.</summary>
        static MainAudioVideoChatContrl OpenChat(Buddy buddy)
        {
            // The buddy's capabilities come with its presence, after its roster entry.
            PumpUntil(() => buddy.VoiceCapability);
            if (buddy.m_audioVideoChatForm == null || buddy.m_audioVideoChatForm.IsDisposed)
                buddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, buddy);
            buddy.m_audioVideoChatForm.Show();
            buddy.m_audioVideoChatForm.WindowState = FormWindowState.Normal;
            Application.DoEvents();
            return buddy.m_audioVideoChatForm.AudioVideoControl;
        }

        [Fact]
        public void A_call_window_with_no_messages_closes_when_the_call_ends()
        {
            s_app.Run(() =>
            {
                Buddy carol = BuddyOf(Carol);
                MainAudioVideoChatContrl chat = OpenChat(carol);
                MainAudioVideoChatForm form = carol.m_audioVideoChatForm;
                Click(Get<PicBox>(chat, "picAudioCall"));
                PumpUntil(() => carol.IsCallActive);

                Click(Get<PicBox>(chat, "picHangUp"));
                // With no messages exchanged, MainApp closes the window once the call has ended.
                PumpUntil(() => carol.IsCallInactive && form.IsDisposed);
            });
        }

        [Fact]
        public void Inviting_a_buddy_from_a_one_to_one_chat_opens_a_room_with_both_in_the_same_window()
        {
            s_app.Run(() =>
            {
                Buddy bob = BuddyOf(Bob);
                MainAudioVideoChatContrl chat = OpenChat(bob);
                MainAudioVideoChatForm form = bob.m_audioVideoChatForm;

                Click(Get<PicBox>(chat, "picInvite"));
                ContextMenuStrip buddies = Get<ContextMenuStrip>(chat, "cmsInvite");
                Assert.Equal(new[] { "Carol" }, buddies.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                buddies.Items[0].PerformClick();

                // The room is joined with Bob first; Carol is invited once it exists.
                Buddy room = null;
                PumpUntil(() => (room = Get<Buddy>(chat, "m_chatBuddy")).IsChatRoom && Get<Label>(chat, "lblStatus").Text.Contains("Carol"));
                string roomJid = room.GetBuddyId().BareJid().Str();
                Assert.Contains("invite " + Carol + " to " + roomJid, EnginePeer.ActivityLog());
                Assert.Contains("invite " + Bob + " to " + roomJid, EnginePeer.ActivityLog());
                Assert.Same(form, room.m_audioVideoChatForm);
                Assert.Null(bob.m_audioVideoChatForm);
                Assert.True(room.BuddyStatus.Available);
            });
        }
    }
}
