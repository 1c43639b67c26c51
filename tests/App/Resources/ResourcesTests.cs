using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// The application's resources as the program reads them: MainApp's constructor (strings,
    /// sounds, the chat page copied out) and every form or control whose designer code reads its
    /// .resx, in an application started as the program starts it (see CoreApp).
    /// </summary>
    public class ResourcesTests
    {
        static readonly CoreApp s_app = new CoreApp();

        [Fact]
        public void MainApp_reads_its_strings_and_sounds_and_copies_the_chat_page_out()
        {
            s_app.Run(() =>
            {
                var strings = Get<ResourceManager>(s_app.MainApp, "ResourceManager");
                Assert.Equal("On CalreFen", strings.GetString("IDS_ONCALREFEN"));
                Assert.Equal("Monday", strings.GetString(DayOfWeek.Monday.ToString()));
                // Format strings take the arguments their callers pass.
                Assert.Equal("2 images, 3 files and 1 folders (5 KB)", string.Format(strings.GetString("IDS_IMAGES_FILES_AND_FOLDERS"), 2, 3, 1, "5 KB"));
                Assert.Equal("Last message sent at 9:05 AM on Monday", string.Format(strings.GetString("IDS_LAST_MESSAGE_SENT_AT"), "9:05", "AM", "Monday"));
                Assert.IsType<Bitmap>(strings.GetObject("PIC_CLOSE_MOUSE_CLICK"));

                string dir = Get<string>(s_app.MainApp, "TemporaryDirectory");
                string[] copied = { "Main.html", "chat.js", "style.css", "facebookLikeButton.html", "smiley.png", "winking_smiley.png", "crying_face.png" };
                foreach (string name in copied)
                {
                    Assert.True(File.Exists(Path.Combine(dir, name)), name);
                }
                Assert.Contains("function AppendMessage(id, message, a3, a4, self, a6, a7)", File.ReadAllText(Path.Combine(dir, "chat.js")));
                Assert.Contains("src=\"chat.js\"", File.ReadAllText(Path.Combine(dir, "Main.html")));
                using (var smiley = new Bitmap(Path.Combine(dir, "smiley.png")))
                {
                    Assert.Equal(16, smiley.Width);
                }
            });
        }

        [Fact]
        public void Every_form_and_control_that_reads_a_resx_is_built_with_its_layout()
        {
            s_app.Run(() =>
            {
                Type buddyType = Exe.GetType("Melvizo.Core.Buddy");
                object jid = Activator.CreateInstance(Exe.GetType("Melvizo.Core.Jid"), "friend@talk.example/home");
                object buddy = Activator.CreateInstance(buddyType, jid, "Friend", "Friends");
                object chat = Enum.Parse(Exe.GetType("Melvizo.Core.AudioVideoSessionType"), "EChat");
                // MainForm is made after sign-in, when MainApp knows the user's Jid.
                Set(s_app.MainApp, "m_myJid", Activator.CreateInstance(Exe.GetType("Melvizo.Core.Jid"), "me@talk.example/home"));
                var made = new[]
                {
                    New("Forms.AboutBoxForm"), New("Forms.AddBuddyForm"), New("Forms.AddPDMForm"), New("Forms.AddressBookForm"),
                    New("Forms.AskToSaveForm", "5551234"), New("Forms.BuddyInfoForm", buddy), New("Forms.CallHistoryForm"),
                    New("Forms.ConfirmAvatarImage", new object[] { null }), New("Forms.ConfirmInviteFacebookFriends"), New("Forms.CustomStatusForm"),
                    New("Forms.EditPDMForm"), New("Forms.EditVcardForm"), New("Forms.FacebookLikePage"), New("Forms.FacebookPage"),
                    New("Forms.FullscreenChat", buddy), New("Forms.HoldCallForm"), New("Forms.MainAudioVideoChatForm", chat, buddy),
                    New("Forms.NetworkQualityDetailsForm", buddy), New("Forms.PreferrencesForm"), New("Forms.SelectImageArea"),
                    New("Forms.ShowPDMForm"), New("Forms.SubscriptionRecievedForm"),
                    New("UserControls.BuddyListTab"), New("UserControls.DialerTab"), New("UserControls.MainForm"), New("UserControls.SIPTab"),
                };
                Assert.NotNull(s_app.Container.Icon);
                foreach (Control control in made)
                {
                    // The designer code applied the .resx: a form gets its icon, and a child that the
                    // .resx places away from the corner is not left there.
                    if (control is Form)
                    {
                        Assert.NotNull(((Form)control).Icon);
                    }
                    ResourceSet set = new ComponentResourceManager(control.GetType()).GetResourceSet(CultureInfo.InvariantCulture, true, true);
                    foreach (System.Collections.DictionaryEntry entry in set)
                    {
                        string key = (string)entry.Key;
                        FieldInfo field = key.EndsWith(".Location") ? control.GetType().GetField(key.Substring(0, key.Length - 9), Any) : null;
                        Control child = field == null ? null : field.GetValue(control) as Control;
                        if (child != null && (Point)entry.Value != Point.Empty)
                        {
                            Assert.True(child.Location != Point.Empty, control.GetType().Name + "." + child.Name);
                        }
                    }
                    control.Dispose();
                }
            });
        }

        static Control New(string type, params object[] args)
        {
            return (Control)Activator.CreateInstance(Exe.GetType("Melvizo." + type), Any, null, args, null);
        }
    }
}
