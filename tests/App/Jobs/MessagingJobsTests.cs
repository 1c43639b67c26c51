/*
 * Tests of chatting with buddies, smiley and link rendering, quick messages and group chat. Each
 * test acts on the signed-in app inside s_app.Run, calling its event handlers and reading its
 * private members through Get, Set and Call. Helpers find a buddy's row by typing its name in the
 * search box, paint the row so its icon rectangles are set, and click an icon's centre. Tests then
 * check the engine's activity log or pump until a buddy's message count grows by the sent message
 * and its echoed answer. All tests share one static app, so buddies, their chat forms and message
 * counts carry over from test to test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.UserControls;
using Xunit;
using static Melvizo.Tests.CoreApp;
using static Melvizo.Tests.JobsUi;

namespace Melvizo.Tests
{
    /// <summary>
    /// Chat and messaging from the buddy list, the chat window, the quick-message
    /// dialogs and group chat, with alice signed in behind the licence check; bob and jose write
    /// back every message (the stand-in's "echo"). Under Mono the history page is not rendered:
    /// what Chat builds for it is checked.
    /// </summary>
    public class MessagingJobsTests
    {
        /// <summary>
        /// Me is the signed-in user as log lines name it; the other three jids are the buddies the
        /// app is built with.
        /// </summary>
        const string Me = "alice@talkserver.example", Bob = "bob@talkserver.example", Jose = "jose@talkserver.example", Carol = "carol@talkserver.example";
        /// <summary>
        /// One app serves every test in the class, which is why each test reads MessageCount before
        /// acting instead of assuming an empty history.
        /// </summary>
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", Bob, Jose, Carol);

        static object MainApp { get { return s_app.MainApp; } }
        static BuddyListTab Tab { get { return s_app.Container.MainForm.BuddyListTab; } }
        static ListView List { get { return Get<ListView>(Tab, "buddyList"); } }
        /// <summary>
        /// A jid is looked up in the app's BuddyStore; the group test finds its room this way too,
        /// then casts the result to ChatRoom.
        /// </summary>
        static Buddy BuddyOf(string jid) { return Get<BuddyStore>(MainApp, "BuddyStore").GetBuddy(new Jid(jid)); }

        static BuddyListViewItem Entry(string jid)
        {
            // The list lays out its entries once it has a window, as on screen.
            IntPtr handle = List.Handle;
            // Found through the search box, so it is the first entry: the list picks the row by
            // its left edge.
            Get<TextBox>(s_app.Container.MainForm, "txtSearchContact").Text = BuddyOf(jid).BuddyName;
            // Single throws when the search leaves no row, or two rows, for the jid, so a broken
            // search fails here rather than as a click on the wrong row.
            return List.Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy.GetBuddyId().BareJid().Str() == jid);
        }

        /// <summary>Paints the entry as the list does when the mouse is over it, and returns it.</summary>
        static BuddyListViewItem Painted(string jid)
        {
            // The draw handler sets the icon rectangles that ClickAt reads, so painting must come
            // before clicking.
            BuddyListViewItem entry = Entry(jid);
            // Selected is set so the item agrees with the ListViewItemStates.Selected passed to
            // the handler below.
            entry.Selected = true;
            // The canvas is 10 pixels wider than the list and 10 taller than the row's bottom
            // edge, so the whole row fits; the image is thrown away, and only the entry's state
            // after drawing matters.
            using (var canvas = new Bitmap(List.Width + 10, entry.Bounds.Bottom + 10))
            using (Graphics g = Graphics.FromImage(canvas))
                Call(Tab, "buddyList_DrawItem", List, new DrawListViewItemEventArgs(g, entry, entry.Bounds, entry.Index, ListViewItemStates.Selected));
            return entry;
        }

        static void ClickAt(BuddyListViewItem entry, Rectangle icon)
        {
            // An empty rectangle means the icon was never drawn for this row, and a click at its
            // centre would land somewhere else.
            Assert.False(icon.IsEmpty);
            // The click goes to the icon's centre: an icon at (200, 10) sized 16 by 16 is clicked
            // at (208, 18).
            Call(Tab, "buddyList_MouseUp", List, new MouseEventArgs(MouseButtons.Left, 1, icon.X + icon.Width / 2, icon.Y + icon.Height / 2, 0));
        }

        /// <summary>
        /// Used once a chat form is already open: fills the box and presses Send as a user would.
        /// </summary>
        static void Send(MainAudioVideoChatContrl chat, string text)
        {
            Get<TextBox>(chat, "txtMessage").Text = text;
            Click(Get<Button>(chat, "btnSend"));
        }

        [Fact]
        public void Chat_opened_from_the_buddy_list_sends_the_typed_message_and_shows_the_answer()
        {
            s_app.Run(() =>
            {
                Buddy bob = BuddyOf(Bob);
                BuddyListViewItem entry = Entry(Bob);
                // A double click 5 pixels inside the row's top-left corner opens the chat, whose
                // form is stored on the buddy.
                Call(Tab, "buddyList_MouseDoubleClick", List, new MouseEventArgs(MouseButtons.Left, 2, entry.Bounds.X + 5, entry.Bounds.Y + 5, 0));
                MainAudioVideoChatForm window = bob.m_audioVideoChatForm;
                Assert.True(window != null && window.Visible);
                // The count is read before sending, so the check below holds whatever earlier
                // tests left on Bob.
                int history = bob.MessageCount;

                // A smiley picked from the grid goes into the text.
                MainAudioVideoChatContrl chat = window.AudioVideoControl;
                // Clicking the smiley picture shows the grid; cell (0, 0) puts the smiley that the
                // log then shows as ":)".
                Click(Get<Control>(chat, "picSmiley"));
                Call(chat, "dataGridSmileys_CellClick", chat, new DataGridViewCellEventArgs(0, 0));
                // AppendText keeps the smiley already in the box; the markup and address are sent
                // as typed, as the log line shows.
                Get<TextBox>(chat, "txtMessage").AppendText(" <b>see</b> www.example.org");
                Click(Get<Button>(chat, "btnSend"));

                Assert.Contains("message " + Me + " -> " + Bob + ": :) <b>see</b> www.example.org", EnginePeer.ActivityLog());
                // Bob writes it back; both are kept on the buddy and the answer is not left unread.
                PumpUntil(() => bob.MessageCount == history + 2);
                Assert.False(bob.NewMessage);
            });
        }

        [Fact]
        public void Chat_shows_markup_as_text_and_makes_smileys_and_web_addresses_into_pictures_and_links()
        {
            s_app.Run(() =>
            {
                // A Chat is built for Bob with no page, and its two steps are called in the order
                // given below.
                object chat = Activator.CreateInstance(Exe.GetType("Melvizo.Core.Chat"), BuddyOf(Bob));
                // What Append hands to the page: the encoded text, then smileys, then links.
                var html = new object[] { (string)Call(chat, "ReplaceEmoticons", System.Web.HttpUtility.HtmlEncode("<script>x()</script> \"hi\" :D go to www.example.org/a?b=1&c=2 "
                    + "or http://files.example.com/x_y.pdf :/ it's gone :'(")) };
                // html is passed as the argument array itself, so MyLinkify's new text is written
                // back into html[0] and read from there.
                Call(chat, "MyLinkify", html);
                string shown = (string)html[0];

                Assert.DoesNotContain("<script>", shown);
                Assert.Contains("&lt;script&gt;x()&lt;/script&gt; &quot;hi&quot;", shown);
                Assert.Contains("open_mouthed_smiley.png", shown);
                Assert.Contains("<a href=\"http://www.example.org/a?b=1&amp;c=2\"", shown);
                Assert.Contains(">www.example.org/a?b=1&amp;c=2</a>", shown);
                // A link keeps its "_" and its "/" before a smiley; the smileys are still shown.
                Assert.Contains("<a href=\"http://files.example.com/x_y.pdf\"", shown);
                Assert.Contains("confused_smiley.png", shown);
                Assert.Contains("crying_face.png", shown);
            });
        }

        [Fact]
        public void Last_message_time_is_on_a_12_hour_clock_with_padded_minutes_and_the_day()
        {
            s_app.Run(() =>
            {
                Buddy carol = BuddyOf(Carol);
                // The chat form is made and shown directly instead of from the list.
                carol.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, carol);
                carol.m_audioVideoChatForm.Show();
                MainAudioVideoChatContrl chat = carol.m_audioVideoChatForm.AudioVideoControl;
                DateTime before, after;
                string time;
                // Sending repeats until the clock reads the same minute before and after, so the
                // expected minute is the one the message was timed in: 10:59:59.9 before and
                // 11:00:00.1 after would try again.
                do
                {
                    before = DateTime.Now;
                    Send(chat, "Lunch?");
                    after = DateTime.Now;
                    time = Get<string>(Get<object>(chat, "m_chat"), "m_messageTime");
                }
                while (before.Minute != after.Minute);

                // 0 becomes 12, 13 becomes 1, and 12 stays 12.
                int hour = before.Hour % 12 == 0 ? 12 : before.Hour % 12;
                // At 14:05 on a Tuesday this reads "Last message sent at 2:05 PM on Tuesday";
                // minutes are padded to two digits.
                Assert.Equal("Last message sent at " + hour + ":" + before.Minute.ToString("00") + " " + (before.Hour < 12 ? "AM" : "PM") + " on " + before.DayOfWeek, time);
            });
        }

        [Fact]
        public void Message_to_a_closed_chat_shows_a_toast_marks_the_buddy_and_opens_from_its_icon()
        {
            s_app.Run(() =>
            {
                Buddy jose = BuddyOf(Jose);
                // The message tone (when Preferences' alert is on) is played by Mono's SoundPlayer on a
                // thread of its own, which in a full run at times never reads the sound: the tone is
                // not followed here.
                EnginePeer.Writes(Jose, "¿Estás?");
                PumpUntil(() => jose.NewMessage);
                // Exactly one visible toast must be open, or Single throws.
                TaskbarNotifier toast = Application.OpenForms.OfType<TaskbarNotifier>().Single(f => f.Visible);
                // The toast names the buddy by display name, not by jid.
                Assert.Contains("José Müller: ¿Estás?", Get<Label>(toast, "lblMessages").Text);

                BuddyListViewItem entry = Painted(Jose);
                // The received-message icon is clicked only after Painted has set its rectangle.
                ClickAt(entry, entry.m_messageRecvRect);
                Assert.True(jose.m_audioVideoChatForm != null && jose.m_audioVideoChatForm.Visible);
                Assert.False(jose.NewMessage);
                // Opening the chat also hides the toast.
                Assert.False(toast.Visible);
            });
        }

        [Fact]
        public void Conversation_is_kept_on_the_buddy_and_its_history_icon_opens_it_again()
        {
            s_app.Run(() =>
            {
                Buddy bob = BuddyOf(Bob);
                bob.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, bob);
                bob.m_audioVideoChatForm.Show();
                int history = bob.MessageCount;
                Send(bob.m_audioVideoChatForm.AudioVideoControl, "Still there?");
                PumpUntil(() => bob.MessageCount == history + 2);
                // The form stays referenced from the buddy after Close, disposed, which the next
                // assert checks.
                bob.m_audioVideoChatForm.Close();
                Assert.True(bob.m_audioVideoChatForm.IsDisposed);

                BuddyListViewItem entry = Painted(Bob);
                // No new message is marked, because Bob's answer came while the chat was open.
                Assert.False(bob.NewMessage);
                // The history icon gives the buddy a new form, replacing the disposed one.
                ClickAt(entry, entry.m_messageRecvRect);
                Assert.True(bob.m_audioVideoChatForm.Visible && !bob.m_audioVideoChatForm.IsDisposed);
                Assert.Equal(history + 2, bob.MessageCount);
                // The kept conversation goes to the page once it has loaded (here it never does,
                // so it waits): what was said and Bob's answer.
                var lines = Get<System.Collections.Generic.List<object[]>>(Get<object>(bob.m_audioVideoChatForm.AudioVideoControl, "m_chat"), "m_pendingLines");
                // Every kept message waits for the page, including those from earlier tests.
                Assert.Equal(bob.MessageCount, lines.Count);
                // Each pending line's first two elements join into sender and text; Skip(history)
                // leaves only this test's two messages.
                Assert.Equal(new[] { "alice: Still there?", "Bob Builder: Still there?" }, lines.Skip(history).Select(l => (string)l[0] + l[1]));
            });
        }

        [Fact]
        public void Quick_messages_are_added_edited_and_deleted_in_their_dialogs_and_saved_for_the_user()
        {
            s_app.Run(() =>
            {
                // A user who never changed them has the nine standard ones.
                Get<System.Collections.Generic.List<string>>(MainApp, "PDMs").Clear();
                Call(MainApp, "SetPDMToRegistry");
                Call(MainApp, "GetPDMFromRegistry");
                Assert.Equal(9, Get<System.Collections.Generic.List<string>>(MainApp, "PDMs").Count);

                Buddy carol = BuddyOf(Carol);
                carol.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, carol);
                carol.m_audioVideoChatForm.Show();
                MainAudioVideoChatContrl chat = carol.m_audioVideoChatForm.AudioVideoControl;
                // Each call presses the quick-messages button and the menu's last item, which
                // opens a new list dialog; earlier ones are filtered out as disposed.
                Func<ShowPDMForm> open = () =>
                {
                    Click(Get<Button>(chat, "btnQuickMessages"));
                    Get<ContextMenuStrip>(chat, "cmsQuickMessages").Items.Cast<ToolStripItem>().Last().PerformClick();
                    return Application.OpenForms.OfType<ShowPDMForm>().Single(f => !f.IsDisposed);
                };

                Click(Get<Control>(open(), "AddpicBox"));
                AddPDMForm add = Application.OpenForms.OfType<AddPDMForm>().Single(f => !f.IsDisposed);
                // Text of only spaces is refused with an error box and the add dialog stays open.
                Get<TextBox>(add, "textBox1").Text = "   ";
                Click(Get<Control>(add, "picOK"));
                Assert.NotNull(ErrorBox(Text("IDS_ENTER_SOME_TEXT")));
                Get<TextBox>(add, "textBox1").Text = "Back in five";
                Click(Get<Control>(add, "picOK"));
                // The dialog being disposed shows the text was accepted.
                Assert.True(add.IsDisposed);

                ShowPDMForm list = open();
                ListView items = Get<ListView>(list, "listView1");
                ListViewItem added = items.Items.Cast<ListViewItem>().Single(i => i.Text == "Back in five");
                added.Selected = added.Focused = true;
                Click(Get<Control>(list, "EditpicBox"));
                EditPDMForm edit = Application.OpenForms.OfType<EditPDMForm>().Single(f => !f.IsDisposed);
                Get<TextBox>(edit, "textBox1").Text = "Back in ten";
                Click(Get<Control>(edit, "picOK"));

                list = open();
                items = Get<ListView>(list, "listView1");
                // The first item is deleted, and its text is kept to check it is gone.
                ListViewItem first = items.Items[0];
                string deleted = first.Text;
                first.Selected = first.Focused = true;
                Click(Get<Control>(list, "deletepicBox"));

                // Saved: read back for the user, and picked from the menu it is sent.
                Call(MainApp, "GetPDMFromRegistry");
                var saved = Get<System.Collections.Generic.List<string>>(MainApp, "PDMs");
                // Nine standard ones, plus the one added, minus the one deleted, leaves nine; the
                // edit replaced "Back in five" at the end.
                Assert.Equal(9, saved.Count);
                Assert.Equal("Back in ten", saved.Last());
                Assert.DoesNotContain(deleted, saved);
                Click(Get<Button>(chat, "btnQuickMessages"));
                // Picking the saved text from the button's menu sends it to Carol.
                Get<ContextMenuStrip>(chat, "cmsQuickMessages").Items.Cast<ToolStripItem>().Single(i => i.Text == "Back in ten").PerformClick();
                Assert.Contains("message " + Me + " -> " + Carol + ": Back in ten", EnginePeer.ActivityLog());

                // Quick messages are stored per user: under another jid the added one is missing.
                Jid me = Get<Jid>(MainApp, "MyJid");
                Set(MainApp, "m_myJid", new Jid("nobody-else@talkserver.example/Melvizo"));
                Call(MainApp, "GetPDMFromRegistry");
                Assert.DoesNotContain("Back in ten", Get<System.Collections.Generic.List<string>>(MainApp, "PDMs"));
                // Alice's jid and list are restored, so later tests read her list again.
                Set(MainApp, "m_myJid", me);
                Call(MainApp, "GetPDMFromRegistry");
            });
        }

        [Fact]
        public void Invitation_to_a_room_opens_it_with_its_participants_for_group_messages_until_left()
        {
            s_app.Run(() =>
            {
                const string Room = "party@groupchat.google.com";
                // Jose invites alice; the room then shows up as a buddy with its own chat form.
                EnginePeer.InvitesToRoom(Jose, Room);
                ChatRoom room = null;
                // Pumping continues until the room exists, has its form and lists jose under the
                // participant name written this way.
                PumpUntil(() => (room = BuddyOf(Room) as ChatRoom) != null && room.m_audioVideoChatForm != null
                    && room.IsParticipant("jose_talkserver.example"));
                MainAudioVideoChatContrl chat = room.m_audioVideoChatForm.AudioVideoControl;
                Assert.True(room.m_audioVideoChatForm.Visible);
                Assert.Contains("José Müller", Get<Label>(chat, "lblStatus").Text);

                int history = room.MessageCount;
                Send(chat, "Hola a todos");
                // A group message is logged with the room as target.
                Assert.Contains("group message " + Me + " -> " + Room + ": Hola a todos", EnginePeer.ActivityLog());
                // The room brings it back, and jose writes it back too.
                PumpUntil(() => room.MessageCount == history + 2);

                // The room has a row in the buddy list like a contact.
                Assert.Same(room, Entry(Room).m_dataBuddy);
                room.m_audioVideoChatForm.Close();
                // Closing the form leaves the room and takes its row off the list.
                Assert.Contains("leave room " + Room, EnginePeer.ActivityLog());
                Assert.DoesNotContain(List.Items.Cast<BuddyListViewItem>(), i => i.m_dataBuddy == room);
            });
        }
    }
}
