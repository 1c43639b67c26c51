using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.UserControls;
using Xunit;

namespace Melvizo.Tests
{
    /// <summary>
    /// The chat and call window (MainAudioVideoChatForm with MainAudioVideoChatContrl) opened for a
    /// buddy the way the buddy list opens it, driven through its own controls, with MainApp and the
    /// engine stand-in behind it. One STA thread owns the application, as in the running program.
    ///
    /// The user signs in through MainApp.DoLogin, but before the application's window exists: the
    /// engine's sign-in callbacks cannot be posted to it and are dropped. MSG_LOGGEDIN would start
    /// the licence check, which the stand-in refuses and which then ends the application, so the
    /// state HandleLoggedIn sets (own JID, preferences, main panel) is set here instead; the buddy
    /// then comes through the application's own add-buddy call and the engine's roster callbacks.
    /// </summary>
    public class ChatControlTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        const string Me = "chatter@127.0.0.1", Bob = "bob@127.0.0.1", Carol = "carol@127.0.0.1";
        static readonly Assembly Exe = typeof(MainFormInvisible).Assembly;
        static readonly FieldInfo MainAppField = Exe.GetType("Melvizo.Core.MainApp").GetField("m_mainApp", Any);
        static readonly BlockingCollection<System.Action> s_work = new BlockingCollection<System.Action>();
        static readonly string s_dir = Path.Combine(Path.GetTempPath(), "chat-test-" + Guid.NewGuid().ToString("N"));
        static MainFormInvisible s_container;
        static object s_mainApp;

