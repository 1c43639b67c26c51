/*
 * Tests of choosing, customising and clearing presence, and of changing the own avatar. A status
 * is chosen by calling the main window's status-menu handlers directly, then checked against the
 * last "presence" log line, which holds the jid, a status number and the text, and against the
 * status label. StartWithoutCustomStatus clears custom items and rebuilds the menu, so tests start
 * from the default menu although they share one static app. The custom-status and vCard dialogs
 * are filled through their private controls. The file picker and crop dialog are modal, so their
 * answers are armed with JobsUi timers before the click that opens them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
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
    /// Presence and own profile, from the main window's status menu, the custom status
    /// dialog and the vCard dialog, with alice signed in behind the licence check.
    /// </summary>
    public class PresenceJobsTests
    {
        const string Me = "alice@talkserver.example";
        /// <summary>
        /// Bob is the only buddy; these tests need only alice's own presence.
        /// </summary>
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", "bob@talkserver.example");

        static object MainApp { get { return s_app.MainApp; } }
        static MainForm Main { get { return s_app.Container.MainForm; } }
        static ContextMenuStrip StatusMenu { get { return Get<ContextMenuStrip>(Main, "MenuStatus"); } }

        /// <summary>Opens the status menu from the arrow beside the status and clicks the item.</summary>
        static void ChooseStatus(string item)
        {
            // The arrow's handler runs first, so the menu holds its current items before one is
            // looked up by its text.
            Call(Main, "picArrow_MouseClick", Main, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            // What the menu raises for the clicked item (the main window is not on screen here).
            Call(Main, "MenuStatus_ItemClicked", StatusMenu, new ToolStripItemClickedEventArgs(StatusMenu.Items.Cast<ToolStripItem>().First(i => i.Text == item)));
        }

        /// <summary>
        /// Last throws when no presence line has been sent yet.
        /// </summary>
        static string LastPresence { get { return EnginePeer.ActivityLog().Last(l => l.StartsWith("presence ")); } }

        static Label StatusLabel { get { return Get<Label>(Main, "lblStatusText"); } }

        /// <summary>No custom items: the menu as a new user has it.</summary>
        static void StartWithoutCustomStatus()
        {
            // Custom items are cleared before the defaults are added back, so the rebuilt menu
            // holds none.
            Call(MainApp, "ClearCustomMessages");
            Main.AddDefaultToolStripMenuItems();
        }

        [Fact]
        public void Status_chosen_in_the_menu_is_sent_and_shown()
        {
            s_app.Run(() =>
            {
                StartWithoutCustomStatus();

                ChooseStatus(Text("IDS_BUSY"));
                // Busy goes out as status 4 and turns the label red.
                Assert.Equal("presence " + Me + " 4 " + Text("IDS_BUSY"), LastPresence);
                Assert.Equal(Text("IDS_BUSY"), StatusLabel.Text);
                Assert.Equal(Color.Red, StatusLabel.ForeColor);

                ChooseStatus(Text("IDS_AWAY"));
                // Away goes out as status 3.
                Assert.Equal("presence " + Me + " 3 " + Text("IDS_AWAY"), LastPresence);

                // "On CalreFen" is a default item that goes out as status 5 with a green label.
                ChooseStatus("On CalreFen");
                Assert.Equal("presence " + Me + " 5 On CalreFen", LastPresence);
                Assert.Equal(Color.Green, StatusLabel.ForeColor);
            });
        }

        [Fact]
        public void Status_menu_maps_items_to_a_status_by_their_position_among_custom_items()
        {
            s_app.Run(() =>
            {
                StartWithoutCustomStatus();
                // Each custom item joins its own group: online ones after "On CalreFen", busy ones
                // after Busy, as the expected menu below shows.
                Call(MainApp, "AddToCustomStatusListOnline", new ToolStripMenuItem("At my desk"));
                Call(MainApp, "AddToCustomStatusListBusy", new ToolStripMenuItem("In a meeting"));
                Call(MainApp, "AddToCustomStatusListBusy", new ToolStripMenuItem("Driving"));

                Call(Main, "picArrow_MouseClick", Main, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal(new[] { Text("IDS_AVAILABLE"), "On CalreFen", "At my desk", Text("IDS_BUSY"), "In a meeting", "Driving",
                    Text("IDS_AWAY"), Text("IDS_CUSTOM_STATUS"), Text("IDS_CLEAR_CUSTOM_STATUS") },
                    StatusMenu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());

                // The number comes from the item's group: 5 for available ones, 4 for busy ones, 3
                // for away.
                var expected = new Dictionary<string, int> { { "At my desk", 5 }, { Text("IDS_AVAILABLE"), 5 }, { "In a meeting", 4 }, { "Driving", 4 }, { Text("IDS_AWAY"), 3 } };
                foreach (var item in expected)
                {
                    ChooseStatus(item.Key);
                    Assert.Equal("presence " + Me + " " + item.Value + " " + item.Key, LastPresence);
                }
            });
        }

        [Fact]
        public void Custom_status_typed_in_its_dialog_is_set_and_kept_in_the_menu_and_the_registry()
        {
            s_app.Run(() =>
            {
                StartWithoutCustomStatus();
                // The custom-status item opens the dialog, and Single requires exactly one open.
                ChooseStatus(Text("IDS_CUSTOM_STATUS"));
                CustomStatusForm dialog = Application.OpenForms.OfType<CustomStatusForm>().Single();

                Get<TextBox>(dialog, "textBox1").Text = "Back at three";
                // The busy box makes the text a busy status: 4 and red instead of 5 and green.
                Get<CheckBox>(dialog, "checkBoxShowBusy").Checked = true;
                Click(Get<Control>(dialog, "picApply"));

                Assert.True(dialog.IsDisposed);
                Assert.Equal("presence " + Me + " 4 Back at three", LastPresence);
                Assert.Equal(Color.Red, StatusLabel.ForeColor);
                // The registry method fills the list in saved[1] for this jid.
                object[] saved = { Get<Jid>(MainApp, "MyJid"), new List<ToolStripMenuItem>() };
                Call(Get<object>(MainApp, "Registry"), "GetCustomStatusStringBusyList", saved);
                Assert.Equal(new[] { "Back at three" }, ((List<ToolStripMenuItem>)saved[1]).Select(i => i.Text).ToArray());
                // Chosen again from the menu it is still a busy status.
                ChooseStatus(Text("IDS_AVAILABLE"));
                ChooseStatus("Back at three");
                Assert.Equal("presence " + Me + " 4 Back at three", LastPresence);
            });
        }

        [Fact]
        public void Custom_status_dialog_refuses_an_empty_text_and_one_over_256_characters()
        {
            s_app.Run(() =>
            {
                // The dialog is opened straight from its static method, with no menu.
                CustomStatusForm.GetCustomStatusForm();
                CustomStatusForm dialog = Application.OpenForms.OfType<CustomStatusForm>().Single();
                // Presence lines are counted first to prove refused text sends nothing.
                int sent = EnginePeer.ActivityLog().Count(l => l.StartsWith("presence "));

                Get<TextBox>(dialog, "textBox1").Text = "";
                Click(Get<Control>(dialog, "picApply"));
                Assert.NotNull(ErrorBox(Text("IDS_ENTER_SOME_TEXT")));

                // 257 characters are refused and 256 accepted below, so the limit includes 256.
                Get<TextBox>(dialog, "textBox1").Text = new string('x', 257);
                Click(Get<Control>(dialog, "picApply"));
                Assert.NotNull(ErrorBox(Text("IDS_MAX_256_CHARACTERS")));

                Assert.False(dialog.IsDisposed);
                Assert.Equal(sent, EnginePeer.ActivityLog().Count(l => l.StartsWith("presence ")));

                Get<TextBox>(dialog, "textBox1").Text = new string('x', 256);
                Click(Get<Control>(dialog, "picApply"));
                Assert.True(dialog.IsDisposed);
                // Without the busy box the text goes out as status 5.
                Assert.Equal("presence " + Me + " 5 " + new string('x', 256), LastPresence);
            });
        }

        [Fact]
        public void Clear_custom_status_drops_the_custom_items_and_goes_back_on_line()
        {
            s_app.Run(() =>
            {
                StartWithoutCustomStatus();
                Call(MainApp, "AddToCustomStatusListOnline", new ToolStripMenuItem("At my desk"));
                ChooseStatus("At my desk");

                ChooseStatus(Text("IDS_CLEAR_CUSTOM_STATUS"));
                // Clearing sends "On CalreFen" as status 5 and shows it.
                Assert.Equal("presence " + Me + " 5 On CalreFen", LastPresence);
                Assert.Equal("On CalreFen", StatusLabel.Text);
                Call(Main, "picArrow_MouseClick", Main, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // The custom item and the clear item are both gone from the menu.
                Assert.Equal(new[] { Text("IDS_AVAILABLE"), "On CalreFen", Text("IDS_BUSY"), Text("IDS_AWAY"), Text("IDS_CUSTOM_STATUS") },
                    StatusMenu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                object[] saved = { Get<Jid>(MainApp, "MyJid"), new List<ToolStripMenuItem>() };
                Call(Get<object>(MainApp, "Registry"), "GetCustomStatusStringOnlineList", saved);
                // The saved online list is emptied too.
                Assert.Empty((List<ToolStripMenuItem>)saved[1]);
            });
        }

        /// <summary>
        /// Writes a PNG under a new name in the temp folder, red on its left half and blue on the
        /// right: for 400 by 200, columns 0 to 199 are red.
        /// </summary>
        static string Picture(int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Blue);
                    g.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        static void OpenEditVcard()
        {
            // The handler opens the vCard dialog without a click on screen.
            Call(Main, "editVCardToolStripMenuItem_Click", Main, EventArgs.Empty);
        }

        [Fact]
        public void A_large_picture_chosen_in_the_vcard_dialog_is_cropped_saved_as_96_pixels_and_sent()
        {
            s_app.Run(() =>
            {
                // The picture is wider than tall, so the centred square is 200 by 200 at columns
                // 100 to 299: red on its left, blue on its right.
                string picture = Picture(400, 200);
                OpenEditVcard();
                EditVcardForm dialog = Application.OpenForms.OfType<EditVcardForm>().Single();
                Image before = Get<Control>(Main, "picMyAvatar").BackgroundImage;

                // Both answers are armed before the button is pressed, since each dialog blocks
                // until answered: the file first, then the crop.
                ChooseFile(picture);
                // The crop frame starts as the centred square; Crop takes it.
                WhenShown<SelectImageArea>(crop => Click(Get<Control>(crop, "picCrop")));
                Click(Get<Control>(dialog, "buttonChangeAvatar"));

                Assert.Contains("vcard " + Me, EnginePeer.ActivityLog());
                string saved = null;
                // saved starts null; GetFileAvtaar writes the path into args[1].
                object[] args = { Get<Jid>(MainApp, "MyJid"), saved };
                Call(Get<object>(MainApp, "Registry"), "GetFileAvtaar", args);
                saved = (string)args[1];
                using (var avatar = new Bitmap(saved))
                {
                    Assert.Equal(new Size(96, 96), avatar.Size);
                    // The square was cut from the middle: red on the left, blue on the right.
                    Assert.True(avatar.GetPixel(10, 48).R > 200 && avatar.GetPixel(85, 48).B > 200);
                }
                // A buddy of the same name elsewhere keeps a picture of their own.
                Call(Get<object>(MainApp, "Registry"), "SetFileAvtaar", new Jid("alice@elsewhere.example"), "elsewhere.jpg");
                args[1] = null;
                Call(Get<object>(MainApp, "Registry"), "GetFileAvtaar", args);
                Assert.Equal(saved, args[1]);
                // The engine confirms the new vCard: the header shows it and its hash goes out.
                PumpUntil(() => Get<Control>(Main, "picMyAvatar").BackgroundImage != before);
                Assert.Equal(new Size(96, 96), Get<Control>(Main, "picMyAvatar").BackgroundImage.Size);
                Assert.Contains(EnginePeer.ActivityLog(), l => l.StartsWith("photo hash "));
            });
        }

        [Fact]
        public void Vcard_dialog_refuses_a_picture_too_small_and_a_file_that_is_no_picture()
        {
            s_app.Run(() =>
            {
                OpenEditVcard();
                EditVcardForm dialog = Application.OpenForms.OfType<EditVcardForm>().Single();
                // vCards sent so far are counted, so refused pictures can be shown to send none.
                int vcards = EnginePeer.ActivityLog().Count(l => l == "vcard " + Me);

                // 95 pixels wide is one below the 96 needed.
                ChooseFile(Picture(95, 200));
                Click(Get<Control>(dialog, "buttonChangeAvatar"));
                Assert.NotNull(ErrorBox(Text("IDS_SELECTED_IMAGE_TOO_SMALL")));

                // A text file with a .png name is made, so it opens in the picker but is no
                // picture.
                string broken = Path.Combine(Path.GetTempPath(), "broken-" + Guid.NewGuid().ToString("N") + ".png");
                File.WriteAllText(broken, "not a picture");
                ChooseFile(broken);
                string shown = null;
                // The error box is modal, so a timer reads its caption and closes it.
                WhenShown(f => f is ErrorBox1Form && Get<Label>(f, "lblMessage").Text == "Corrupted File", box => { shown = box.Text; box.Close(); });
                Click(Get<Control>(dialog, "buttonChangeAvatar"));
                Assert.Equal("File Error", shown);

                // Neither refused file sent a vCard.
                Assert.Equal(vcards, EnginePeer.ActivityLog().Count(l => l == "vcard " + Me));
            });
        }
    }
}
