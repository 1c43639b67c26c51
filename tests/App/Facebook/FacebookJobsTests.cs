/*
 * Drives the application's Facebook features against a local Graph server that the static
 * constructor fills with users and friendships and whose address reaches the application through
 * an environment variable. Each test runs inside the started application, signs in from a session
 * key, then triggers forms and menu items. It checks their effect on the server's walls and tokens
 * and on the application's login state. WithDialogs answers the modal dialogs a click opens, and
 * WaitForFacebookThread joins the background thread that loads friends so assertions see its
 * results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Facebook;
using Melvizo.Forms;
using Stubs.Facebook;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// The Facebook jobs against the Graph server stand-in. The browser login itself has
    /// no engine under Mono: the tests start behind it, from the session key the login page hands
    /// out. The application is started as the program starts it (see CoreApp), its user known.
    /// </summary>
    public class FacebookJobsTests
    {
        /// <summary>
        /// Holds users, friendships and wall posts shared by every test in this class, so wall
        /// counts carry over between tests.
        /// </summary>
        static readonly FacebookGraphServer s_server = new FacebookGraphServer();
        /// <summary>
        /// Started sets the signed-in user's address once the application is up; the avatar file
        /// name in the first test is built from it.
        /// </summary>
        static readonly CoreApp s_app = new CoreApp { Started = () => Set(s_app.MainApp, "m_myJid", new Melvizo.Core.Jid("fbtester@127.0.0.1/Melvizo")) };

        /// <summary>
        /// The URL variable is set before any test runs, so the application's Facebook calls go to
        /// the local server. User 100 is friends with 300 and 200 only, so 400 never appears in a
        /// friend list.
        /// </summary>
        static FacebookJobsTests()
        {
            Environment.SetEnvironmentVariable("MELVIZO_FACEBOOK_URL", s_server.Address);
            s_server.AddUser("100", "Ann Lee", Picture(Color.Red));
            s_server.AddUser("300", "Cy Doe", Picture(Color.Green));
            s_server.AddUser("200", "Bob Ray", Picture(Color.Blue));
            s_server.AddUser("400", "Dan Fox", Picture(Color.Black));
            s_server.AddFriends("100", "300");
            s_server.AddFriends("100", "200");
        }

        /// <summary>
        /// Encodes a 50x50 square of one colour as PNG bytes; the tests read a pixel back to tell
        /// which user's picture landed where.
        /// </summary>
        static byte[] Picture(Color color)
        {
            using (var bitmap = new Bitmap(50, 50))
            using (var stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Both are fetched through the application on each use, so they reflect the current login
        /// state rather than a value kept by the test.
        /// </summary>
        static object Api { get { return Call(s_app.MainApp, "GetFacebookApi"); } }
        static bool LoggedIn { get { return (bool)Call(s_app.MainApp, "IsLoggedInOnFacebook"); } }

        /// <summary>
        /// Runs action while a timer hands each modal dialog it opens to answer once. answer runs
        /// between messages, so a dialog it opens in turn is answered too.
        /// </summary>
        static void WithDialogs(System.Action action, Action<Form> answer)
        {
            // Remembers forms already handed to answer. HashSet.Add returns false for a form seen
            // before, which keeps a dialog from being answered again on every tick while it stays
            // open.
            var answered = new HashSet<Form>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToArray runs the filter once before any answer is queued. BeginInvoke defers
                    // answer until the dialog's own message loop is running, so a click inside it
                    // blocks that loop rather than the timer tick.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && answered.Add(f)).ToArray())
                        f.BeginInvoke(new System.Action(() => answer(f)));
                };
                timer.Start();
                // A modal action blocks here, and the timer keeps ticking inside its message loop.
                // Disposing the timer at the end stops any further answers.
                action();
            }
        }

        /// <summary>Lets queued calls run, then waits for the Facebook thread to finish.</summary>
        static void WaitForFacebookThread()
        {
            // DoEvents runs the calls already queued first. The join then waits up to 20 seconds
            // and fails the test if the thread has not finished.
            Application.DoEvents();
            Thread thread = Get<Thread>(s_app.MainApp, "m_facebookThread");
            Assert.NotNull(thread);
            Assert.True(thread.Join(20000));
        }

        /// <summary>
        /// Behind the login: the session key is exchanged for the token as FacebookPage's Navigated
        /// handler does, and the chat sign-in loads the friends.
        /// </summary>
        static void SignIn(string userId)
        {
            // The server's login yields a session key. The exchange reply is JSON, and the regex
            // takes the quoted value after access_token.
            string reply = new WebClient().DownloadString(FacebookAPI.GraphAddress + "/oauth/exchange_sessions?client_id=&client_secret=&sessions=" + s_server.Login(userId));
            // The token is set through reflection, since the test holds the API only as an object.
            Api.GetType().GetProperty("AccessToken").SetValue(Api, Regex.Match(reply, "\"access_token\":\"([^\"]+)\"").Groups[1].Value);
            Call(s_app.MainApp, "SignInForFacebookChat");
            Call(s_app.MainApp, "SetLoggedInOnFacebook", true);
            // Joining the thread here means each test starts with the friend list already loaded.
            WaitForFacebookThread();
        }

        [Fact]
        public void Login_page_session_gives_token_friends_and_facebook_picture_as_avatar()
        {
            s_app.Run(() =>
            {
                // Resets the login and friend info, and deletes the avatar file, so the
                // first-login path runs and the avatar checked below is newly written even after
                // other tests signed in.
                Call(s_app.MainApp, "SetLoggedInOnFacebook", false);
                Set(s_app.MainApp, "m_friendInfo", null);
                string avatar = (string)Call(s_app.MainApp, "GetAvatarCacheFolder") + "fbtester@127.0.0.1.jpg";
                File.Delete(avatar);
                // A cancelled login closes the page.
                FacebookPage.GetFacebookPage();
                FacebookPage page = Open<FacebookPage>();
                // A login_failure address disposes the page.
                Call(page, "facebookBrowser_Navigated", page, new WebBrowserNavigatedEventArgs(new Uri("https://www.facebook.com/connect/login_failure.html")));
                Assert.True(page.IsDisposed);
                FacebookPage.GetFacebookPage();
                page = Open<FacebookPage>();
                // The address the login page redirects to once the user signed in.
                string url = "https://www.facebook.com/connect/login_success.html?session={\"session_key\":\"" + s_server.Login("100") + "\",\"uid\":\"100\",\"expires\":0,\"secret\":\"s3cr3t\",\"sig\":\"x\"}";
                Call(page, "facebookBrowser_Navigated", page, new WebBrowserNavigatedEventArgs(new Uri(url)));

                Assert.True(LoggedIn);
                Assert.Equal("s3cr3t", Get<string>(Api, "SessionSecret"));
                Assert.Equal("Ann Lee", Call(Api, "GetMyName"));
                Assert.False(page.Visible);
                // First login: the 50x50 profile picture becomes the avatar, stretched to 96x96.
                using (var saved = new Bitmap(avatar))
                {
                    Assert.Equal(new Size(96, 96), saved.Size);
                    // Red gives a high R and a low B; the thresholds allow for colour shifts from
                    // stretching and saving as .jpg.
                    Assert.True(saved.GetPixel(48, 48).R > 200 && saved.GetPixel(48, 48).B < 60);
                }
                // ... and the friends are invited: the invite form opens.
                InviteFriendsToFacebook invite = Open<InviteFriendsToFacebook>();
                // The list is empty right after opening, because the friends load on the Facebook
                // thread.
                Assert.Empty(Get<CheckedListBox>(invite, "lstFriends").Items);

                // The chat sign-in loads the friend list, sorted by name, with pictures; the invite
                // form lists them once they are there.
                WaitForFacebookThread();
                Array friends = (Array)Call(s_app.MainApp, "GetFacebookFriendInfo");
                // Bob Ray comes before Cy Doe although 300 was befriended first, and Dan Fox, who
                // is no friend, is absent.
                Assert.Equal(new[] { "Bob Ray", "Cy Doe" }, friends.Cast<object>().Select(f => Get<string>(f, "name")));
                PumpUntil(() => Get<CheckedListBox>(invite, "lstFriends").Items.Count == 2);
                // The first friend after sorting is Bob, whose picture is blue, so each picture
                // stays with its friend through the sort.
                Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)Get<Image>(friends.GetValue(0), "image")).GetPixel(1, 1).ToArgb());
                // A token exchange that cannot reach the server gives no token and no crash.
                Environment.SetEnvironmentVariable("MELVIZO_FACEBOOK_URL", "http://127.0.0.1:1");
                try { Call(page, "facebookBrowser_Navigated", page, new WebBrowserNavigatedEventArgs(new Uri(url))); }
                finally { Environment.SetEnvironmentVariable("MELVIZO_FACEBOOK_URL", s_server.Address); }
                // A failed exchange leaves the page open, unlike the login_failure address.
                Assert.False(page.IsDisposed);
                WaitForFacebookThread();
                page.Dispose();
            });
        }

        [Fact]
        public void Invite_posts_the_confirmed_message_on_each_checked_friends_wall()
        {
            s_app.Run(() =>
            {
                SignIn("100");
                InviteFriendsToFacebook.InviteYourFriendsToFacebook();
                InviteFriendsToFacebook form = Open<InviteFriendsToFacebook>();
                CheckedListBox friends = Get<CheckedListBox>(form, "lstFriends");
                // The friends are listed in name order, so index 1 checks Cy Doe, user 300.
                Assert.Equal(new[] { "Bob Ray", "Cy Doe" }, friends.Items.Cast<string>());
                friends.SetItemChecked(1, true);

                // The confirmation dialog takes the message, and clicking its invite posts to each
                // checked friend.
                WithDialogs(() => Click(Get<object>(form, "picInvite")), dialog =>
                {
                    Get<TextBox>(dialog, "txtMessage").Text = "Join me on CalreFen";
                    Click(Get<object>(dialog, "picInvite"));
                });

                Assert.Contains("Join me on CalreFen", s_server.WallMessages("300"));
                // 200 was not checked, so nothing reaches Bob's wall.
                Assert.DoesNotContain("Join me on CalreFen", s_server.WallMessages("200"));
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void Invite_with_an_empty_message_is_refused_and_nothing_is_posted()
        {
            s_app.Run(() =>
            {
                SignIn("100");
                InviteFriendsToFacebook.InviteYourFriendsToFacebook();
                InviteFriendsToFacebook form = Open<InviteFriendsToFacebook>();
                Get<CheckedListBox>(form, "lstFriends").SetItemChecked(0, true);
                // Counted first because the server is shared, so the check holds whatever earlier
                // tests posted.
                int before = s_server.WallMessages("200").Length;
                string shown = null;

                WithDialogs(() => Click(Get<object>(form, "picInvite")), dialog =>
                {
                    // Two dialogs reach answer: first the confirmation, then the message box
                    // raised by its empty text, which answer opens in turn and is answered by the
                    // else path.
                    if (dialog is ConfirmInviteFacebookFriends)
                    {
                        Get<TextBox>(dialog, "txtMessage").Text = "";
                        Click(Get<object>(dialog, "picInvite"));
                        // The confirmation stays open for another try; the user cancels it.
                        Assert.True(dialog.Visible);
                        Click(Get<object>(dialog, "picCancel"));
                        return;
                    }
                    shown = Get<Label>(dialog, "lblMessage").Text;
                    dialog.Close();
                });

                // Compared with the resource string, so the check follows whatever language the
                // application loaded.
                Assert.Equal(Get<System.Resources.ResourceManager>(s_app.MainApp, "ResourceManager").GetString("IDS_TEXT_BLANK"), shown);
                Assert.Equal(before, s_server.WallMessages("200").Length);
                Assert.False(form.IsDisposed);
            });
        }

        [Fact]
        public void Post_on_wall_puts_the_text_on_the_users_own_wall()
        {
            s_app.Run(() =>
            {
                SignIn("100");
                PostOnFacebookWallForm.GetFacebookForm();
                PostOnFacebookWallForm form = Open<PostOnFacebookWallForm>();
                Get<TextBox>(form, "txtMessage").Text = "Hello from my wall";
                Click(Get<object>(form, "buttonPost"));

                Assert.Equal("Hello from my wall", s_server.WallMessages("100").First());
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void Facebook_button_opens_the_menu_whose_like_us_opens_the_like_page()
        {
            s_app.Run(() =>
            {
                SignIn("100");
                s_app.Container.Show();
                s_app.Container.CreateAndShowMainform();
                var mainForm = s_app.Container.MainForm;
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                // Control.OnMouseClick is protected, so a left click at 5,5 is raised through
                // reflection on the picture box.
                typeof(Control).GetMethod("OnMouseClick", Any).Invoke(Get<object>(mainForm, "picFacebook"), new object[] { click });
                Assert.True(Get<ContextMenuStrip>(mainForm, "facebookMenu").Visible);

                bool likePageShown = false;
                WithDialogs(() => Get<ToolStripMenuItem>(mainForm, "likeUs").PerformClick(), dialog =>
                {
                    // Records only whether the dialog that opened is the like page; it is closed
                    // either way so the action can return.
                    likePageShown = dialog is FacebookLikePage;
                    dialog.Close();
                });
                Assert.True(likePageShown);
            });
        }

        [Fact]
        public void Logout_ends_the_session_so_the_token_is_refused()
        {
            s_app.Run(() =>
            {
                SignIn("100");
                s_app.Container.CreateAndShowMainform();
                // The login page is still there (hidden), with no page loaded in it.
                FacebookPage.GetFacebookPage();
                Get<ToolStripMenuItem>(s_app.Container.MainForm, "LogoutFromFacebook").PerformClick();

                Assert.False(LoggedIn);
                // After logout no login page remains open.
                Assert.Null(Open<FacebookPage>());
                // The inner API object is called directly; the server rejects the old token, so
                // logout ended the session on the server side as well.
                var ex = Assert.Throws<FacebookAPIException>(() => Get<FacebookAPI>(Api, "facebookAPI").Get("/me"));
                Assert.Equal("Error validating access token.", ex.Message);
            });
        }

        [Fact]
        public void Expiry_timer_logs_out_and_drops_the_friend_list()
        {
            s_app.Run(() =>
            {
                SignIn("100");
                Call(s_app.MainApp, "SetFacebookExpiryTime", "1");
                DateTime end = DateTime.Now.AddSeconds(10);
                // Polls for up to 10 seconds, pumping messages so the expiry timer's ticks can run
                // on this thread.
                while (LoggedIn && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.False(LoggedIn);
                // The friend list is dropped along with the login.
                Assert.Null(Call(s_app.MainApp, "GetFacebookFriendInfo"));
                Assert.Throws<FacebookAPIException>(() => Get<FacebookAPI>(Api, "facebookAPI").Get("/me"));
            });
        }
    }
}