        static ChatControlTests()
        {
            var thread = new Thread(() => { foreach (var work in s_work.GetConsumingEnumerable()) work(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Runs body on the UI thread with this class's application, signed in.</summary>
        static void OnUi(System.Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            s_work.Add(() =>
            {
                object before = MainAppField.GetValue(null);
                try
                {
                    if (s_container == null)
                    {
                        Start();
                    }
                    MainAppField.SetValue(null, s_mainApp);
                    body();
                }
                catch (Exception e) { error = e; }
                finally
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != s_container).ToArray()) f.Dispose();
                    if (before != null) MainAppField.SetValue(null, before);
                    done.Set();
                }
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        static void Start()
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
            string previous = Environment.GetEnvironmentVariable("MELVIZO_ENGINE_DATA");
            Environment.SetEnvironmentVariable("MELVIZO_ENGINE_DATA", data);
            try
            {
                s_container = new MainFormInvisible();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MELVIZO_ENGINE_DATA", previous);
            }
            s_mainApp = MainAppField.GetValue(null);
            Assert.False(s_container.IsHandleCreated);

            Call(s_mainApp, "SetServer", "127.0.0.1", 5222);
            Call(s_mainApp, "SetHost", "127.0.0.1");
            Call(s_mainApp, "SetResource", "Melvizo");
            Call(s_mainApp, "DoLogin", "chatter", "secret", false);
            var watch = Stopwatch.StartNew();
            while (!EnginePeer.ActivityLog().Any(l => l.StartsWith("callback 201 failed")) && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(10);
            Assert.Contains(EnginePeer.ActivityLog(), l => l.StartsWith("callback 201 failed"));

            IntPtr handle = s_container.Handle;
            Set(s_mainApp, "m_myJid", new Jid(Me + "/Melvizo"));
            object registry = Get<object>(s_mainApp, "Registry");
            object[] args = { Get<SettingsStruct>(s_mainApp, "Settings") };
            Call(registry, "GetSettings", args);
            SettingsStruct settings = (SettingsStruct)args[0];
            settings.fileSharePath = Path.Combine(s_dir, "received");
            Set(s_mainApp, "m_settings", settings);
            s_container.CreateAndShowMainform();

            Call(s_mainApp, "AddNewBuddy", Bob, "Bob");
            Call(s_mainApp, "AddNewBuddy", Carol, "Carol");
            PumpUntil(() => BuddyOf(Bob) != null && BuddyOf(Bob).VoiceCapability && BuddyOf(Carol) != null && BuddyOf(Carol).VoiceCapability);
        }

        static Buddy BuddyOf(string jid) { return ((BuddyStore)Get<object>(s_mainApp, "BuddyStore")).GetBuddy(new Jid(jid)); }

        /// <summary>Opens the conversation as the buddy list's chat icon does.</summary>
        static MainAudioVideoChatContrl OpenChat(Buddy buddy)
        {
            if (buddy.m_audioVideoChatForm == null || buddy.m_audioVideoChatForm.IsDisposed)
                buddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, buddy);
            buddy.m_audioVideoChatForm.Show();
            buddy.m_audioVideoChatForm.WindowState = FormWindowState.Normal;
            Application.DoEvents();
            return buddy.m_audioVideoChatForm.AudioVideoControl;
        }

        static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "the application did not get there; the engine logged:\n" + string.Join("\n", EnginePeer.ActivityLog()));
        }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethods(Any).Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        static T Get<T>(object target, string member)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Any);
                if (f != null) return (T)f.GetValue(target);
                PropertyInfo p = t.GetProperty(member, Any);
                if (p != null) return (T)p.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Any).SetValue(target, value);
        }

        /// <summary>A click as the user makes it: raises Click, whatever the designer wired to it.</summary>
        static void Click(Control control) { typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty }); }

        static void PressEnter(Control control) { typeof(Control).GetMethod("OnKeyDown", Any).Invoke(control, new object[] { new KeyEventArgs(Keys.Enter) }); }

        static int Count(string line) { return EnginePeer.ActivityLog().Count(l => l == line); }

        [Fact]
        public void A_message_typed_and_sent_with_Enter_reaches_the_engine_and_an_empty_one_does_not()
        {
            OnUi(() =>
            {
                Buddy bob = BuddyOf(Bob);
                MainAudioVideoChatContrl chat = OpenChat(bob);
                Assert.Equal(new Size(320, 428), bob.m_audioVideoChatForm.Size);
                Assert.False(Get<Control>(chat, "pnlCall").Visible);
                TextBox text = Get<TextBox>(chat, "txtMessage");
                int history = bob.MessageCount;

                text.Text = "Hello Bob";
                PressEnter(text);
                Assert.Equal(1, Count("message " + Me + " -> " + Bob + ": Hello Bob"));
                Assert.Equal("", text.Text);
                Assert.Equal(history + 1, bob.MessageCount);

                int sent = EnginePeer.MessageLog().Length;
                Click(Get<Button>(chat, "btnSend"));
                Assert.Equal(sent, EnginePeer.MessageLog().Length);
                Assert.Equal(history + 1, bob.MessageCount);
            });
        }

        [Fact]
        public void A_message_from_the_buddy_goes_into_the_open_conversation()
        {
            OnUi(() =>
            {
                Buddy bob = BuddyOf(Bob);
                MainAudioVideoChatContrl chat = OpenChat(bob);
                int history = bob.MessageCount;

                EnginePeer.Writes(Bob, "Are you there?");
                PumpUntil(() => bob.MessageCount == history + 1);

                // The window is open, so the message is not left unread for a notification, and
                // the conversation records it under the buddy's name (the page itself is not
                // rendered under Mono) and starts counting the quiet time after it.
                Assert.False(bob.NewMessage);
                Assert.Equal("Bob: ", Get<string>(Get<object>(chat, "m_chat"), "m_lastsendername"));
                Assert.True(Get<System.Windows.Forms.Timer>(chat, "messageTimer").Enabled);
            });
        }

        [Fact]
        public void A_call_placed_from_the_window_is_muted_and_hung_up_from_its_buttons()
        {
            OnUi(() =>
            {
                Buddy carol = BuddyOf(Carol);
                MainAudioVideoChatContrl chat = OpenChat(carol);
                MainAudioVideoChatForm form = carol.m_audioVideoChatForm;

                Click(Get<PicBox>(chat, "picAudioCall"));
                Assert.Equal(1, Count("call " + Carol + " audio"));
                // Carol answers; the window becomes the audio call window with its timer.
                PumpUntil(() => carol.IsCallActive);
                Assert.Equal(new Size(406, 553), form.Size);
                Assert.True(Get<Control>(chat, "pnlCall").Visible);
                Assert.True(Get<System.Windows.Forms.Timer>(chat, "callTimer").Enabled);

                Click(Get<PicBox>(chat, "picMute"));
                Assert.Equal(1, Count("mute audio " + Carol));
                Assert.True(carol.IsCallMute);

                Click(Get<PicBox>(chat, "picHangUp"));
                Assert.Equal(1, Count("hang up " + Carol));
                // With no messages exchanged, MainApp closes the window once the call has ended.
                PumpUntil(() => carol.IsCallInactive && form.IsDisposed);
            });
        }

        [Fact]
        public void A_file_offered_by_the_buddy_is_shown_in_the_conversation_and_accepted()
        {
            OnUi(() =>
            {
                Buddy bob = BuddyOf(Bob);
                MainAudioVideoChatContrl chat = OpenChat(bob);
                Control bar = Get<Control>(chat, "pnlFileShare");

                int id = EnginePeer.OffersFile(Bob, "notes.txt", new byte[] { 1, 2, 3 });
                PumpUntil(() => bar.Visible);
                Assert.True(Get<Button>(chat, "btnAcceptFile").Visible);
                Assert.Contains("Bob", Get<Label>(chat, "lblFileDescription").Text);

                Click(Get<Button>(chat, "btnAcceptFile"));
                string saved = Path.Combine(s_dir, "received", "notes.txt");
                Assert.Equal(1, EnginePeer.ActivityLog().Count(l => l.StartsWith("accept file " + id + " into ")));
                PumpUntil(() => !bar.Visible);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved));
            });
        }

        [Fact]
        public void Inviting_a_buddy_from_a_one_to_one_chat_opens_a_room_with_both_in_the_same_window()
        {
            OnUi(() =>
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
            });
        }
    }
}
