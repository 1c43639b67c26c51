/*
 * Tests the buddy list's jobs end to end against one signed-in application that every test in the
 * class shares, so buddies added, renamed or removed by one test remain for the others. Each test
 * runs its body through s_app.Run and reaches private handlers, fields and controls by name
 * through the Get, Call and Set helpers. EnginePeer plays the other users, and its ActivityLog
 * records what the engine was asked to do. ShowAll puts the list into its all-buddies, unfiltered
 * state before most checks, Shown reads the entries back as bare JIDs in display order, and
 * PumpUntil waits for updates that arrive asynchronously.
 */
using System;
using System.ComponentModel;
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
    /// The buddy list and what is done with buddies, from the buddy list, its context
    /// menu, the main menu, the add-buddy, subscription and buddy-info dialogs, with alice signed
    /// in behind the licence check. The stand-in's peer API plays the other users.
    /// </summary>
    public class BuddyListJobsTests
    {
        /// <summary>
        /// Bare JIDs, the same form Shown produces, so list contents compare directly against these
        /// constants.
        /// </summary>
        const string Bob = "bob@talkserver.example", Carol = "carol@talkserver.example", Jose = "jose@talkserver.example", Dave = "dave@talkserver.example";
        /// <summary>
        /// Static, so the sign-in happens once for the class; the JIDs after the password form
        /// alice's roster.
        /// </summary>
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", Bob, Carol, Jose, Dave);

        /// <summary>
        /// Typed as object, so its members are reached only through the by-name helpers.
        /// </summary>
        static object MainApp { get { return s_app.MainApp; } }
        static MainForm Main { get { return s_app.Container.MainForm; } }
        static BuddyListTab Tab { get { return Main.BuddyListTab; } }
        /// <summary>
        /// Looked up on every use, so it always returns the tab's current control.
        /// </summary>
        static ListView List { get { return Get<ListView>(Tab, "buddyList"); } }
        static BuddyStore Store { get { return Get<BuddyStore>(MainApp, "BuddyStore"); } }
        /// <summary>
        /// Tests treat a null result as "not on the roster", as the check after a removal does.
        /// </summary>
        static Buddy BuddyOf(string jid) { return Store.GetBuddy(new Jid(jid)); }

        /// <summary>
        /// BareJid drops any resource so entries match the constants; the order is the list's
        /// display order.
        /// </summary>
        static string[] Shown { get { return List.Items.Cast<BuddyListViewItem>().Select(i => i.m_dataBuddy.GetBuddyId().BareJid().Str()).ToArray(); } }

        static void ShowAll()
        {
            // The list sorts and lays out its entries once it has a window, as on screen.
            IntPtr handle = List.Handle;
            // The menu handler toggles the setting, as the online-only test shows by calling it
            // twice, so it is called only when offline buddies are hidden; calling it
            // unconditionally would hide them.
            if (!Get<bool>(MainApp, "DisplayAllBuddies"))
                Call(Main, "showOnlineBuddiesToolStripMenuItem_Click", Main, EventArgs.Empty);
            // Reruns the search filter with the box's current text, rebuilding the entries under
            // the setting just made.
            Call(Main, "txtSearchContact_TextChanged", Main, EventArgs.Empty);
        }

        /// <summary>Paints every entry of the list, in its order, as the list does.</summary>
        static void PaintList()
        {
            // The canvas is ten pixels larger than the list so every entry's bounds fall inside
            // it; the paint handler is what records the selected entry that the main menu acts on.
            using (var canvas = new System.Drawing.Bitmap(List.Width + 10, List.Height + 10))
            using (var g = System.Drawing.Graphics.FromImage(canvas))
                foreach (BuddyListViewItem item in List.Items)
                    Call(Tab, "buddyList_DrawItem", List, new DrawListViewItemEventArgs(g, item, item.Bounds, item.Index, item.Selected ? ListViewItemStates.Selected : 0));
        }

        /// <summary>Right-clicks the buddy's entry and clicks the context menu's item.</summary>
        static void FromContextMenu(string jid, string item)
        {
            // Single throws if the buddy is not shown or is shown twice, so the buddy must be on
            // the list.
            BuddyListViewItem entry = List.Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy.GetBuddyId().BareJid().Str() == jid);
            // Five pixels inside the entry's top-left corner, so the hit test lands on this entry
            // and not on a neighbour's edge.
            var where = new System.Drawing.Point(entry.Bounds.X + 5, entry.Bounds.Y + 5);
            Call(Tab, "buddyList_MouseClick", List, new MouseEventArgs(MouseButtons.Right, 1, where.X, where.Y, 0));
            // Confirms the click handler resolved the position to this entry.
            Assert.Same(entry, Get<BuddyListViewItem>(Tab, "m_rightClickedItem"));
            ContextMenuStrip menu = Get<ContextMenuStrip>(Tab, "menu");
            // The menu is never actually shown, so the opening handler is called directly to fill
            // and enable its items.
            Call(Tab, "Menu_Opening", menu, new CancelEventArgs());
            ToolStripMenuItem choice = Get<ToolStripMenuItem>(Tab, item);
            // Presence is checked as well as Enabled, because Menu_Opening can leave an item out
            // of the menu altogether.
            Assert.True(choice.Enabled && menu.Items.Contains(choice));
            choice.PerformClick();
        }

        [Fact]
        public void Buddy_list_shows_the_roster_available_buddies_first_and_new_ones_invited()
        {
            s_app.Run(() =>
            {
                // The buddies' presences are assumed to be set by EnginePeer when the roster
                // arrives, which gives the order checked next.
                ShowAll();
                // jose chats, bob is on line, carol away; dave is off line.
                Assert.Equal(new[] { Jose, Bob, Carol, Dave }, Shown.Where(j => new[] { Bob, Carol, Jose, Dave }.Contains(j)).ToArray());
                Assert.Equal("Fixing things", BuddyOf(Bob).BuddyStatusString);
                Assert.Equal("Bob Builder", BuddyOf(Bob).BuddyName);
                // Bob's vCard photo (96 pixels, blue) becomes his picture.
                PumpUntil(() => BuddyOf(Bob).AvatarImage is System.Drawing.Bitmap photo && photo.Width == 96
                    && photo.GetPixel(0, 0).ToArgb() == System.Drawing.Color.FromArgb(0x46, 0x6E, 0xB4).ToArgb());
                // One the server does not know stays invited (drawn grey, "Invited" for its status).
                Call(MainApp, "AddNewBuddy", "kim@talkserver.example", "");
                // AddNewBuddy returns before the roster update arrives, hence the wait.
                PumpUntil(() => Shown.Contains("kim@talkserver.example"));
                // Not subscribed is the invited state.
                Assert.False(BuddyOf("kim@talkserver.example").IsSubscribed);

                // A new presence moves the buddy up.
                EnginePeer.ChangesPresence(Dave, 5, "Back");
                // Presence 5 makes Dave available and 1 makes him unavailable, as the two waits
                // show.
                PumpUntil(() => BuddyOf(Dave).BuddyStatus.Available);
                Assert.True(Array.IndexOf(Shown, Dave) < Array.IndexOf(Shown, Carol));
                // Dave is put back offline because the app is shared and the online-only test
                // expects him hidden.
                EnginePeer.ChangesPresence(Dave, 1, "");
                PumpUntil(() => !BuddyOf(Dave).BuddyStatus.Available);
            });
        }

        [Fact]
        public void Search_box_keeps_only_buddies_whose_name_holds_the_text()
        {
            s_app.Run(() =>
            {
                ShowAll();
                TextBox search = Get<TextBox>(Main, "txtSearchContact");
                search.Text = "o";
                Assert.Equal(new[] { Jose, Bob, Carol }, Shown);
                // Mixed case still matches Bob Builder, so the match ignores case and runs against
                // the buddy's name.
                search.Text = "bUiL";
                Assert.Equal(new[] { Bob }, Shown);
                // The placeholder is no filter.
                search.Text = "Search";
                Assert.Equal(new[] { Bob }, Shown);
                // Empty text removes the filter again.
                search.Text = "";
                Assert.Contains(Carol, Shown);
            });
        }

        [Fact]
        public void Online_only_toggle_hides_offline_buddies_and_is_saved_for_the_user()
        {
            s_app.Run(() =>
            {
                ShowAll();
                Assert.Contains(Dave, Shown);
                // ShowAll left every buddy showing, so this first toggle switches to online only.
                Call(Main, "showOnlineBuddiesToolStripMenuItem_Click", Main, EventArgs.Empty);
                Assert.DoesNotContain(Dave, Shown);
                Assert.Contains(Carol, Shown);
                object registry = Get<object>(MainApp, "Registry");
                // The setting is stored per user: alice's JID now reads false while another user's
                // still reads true.
                Assert.False((bool)Call(registry, "GetDisplayList", Get<Jid>(MainApp, "MyJid")));
                Assert.True((bool)Call(registry, "GetDisplayList", new Jid("someone@talkserver.example/Melvizo")));

                // The second toggle restores the full list for later tests.
                Call(Main, "showOnlineBuddiesToolStripMenuItem_Click", Main, EventArgs.Empty);
                Assert.Contains(Dave, Shown);
                Assert.True((bool)Call(registry, "GetDisplayList", Get<Jid>(MainApp, "MyJid")));
            });
        }

        [Fact]
        public void Add_buddy_dialog_adds_an_id_at_the_server_and_refuses_an_empty_one()
        {
            s_app.Run(() =>
            {
                ShowAll();
                Call(Main, "picAddBuddy_Click", Main, EventArgs.Empty);
                AddBuddyForm dialog = Application.OpenForms.OfType<AddBuddyForm>().Single();
                // Both boxes are still empty here, so Add shows the error and the dialog stays
                // open.
                Click(Get<Control>(dialog, "picAdd"));
                Assert.NotNull(ErrorBox(Text("IDS_FRIENDID_CANNOT_BE_EMPTY")));
                Assert.False(dialog.IsDisposed);

                Get<TextBox>(dialog, "textBox2").Text = "frank";
                Get<TextBox>(dialog, "textBox1").Text = "Frank";
                Click(Get<Control>(dialog, "picAdd"));
                // A successful add disposes the dialog.
                Assert.True(dialog.IsDisposed);
                Assert.Contains("add buddy frank@talkserver.example Frank", EnginePeer.ActivityLog());
                // Nobody answers for frank yet: he is listed, invited.
                PumpUntil(() => Shown.Contains("frank@talkserver.example"));
                Assert.False(BuddyOf("frank@talkserver.example").IsSubscribed);
            });
        }

        [Fact]
        public void Re_invite_is_offered_for_an_unsubscribed_buddy_and_asks_again()
        {
            s_app.Run(() =>
            {
                ShowAll();
                // Gil stays unsubscribed, which is what makes the re-invite item appear.
                Call(MainApp, "AddNewBuddy", "gil@talkserver.example", "");
                PumpUntil(() => Shown.Contains("gil@talkserver.example"));

                FromContextMenu("gil@talkserver.example", "reinviteToolStripMenuItem");
                // The re-invite goes out as a roster rename, so it shows in the log as a rename
                // line.
                Assert.Contains(EnginePeer.ActivityLog(), l => l.StartsWith("rename buddy gil@talkserver.example"));
                // Menu_Opening left chat disabled for the unsubscribed buddy.
                Assert.False(Get<ToolStripMenuItem>(Tab, "chatToolStripMenuItem").Enabled);

                // Bob is subscribed, so his menu holds no re-invite item.
                FromContextMenuIsRefused(Bob, "reinviteToolStripMenuItem");
            });
        }

        /// <summary>
        /// Sets the right-clicked entry directly instead of clicking, runs the opening handler, and
        /// checks that the item is absent from the menu.
        /// </summary>
        static void FromContextMenuIsRefused(string jid, string item)
        {
            BuddyListViewItem entry = List.Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy.GetBuddyId().BareJid().Str() == jid);
            Set(Tab, "m_rightClickedItem", entry);
            Call(Tab, "Menu_Opening", Get<ContextMenuStrip>(Tab, "menu"), new CancelEventArgs());
            Assert.DoesNotContain(Get<ToolStripMenuItem>(Tab, item), Get<ContextMenuStrip>(Tab, "menu").Items.Cast<ToolStripItem>());
        }

        [Fact]
        public void Remove_takes_the_buddy_off_the_roster_and_the_list_but_not_during_a_call()
        {
            s_app.Run(() =>
            {
                // Erin is added before ShowAll so the rebuilt list includes her.
                const string Erin = "erin@talkserver.example";
                Call(MainApp, "AddNewBuddy", Erin, "");
                PumpUntil(() => BuddyOf(Erin) != null);
                ShowAll();
                // From the main menu, for the selected buddy; once the list has repainted, no
                // buddy is selected and the menu's buddy actions are off.
                List.Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy == BuddyOf(Erin)).Selected = true;
                // Painting with Erin's entry selected makes her the main menu's buddy.
                PaintList();
                ToolStripMenuItem remove = Get<ToolStripMenuItem>(Main, "removeBuddyToolStripMenuItem");
                // The drop-down handler enables the buddy actions only while such a buddy exists.
                Call(Main, "menuToolStripMenuItem_DropDownOpening", Main, EventArgs.Empty);
                Assert.True(remove.Enabled);
                remove.PerformClick();
                Assert.Contains("remove buddy " + Erin, EnginePeer.ActivityLog());
                // Once removed, the store returns null for her JID.
                Assert.Null(BuddyOf(Erin));
                Assert.DoesNotContain(Erin, Shown);
                // After this repaint no entry is selected, so the remove item turns off.
                PaintList();
                Call(Main, "menuToolStripMenuItem_DropDownOpening", Main, EventArgs.Empty);
                Assert.False(remove.Enabled);

                // Carol does not answer: the call is still ringing.
                Buddy carol = BuddyOf(Carol);
                Call(MainApp, "MakeCall", carol, AudioVideoSessionType.EAudio);
                // Carol never answers, so the call stays ringing until the hang-up below.
                PumpUntil(() => !carol.IsCallInactive);
                string refusal = null;
                // Registered before the click because the message box blocks; the callback keeps
                // its title and closes it so the click returns.
                WhenShown(f => f.GetType().Name == "MessageBoxForm", box => { refusal = box.Text; box.Close(); });
                FromContextMenu(Carol, "removeBuddyToolStripMenuItem");
                // The refusal comes with this title, and no remove reaches the engine.
                Assert.Equal("Remove Error", refusal);
                Assert.DoesNotContain("remove buddy " + Carol, EnginePeer.ActivityLog());
                Assert.Same(carol, BuddyOf(Carol));
                // The call is ended so the shared app carries no live call into later tests.
                Call(MainApp, "HangUp", carol.GetBuddyId());
                PumpUntil(() => carol.IsCallInactive);
            });
        }

        [Fact]
        public void Subscription_request_from_a_stranger_is_allowed_or_denied_in_its_dialog()
        {
            s_app.Run(() =>
            {
                // Three requests from JIDs not on the list gather in one dialog, listed by user
                // part in arrival order.
                EnginePeer.AsksToSubscribe("gina@elsewhere.example");
                EnginePeer.AsksToSubscribe("ivy@elsewhere.example");
                EnginePeer.AsksToSubscribe("hank@elsewhere.example");
                SubscriptionRecievedForm dialog = null;
                PumpUntil(() => (dialog = Application.OpenForms.OfType<SubscriptionRecievedForm>().FirstOrDefault()) != null
                    && dialog.GetSubscriptionList().Items.Count == 3);
                ListView requests = dialog.GetSubscriptionList();
                Assert.Equal(new[] { "gina", "ivy", "hank" }, requests.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

                Click(Get<Control>(dialog, "picAllow"));
                // With nothing checked, Allow only shows the error.
                Assert.NotNull(ErrorBox(Text("IDS_SELECT_ATLEAST_ONE_ITEM")));

                // Allowing sends an allowed reply and adds the buddy named by its user part; the
                // allowed rows leave the list.
                requests.Items[0].Checked = requests.Items[1].Checked = true;
                Click(Get<Control>(dialog, "picAllow"));
                Assert.Contains("subscription gina@elsewhere.example allowed", EnginePeer.ActivityLog());
                Assert.Contains("subscription ivy@elsewhere.example allowed", EnginePeer.ActivityLog());
                Assert.Contains("add buddy gina@elsewhere.example gina", EnginePeer.ActivityLog());
                Assert.Equal(new[] { "hank" }, requests.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

                requests.Items[0].Checked = true;
                // Deny sends a denied reply and adds nothing; after the last request the dialog is
                // disposed.
                Click(Get<Control>(dialog, "picDeny"));
                Assert.Contains("subscription hank@elsewhere.example denied", EnginePeer.ActivityLog());
                Assert.DoesNotContain("add buddy hank@elsewhere.example hank", EnginePeer.ActivityLog());
                Assert.True(dialog.IsDisposed);
                // Gina's roster entry arrives asynchronously.
                PumpUntil(() => BuddyOf("gina@elsewhere.example") != null);
            });
        }

        [Fact]
        public void Subscription_request_from_a_buddy_on_the_list_is_allowed_at_once_keeping_the_name()
        {
            s_app.Run(() =>
            {
                // Bob is already on the list, so no dialog appears and the request is allowed at
                // once.
                EnginePeer.AsksToSubscribe(Bob);
                PumpUntil(() => EnginePeer.ActivityLog().Contains("subscription " + Bob + " allowed"));
                // The last engine line about Bob re-sends his roster entry with his current name,
                // so the nickname survives.
                Assert.Equal("rename buddy " + Bob + " Bob Builder", EnginePeer.ActivityLog().Last(l => l.Contains(Bob)));
                Assert.DoesNotContain(Application.OpenForms.OfType<SubscriptionRecievedForm>(), f => f.Visible);
            });
        }

        [Fact]
        public void Buddy_info_shows_the_buddy_and_opens_a_chat()
        {
            s_app.Run(() =>
            {
                ShowAll();
                FromContextMenu(Bob, "buddyInfoToolStripMenuItem");
                BuddyInfoForm info = Application.OpenForms.OfType<BuddyInfoForm>().Single();
                Assert.Equal("Bob Builder", Get<Label>(info, "lblName").Text);
                Assert.Equal(Bob, Get<Label>(info, "lblJid").Text);
                Assert.Contains("Fixing things", Get<Label>(info, "lblStatus").Text);

                // picChat creates and shows the buddy's chat window.
                Click(Get<Control>(info, "picChat"));
                Assert.NotNull(BuddyOf(Bob).m_audioVideoChatForm);
                Assert.True(BuddyOf(Bob).m_audioVideoChatForm.Visible);
                info.Close();

                // From the main menu, for the buddy under the mouse, whatever the list paints after it.
                BuddyListViewItem entry = List.Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy == BuddyOf(Bob));
                entry.Selected = true;
                // Bob's entry is not last, so other entries are painted after his; the check shows
                // the menu keeps the selected buddy anyway.
                Assert.NotEqual(List.Items.Count - 1, entry.Index);
                PaintList();
                Call(Main, "buddyInfoToolStripMenuItem_Click", Main, EventArgs.Empty);
                Assert.Equal(Bob, Get<Label>(Application.OpenForms.OfType<BuddyInfoForm>().Single(f => !f.IsDisposed), "lblJid").Text);
            });
        }

        [Fact]
        public void Rename_in_buddy_info_sets_and_clears_the_nickname_up_to_256_characters()
        {
            s_app.Run(() =>
            {
                Buddy jose = BuddyOf(Jose);
                // Opens the info dialog directly through the tab's method, without the context
                // menu.
                Call(Tab, "GetBuddyInfoForm", jose);
                BuddyInfoForm info = Application.OpenForms.OfType<BuddyInfoForm>().Single();
                TextBox rename = Get<TextBox>(info, "txtRename");

                // Clicking the name shows the rename box.
                Click(Get<Control>(info, "lblName"));
                Assert.True(rename.Visible);
                // 257 characters is one over the limit; the carriage return submits it.
                rename.Text = new string('n', 257);
                Call(info, "txtRename_KeyPress", rename, new KeyPressEventArgs('\r'));
                Assert.NotNull(ErrorBox(Text("IDS_MAX_256_CHARACTERS")));

                rename.Text = "Pepe";
                Call(info, "txtRename_KeyPress", rename, new KeyPressEventArgs('\r'));
                Assert.Contains("rename buddy " + Jose + " Pepe", EnginePeer.ActivityLog());
                // The label changes once the renamed roster entry comes back.
                PumpUntil(() => Get<Label>(info, "lblName").Text == "Pepe");
                Assert.False(rename.Visible);

                // Removing the nickname sends the roster entry again without one: the buddy goes
                // by the address's name again.
                Click(Get<Control>(info, "lblName"));
                // The buddy's name falls back to the address's user part, "jose".
                Click(Get<Control>(info, "picRemoveBuddyName"));
                PumpUntil(() => jose.BuddyName == "jose");
                Assert.False(rename.Visible);
            });
        }
    }
}
