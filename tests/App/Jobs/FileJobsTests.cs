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
    /// File transfer from the conversation window and the incoming-file dialog,
    /// with Alice signed in behind the licence check and the engine stand-in playing Bob (who
    /// takes what he is sent) and Erin (whose client has no file transfer).
    ///
    /// The buddy list's "Send files" / "Send folder" items are hidden every time its menu opens
    /// (Menu_Opening), so the conversation window is where files are sent from.
    /// </summary>
    public class FileJobsTests
    {
        const string Bob = "bob@talkserver.example", Erin = "erin@talkserver.example";
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", Bob, Erin);
        static readonly string s_dir = Path.Combine(Path.GetTempPath(), "file-jobs-" + Guid.NewGuid().ToString("N"));

        static Buddy BuddyOf(string jid) { return Get<BuddyStore>(s_app.MainApp, "BuddyStore").GetBuddy(new Jid(jid)); }
        static void Click(Control control) { Call(control, "OnClick", EventArgs.Empty); }
        static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(f => !f.IsDisposed); }

        /// <summary>The settings as Preferences saved them, with file transfer on and the given received-files folder.</summary>
        static void Settings(bool disableFileTransfer, string received)
        {
            SettingsStruct settings = Get<SettingsStruct>(s_app.MainApp, "m_settings");
            settings.disableFileTransfer = disableFileTransfer;
            settings.fileSharePath = received;
            Set(s_app.MainApp, "m_settings", settings);
        }

        /// <summary>Opens the conversation from the buddy list's context menu.</summary>
        static MainAudioVideoChatContrl OpenChat(Buddy buddy)
        {
            BuddyListTab list = s_app.Container.MainForm.BuddyListTab;
            Set(list, "m_rightClickedItem", Get<ListView>(list, "buddyList").Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy == buddy));
            Call(list, "chatToolStripMenuItem_Click", null, EventArgs.Empty);
            return buddy.m_audioVideoChatForm.AudioVideoControl;
        }

        /// <summary>Presses OK in the file or folder dialog once it is up.</summary>
        static void AnswerDialog()
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Dispose();
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void Files_and_a_folder_sent_from_the_conversation_reach_the_buddy_where_capability_and_setting_allow()
        {
            string folder = Path.Combine(s_dir, "holiday");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "bb");
            s_app.Run(() =>
            {
                Settings(false, Path.Combine(s_dir, "in"));
                MainAudioVideoChatContrl chat = OpenChat(BuddyOf(Bob));
                Control bar = Get<Control>(chat, "pnlFileShare");
                Button sendFile = Get<Button>(chat, "btnSendFile");
                Assert.True(sendFile.Enabled);

                OpenFileDialog files = Get<OpenFileDialog>(chat, "openFileDialog");
                files.InitialDirectory = folder;
                files.FileName = Path.Combine(folder, "a.txt");
                AnswerDialog();
                Click(sendFile);
                Assert.Contains("file alice@talkserver.example -> " + Bob + ": a.txt", EnginePeer.ActivityLog());
                PumpUntil(() => bar.Visible);
                Assert.Contains("Bob Builder", Get<Label>(chat, "lblFileDescription").Text);
                PumpUntil(() => !bar.Visible);

                Get<FolderBrowserDialog>(chat, "folderBrowserDialog").SelectedPath = folder;
                AnswerDialog();
                Click(Get<Button>(chat, "btnSendFolder"));
                Assert.Contains("file alice@talkserver.example -> " + Bob + ": holiday", EnginePeer.ActivityLog());
                PumpUntil(() => bar.Visible);
                PumpUntil(() => !bar.Visible);

                // Erin's client takes no files; with file transfer disabled nobody is offered one.
                Buddy erin = BuddyOf(Erin);
                Assert.False(Get<Button>(OpenChat(erin), "btnSendFile").Enabled);
                BuddyOf(Bob).m_audioVideoChatForm.Close();
                Settings(true, Path.Combine(s_dir, "in"));
                Assert.False(Get<Button>(OpenChat(BuddyOf(Bob)), "btnSendFolder").Enabled);
                Settings(false, Path.Combine(s_dir, "in"));
            });
        }

        [Fact]
        public void A_file_accepted_in_the_incoming_dialog_is_saved_into_a_new_received_folder_and_one_can_be_cancelled()
        {
            string received = Path.Combine(s_dir, "received " + Guid.NewGuid().ToString("N"));
            s_app.Run(() =>
            {
                Settings(false, received);
                Buddy bob = BuddyOf(Bob);
                Assert.True(bob.m_audioVideoChatForm == null || bob.m_audioVideoChatForm.IsDisposed);

                int id = EnginePeer.OffersFile(Bob, "notes.txt", new byte[] { 7, 8, 9 });
                PumpUntil(() => Open<InComingFile>() != null);
                InComingFile dialog = Open<InComingFile>();
                Click(Get<Control>(dialog, "picAccept"));
                Assert.True(dialog.IsDisposed);
                Assert.Contains("accept file " + id + " into " + received, EnginePeer.ActivityLog());
                Assert.True(Directory.Exists(received));
                // The conversation opens when the transfer starts and shows it until it completes.
                PumpUntil(() => bob.m_audioVideoChatForm != null && bob.m_audioVideoChatForm.Visible);
                Control bar = Get<Control>(bob.m_audioVideoChatForm.AudioVideoControl, "pnlFileShare");
                PumpUntil(() => !bar.Visible);
                Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(Path.Combine(received, "notes.txt")));

                // Cancelled from the conversation while it runs: nothing is saved.
                id = EnginePeer.OffersFile(Bob, "big.bin", new byte[] { 1 });
                PumpUntil(() => Get<Button>(bob.m_audioVideoChatForm.AudioVideoControl, "btnAcceptFile").Visible);
                Click(Get<Button>(bob.m_audioVideoChatForm.AudioVideoControl, "btnAcceptFile"));
                Click(Get<Button>(bob.m_audioVideoChatForm.AudioVideoControl, "btnCancelFile"));
                Assert.Contains("file " + id + " cancelled", EnginePeer.ActivityLog());
                PumpUntil(() => !bar.Visible);
                Assert.False(File.Exists(Path.Combine(received, "big.bin")));
            });
        }
    }
}
