/*
 * Shows a single Facebook login window that hosts a WebBrowser, opens the login page with a list
 * of requested permissions, and checks every navigation for either the failure page or session
 * data carried in the URL. Once a session key appears, it stores the key and secret on the
 * FacebookApiWrapper that it shares with MainApp. It then signs into Facebook chat, trades the
 * session for a Graph access token and expiry with a blocking download, hides the window and flags
 * the app as logged in, adding avatar and invite steps on a first login. The remaining members
 * call Graph endpoints through that same wrapper; most of them append the server's error body to a
 * text file next to the executable before rethrowing. Logout ends the WinINet browser session,
 * expires the token on the server, clears the logged-in flag and takes down the open window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Linq;
using Facebook;
using Melvizo.Core;
using System.Runtime.InteropServices;
using System.Drawing;


namespace Melvizo.Forms
{
    /// <summary>
    /// At most one instance is live at a time, held in the static m_facebookPage; the constructor
    /// is private, so callers obtain and show the window through GetFacebookPage.
    /// </summary>
    public class FacebookPage : Form
    {
        /// <summary>
        /// WinINet call. With a zero handle and INTERNET_OPTION_END_BROWSER_SESSION, it ends the
        /// process-wide session that the WebBrowser control uses, so the session cookies of the
        /// login page are dropped.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        /// <summary>
        /// Standard form disposal: the components container is disposed only when the form is
        /// disposed explicitly and the container exists, and the base form then releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The browser fills the client area, and script errors are suppressed so
        /// page script problems do not raise dialogs. Navigated drives the whole login flow, and
        /// Load starts the first navigation, so both handlers must stay wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FacebookPage));
            this.facebookBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // facebookBrowser
            // 
            this.facebookBrowser.AllowWebBrowserDrop = false;
            this.facebookBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.facebookBrowser.Location = new System.Drawing.Point(0, 0);
            this.facebookBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.facebookBrowser.Name = "facebookBrowser";
            this.facebookBrowser.ScriptErrorsSuppressed = true;
            this.facebookBrowser.Size = new System.Drawing.Size(684, 662);
            this.facebookBrowser.TabIndex = 0;
            this.facebookBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.facebookBrowser_PreviewKeyDown);
            this.facebookBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.facebookBrowser_Navigated);
            // 
            // FacebookPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 662);
            this.Controls.Add(this.facebookBrowser);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FacebookPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Facebook Login";
            this.Load += new System.EventHandler(this.FacebookPage_Load);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Nothing is added to this container, so it stays null and the check in Dispose skips it.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.WebBrowser facebookBrowser;

        /// <summary>
        /// The shared instance. It is created by GetFacebookPage and cleared in OnClosed; the
        /// static methods test it for null and IsDisposed before use, so a closed window is never
        /// reused.
        /// </summary>
        static FacebookPage m_facebookPage = null;
        /// <summary>
        /// Filled by GetWallPosts with one entry per post in the response. It stays null until that
        /// method succeeds with a data array.
        /// </summary>
        FeedInfo[] m_wallPosts;
        /// <summary>
        /// Wrapper obtained from MainApp. The session key, secret, access token and expiry written
        /// by this form are stored on it, so other code that uses the same wrapper sees them.
        /// </summary>
        FacebookApiWrapper m_facebookApi;

        /// <summary>
        /// Private, so the only way to create an instance is GetFacebookPage. The form adds itself
        /// to MainApp's open-forms list here, and OnClosed removes it.
        /// </summary>
        private FacebookPage()
        {
            InitializeComponent();
            m_wallPosts = null;
            m_facebookApi = MainApp.m_mainApp.GetFacebookApi();
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        protected override void OnClosed(EventArgs e)
        {
            // The base call comes first so Closed handlers run; after that the static instance is
            // removed from the open-forms list, disposed and nulled, and the next GetFacebookPage
            // builds a fresh window.
            base.OnClosed(e);
            if (m_facebookPage != null && !m_facebookPage.IsDisposed)
            {
                MainApp.m_mainApp.OpenFormsList.Remove(this);
                m_facebookPage.Dispose();
                m_facebookPage = null;
            }
        }

        /// <summary>
        /// Creates the window if none is live or the last one was disposed, then positions it and
        /// shows it without blocking the caller.
        /// </summary>
        public static void GetFacebookPage()
        {
            if (m_facebookPage == null || m_facebookPage.IsDisposed)
            {
                m_facebookPage = new FacebookPage();
            }

            // The window is centred over the container only when the container is visible and not
            // minimised; otherwise it is parked in the bottom-right corner of the screen that
            // holds the container.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                Point loc = MainApp.m_mainApp.ContainerForm.Location;
                // Worked example: with the container at X 100, width 1000, and the page width at
                // 700, x = 100 + 16 + 150 = 266, so the window sits 16 pixels right of centre.
                // With the container at Y 50, height 800, and the page height at 700, y = 50 + 50
                // = 100.
                int x = loc.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_facebookPage.Width) / 2;
                int y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_facebookPage.Height) / 2;
                m_facebookPage.Location = new Point(x, y);
            }
            else
            {
                // Screen.FromControl picks the monitor that holds the container, and WorkingArea
                // leaves out the taskbar, so the whole window stays on screen.
                m_facebookPage.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_facebookPage.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_facebookPage.Height);
            }

            // Show keeps the window non-modal, and BringToFront lifts a reused window above the
            // app's other windows.
            m_facebookPage.Show();
            m_facebookPage.BringToFront();
        }

        /// <summary>
        /// Starts the login as soon as the form loads. The success and cancel pages named in the
        /// query are the ones the Navigated handler looks for. The req_perms list grants what the
        /// Graph calls below depend on: read_stream for wall posts and publish_stream for posts,
        /// comments and likes.
        /// </summary>
        private void FacebookPage_Load(object sender, EventArgs e)
        {
            facebookBrowser.Navigate(@"https://www.facebook.com/login.php?api_key=" + m_facebookApi.APIKey +
                @"&connect_display=popup&v=1.0&next=https://www.facebook.com/connect/login_success.html&cancel_url=https://www.facebook.com/connect/login_failure.html&fbconnect=true&return_session=true&req_perms=read_stream,publish_stream,xmpp_login,email,manage_pages,publish_checkins");
        }

        /// <summary>
        /// Runs for every page the browser reaches, intermediate ones included. It acts only on the
        /// failure page or on a URL that carries session_key; any other page passes through with no
        /// effect.
        /// </summary>
        private void facebookBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            string currentUrl = e.Url.ToString();
            string failureAddress = "www.facebook.com/connect/login_failure.html";
            string afterHttps = currentUrl.Length >= 8 + failureAddress.Length ? currentUrl.Substring(8, failureAddress.Length) : string.Empty;
            string afterHttp = currentUrl.Length >= 7 + failureAddress.Length ? currentUrl.Substring(7, failureAddress.Length) : string.Empty;

            if (afterHttps.Equals(failureAddress) || afterHttp.Equals(failureAddress))
            {
                // Closing runs OnClosed, which disposes and clears the shared instance, so a later
                // login opens a new window.
                Close();
                return;
            }

            // The session arrives as JSON text inside the URL. Each value is taken from just after
            // its marker up to the first comma, and the last character, the closing quote, is then
            // removed. Example: with session_key":"abc","secret":"xyz", the text after the marker
            // is cut at the comma to abc plus a quote, and becomes abc.
            string temp = currentUrl;
            string marker = "session_key\":\"";
            string secretMarker = "secret\":\"";
            int index = temp.IndexOf(marker);
            if (index != -1)
            {
                temp = temp.Remove(0, index + marker.Length);
                index = temp.IndexOf(',');
                if (index != -1)
                    temp = temp.Remove(index);

                // Removes the closing quote. If no comma followed, this instead removes the final
                // character of the rest of the URL.
                temp = temp.Remove(temp.Length - 1);
                m_facebookApi.SessionKey = temp;
                temp = currentUrl;
                // The secret is searched in the full URL again, since temp was consumed by the key
                // parse. If no secret marker is present, SessionSecret keeps its previous value.
                index = temp.IndexOf(secretMarker);
                if (index != -1)
                {
                    temp = temp.Remove(0, index + secretMarker.Length);
                    index = temp.IndexOf(',');
                    if (index != -1)
                        temp = temp.Remove(index);

                    temp = temp.Remove(temp.Length - 1);
                    m_facebookApi.SessionSecret = temp;
                }

                // Chat sign-in is called as soon as the session key and secret are stored, before
                // any access token is requested.
                MainApp.m_mainApp.SignInForFacebookChat();

                marker = "access_token\":\"";
                WebClient wc = new WebClient();

                // Aggregate only joins the pieces in order into one URL that carries the
                // application id, the application secret and the session key.
                string url = new string[] { FacebookAPI.GraphAddress + "/oauth/exchange_sessions?client_id=", m_facebookApi.ApplicationID, "&client_secret=", m_facebookApi.ApplicationSecret, "&sessions=", m_facebookApi.SessionKey }.Aggregate((prev, next) => (prev + next));
                // This is a synchronous download inside a browser event, so the form is blocked
                // until it returns. A failed download gives no token, as a reply without one.
                try
                {
                    currentUrl = wc.DownloadString(url);
                }
                catch (WebException)
                {
                    currentUrl = string.Empty;
                }

                // The reply is read as plain text. The token is everything after the access_token
                // marker up to the next quote-comma, or the rest of the reply when no such pair
                // follows. When no token is found, including after a failed download, nothing else
                // runs: the window stays open and the app is not flagged as logged in.
                index = currentUrl.IndexOf(marker);
                if (index != -1)
                {
                    string accessToken = currentUrl.Remove(0, index + marker.Length);
                    string delimiter = "\",";
                    index = accessToken.IndexOf(delimiter);
                    if (index != -1)
                        accessToken = accessToken.Remove(index);

                    m_facebookApi.AccessToken = accessToken;
                    string expiry = "expires\":";
                    index = currentUrl.IndexOf(expiry);
                    if (index != -1)
                    {
                        // Worked example: for a reply ending in "expires":5183999}], the text
                        // after the marker is 5183999}], and removing the last two characters
                        // leaves 5183999.
                        string expiresValue = currentUrl.Remove(0, index + expiry.Length);
                        m_facebookApi.ExpiryTime = expiresValue.Remove(expiresValue.Length - 2);

                    }
                    // Passed on even when the reply has no expires field; in that case ExpiryTime
                    // is whatever the wrapper already held.
                    MainApp.m_mainApp.SetFacebookExpiryTime(m_facebookApi.ExpiryTime);

                    // Hides this window right away. OnLoggedInOnFacebook then hides the shared
                    // instance as well, which is this form when it was opened through
                    // GetFacebookPage.
                    if (facebookBrowser.Visible)
                        Visible = false;

                    OnLoggedInOnFacebook();

                    // This is tested before the flag is set below, so these steps run only when
                    // the app was not already marked as logged in. With an existing avatar the
                    // user is asked through ConfirmAvatarImage; otherwise the Facebook picture
                    // becomes the avatar directly. The friend invitation follows in both cases.
                    if (!MainApp.m_mainApp.IsLoggedInOnFacebook())
                    {
                        if (MainApp.m_mainApp.MyAvatar != null)
                        {
                            ConfirmAvatarImage.GetConfirmAvatarImage(this);
                        }
                        else
                        {
                            SetFacebookImageAsAvatarImage();
                        }
                        InviteFriendsToFacebook.InviteYourFriendsToFacebook();

                    }

                    // Set last, after the first-login check above, so that check still sees the
                    // earlier state.
                    MainApp.m_mainApp.SetLoggedInOnFacebook(true);

                }

            }
        }

        //Call this function in case you want to hide the Facebook login wnidow on successful login
        public static void OnLoggedInOnFacebook()
        {
            // Hide rather than Close, so the instance and its browser survive;
            // DoLogoutFromFacebook later needs the browser document to clear the cookie.
            if (m_facebookPage != null && !m_facebookPage.IsDisposed)
            {
                m_facebookPage.Hide();
            }
        }

        /// <summary>
        /// Sends a body-less Graph POST to the likes edge of the application's own object.
        /// </summary>
        private void LikeAppPage()
        {
            try
            {
                //This is a client POST type request without any body parameters
                object result = m_facebookApi.Post("/" + m_facebookApi.ApplicationID + "/likes", null);
            }
            catch (System.Net.WebException webExec)
            {
                // Shared error pattern: the server's error body is read from the exception's
                // response and appended, followed by a blank line, to facebookErrorMessages.txt in
                // the executable's folder; the exception is then rethrown to the caller.
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Fetches the current user's profile from /me and reads its id field into a local.
        /// </summary>
        private void GetMyId()
        {
            try
            {
                JSONObject fbApiObj = m_facebookApi.Get("/me");

                string myId = fbApiObj.Dictionary["id"].String;

            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }

        }

        /// <summary>
        /// Graph GET of the user's inbox, with the same log-and-rethrow handling as the other
        /// calls.
        /// </summary>
        private void GetInboxMessages()
        {
            try
            {
                JSONObject fbApiObj = m_facebookApi.Get("/me/inbox");
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Graph GET of the user's outbox, with the same log-and-rethrow handling.
        /// </summary>
        private void GetOutboxMessages()
        {
            try
            {
                JSONObject fbApiObj = m_facebookApi.Get("/me/outbox");
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Graph GET of the user's events, with the same log-and-rethrow handling.
        /// </summary>
        private void GetEvents()
        {
            try
            {
                JSONObject fbApiObj = m_facebookApi.Get("/me/events");
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Posts a fixed message to the user's wall. Unlike the other calls, its handler neither
        /// logs nor rethrows, so a failed post returns normally.
        /// </summary>
        private void PostOnFacebook()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["message"] = "message";
            
            try
            {
                //This is a Facebook Graph POST request to the user's wall
                //To run this request you need to ensure the permission set at the login request include "publish_stream"
                m_facebookApi.Post("/me/feed", param);
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();

                string errorCode = "";

                // Pulls the numeric code and text out of an error body. Example: for ...(#200)
                // Permission denied"}, the text after "(#" is cut at ")" to give 200, the "200) "
                // prefix is removed, and cutting one character before "}" drops the quote as well,
                // leaving Permission denied.
                string codeTag = "(#";
                if (errorMesage.Contains(codeTag))
                {
                    int index = errorMesage.IndexOf(codeTag);
                    errorMesage = errorMesage.Remove(0, index + codeTag.Length);

                    index = errorMesage.IndexOf(")");
                    if (index != -1)
                    {
                        errorCode = errorMesage.Remove(index);
                        errorMesage = errorMesage.Remove(0, (errorCode + ") ").Length);

                        index = errorMesage.IndexOf("}");
                        if (index > 0)
                        {
                            errorMesage = errorMesage.Remove(index - 1);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reads /me/posts into m_wallPosts, one FeedInfo per element of the data array. Each field
        /// is copied only when its key is present. The nested lists (actions, to, likes, comments)
        /// are allocated only when non-empty, so an empty list leaves that field at its default.
        /// </summary>
        private void GetWallPosts()
        {

            try
            {
                //This is a Facebook Graph request to get a users wall posts
                //To run this request you need to ensure the permission set at the login request include "read_stream"
                JSONObject fbApiObj = m_facebookApi.Get("/me/posts");
                // When data is not an array, m_wallPosts keeps whatever it held before.
                if (fbApiObj.Dictionary["data"].IsArray) //checks we have got an array of data
                {
                    JSONObject[] fbApiPosts = fbApiObj.Dictionary["data"].Array;
                    int noOfPosts = fbApiPosts.Length;

                    // A new array each call, so posts from an earlier call are replaced rather
                    // than merged.
                    m_wallPosts = new FeedInfo[noOfPosts];

                    for (int index = 0; index < noOfPosts; index++)
                    {
                        if (fbApiPosts[index].Dictionary.Keys.Contains("id"))
                        {
                            m_wallPosts[index].id = fbApiPosts[index].Dictionary["id"].String;

                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("from"))
                        {
                            m_wallPosts[index].from.id = fbApiPosts[index].Dictionary["from"].Dictionary["id"].String;
                            m_wallPosts[index].from.name = fbApiPosts[index].Dictionary["from"].Dictionary["name"].String;
                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("message"))
                        {
                            m_wallPosts[index].message = fbApiPosts[index].Dictionary["message"].String;
                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("actions") && fbApiPosts[index].Dictionary["actions"].IsArray)
                        {
                            JSONObject[] actions = fbApiPosts[index].Dictionary["actions"].Array;
                            int noOfActions = actions.Length;
                            // When the array is empty, no allocation happens and the loop below
                            // runs zero times, so action is never indexed.
                            if (noOfActions > 0)
                            {
                                m_wallPosts[index].action = new action[noOfActions];
                            }

                            for (int i = 0; i < noOfActions; i++)
                            {
                                if (actions[i].Dictionary.Keys.Contains("name"))
                                    m_wallPosts[index].action[i].name = actions[i].Dictionary["name"].String;
                                if (actions[i].Dictionary.Keys.Contains("link"))
                                    m_wallPosts[index].action[i].link = actions[i].Dictionary["link"].String;
                            }
                        }

                        // privacy is a nested object; its description and value are each copied
                        // only when present.
                        if (fbApiPosts[index].Dictionary.Keys.Contains("privacy"))
                        {

                            if (fbApiPosts[index].Dictionary["privacy"].Dictionary.Keys.Contains("description"))
                            {
                                m_wallPosts[index].privacy.description = fbApiPosts[index].Dictionary["privacy"].Dictionary["description"].String;
                            }

                            if (fbApiPosts[index].Dictionary["privacy"].Dictionary.Keys.Contains("value"))
                            {
                                m_wallPosts[index].privacy.value = fbApiPosts[index].Dictionary["privacy"].Dictionary["value"].String;
                            }

                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("type"))
                        {
                            m_wallPosts[index].type = fbApiPosts[index].Dictionary["type"].String;
                        }

                        // The application that made the post, with its name and id, each taken
                        // only when present.
                        if (fbApiPosts[index].Dictionary.Keys.Contains("application"))
                        {

                            if (fbApiPosts[index].Dictionary["application"].Dictionary.Keys.Contains("name"))
                            {
                                m_wallPosts[index].application.name = fbApiPosts[index].Dictionary["application"].Dictionary["name"].String;
                            }

                            if (fbApiPosts[index].Dictionary["application"].Dictionary.Keys.Contains("id"))
                            {
                                m_wallPosts[index].application.id = fbApiPosts[index].Dictionary["application"].Dictionary["id"].String;
                            }

                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("created_time"))
                        {
                            m_wallPosts[index].createdTime = fbApiPosts[index].Dictionary["created_time"].String;
                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("updated_time"))
                        {
                            m_wallPosts[index].updatedTime = fbApiPosts[index].Dictionary["updated_time"].String;
                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("to"))
                        {
                            // to, likes and comments are each objects that wrap a data array, so
                            // both the key and the array check must pass before indexing.
                            if (fbApiPosts[index].Dictionary["to"].Dictionary.Keys.Contains("data") && fbApiPosts[index].Dictionary["to"].Dictionary["data"].IsArray)
                            {
                                JSONObject[] toObjArray = fbApiPosts[index].Dictionary["to"].Dictionary["data"].Array;
                                int noOfObjInToArray = toObjArray.Length;
                                if (noOfObjInToArray > 0)
                                {
                                    m_wallPosts[index].to = new to[noOfObjInToArray];
                                }

                                for (int i = 0; i < noOfObjInToArray; i++)
                                {
                                    if (toObjArray[i].Dictionary.Keys.Contains("name"))
                                    {
                                        m_wallPosts[index].to[i].name = toObjArray[i].Dictionary["name"].String;
                                    }
                                    if (toObjArray[i].Dictionary.Keys.Contains("id"))
                                    {
                                        m_wallPosts[index].to[i].id = toObjArray[i].Dictionary["id"].String;
                                    }
                                }
                            }
                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("likes"))
                        {
                            if (fbApiPosts[index].Dictionary["likes"].Dictionary.Keys.Contains("data") && fbApiPosts[index].Dictionary["likes"].Dictionary["data"].IsArray)
                            {
                                JSONObject[] likesArray = fbApiPosts[index].Dictionary["likes"].Dictionary["data"].Array;
                                int noOfLikesObj = likesArray.Length;
                                if (noOfLikesObj > 0)
                                {
                                    m_wallPosts[index].likes = new likes[noOfLikesObj];
                                }
                                for (int i = 0; i < noOfLikesObj; i++)
                                {
                                    if (likesArray[i].Dictionary.Keys.Contains("name"))
                                    {
                                        m_wallPosts[index].likes[i].name = likesArray[i].Dictionary["name"].String;
                                    }
                                    if (likesArray[i].Dictionary.Keys.Contains("id"))
                                    {
                                        m_wallPosts[index].likes[i].id = likesArray[i].Dictionary["id"].String;
                                    }
                                }
                            }

                            // The count is read separately from the data array, so it is stored
                            // even when no data array is present.
                            if (fbApiPosts[index].Dictionary["likes"].Dictionary.Keys.Contains("count"))
                            {
                                m_wallPosts[index].likesCount = fbApiPosts[index].Dictionary["likes"].Dictionary["count"].Integer;
                            }
                        }

                        if (fbApiPosts[index].Dictionary.Keys.Contains("comments"))
                        {
                            if (fbApiPosts[index].Dictionary["comments"].Dictionary.Keys.Contains("data") && fbApiPosts[index].Dictionary["comments"].Dictionary["data"].IsArray)
                            {
                                JSONObject[] commentsArray = fbApiPosts[index].Dictionary["comments"].Dictionary["data"].Array;
                                int noOfCommentsObj = commentsArray.Length;
                                if (noOfCommentsObj > 0)
                                {
                                    m_wallPosts[index].comments = new comments[noOfCommentsObj];
                                }
                                for (int i = 0; i < noOfCommentsObj; i++)
                                {
                                    if (commentsArray[i].Dictionary.Keys.Contains("id"))
                                    {
                                        m_wallPosts[index].comments[i].id = commentsArray[i].Dictionary["id"].String;
                                    }
                                    if (commentsArray[i].Dictionary.Keys.Contains("message"))
                                    {
                                        m_wallPosts[index].comments[i].message = commentsArray[i].Dictionary["message"].String;
                                    }
                                    if (commentsArray[i].Dictionary.Keys.Contains("created_time"))
                                    {
                                        m_wallPosts[index].comments[i].createdTime = commentsArray[i].Dictionary["created_time"].String;
                                    }
                                    // A comment's author is a nested object; id and name are each
                                    // checked before they are copied.
                                    if (commentsArray[i].Dictionary.Keys.Contains("from"))
                                    {
                                        if (commentsArray[i].Dictionary["from"].Dictionary.Keys.Contains("id"))
                                        {
                                            m_wallPosts[index].comments[i].from.id = commentsArray[i].Dictionary["from"].Dictionary["id"].String;
                                        }
                                        if (commentsArray[i].Dictionary["from"].Dictionary.Keys.Contains("name"))
                                        {
                                            m_wallPosts[index].comments[i].from.name = commentsArray[i].Dictionary["from"].Dictionary["name"].String;
                                        }
                                    }
                                }
                            }

                            // As with likes, the comment count is taken independently of the
                            // comment list.
                            if (fbApiPosts[index].Dictionary["comments"].Dictionary.Keys.Contains("count"))
                            {
                                m_wallPosts[index].commentsCount = fbApiPosts[index].Dictionary["comments"].Dictionary["count"].Integer;
                            }

                        }
                    }
                }
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Downloads a user's profile picture through the Graph picture edge, using the stored
        /// access token; passing me returns the logged-in user's own picture. The response is
        /// closed after the image has been decoded.
        /// </summary>
        private System.Drawing.Image GetImage(string idOfPersonForWhomImageisToBeGet)
        {
            try
            {
                string url = FacebookAPI.GraphAddress + "/" + idOfPersonForWhomImageisToBeGet + "/picture?access_token=" + m_facebookApi.AccessToken;
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                myRequest.AllowWriteStreamBuffering = true;
                WebResponse myResponse = myRequest.GetResponse();
                Stream imSrcStream = myResponse.GetResponseStream();

                System.Drawing.Image im = null;
                im = Image.FromStream(imSrcStream);
                myResponse.Close();
                return im;
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Adds a comment with the given text to the post whose id is passed, and logs any failure
        /// under its own label before rethrowing.
        /// </summary>
        private void PostComment(string idOfThePostForWhichCommentIsToBePosted, string message)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["message"] = message;
            try
            {
                //This is a graph POST request to comment on a post of user
                //To run this we need to ensure the Login request include "publish_stream" permission
                m_facebookApi.Post("/" + idOfThePostForWhichCommentIsToBePosted + "/comments", param);
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Post Comment");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Deletes by object id alone; the id passed must be the comment's own id.
        /// </summary>
        private void DeleteComment(string idOfTheComment)
        {
            try
            {
                //This is a graph DELETE request to delete the required comment of a post for the user
                //To run this we need to ensure the Login request include "publish_stream" permission
                m_facebookApi.Delete("/" + idOfTheComment);
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Body-less Graph POST to the likes edge of the given post.
        /// </summary>
        private void Like(string idOfThePostToBeLiked)
        {
            try
            {
                //This is a Graph POST request to likes of user
                //To run this we need to ensure the Login request include "publish_stream" permission
                m_facebookApi.Post("/" + idOfThePostToBeLiked + "/likes", null);
            }
            catch (System.Net.WebException webExec)
            {
                System.IO.StreamReader readStream = new System.IO.StreamReader(webExec.Response.GetResponseStream());
                string errorMesage = readStream.ReadToEnd();
                TextWriter tw = new StreamWriter(MainApp.m_mainApp.GetExePath() + "\\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting WallPosts");
                tw.WriteLine(errorMesage);
                tw.WriteLine();
                tw.Close();
                throw webExec;
            }
        }

        /// <summary>
        /// Sets the user's Facebook picture as their avatar: downloads it, saves it in the avatar
        /// cache, registers the file for the user's JID and publishes it through the vCard.
        /// </summary>
        public void SetFacebookImageAsAvatarImage()
        {
            Image imageDownloaded = GetImage("me");
            Bitmap bmp = imageDownloaded as Bitmap;
            if (imageDownloaded != null)
            {
                // A picture smaller than 63 pixels on either side is scaled to 96 by 96. Example:
                // 50 by 50 becomes 96 by 96, while 100 by 80 is saved unchanged.
                if (imageDownloaded.Height < 63 ||
                    imageDownloaded.Width < 63)
                {
                    bmp = new Bitmap(imageDownloaded, 96, 96);
                }
                // The file is named after the user's own bare JID in the avatar cache folder, so
                // repeated logins add suffixed copies rather than overwriting.
                string fileName = GetUniqueFileName(MainApp.m_mainApp.GetAvatarCacheFolder(), MainApp.m_mainApp.MyJid.BareJid().Str());
                bmp.Save(fileName);

                // The registry entry and the vCard both point at the newly saved file.
                MainApp.m_mainApp.Registry.SetFileAvtaar(MainApp.m_mainApp.MyJid, fileName);

                MainApp.m_mainApp.SetVCard(fileName, MainApp.m_mainApp.MyJid.Str(), string.Empty, string.Empty, true);
            }
        }

        /// <summary>
        /// Appends _1 until no matching .jpg exists and returns the full path. Example: when
        /// user.jpg and user_1.jpg both exist, the result is user_1_1.jpg. The path is joined
        /// directly, so it must already end with a separator.
        /// </summary>
        private string GetUniqueFileName(string path, string fileName)
        {
            string tempFileName = fileName;
            while (File.Exists(path + tempFileName + ".jpg"))
            {
                tempFileName = tempFileName + "_1";
            }
            return path + tempFileName + ".jpg";
        }

        public void DoLogoutFromFacebook()
        {
            // The cookie is cleared while the Document still exists, which is why it happens
            // before the browser is disposed. With no page loaded there is no document.
            if (facebookBrowser.Document != null)
                facebookBrowser.Document.Cookie = String.Empty;
            // The browser is disposed and nulled before the form closes. Close runs OnClosed,
            // which disposes and clears the shared instance.
            facebookBrowser.Dispose();
            facebookBrowser = null;
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Does nothing unless the app is flagged as logged in. Steps: end the WinINet browser
        /// session, expire the token on the server with a blocking request, clear the flag, then
        /// take down any live window. If the server request throws, the flag stays set and the
        /// exception reaches the caller.
        /// </summary>
        public static void LogoutFromFacebook()
        {
            if (!MainApp.m_mainApp.IsLoggedInOnFacebook())
                return;

            // Runs first so cookies held by the browser session are dropped whether or not a login
            // window still exists.
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);

            FacebookApiWrapper fbApi = MainApp.m_mainApp.GetFacebookApi();
            WebClient wc = new WebClient();
            wc.DownloadString(FacebookAPI.ApiAddress + "/method/auth.expireSession?access_token=" + fbApi.AccessToken + "&format=json");
            MainApp.m_mainApp.SetLoggedInOnFacebook(false);

            // The window may already be closed or disposed. In that case only the session, token
            // and flag are handled.
            if (m_facebookPage != null && !m_facebookPage.IsDisposed)
            {
                m_facebookPage.DoLogoutFromFacebook();
            }
        }

        private void facebookBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    {
                        break;
                    }
            }
        }
    }
}
