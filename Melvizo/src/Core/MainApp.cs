/*
 * Acts as the central controller of the messenger client. The constructor starts the native engine
 * through MainAppWrapper and hands it a set of callbacks. Each callback copies the engine's
 * pointers into managed strings and numbers, packs them into an object array and posts it with
 * BeginInvoke to CallBackUIThread on the container form's thread. CallBackUIThread dispatches on
 * the JabberMessages code in slot 0 to the Handle* methods, which keep the buddy store, chat and
 * call windows, hold list, file-share dialogs and dialer tab in step, while the public methods
 * carry user requests back to the engine. The status text in m_statusString and m_statusIndex is
 * saved when a call starts and restored once no call is active. Login retries, SIP registration
 * and licensing each run their own timer-driven or reply-driven cycle, and Facebook friend data is
 * fetched on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Melvizo.Forms;
using Melvizo.Properties;
using Melvizo.UserControls;
using BelsaTo;
using System.Globalization;
using Melvizo.Core;
using System.Resources;
using System.Web;
using System.Runtime.InteropServices;
using System.Media;
using Coriander.Google.Services.Authentication;
using System.Net;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
namespace Melvizo.Core
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Meant to be used as a single instance: the constructor stores itself in m_mainApp, and
    /// GetFriendsList, for example, reaches the controller through that static field rather than
    /// through this.
    /// </summary>
    internal class MainApp
    {
        /// <summary>
        /// Domain whose subscription requests are accepted and added as buddies without asking the
        /// user, as the MSG_SUBSCRIPTION_RECEIVED case in CallBackUIThread shows.
        /// </summary>
        private const string LICENSING_SERVER = "license1.vendor.example";
        /// <summary>
        /// Installer location used by DownLoadNewVersion when the license information has no URL
        /// entry, or an empty one.
        /// </summary>
        private const string UPDATE_URL = "http://ota.vendor.example/XP/client.msi";

        /// <summary>
        /// Assigned first thing in the constructor, so the most recently constructed instance is
        /// the one static callers see.
        /// </summary>
        internal static MainApp m_mainApp;
        /// <summary>
        /// Raised at the very end of HandleLoggedOut, after the login form has been shown and any
        /// error dialog closed.
        /// </summary>
        internal event LoogedOut OnLoggedOut;
        private readonly MainFormInvisible m_containerForm;
        /// <summary>
        /// Per-run folder under the system temp path, named with a fresh GUID so two running
        /// instances never share it; holds the extracted chat resources and downloaded installers
        /// and is deleted recursively by the finalizer.
        /// </summary>
        private readonly string m_tempDir;
        /// <summary>
        /// Managed copy of the user's own avatar, rebuilt from the cached file whenever the own
        /// vCard changes and cleared at logout.
        /// </summary>
        private Bitmap m_myAvatar;
        /// <summary>
        /// Buddy whose call or chat currently has the engine's audio/video focus;
        /// HandleAudioVideoFocusChange sets and clears it, and decoded video frames, FPS and
        /// frame-size updates are routed only to this buddy.
        /// </summary>
        private Buddy m_activeAudioVideoBuddy;
        /// <summary>
        /// Registry-backed store for per-user settings, avatars, hashes, PDMs, SIP info and license
        /// credentials.
        /// </summary>
        private readonly RegConfig m_regConfig;
        private readonly MainAppWrapper m_mainAppWrapper;
        private readonly BuddyStore m_buddyStore;
        private readonly string m_avatarDir;
        private readonly string m_AppDir;
        /// <summary>
        /// Status text to restore after calls, paired with m_statusIndex; an empty string means
        /// nothing is waiting to be restored. It is filled when a call starts, by SetMyPresence
        /// during an active call and by the start-up status reply, and cleared by GetStatus,
        /// DenyCall and HandleAudioVideoTerminate.
        /// </summary>
        private string m_statusString;
        /// <summary>
        /// The one delegate every BeginInvoke in the native callbacks posts, so all engine events
        /// end up in CallBackUIThread on the container form's thread.
        /// </summary>
        private readonly threadswitching m_uiThreadCallback;
        /// <summary>
        /// Pending incoming-call dialogs keyed by the caller's bare JID string; an entry present
        /// when a call terminates marks that call as missed.
        /// </summary>
        private readonly Dictionary<String, InComingCall> m_audioVideoCallMap;
        /// <summary>
        /// Pending incoming-file dialogs keyed by the engine's transfer id.
        /// </summary>
        private readonly Dictionary<int, InComingFile> m_incomingFileMap;
        private List<ToolStripMenuItem> m_customStatusBusy;
        private List<ToolStripMenuItem> m_customStatusOnline;
        /// <summary>
        /// Ring tone, played in a loop by ShowIncomingCallDialogue and stopped in
        /// EraseFormAudioVideoMap.
        /// </summary>
        private readonly SoundPlayer m_incallTonePlayer;
        private JabberState m_jabberState;
        /// <summary>
        /// Plays the message sound resource; used for incoming chat messages and incoming file
        /// offers.
        /// </summary>
        private readonly SoundPlayer m_inFileTonePlayer;
        /// <summary>
        /// One-shot reconnect timer created by HandleLoggedOut after an unexpected disconnect;
        /// LoginRetryHandle and DoLogin stop and drop it.
        /// </summary>
        private Timer m_loginRetryTimer;
        /// <summary>
        /// Presence value to restore after calls, paired with m_statusString; SHOW_NONE means
        /// nothing is saved.
        /// </summary>
        private ShowStatus m_statusIndex;
        private int m_volumeLevel;
        /// <summary>
        /// Index of the chosen skin; -1 until SetBackGround is called and reset to 0 on logout.
        /// </summary>
        private int m_backgroundIndex;
        /// <summary>
        /// Exponent of the reconnect back-off: the delay is 2 to this power in seconds, the count
        /// stops rising at 6 and the delay is capped at 60 seconds.
        /// </summary>
        private int m_numLoginRetry;
        /// <summary>
        /// Number of license errors reported so far; once it passes three, HandleLicenseInfoError
        /// queries the license service over HTTP instead of asking the engine again.
        /// </summary>
        private int m_numLicenseTries;

        #region Facebook Info
        /// <summary>
        /// Changed only through SetLoggedInOnFacebook and read back by IsLoggedInOnFacebook.
        /// </summary>
        private bool m_loggedInOnFacebook;
        /// <summary>
        /// Worker thread running ThreadStart; DeleteFacebookThread aborts it and sets the field
        /// back to null.
        /// </summary>
        private System.Threading.Thread m_facebookThread;
        /// <summary>
        /// Friend entries filled by GetFriendsList on the worker thread; images are added later in
        /// ThreadStart, after the UI has already been told to refresh.
        /// </summary>
        private FriendInfo[] m_friendInfo;
        /// <summary>
        /// Exponent of the Facebook retry back-off, capped at 6 in the same way as m_numLoginRetry.
        /// </summary>
        private int m_facebookNumberOfTries;
        private Timer m_facebookLoginRetryTimer;
        /// <summary>
        /// Fires when the Facebook access token expires, as set by SetFacebookExpiryTime, and then
        /// logs the Facebook session out.
        /// </summary>
        private Timer m_facebookLoggoutTimer;
        private readonly FacebookApiWrapper m_facebookApi = new FacebookApiWrapper();
        /// <summary>
        /// Whether the buddy list shows every buddy; read per user at login and written back by
        /// SetDisplayList.
        /// </summary>
        private bool m_displayAllBuddies;
        #endregion
        /// <summary>
        /// Resource manager for the localized strings; created in GetLanguageForResourceManager
        /// after the thread's UI culture has been set.
        /// </summary>
        private ResourceManager m_resourceManager;
        /// <summary>
        /// Buddies whose calls are on hold, with no duplicates; AddToHoldCallArray and
        /// RemoveFromHoldCallArray keep HoldCallForm's list view in step with it.
        /// </summary>
        private readonly List<Buddy> m_holdCallList;
        /// <summary>
        /// Dialogs the controller opened itself; HandleLoggedOut hides and disposes them and
        /// ExitApplication closes them.
        /// </summary>
        private readonly List<Form> m_openForms;
        /// <summary>
        /// Filled by GetPDMFromRegistry, from the registry or with nine built-in resource strings,
        /// and written back by SetPDMToRegistry.
        /// </summary>
        private readonly List<string> m_PDMs;
        private Jid m_facebookId;
        /// <summary>
        /// Own JID as reported by the engine after login; null until the first MSG_LOGGEDIN, so the
        /// many methods that use m_myJid.node() need a completed login.
        /// </summary>
        private Jid m_myJid;
        /// <summary>
        /// JID of the configured stream-to-web buddy; GetStreamToWebBuddy creates it lazily from
        /// the settings.
        /// </summary>
        private Jid m_streamToWebId;
        /// <summary>
        /// Settings read from the registry at login and replaced wholesale by SetPreferences.
        /// </summary>
        private SettingsStruct m_settings;
        /// <summary>
        /// Holds the time of the last SIP registration attempt and a retry counter shared by
        /// RegisterSip, SipRetryTimer_Tick and CheckSipStatusUnavailable.
        /// </summary>
        private TransportInfo m_sipOp;
        /// <summary>
        /// SIP account data; null means no SIP account, and its m_server string is the JID that
        /// GetSIPServer returns for the SIP gateway buddy.
        /// </summary>
        private SIPInfo m_sipInfo;
        /// <summary>
        /// One-shot SIP registration retry timer; each tick stops it and sets it to null before
        /// deciding whether to register again.
        /// </summary>
        private Timer m_sipRetryTimer;
        /// <summary>
        /// License values keyed by TYPE, DATE, VERSION, UNIQUEID and URL when they come from the
        /// engine, or by whatever KEY:VALUE pairs the HTTP license reply contained.
        /// </summary>
        private Dictionary<string, string> m_licenseInfo;
        /// <summary>
        /// Installer download client, kept so CanceUpdate can stop the download.
        /// </summary>
        private WebClient m_webClient;
        /// <summary>
        /// True when the available update is mandatory; then declining the update or a failed
        /// download exits the application.
        /// </summary>
        private bool m_upgrade;

        #region constructor and destructor
        /// <summary>
        /// Builds the controller in dependency order: language and resources first, then the
        /// folders, collections and tone players, and only then the native engine, so any callback
        /// arriving during or after StartUp finds every field set.
        /// </summary>
        public MainApp(MainFormInvisible container)
        {
            // Published before anything else so that code reaching the controller through the
            // static field during construction already finds this instance.
            MainApp.m_mainApp = this;
            m_mainAppWrapper = new MainAppWrapper();
            m_containerForm = container;
            m_regConfig = new RegConfig();
            // Needs m_regConfig to read the stored language, so it must follow the RegConfig
            // construction.
            GetLanguageForResourceManager();
            m_AppDir = Path.GetDirectoryName(Application.ExecutablePath);

            // The trailing separator lets GetAvatarCacheFolder's callers append a bare JID string
            // directly to form a cache file path.
            m_avatarDir = Path.Combine(m_AppDir, "AvatarCache") + Path.DirectorySeparatorChar;
            // Creates the avatar cache folder if needed; the returned path is not used here.
            GetAvatarCacheFolder();
            // Method-group conversion to the threadswitching delegate type, created once and
            // reused for every BeginInvoke.
            m_uiThreadCallback = CallBackUIThread;
            // Fixed JID exposed through FacebookJid.
            m_facebookId = new Jid("buddyId@chat.facebook.com");
            m_buddyStore = new BuddyStore();
            m_audioVideoCallMap = new Dictionary<String, InComingCall>();
            m_incomingFileMap = new Dictionary<int, InComingFile>();
            m_holdCallList = new List<Buddy>();
            m_openForms = new List<Form>();
            m_PDMs = new List<string>();
            m_displayAllBuddies = true;

            m_myJid = null; m_myAvatar = null;
            // The GUID name gives each run its own folder; it must exist before LoadResources
            // writes the chat files into it.
            m_tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(m_tempDir);
            LoadResources();
            m_incallTonePlayer = new SoundPlayer();
            m_inFileTonePlayer = new SoundPlayer();
            // Both players read from embedded resource streams, so no sound files are needed on
            // disk.
            m_incallTonePlayer.Stream = global::Melvizo.Properties.Resources.Melvizo_phone;
            m_inFileTonePlayer.Stream = global::Melvizo.Properties.Resources.Melvizo_message;
            // Stored volume is only remembered here; HandleLoggedIn sends it to the engine through
            // SetAudioVideoVolume.
            m_volumeLevel = m_regConfig.GetAudioVideoVolumeFromRegistry();

            m_jabberState = JabberState.STATE_NONE;
            m_activeAudioVideoBuddy = null;
            m_customStatusBusy = new List<ToolStripMenuItem>(); m_customStatusOnline = new List<ToolStripMenuItem>();
            m_backgroundIndex = -1;
            // DateTime.MinValue forces a license check on the first login, as HandleLoggedIn tests
            // for it.
            m_lastLicenseTime = DateTime.MinValue;

            m_loggedInOnFacebook = false;
            m_facebookNumberOfTries = 0;
            m_statusIndex = ShowStatus.SHOW_NONE;
            m_numLoginRetry = 0;
            m_sipOp = new TransportInfo();
            m_numLicenseTries = 0;
            // Reported to the engine below, appended to the HTTP license query and compared
            // against the server's VERSION entry in UpgradeToNewVersion.
            m_versionString = "3.00.03";
            m_licenseInfo = new Dictionary<string, string>();
            m_upgrade = false;

            // Starts the engine and registers every callback; from here on the engine can call
            // back into this instance, which is why it comes after all fields are initialised.
            m_mainAppWrapper.StartUp(MainCallback, AudioVideoFocusChangeCallBack, AudioVideoStateChangeCallBack,
                StatusChangeCallBack, FileShareCallBack, NetworkQualityCallBack, GoogleLoggingCallBack, m_AppDir);
            // Tells the engine the device type; the returned string is ignored here.
            DeviceType();
            m_mainAppWrapper.SetVersionString(m_versionString);
        }

        /// <summary>
        /// Runs on the finalizer thread when the instance is collected: calls Taskbar.Show, deletes
        /// the temporary folder with everything in it and disposes the engine wrapper.
        /// </summary>
        ~MainApp()
        {
            Taskbar.Show();

            DisposeResources();

            m_mainAppWrapper.Dispose();
        }
        #endregion
        #region Public Functions

        #region Version Functions
        /// <summary>
        /// Reports one fixed device type string to the engine and returns it; since every call also
        /// re-sends it, HandleLoggedIn and the license methods can use the return value while
        /// keeping the engine in step.
        /// </summary>
        private string DeviceType()
        {
            string device = string.Empty;
            device = "XP";
            m_mainAppWrapper.SetDeviceType(device);

            return device;
        }
        string m_versionString;
        /// <summary>
        /// Version string the client reports to the engine and to the license service.
        /// </summary>
        internal string VersionString
        {
            get { return m_versionString; }
        }
        #endregion
        #region Login-LogOut
        /// <summary>
        /// Feeds a closed-state change through CallBackUIThread synchronously on the calling
        /// thread, exactly as if the engine had posted it, so m_jabberState and the login form
        /// update at once; it sends nothing to the engine.
        /// </summary>
        internal void LogoutJabber()
        {
            object[] parameters = { JabberMessages.MSG_JABBERSTATECHANGE, JabberState.STATE_CLOSED, "offline" };

            CallBackUIThread(parameters);
        }

        #region User Settings
        internal void SetServer(string host, int port)
        {
            // The third argument is passed as false on every call from this method.
            m_mainAppWrapper.SetServerAndPort(host, port, false);
        }
        internal void SetHost(string host)
        {
            m_mainAppWrapper.SetHost(host);
        }
        /// <summary>
        /// Returns the live dictionary, whose contents are replaced on each license reply, so
        /// callers see later updates without asking again.
        /// </summary>
        internal Dictionary<String, string> LicenseInfo
        {
            get { return m_licenseInfo; }
        }
        internal void SetResource(string resource)
        {
            m_mainAppWrapper.SetResource(resource);
        }
        internal void UseTLS(bool tls)
        {
            m_mainAppWrapper.UseTls(tls);
        }
        internal void IgnoreBadCert(bool set)
        {
            m_mainAppWrapper.SetIgnoreBadCert(set);
        }
        #endregion

        /// <summary>
        /// Starts a login through the engine; the outcome comes back through MainCallback as
        /// MSG_LOGGEDIN, or MSG_LOGGEDOUT with an error code.
        /// </summary>
        public void DoLogin(string uname, string password, bool register)
        {
            // Cancels any pending reconnect so its tick cannot start a second login alongside this
            // one.
            if (m_loginRetryTimer != null)
            {
                m_loginRetryTimer.Stop();
                m_loginRetryTimer = null;
            }
            // When a different user signs in, the previous user's chat windows, buddies,
            // animations and notifications are discarded; signing in again as the same user keeps
            // them.
            if (m_myJid != null && !m_myJid.node().Equals(uname))
            {
                foreach (Buddy buddy in m_buddyStore.GetBuddyList())
                {
                    if (buddy.m_audioVideoChatForm != null && !buddy.m_audioVideoChatForm.IsDisposed)
                    {
                        buddy.m_audioVideoChatForm.Dispose();
                    }
                }
                // Clears the list object the store hands out, emptying the buddy list before the
                // new user's roster arrives.
                m_buddyStore.GetBuddyList().Clear();
                m_containerForm.StopAnimations();
                TaskbarNotifier.ClearMessagesFromMap();
            }
            m_mainAppWrapper.DoLogin(uname, password, register);
        }
        public void DoLogOut()
        {
            m_mainAppWrapper.DoLogOut();
        }
        #endregion
        #region Wrapper Callbacks
        /// <summary>
        /// Engine hook for Google sign-in. MSG_GET_AUTH asks for a ClientLogin token for the given
        /// ANSI username and password; MSG_FREE_AUTH returns a pointer previously handed out so it
        /// can be freed. Every other code returns IntPtr.Zero.
        /// </summary>
        private IntPtr GoogleLoggingCallBack(int code, IntPtr user, IntPtr pass)
        {
            GoogleTokenMessages msg = (GoogleTokenMessages)code;
            switch (msg)
            {
                case GoogleTokenMessages.MSG_GET_AUTH:
                    {
                        // ClientLogin URL-encodes the form values itself.
                        string username = Marshal.PtrToStringAnsi(user);
                        string password = Marshal.PtrToStringAnsi(pass);
                        IntPtr retPtr = IntPtr.Zero;
                        try
                        {
                            // Create a client login account.
                            var account = new ClientLogin();
                            // Authenticates for the mail service; an authentication refusal or a
                            // network failure lands in the two empty catch blocks below and leaves
                            // retPtr at zero.
                            GoogleAuthTicket ticket = account.Authenticate("GOOGLE", username,
                                password, "mail", "Melvizo-CalreFen-1.0");
                            
                            // Copies the token into unmanaged memory that outlives this call; the
                            // engine owns it until it passes the same pointer back as user with
                            // MSG_FREE_AUTH.
                            retPtr = Marshal.StringToHGlobalAnsi(ticket.Auth);
                        }
                        catch (GoogleAuthenticationException) { }
                        catch (WebException) { }
                        // IntPtr.Zero tells the engine that no token could be obtained.
                        return retPtr;
                    }
                case GoogleTokenMessages.MSG_FREE_AUTH:
                    {
                        // FreeHGlobal is skipped for a null pointer, so a release request sent
                        // after a failed sign-in is harmless.
                        if (user != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(user);
                        }
                        break;
                    }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Entry point for most engine events. Each case copies the native strings it needs into
        /// managed strings, the JID as ANSI and user-visible text through MarshalStringFromUTF8,
        /// and posts an object array whose slot 0 is the code to CallBackUIThread. The strings are
        /// copied before the post, so the UI thread never reads the native pointers.
        /// </summary>
        private void MainCallback(int jabberCode, IntPtr JidString,
        IntPtr Name, IntPtr GroupName, int show, IntPtr statusString)
        {
            // Array holding only the code, posted for the events whose handler needs nothing else.
            object[] parameters = { jabberCode };
            JabberMessages message = (JabberMessages)jabberCode;
            switch (message)
            {
                case JabberMessages.MSG_JABBERSTATECHANGE:
                    {
                        // For this message the show argument carries the new JabberState, and
                        // JidString carries text handed on to the login form.
                        string jidString = Marshal.PtrToStringAnsi(JidString);
                        object[] temp = { jabberCode, (JabberState)show, jidString };

                        // The (object) cast makes BeginInvoke receive the array as one argument;
                        // passed uncast it would be taken as the argument list itself and spread
                        // over parameters the delegate does not have.
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                // Events that need no payload: their CallBackUIThread cases read only slot 0, or
                // fetch further data from the engine themselves.
                case JabberMessages.MSG_LOGGEDIN:
                case JabberMessages.MSG_KEY_MATCHED:
                case JabberMessages.MSG_END_BUDDYLIST:
                case JabberMessages.MSG_EXIT_APPLICATION:
                case JabberMessages.MSG_DRAW_VIDEO_RECIEVED:
                case JabberMessages.MSG_DRAW_RECEIVE_TV_VIDEO:
                case JabberMessages.MSG_DRAW_VIDEO_SENT:
                case JabberMessages.MSG_VCARD_ERROR:
                case JabberMessages.MSG_MYVCARD_UPDATED:
                case JabberMessages.MSG_GET_STATUS_ERROR:
                case JabberMessages.MSG_GATEWAY_UPDATED:
                case JabberMessages.MSG_SIP_REGISTER_QUERY_UPDATE:
                case JabberMessages.MSG_SIP_REGISTER_QUERY_ERROR:
                case JabberMessages.MSG_CHANGEPASSWORD_SUCCESS:
                case JabberMessages.MSG_CHANGEPASSWORD_ERROR:
                case JabberMessages.MSG_SIPLOGS:

                //ChatRooms
                case JabberMessages.MSG_ROOM_LOOKUP_ERROR:
                    m_containerForm.BeginInvoke(m_uiThreadCallback, (object)parameters); break;
                // statusString carries the subscription type here, and all four strings go through
                // UTF-8 conversion because names and groups can hold non-ASCII text.
                case JabberMessages.MSG_BUDDY_RECEIVED:
                    {
                        string buddyJid = MarshalStringFromUTF8(JidString);
                        string buddyName = MarshalStringFromUTF8(Name);
                        string group = MarshalStringFromUTF8(GroupName);
                        string subscription = MarshalStringFromUTF8(statusString);
                        object[] temp = { jabberCode, buddyJid, buddyName, group, subscription };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                case JabberMessages.MSG_MESSAGE_RECEIVED:
                    {
                        // show carries the MessageReceivedType, which CallBackUIThread unboxes
                        // from slot 2.
                        string jidString = Marshal.PtrToStringAnsi(JidString);
                        string messageText = MarshalStringFromUTF8(statusString);
                        object[] temp = { jabberCode, jidString, show, messageText };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                case JabberMessages.MSG_LOGGEDOUT:
                    {
                        // show is the logout error code and statusString a decimal flag for a
                        // user-requested logout; Convert.ToInt32 turns a null string into 0, but a
                        // non-numeric string throws FormatException.
                        object[] temp = { jabberCode, show, Convert.ToInt32(Marshal.PtrToStringAnsi(statusString)) };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                case JabberMessages.MSG_SUBSCRIPTION_RECEIVED:
                    {
                        string jidString = Marshal.PtrToStringAnsi(JidString);
                        object[] temp = { jabberCode, jidString };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                // Frame-size change: show carries the VideoType; a width or height that fails to
                // parse is posted as 0, because TryParse sets its out value to 0 on failure, and
                // hasFlag records only whether the third field parsed.
                case JabberMessages.MSG_RESET_DC:
                    {
                        int width = -1;
                        int height = -1;
                        int flagValue = -1;
                        bool hasFlag = false;
                        int.TryParse(MarshalStringFromUTF8(JidString), out width);
                        int.TryParse(MarshalStringFromUTF8(Name), out height);
                        hasFlag = int.TryParse(MarshalStringFromUTF8(GroupName), out flagValue);
                        object[] temp = { jabberCode, show, width, height, hasFlag };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                case JabberMessages.MSG_SET_SYNC_CAPABILITY:
                    {
                        string jidString = Marshal.PtrToStringAnsi(JidString);
                        object[] temp = { jabberCode, jidString };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                // Both SIP error codes post the same layout, code and UTF-8 text.
                case JabberMessages.MSG_SIP_GATEWAY_ERROR:
                case JabberMessages.MSG_SIP_ERROR:
                    {
                        string jidString = MarshalStringFromUTF8(JidString);
                        object[] temp = { jabberCode, jidString };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                // Name carries the path of the photo file the engine saved, which the UI case
                // stores and loads.
                case JabberMessages.MSG_BUDDYVCARD_UPDATED:
                    {
                        string jstring = Marshal.PtrToStringAnsi(JidString);
                        string photo_name = Marshal.PtrToStringAnsi(Name);
                        object[] temp = { jabberCode, jstring, photo_name };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); break;
                    }
                // statusString holds the saved presence as a decimal number and Name the saved
                // status text; only a present and parseable number produces a success post, any
                // other value is reported to the UI as MSG_GET_STATUS_ERROR.
                case JabberMessages.MSG_GET_STATUS_SUCCESS:
                    {
                        string statusStr = MarshalStringFromUTF8(Name);
                        // The initial 5 never reaches the UI: TryParse overwrites istate, with 0
                        // on failure, and the failure path posts an error instead.
                        int istate = 5;
                        string slastStatusIndex = Marshal.PtrToStringAnsi(statusString);
                        // convert the statusString to ShowStatus
                        if (String.IsNullOrEmpty(slastStatusIndex) == false)
                        {
                            bool bconvert = Int32.TryParse(slastStatusIndex, out istate);
                            if (bconvert) { object[] temp = { jabberCode, statusStr, istate }; m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); }
                            else { object[] temp = { JabberMessages.MSG_GET_STATUS_ERROR }; m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); }
                        }
                        else { object[] temp = { JabberMessages.MSG_GET_STATUS_ERROR }; m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp); }

                    }

                    break;
                case JabberMessages.STOP_MISSEDCALL_TIMER:
                    {
                        object[] temp = { jabberCode };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    }
                    break;
                case JabberMessages.STOP_SMS_MESSAGE_TIMER:
                    {
                        object[] temp = { jabberCode };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    }
                    break;
                // The UI case reads slot 1 as the inviting buddy's JID and slot 2 as the room JID,
                // so JidString carries the inviter and Name the room.
                case JabberMessages.MSG_MUC_INVITE_RECEIVED:
                    {
                        string invite = MarshalStringFromUTF8(JidString);
                        string inviteName = MarshalStringFromUTF8(Name);
                        object[] @params = new object[3];
                        @params[0] = jabberCode; @params[1] = invite; @params[2] = inviteName;
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)@params);
                        break;
                    }
                // Slot 2 is looked up as a buddy by the UI case, which requires that buddy to be
                // in the store already.
                case JabberMessages.MSG_MUC_JOINED:
                    {
                        var roomJid = MarshalStringFromUTF8(JidString);
                        var myJid = MarshalStringFromUTF8(Name);
                        object[] t = { jabberCode, roomJid, myJid };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)t); break;
                    }
                case JabberMessages.MSG_MUC_LEFT:
                    {
                        object[] t = { jabberCode, show };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)t); break;
                    }
                case JabberMessages.MSG_ROOM_LOOKUP_RESPONSE:
                    {
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)parameters);
                        break;
                    }
                #region Info protocol
                // License-check failure, handled by HandleLicenseInfoError.
                case JabberMessages.MSG_INFO_ERROR:
                    {
                        var id = MarshalStringFromUTF8(JidString);
                        var text = MarshalStringFromUTF8(Name);
                        object[] @params = { jabberCode, id, text };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)@params);
                        break;
                    }
                // License expiry, handled by HandleLicenseInfoExpired; only the text reaches the
                // expiry handler.
                case JabberMessages.MSG_INFO_EXPIRED:
                    {
                        var id = MarshalStringFromUTF8(JidString);
                        var text = MarshalStringFromUTF8(Name);
                        var errorCode = MarshalStringFromUTF8(GroupName);
                        object[] @params = { jabberCode, id, text, errorCode };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)@params);
                        break;
                    }
                // JidString carries the license user id and Name a password, both forwarded to
                // HandleLicenseInfoGetUpdate.
                case JabberMessages.MSG_INFO_GET_UPDATE:
                    {
                        var username = MarshalStringFromUTF8(JidString);
                        var pwd = MarshalStringFromUTF8(Name);
                        object[] @params = { jabberCode, username, pwd };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)@params);
                        break;
                    }
                // This code arrives through StatusChangeCallBack, which carries its payload, so
                // nothing is posted from here.
                case JabberMessages.MSG_INFO_SET_UPDATE:
                    {

                        break;
                    }
                #endregion
                #region Placeholders for Removed JABBER MSGS
                // Codes listed explicitly so they are dropped with no UI work, the same as unknown
                // codes under default.
                case JabberMessages.MSG_ROSTER_ADD_ERROR:
                case JabberMessages.MSG_CHANNELCHANGE_ERROR:
                case JabberMessages.MSG_CHANNELLIST_SUCCESS:
                case JabberMessages.MSG_CHANNELLIST_ERROR:
                case JabberMessages.MSG_BALANCE_SUCCESS:
                case JabberMessages.MSG_BALANCE_ERROR:
                case JabberMessages.MSG_LOGGEDOUT_RECONNECT:
                case JabberMessages.MSG_BALANCE_TIMEOUT:
                case JabberMessages.MSG_RECHARGE_SUCCESS:
                case JabberMessages.MSG_RECHARGE_ERROR:
                case JabberMessages.MSG_RECHARGE_TIMEOUT:
                case JabberMessages.MSG_SMS_SUCCESS:
                case JabberMessages.MSG_SMS_ERROR:
                case JabberMessages.MSG_SMS_MESSAGE_REC:
                case JabberMessages.MSG_KEY_TIMEOUT:
                case JabberMessages.MSG_KEY_ERROR:
                case JabberMessages.MSG_RESOURCE_SUCCESS:
                case JabberMessages.MSG_RESOURCE_ERROR:
                case JabberMessages.MSG_OTA_SUCCESS:
                case JabberMessages.MSG_OTA_ERROR:
                case JabberMessages.MSG_LEGACY_REGISTERED:
                case JabberMessages.MSG_GET_SKIN_SUCCESS:
                case JabberMessages.MSG_FACEBOOK_LOGGEDIN:
                case JabberMessages.MSG_FACEBOOK_LOGGEDOUT:
                case JabberMessages.MSG_FACEBOOK_JABBERSTATECHANGE:
                case JabberMessages.MSG_FACEBOOK_BUDDY_RECEIVED:
                case JabberMessages.MSG_FACEBOOK_END_BUDDYLIST:
                case JabberMessages.MSG_FACEBOOK_STATUS_UPDATE:
                case JabberMessages.MSG_FACEBOOK_MESSAGE_RECEIVED:
                case JabberMessages.MSG_FACEBOOK_SUBSCRIPTION_RECEIVED:
                case JabberMessages.MSG_FACEBOOK_BUDDYVCARD_UPDATED:
                case JabberMessages.MSG_FACEBOOK_VCARD_ERROR:
                case JabberMessages.MSG_FACEBOOK_FRIENDS_COMPLETED:
                case JabberMessages.MSG_FACEBOOK_FRIENDS_STARTED:
                case JabberMessages.MSG_FACEBOOK_FRIENDS_IMAGE:
                case JabberMessages.MSG_CLOSE_FACEBOOK_INVITE_FORM:
                case JabberMessages.MSG_FRIENDLIST:
                case JabberMessages.MSG_MESSAGE_RECEIVED_OLD:
                case JabberMessages.MSG_SIP_REGISTERED:
                case JabberMessages.MSG_SIP_UNREGISTERED:
                case JabberMessages.MSG_SIP_REGISTER_ERROR:
                case JabberMessages.MSG_SIP_UNREGISTER_ERROR:
                case JabberMessages.MSG_SIP_CALL_ERROR:
                case JabberMessages.MSG_MUC_JOIN_ERROR:
                case JabberMessages.MSG_MUC_LEAVE_ERROR:
                case JabberMessages.MSG_MUC_STATUS_UPDATE:
                case JabberMessages.MSG_MUC_LOOKUP_RESPONSE:
                case JabberMessages.MSG_CHATROOM_DISCOVERED:
                    break;
                #endregion
                default:
                    break;
            }
        }
        /// <summary>
        /// Presence callback with a fixed 20-value layout. Every string is converted through
        /// MarshalStringFromUTF8 up front; status updates are posted in that full layout, while the
        /// license update reuses some of the same arguments in a shorter array.
        /// </summary>
        public void StatusChangeCallBack(int jabberCode, IntPtr jidStr, int pri, int show, IntPtr status, IntPtr nick, IntPtr photo_hash, bool available, int e_code, IntPtr e_str, bool feedback_probation, bool know_capabilities, bool voice_capability, bool pmuc_capability_, bool video_capability, bool camera_capability, bool fileshare_capability, bool is_google_client, IntPtr version, IntPtr sent_time)
        {

            var messageCode = (JabberMessages)jabberCode;

            var jid = MarshalStringFromUTF8(jidStr);
            var stat = MarshalStringFromUTF8(status);
            var nickname = MarshalStringFromUTF8(nick);
            var photoHash = MarshalStringFromUTF8(photo_hash);
            var error = MarshalStringFromUTF8(e_str);
            var clientVersion = MarshalStringFromUTF8(version);
            var sentTime = MarshalStringFromUTF8(sent_time);
            // Index layout that the MSG_STATUS_UPDATE and MSG_MUC_STATUS_UPDATE cases in
            // CallBackUIThread unpack slot by slot: 1 jid, 2 priority, 3 show, 4 status, 5 nick, 6
            // photo hash, 7 available, 8 and 9 error, 10 to 17 flags, 18 version, 19 sent time.
            object[] parameters = { jabberCode, jid, pri, show, stat, nickname, photoHash, available, e_code, error, feedback_probation, know_capabilities, voice_capability, pmuc_capability_, video_capability, camera_capability, fileshare_capability, is_google_client, clientVersion, sentTime };
            switch (messageCode)
            {
                // Both presence codes share the layout; the UI side sends MUC presence to
                // HandleMucStatusUpdate and all other presence to HandleStatusUpdate.
                case JabberMessages.MSG_STATUS_UPDATE:
                case JabberMessages.MSG_MUC_STATUS_UPDATE:
                    {
                        this.m_containerForm.BeginInvoke(this.m_uiThreadCallback, (object)parameters);
                        break;

                    }
                case JabberMessages.MSG_INFO_SET_UPDATE:
                    {
                        // Re-packs the license data sent through presence arguments: jid is the
                        // license type, status the expiry date, nick the version, error string the
                        // user id, client version the URL and feedback_probation the upgrade flag,
                        // matching the MSG_INFO_SET_UPDATE case in CallBackUIThread.
                        object[] info = { jabberCode, jid, stat, nickname, error, clientVersion, feedback_probation };
                        this.m_containerForm.BeginInvoke(this.m_uiThreadCallback, (object)info);
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Network statistics callback; each message reuses the numeric arguments differently, and
        /// CallBackUIThread unboxes them with the same types they are posted with here.
        /// </summary>
        private void NetworkQualityCallBack(int jabberCode, IntPtr jid, double myFractionLost, double recieverFractionLost,
        uint cumLost, uint extMax, uint jitter, long byteSent, long packetSent, long bytesRecieved, long packetRecieved, double rxBitrate,double txBitrate)
        {
            var message = (JabberMessages)jabberCode;

            switch (message)
            {
                case JabberMessages.MSG_RTT_RECIEVED:
                    {
                        var jidString = Marshal.PtrToStringAnsi(jid);
                        // The round-trip time travels in the cumLost argument; the UI case unboxes
                        // slot 2 as a uint and stores it as the buddy's RTT.
                        object[] p = { jabberCode, jidString, cumLost };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)p);

                    }
                    break;

                case JabberMessages.MSG_FPS_RECVD:
                    {
                        // The two frame-rate figures travel in cumLost and extMax and are handed
                        // to SetFps of the active audio/video buddy.
                        object[] p = { jabberCode, cumLost, extMax };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)p);
                    }
                    break;
                case JabberMessages.MSG_CHANNEL_QUALITY_AUDIO:
                case JabberMessages.MSG_CHANNEL_QUALITY_VIDEO:
                    {
                        var jidString = Marshal.PtrToStringAnsi(jid);
                        // Thirteen slots: 2 and 3 are loss fractions, 4 to 6 cumulative loss,
                        // extended max and jitter, 7 to 10 byte and packet counters and 11 and 12
                        // the receive and send bitrates.
                        object[] p = {jabberCode,jidString,myFractionLost,recieverFractionLost,cumLost,extMax,jitter, byteSent,
                                      packetSent,bytesRecieved,packetRecieved,rxBitrate,txBitrate };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)p);
                    }
                    break;

            }
        }

        /// <summary>
        /// Reports that call or chat focus moved from one JID to another; a null pointer on either
        /// side becomes an empty string, which the UI case turns back into a null Jid.
        /// </summary>
        private void AudioVideoFocusChangeCallBack(IntPtr newJid, IntPtr oldJid, int newSessionType, int oldSessionType)
        {
            string newStr;
            if (newJid != IntPtr.Zero)
            {
                newStr = Marshal.PtrToStringAnsi(newJid);
            }
            else
            {
                newStr = string.Empty;
            }
            string oldStr;
            if (oldJid != IntPtr.Zero)
            {
                oldStr = Marshal.PtrToStringAnsi(oldJid);
            }
            else
            {
                oldStr = string.Empty;
            }
            // Slot 0 here holds the enum value itself rather than the raw int; both unbox the same
            // way to JabberMessages in CallBackUIThread.
            object[] temp = { JabberMessages.MSG_AUDIOVIDEO_FOCUSCHANGE, newStr, oldStr, newSessionType, oldSessionType };
            m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
        }
        /// <summary>
        /// Call state callback; for every handled state the video argument carries the
        /// AudioVideoSessionType, and for MSG_CHANNEL_STATE a channel state value instead.
        /// </summary>
        private void AudioVideoStateChangeCallBack(int stateCall, IntPtr Jid, IntPtr name, IntPtr number, int video)
        {
            JabberMessages jmessage = (JabberMessages)stateCall;
            switch (jmessage)
            {
                case JabberMessages.MSG_IN_AUDIOVIDEO:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        string nameString = Marshal.PtrToStringAnsi(name);
                        string numberString = Marshal.PtrToStringAnsi(number);
                        // name and number are filled for calls arriving through the SIP gateway
                        // and feed the caller text built in HandleInAudioVideo.
                        object[] temp = { stateCall, jidString, nameString, numberString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
                case JabberMessages.MSG_OUT_AUDIOVIDEO:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        object[] temp = { stateCall, jidString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
                case JabberMessages.MSG_AUDIOVIDEO_ACCEPTED:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        object[] temp = { stateCall, jidString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
                case JabberMessages.MSG_AUDIOVIDEO_AWNSERED:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        object[] temp = { stateCall, jidString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
                case JabberMessages.MSG_AUDIOVIDEO_RECTERMINATE:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        object[] temp = { stateCall, jidString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
                case JabberMessages.MSG_AUDIOVIDEO_MYTERMINATE:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        object[] temp = { stateCall, jidString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
                case JabberMessages.MSG_CHANNEL_STATE:
                    {
                        string jidString = Marshal.PtrToStringAnsi(Jid);
                        object[] temp = { stateCall, jidString, video };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)temp);
                    } break;
            }
        }

        /// <summary>
        /// File transfer callback; the meaning of type changes with the message, holding the
        /// transfer state for MSG_FILESTATE and the progress value for MSG_FILEPROGRESS.
        /// </summary>
        private void FileShareCallBack(int jabbercode, int id, int type, int fileCount, int folderCount, int imageCount, IntPtr filename, IntPtr jid, IntPtr status, IntPtr anychar, bool one)
        {
            var messageCode = (JabberMessages)jabbercode;
            switch (messageCode)
            {
                case JabberMessages.MSG_FILESTATE:
                    {
                        var j = Marshal.PtrToStringAnsi(jid);
                        // type carries the FileTranferState.
                        object[] parameters = { jabbercode, id, type, j };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)parameters);
                        break;
                    }
                case JabberMessages.MSG_FILEPROGRESS:
                    {
                        var fileName = Marshal.PtrToStringAnsi(filename);
                        var j = Marshal.PtrToStringAnsi(jid);
                        // type carries the progress value, which the UI case passes to
                        // SetFileShareProgress.
                        object[] parameters = { jabbercode, id, type, fileName, j };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)parameters);
                        break;
                    }
                case JabberMessages.MSG_FILESHAREINIT:
                    {
                        var fileName = Marshal.PtrToStringAnsi(filename);
                        var j = Marshal.PtrToStringAnsi(jid);
                        var str = Marshal.PtrToStringAnsi(status);
                        var c = Marshal.PtrToStringAnsi(anychar);

                        // The UI case reads slot 7 as the buddy JID, slot 9, taken from anychar,
                        // as the size description shown to the user, and slot 10 as the
                        // single-item flag.
                        object[] parameters = { jabbercode, id, type, fileCount, folderCount, imageCount, fileName, j, str, c,one };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)parameters);
                        break;
                    }
                case JabberMessages.MSG_FILESHARE_MANIFESTUPDATE:
                    {
                        var fileName = Marshal.PtrToStringAnsi(filename);

                        // Sent when the engine's manifest changes; the UI case re-reads the
                        // manifest and renames the tracked transfer.
                        object[] parameters = { jabbercode, id, fileName };
                        m_containerForm.BeginInvoke(m_uiThreadCallback, (object)parameters);
                        break;
                    }
            }
        }
        #endregion
        #region UI Thread Function-CALLBACKS
        /// <summary>
        /// Runs on the container form's thread, posted by the native callbacks or called directly
        /// by LogoutJabber, and dispatches on the code in parameters[0]. Each case unboxes the
        /// slots in the exact layout its callback built; unboxing to another type throws
        /// InvalidCastException, so a change to a callback's array needs the same change in the
        /// matching case here.
        /// </summary>
        public void CallBackUIThread(params object[] parameters)
        {
            var messageCode = (JabberMessages)parameters[0];
            switch (messageCode)
            {
                case JabberMessages.MSG_LOGGEDIN:
                    {
                        // A successful login resets the back-off, so the next unexpected
                        // disconnect retries after 2 seconds again.
                        m_numLoginRetry = 0;
                        HandleLoggedIn();
                        break;
                    }
                case JabberMessages.MSG_JABBERSTATECHANGE:
                    {
                        // Stored before anything else, since AddToHoldCallArray, RegisterSip and
                        // the retry handlers test m_jabberState for STATE_OPEN.
                        m_jabberState = (JabberState)(parameters[1]);
                        // The login form may already be gone once the main form is shown, so the
                        // state is only forwarded when it exists.
                        if (m_containerForm.LoginForm != null)
                        {
                            m_containerForm.LoginForm.HandleJabberStateChange(m_jabberState, (String)(parameters[2]));
                        }
                        break;
                    }
                case JabberMessages.MSG_BUDDY_RECEIVED:
                    {
                        var buddyJid = new Jid((String)(parameters[1]));
                        string buddyName = (String)(parameters[2]);
                        string group = (String)(parameters[3]);
                        string subscriptionType = (String)(parameters[4]);
                        HandleBuddyRecieved(buddyJid, buddyName, group, subscriptionType);
                        break;
                    }
                case JabberMessages.MSG_STATUS_UPDATE:
                    {
                        var jid = new Jid((string)parameters[1]);
                        int priority = (int)parameters[2];
                        int show = (int)parameters[3];
                        string statusstring = (string)parameters[4];
                        string nick = (string)parameters[5];
                        string photo_hash = (string)parameters[6];
                        bool available = (bool)parameters[7];
                        int e_code = (int)parameters[8];
                        string e_str = (string)parameters[9];
                        bool feedback_probation = (bool)parameters[10];
                        bool know_capabilities = (bool)parameters[11];
                        bool voice_capability = (bool)parameters[12];
                        bool pmuc_capability_ = (bool)parameters[13];
                        bool video_capability = (bool)parameters[14];
                        bool camera_capability = (bool)parameters[15];
                        bool fileshare_capability = (bool)parameters[16];
                        bool is_google_client = (bool)parameters[17];
                        var version = (string)parameters[18];
                        var sentTime = (string)parameters[19];

                        // Rebuilds the presence as a Status object for the buddy store; the cast
                        // of show to ShowStatus works because the engine's show values are used
                        // directly as ShowStatus values.
                        var status = new Status { Jid = jid, KnowCapabilities = know_capabilities, VoiceCapability = voice_capability, VideoCapability = video_capability,
                            FileShareCapability = fileshare_capability, IsGoogleClient = is_google_client, FeedbackProbation = feedback_probation, PhotoHash = photo_hash,
                            status = statusstring, pmuc_capability = pmuc_capability_, Show = (ShowStatus)show, Available = available, camera_capability = camera_capability, Priority = priority,
                            Nick = nick, SentTime = sentTime, Version = version
                        };
                        status.SetError(e_code, e_str);

                        HandleStatusUpdate(status);

                        break;
                    }
                case JabberMessages.MSG_MESSAGE_RECEIVED:
                    {
                        var jid = new Jid((String)(parameters[1]));
                        var type = (MessageReceivedType)(parameters[2]);
                        string msg = (String)parameters[3];
                        Buddy buddy = null;
                        // Messages from JIDs not in the buddy store are dropped.
                        if (jid != null && (buddy = m_buddyStore.GetBuddy(jid)) != null)
                        {
                            // Messages from the SIP gateway buddy are call-control text, not chat,
                            // so they never reach the chat history.
                            Jid sipJid = GetSIPServer();
                            if (sipJid != null && jid.BareEquals(sipJid))
                            {
                                // A balance reply is shown after the prefix is removed: a message
                                // of "sip_balance =12.50" becomes "12.50" in the box.
                                string predefinedString = "sip_balance =";
                                if (msg.Contains(predefinedString))
                                {
                                    msg = msg.Replace(predefinedString, string.Empty);
                                    MessageBox.Show("Your Call Credit is " + msg, "Balance", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                // Other gateway messages update the dialer's call state, but only
                                // while that buddy's call is not inactive.
                                if (!buddy.IsCallInactive)
                                {
                                    UpdateCallStatus(jid, msg);
                                }
                            }
                            else
                            {
                                // The false argument marks the message as live rather than
                                // delayed.
                                HandleMessageReceived(jid, msg, type, false);
                            }
                        }
                        break;
                    }

                case JabberMessages.MSG_LOGGEDOUT:
                    {
                        HandleLoggedOut((int)(parameters[1]), (int)(parameters[2]));
                        break;
                    }
                case JabberMessages.MSG_AUDIOVIDEO_FOCUSCHANGE:
                    {
                        Jid newJid = null; Jid oldJid = null;
                        String newStr = (String)parameters[1];
                        String oldStr = (String)parameters[2];
                        // Empty strings, which the callback made from null pointers, stay as null
                        // Jids, so HandleAudioVideoFocusChange skips that side.
                        if (!string.IsNullOrEmpty(newStr))
                        {
                            newJid = new Jid(newStr);
                        }
                        if (!string.IsNullOrEmpty(oldStr))
                        {
                            oldJid = new Jid((String)parameters[2]);
                        }
                        AudioVideoSessionType newType = (AudioVideoSessionType)(parameters[3]);
                        AudioVideoSessionType oldType = (AudioVideoSessionType)(parameters[4]);
                        HandleAudioVideoFocusChange(newJid, oldJid, newType, oldType);
                        break;
                    }
                case JabberMessages.MSG_IN_AUDIOVIDEO:
                    {
                        // Arguments in HandleInAudioVideo's order: JID, code, session type from
                        // slot 4, number from slot 3, name from slot 2.
                        HandleInAudioVideo(new Jid((String)(parameters[1])), (int)parameters[0], (AudioVideoSessionType)(parameters[4]), (String)(parameters[3]), (String)(parameters[2]));
                        break;
                    }
                case JabberMessages.MSG_OUT_AUDIOVIDEO:
                    {
                        HandleOutAudioVideo(new Jid((String)(parameters[1])), (AudioVideoSessionType)(parameters[2]));
                        break;
                    }
                case JabberMessages.MSG_AUDIOVIDEO_ACCEPTED:
                case JabberMessages.MSG_AUDIOVIDEO_AWNSERED:
                    {
                        // Accepted and answered lead to the same handling, which receives the JID
                        // as a string.
                        HandleAudioVideoAnsweredorAccepted((String)(parameters[1]), (AudioVideoSessionType)(parameters[2]));
                        break;
                    }
                case JabberMessages.MSG_AUDIOVIDEO_MYTERMINATE:
                case JabberMessages.MSG_AUDIOVIDEO_RECTERMINATE:
                    {
                        // A call ended locally or remotely goes through the same termination path,
                        // which also writes the call log.
                        HandleAudioVideoTerminate(new Jid((String)(parameters[1])), (AudioVideoSessionType)(parameters[2]));
                        break;
                    }
                case JabberMessages.MSG_CHANNEL_STATE:
                    {
                        var jid = new Jid((String)parameters[1]);
                        Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                        if (retBuddy != null)
                        {
                            // The raw channel state is kept on the buddy for other code to read;
                            // no UI is updated here.
                            retBuddy.ChannelState = (int)parameters[2];
                        }
                        break;
                    }
                case JabberMessages.MSG_CHANNEL_QUALITY_AUDIO:
                    {
                        var jid = new Jid((String)parameters[1]);

                        Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                        // Statistics for a JID not in the store are dropped before any unboxing of
                        // the figures.
                        if (retBuddy == null) { break; }
                        ChannelInfo cInfo;
                        cInfo.myFractionLost = (double)parameters[2];
                        cInfo.recieverfractionLost = (double)parameters[3];
                        cInfo.cumLost = (uint)parameters[4];
                        cInfo.extMax = (uint)parameters[5];
                        cInfo.jitter = (uint)parameters[6];
                        cInfo.rxBitrate = (double)parameters[11];
                        cInfo.txBitrate = (double)parameters[12];
                        // The counters are passed in reverse slot order: packets received, bytes
                        // received, packets sent, bytes sent.
                        retBuddy.RefreshNetworkStatsAudio((long)parameters[10], (long)parameters[9], (long)parameters[8], (long)parameters[7]);
                        Jid sipJid = GetSIPServer();
                        // Quality for the SIP gateway is shown in the dialer tab, for anyone else
                        // in that buddy's chat form, and dropped when the target UI does not
                        // exist.
                        if (sipJid != null && jid.BareEquals(sipJid))
                        {
                            if (m_containerForm.MainForm == null || m_containerForm.MainForm.DialerTab == null) { break; }
                            m_containerForm.MainForm.DialerTab.UpdateChannelQuality(JabberMessages.MSG_CHANNEL_QUALITY_AUDIO,
                           cInfo);
                        }
                        else
                        {
                            if (retBuddy.m_audioVideoChatForm == null || retBuddy.m_audioVideoChatForm.IsDisposed)
                            {
                                break;
                            }
                            retBuddy.m_audioVideoChatForm.AudioVideoControl.UpdateChannelQuality(JabberMessages.MSG_CHANNEL_QUALITY_AUDIO,
                               cInfo);
                        }
                        break;
                    }
                case JabberMessages.MSG_CHANNEL_QUALITY_VIDEO:
                    {
                        // Same as the audio case, but updates the video statistics and reports the
                        // video quality code.
                        var jid = new Jid((String)parameters[1]);
                        Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                        if (retBuddy == null) { break; }
                        ChannelInfo cInfo;
                        cInfo.myFractionLost = (double)parameters[2];
                        cInfo.recieverfractionLost = (double)parameters[3];
                        cInfo.cumLost = (uint)parameters[4];
                        cInfo.extMax = (uint)parameters[5];
                        cInfo.jitter = (uint)parameters[6];
                        cInfo.rxBitrate = (double)parameters[11];
                        cInfo.txBitrate = (double)parameters[12];
                        retBuddy.RefreshNetworkStatsVideo((long)parameters[10], (long)parameters[9], (long)parameters[8], (long)parameters[7]);
                        Jid sipJid = GetSIPServer();
                        if (sipJid != null && jid.BareEquals(sipJid))
                        {
                            if (m_containerForm.MainForm == null || m_containerForm.MainForm.DialerTab == null) { break; }
                            m_containerForm.MainForm.DialerTab.UpdateChannelQuality(JabberMessages.MSG_CHANNEL_QUALITY_VIDEO,
                               cInfo);
                        }
                        else
                        {
                            if (retBuddy.m_audioVideoChatForm == null || retBuddy.m_audioVideoChatForm.IsDisposed)
                            {
                                break;
                            }
                            retBuddy.m_audioVideoChatForm.AudioVideoControl.UpdateChannelQuality(JabberMessages.MSG_CHANNEL_QUALITY_VIDEO,
                               cInfo);
                        }
                        break;
                    }

                case JabberMessages.MSG_SUBSCRIPTION_RECEIVED:
                    {
                        // Subscription request from another user.
                        var subscribedTo = (String)parameters[1];
                        var jid = new Jid(subscribedTo);
                        Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                        if (retBuddy != null)
                        {
                            // A request from someone already in the store is accepted at once and
                            // the buddy is re-added so the roster entry is refreshed.
                            SendSubScription(subscribedTo, true);
                            string nickName = retBuddy.BuddyName;
                            // A buddy without a nickname goes by the JID's node: that is sent as
                            // no nickname, so it is not stored as one.
                            if (nickName.Equals(retBuddy.GetBuddyId().node()))
                            {
                                nickName = string.Empty;
                            }
                            AddNewBuddy(subscribedTo, nickName);
                        }
                        else
                        {
                            // For unknown JIDs, only the licensing domain is accepted
                            // automatically; everything else goes to the subscription dialog for
                            // the user to decide.
                            if (jid.domain().Equals(LICENSING_SERVER))
                            {
                                SendSubScription(subscribedTo, true);
                                AddNewBuddy(subscribedTo, "");
                            }
                            else
                            {
                                SubscriptionRecievedForm.GetSubscriptionDialogue(subscribedTo);
                            }
                        }
                        // During a full-screen chat the dialog is not shown; the chat control's
                        // buddy timer is started instead.
                        if (IsAnyBuddyOnFullScreenChat())
                        {
                            m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.StartBuddyTimer();
                        }
                        else
                        {
                            SubscriptionRecievedForm.ShowSubscriptionDialogue();
                        }
                        break;
                    }

                case JabberMessages.MSG_DRAW_VIDEO_RECIEVED:
                    {
                        // The engine has decoded a frame; GetVideoBuffer pulls and draws it.
                        GetVideoBuffer(JabberMessages.MSG_DRAW_VIDEO_RECIEVED);
                        break;
                    }
                case JabberMessages.MSG_DRAW_RECEIVE_TV_VIDEO:
                    {
                        GetVideoBuffer(JabberMessages.MSG_DRAW_RECEIVE_TV_VIDEO);
                        break;
                    }
                case JabberMessages.MSG_DRAW_VIDEO_SENT:
                    {
                        GetVideoBufferSent(JabberMessages.MSG_DRAW_VIDEO_SENT);
                        break;
                    }
                case JabberMessages.MSG_BUDDYVCARD_UPDATED:
                    {
                        // Slot 2 holds the photo file the engine saved for this JID.
                        var photoname = (String)parameters[2];
                        var jid = new Jid((String)parameters[1]);
                        // The path is stored before any check, so it is remembered even when the
                        // file cannot be loaded.
                        m_regConfig.SetFileAvtaar(jid, photoname);
                        try
                        {
                            if (m_myJid.BareEquals(jid))
                            {
                                // A missing file ends the whole callback, not just this case.
                                if (!File.Exists(photoname))
                                {
                                    return;
                                }
                                // Copying into a new Bitmap and then disposing the loaded image
                                // releases the file, since GDI+ keeps a file loaded with
                                // Image.FromFile locked until that image is disposed.
                                Image myAvatar = Image.FromFile(photoname);
                                m_myAvatar = new Bitmap(myAvatar);

                                if (m_containerForm.MainForm != null)
                                {
                                    m_containerForm.MainForm.SetAvatar();
                                }
                                // The own avatar is hashed and broadcast so contacts see the new
                                // picture.
                                CalculateHashAndBroadcast(myAvatar);
                                myAvatar.Dispose();
                            }
                            else
                            {
                                var retBuddy = m_buddyStore.GetBuddy(jid);
                                // A photo for a JID not in the store is ignored.
                                if (retBuddy == null) { return; }
                                if (!File.Exists(photoname))
                                {
                                    return;
                                }
                                Image fileAvatar = Image.FromFile(photoname);
                                Bitmap bitmap = new Bitmap(fileAvatar);
                                retBuddy.AvatarImage = bitmap;
                                // The bitmap replaces the buddy's avatar in the list and, below,
                                // in an open chat form.
                                m_containerForm.MainForm.BuddyListTab.UpdateBuddyList(retBuddy, true, UpdateBuddiesInBuddyList.Update);

                                if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                                {
                                    retBuddy.m_audioVideoChatForm.AudioVideoControl.SetAnimationBox(bitmap);
                                }

                                fileAvatar.Dispose();
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                        }

                    }
                    break;
                case JabberMessages.MSG_MYVCARD_UPDATED:
                    {
                        string photo = string.Empty;

                        // The own photo path comes from the registry entry written by earlier
                        // vCard updates.
                        m_regConfig.GetFileAvtaar(m_myJid, ref photo);
                        if (!File.Exists(photo))
                        {
                            return;
                        }

                        try
                        {
                            Image myAvatar = Image.FromFile(photo);
                            m_myAvatar = new Bitmap(myAvatar);

                            if (m_containerForm.MainForm != null)
                            {
                                m_containerForm.MainForm.SetAvatar();
                            }
                            CalculateHashAndBroadcast(myAvatar);
                            myAvatar.Dispose();
                        }
                        catch (OutOfMemoryException)
                        {
                        }

                    } break;
                case JabberMessages.MSG_GET_STATUS_SUCCESS:
                    {
                        // Start-up reply with the presence saved on the server.
                        string iStatus = (string)parameters[1];
                        ShowStatus show = (ShowStatus)parameters[2];

                        // A presence set automatically for a call may have been saved in either
                        // supported language, so both the English and the Arabic forms are
                        // checked.
                        var culture = new CultureInfo("en-US");
                        var arabicCulture = new CultureInfo("ar-JO");

                        if (iStatus.Equals(m_resourceManager.GetString("IDS_ONCALL", culture)) ||
                            iStatus.Equals(m_resourceManager.GetString("IDS_WATCHINGTV", culture))
                            ||
                            (iStatus.Equals(m_resourceManager.GetString("IDS_ONCALL", arabicCulture)) ||
                            iStatus.Equals(m_resourceManager.GetString("IDS_WATCHINGTV", arabicCulture))))
                        {
                            // Such a call status is replaced by the IDS_ONCALREFEN text and
                            // online, so the user does not start a session still marked as being
                            // on a call.
                            iStatus = m_resourceManager.GetString("IDS_ONCALREFEN");
                            show = ShowStatus.SHOW_ONLINE;
                        }
                        culture = null;
                        arabicCulture = null;

                        // Stored in the same fields GetStatus hands out and clears.
                        m_statusString = iStatus;
                        m_statusIndex = show;
                        if (m_containerForm.MainForm == null) { break; }
                        m_containerForm.MainForm.SetMyInitialStatus();
                    }
                    break;
                case JabberMessages.MSG_GET_STATUS_ERROR:
                    {
                        // Assumes the main form exists.
                        m_containerForm.MainForm.SetMyStatusOnError();
                    }
                    break;
                case JabberMessages.STOP_MISSEDCALL_TIMER:
                    {
                        m_containerForm.MainForm.StopAnimationMissed();
                    }
                    break;
                case JabberMessages.MSG_FILESTATE:
                    {
                        // Transfer state change for a known transfer id.
                        var id = (int)parameters[1];
                        var type = (FileTranferState)parameters[2];
                        var buddyJid = (string)parameters[3];
                        var buddy = m_buddyStore.GetBuddy(new Jid(buddyJid));

                        // An unknown buddy ends the whole callback.
                        if (buddy == null) { return; }

                        // When a transfer starts, any full-screen chat is left and the buddy's
                        // chat form is opened or created so the transfer appears in it.
                        if (type == FileTranferState.FT_STARTED)
                        {
                            if (IsAnyBuddyOnFullScreenChat())
                            {
                                ExitFullScreenChat();
                            }
                            if (buddy.m_audioVideoChatForm == null || buddy.m_audioVideoChatForm.IsDisposed)
                            {
                                buddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, buddy);
                            }
                            buddy.m_audioVideoChatForm.Show();
                            buddy.m_audioVideoChatForm.AudioVideoControl.TransferStarted(id);
                        }
                        else
                        {
                            if (buddy.m_audioVideoChatForm != null && !buddy.m_audioVideoChatForm.IsDisposed)
                            {
                                switch (type)
                                {
                                    // Cancellations and failures end tracking of the transfer; the
                                    // bool passed to CancelFileTransfer is true for a local and
                                    // false for a remote cancel.
                                    case FileTranferState.FT_LOCALCANCEL:
                                        buddy.m_audioVideoChatForm.AudioVideoControl.CancelFileTransfer(id, true);
                                        buddy.RemoveFromFileIdStruct(id);
                                        break;
                                    case FileTranferState.FT_REMOTECANCEL:
                                        // A remote cancel also closes any incoming-file dialog
                                        // still waiting for the user.
                                        HideIncomingFileDialog(id);
                                        buddy.m_audioVideoChatForm.AudioVideoControl.CancelFileTransfer(id, false);
                                        buddy.RemoveFromFileIdStruct(id);
                                        break;
                                    // Unlike the other outcomes, completion does not call
                                    // RemoveFromFileIdStruct.
                                    case FileTranferState.FT_COMPLETE:
                                        buddy.m_audioVideoChatForm.AudioVideoControl.TransferComplete(id);
                                        break;
                                    case FileTranferState.FT_FALIURE:
                                        buddy.m_audioVideoChatForm.AudioVideoControl.TransferFailure(id);
                                        buddy.RemoveFromFileIdStruct(id);
                                        break;
                                }
                                // Any outcome other than start marks the buddy as no longer
                                // sharing this id.
                                buddy.SetNotSharingFile(id);
                            }
                            else
                            {
                                // Without an open chat form, only a remote cancel needs handling,
                                // to close a pending dialog.
                                if (type == FileTranferState.FT_REMOTECANCEL)
                                {
                                    HideIncomingFileDialog(id);
                                }
                            }
                        }
                    }
                    break;
                case JabberMessages.MSG_FILEPROGRESS:
                    {
                        var id = (int)parameters[1];
                        // Slot 2 holds the progress value the callback sent in its type argument.
                        var progress = (int)parameters[2];
                        var filenameSent = (string)parameters[3];
                        var buddyJid = (string)parameters[4];
                        var buddy = m_buddyStore.GetBuddy(new Jid(buddyJid));
                        if (buddy == null) { break; }
                        if (buddy.m_audioVideoChatForm != null && !buddy.m_audioVideoChatForm.IsDisposed)
                        {
                            buddy.m_audioVideoChatForm.AudioVideoControl.SetFileShareProgress(id, filenameSent, progress);
                        }
                        break;
                    }
                case JabberMessages.MSG_FILESHAREINIT:
                    {
                        var id = (int)parameters[1];
                        // With file transfer disabled in the settings, every offer is refused at
                        // once and no UI is shown.
                        if (m_settings.disableFileTransfer)
                        {
                            DenyFile(id);
                            break;
                        }
                        ManifestStruct[] manifestItem = null;
                        // The manifest of the offered transfer is fetched from the engine; it
                        // stays null when the engine supplies none.
                        m_mainAppWrapper.GetMainFestItemList(ref manifestItem);
                        var type = (FileTranferState)(int)parameters[2];
                        var fileCount = (int)parameters[3];
                        var folderCount = (int)parameters[4];
                        var imageCount = (int)parameters[5];
                        var buddyJid = new Jid((string)parameters[7]);
                        var manifest_size_desc = (string)parameters[9];
                        var one = (bool)parameters[10];
                        var buddy = m_buddyStore.GetBuddy(buddyJid);
                        if (buddy == null) { break; }
                        buddy.SetSharingFile(id);
                        string secondLine = string.Empty;
                        string firstLine = m_resourceManager.GetString("IDS_WANT_TO_ACCEPT_THE_FILE");
                        // Builds the descriptive sentence into secondLine and returns a short list
                        // of the file names.
                        string fileNames = GetFileShareString(fileCount, folderCount, imageCount, manifest_size_desc, type, ref secondLine, buddy.BuddyName, manifestItem);
                        // Falls back to a fixed label when the sentence could not be built.
                        if (string.IsNullOrEmpty(secondLine))
                        {
                            secondLine = "Share File";
                        }
                        switch (type)
                        {
                            // Incoming offer: the question text becomes plural when the offer
                            // holds more than one item.
                            case FileTranferState.FT_RECINIT:
                                buddy.SetFileSharedByMe(id, false);
                                if (!one)
                                {
                                    firstLine = m_resourceManager.GetString("IDS_WANT_TO_ACCEPT_THE_FILES");
                                }
                                // The offer appears inside the chat form only when that form is
                                // open, visible and not minimized; otherwise a separate dialog is
                                // shown.
                                if (buddy.m_audioVideoChatForm != null && !buddy.m_audioVideoChatForm.IsDisposed && buddy.m_audioVideoChatForm.WindowState != FormWindowState.Minimized && buddy.m_audioVideoChatForm.Visible)
                                {
                                    buddy.m_audioVideoChatForm.AudioVideoControl.FileSharedRecvInit(id, secondLine, firstLine);
                                    // During a full-screen chat the separate dialog is shown as
                                    // well, since the chat form itself is covered.
                                    if (IsAnyBuddyOnFullScreenChat() || IsTvBuddyActiveOnFullscreen())
                                    {
                                        ShowIncomingFileDialogue(id, secondLine, firstLine);
                                    }
                                }
                                else
                                {
                                    ShowIncomingFileDialogue(id, secondLine, firstLine);
                                }
                                break;
                            // Outgoing offer: only an open chat form is told about it.
                            case FileTranferState.FT_SENDINIT:
                                buddy.SetFileSharedByMe(id, true);
                                if (buddy.m_audioVideoChatForm != null && !buddy.m_audioVideoChatForm.IsDisposed)
                                {
                                    buddy.m_audioVideoChatForm.AudioVideoControl.FileSharedSendInit(secondLine, id);
                                }
                                break;
                        }

                        // The transfer is remembered with the first manifest entry's name and
                        // type.
                        if (manifestItem != null)
                        {
                            buddy.AddToFileIdStruct(id, manifestItem[0].FileName, one, manifestItem[0].FileType, secondLine, fileNames);
                        }
                        break;
                    }
                case JabberMessages.MSG_FILESHARE_MANIFESTUPDATE:
                    {
                        ManifestStruct[] manifestItem = null;
                        m_mainAppWrapper.GetMainFestItemList(ref manifestItem);
                        var id = (int)parameters[1];
                        var buddyJid = (string)parameters[2];
                        var buddy = m_buddyStore.GetBuddy(new Jid(buddyJid));
                        if (buddy == null || manifestItem == null) { break; }
                        // Renames the tracked transfer after the first entry of the refreshed
                        // manifest; without a manifest nothing changes.
                        buddy.ChangeFileNameInFileIdStruct(id, manifestItem[0].FileName);
                    }
                    break;
                case JabberMessages.MSG_RTT_RECIEVED:
                    {
                        var jid = new Jid((String)parameters[1]);
                        Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                        if (retBuddy == null) { break; }
                        uint rtt = (uint)parameters[2];
                        // The round-trip time is stored on the buddy and then shown in the dialer
                        // for the SIP gateway or in the buddy's chat form.
                        retBuddy.RTT = rtt;
                        Jid sipServer = GetSIPServer();
                        if (sipServer != null && jid.BareEquals(sipServer))
                        {
                            if (m_containerForm.MainForm == null || m_containerForm.MainForm.DialerTab == null) { break; }
                            m_containerForm.MainForm.DialerTab.SetRTT(rtt);
                        }
                        else
                        {
                            if (retBuddy.m_audioVideoChatForm == null || retBuddy.m_audioVideoChatForm.IsDisposed)
                            {
                                break;
                            }
                            retBuddy.m_audioVideoChatForm.AudioVideoControl.SetRTT(rtt);
                        }
                        break;
                    }
                case JabberMessages.MSG_FPS_RECVD:
                    {
                        // Frame rates only matter for the buddy that has audio/video focus.
                        if (m_activeAudioVideoBuddy == null) { break; }
                        m_activeAudioVideoBuddy.SetFps((uint)parameters[1], (uint)parameters[2]);
                        break;
                    }
                case JabberMessages.MSG_SET_SYNC_CAPABILITY:
                    {
                        var jid = new Jid((String)parameters[1]);
                        if (jid == null) { return; }
                        Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                        if (retBuddy == null) { return; }
                        // Marks the buddy as able to synchronize and immediately starts a
                        // synchronization with it.
                        retBuddy.SyncCapabilty = true;
                        TrySynchronization(jid, true);

                    } break;
                case JabberMessages.MSG_GATEWAY_UPDATED:
                    {
                        // The gateway list is fetched from the engine only now that it has
                        // reported an update.
                        var gatewayItems = new List<SipGatewayItem>();
                        m_mainAppWrapper.GetGatewayItems(ref gatewayItems);
                        if (m_containerForm.MainForm == null || m_containerForm.MainForm.SipTab == null) { break; }
                        m_containerForm.MainForm.SipTab.OnSipGatewayItemUpdated(gatewayItems);
                    }
                    break;
                case JabberMessages.MSG_SIP_GATEWAY_ERROR:
                    {
                        // The error box is shown even when no SIP tab exists to be updated.
                        MessageBox.Show("There was a problem retrieving the sip providers list. Please try again after sometime", "Cannot get the list",
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (m_containerForm == null || m_containerForm.MainForm == null || m_containerForm.MainForm.SipTab == null) { break; }
                        m_containerForm.MainForm.SipTab.OnSipGatewayItemError();
                    }
                    break;
                case JabberMessages.MSG_SIP_REGISTER_QUERY_UPDATE:
                    {
                        var sipInfo = new SIPInfo();
                        // Current registration details come from the engine and go to the SIP tab.
                        m_mainAppWrapper.GetSipInfo(ref sipInfo);
                        if (m_containerForm.MainForm == null || m_containerForm.MainForm.SipTab == null) { break; }
                        m_containerForm.MainForm.SipTab.OnSipRegisterQueryUpdate(sipInfo);
                    }
                    break;
                case JabberMessages.MSG_SIP_REGISTER_QUERY_ERROR:
                    {
                        if (m_containerForm == null || m_containerForm.MainForm == null || m_containerForm.MainForm.SipTab == null) { break; }
                        // A failed registration query is reported to the SIP tab the same way as a
                        // failed gateway list.
                        m_containerForm.MainForm.SipTab.OnSipGatewayItemError();
                    }
                    break;

                case JabberMessages.MSG_SIP_ERROR:
                    {
                        if (m_containerForm.MainForm == null || m_containerForm.MainForm.SipTab == null) { break; }
                        m_containerForm.MainForm.SipTab.OnSipError();
                    }
                    break;

                case JabberMessages.MSG_CHANGEPASSWORD_SUCCESS:
                    {
                        var errorForm = new ErrorBox1Form("Password Successfully Changed");
                        errorForm.SetText("Password Changed");
                        errorForm.ShowDialog();
                    }
                    break;
                case JabberMessages.MSG_CHANGEPASSWORD_ERROR:
                    {
                        var errorForm = new ErrorBox1Form("Password Change Error");
                        errorForm.SetText("Password Change Error");
                        errorForm.ShowDialog();
                    }
                    break;
                case JabberMessages.MSG_SIPLOGS:
                    {
                        var sipLogs = new List<SipLog>();
                        // SIP call logs come from the engine and go straight to the call history
                        // form.
                        m_mainAppWrapper.GetReceivedSipLogs(ref sipLogs);

                        CallHistoryForm.OnSipLogs(sipLogs);
                    }
                    break;
                case JabberMessages.MSG_RESET_DC:
                    {
                        // Slot 1 holds the show value sent as a VideoType; only the active buddy's
                        // sent or received frame size is updated, and other video types change
                        // nothing.
                        var videoType = (VideoType)parameters[1];
                        int width = (int)parameters[2];
                        int height = (int)parameters[3];
                        if (m_activeAudioVideoBuddy != null)
                        {
                            if (videoType == VideoType.VIDEO_SENT)
                            {
                                m_activeAudioVideoBuddy.SentHeight = height;
                                m_activeAudioVideoBuddy.SentWidth = width;
                            }
                            else if (videoType == VideoType.VIDEO_RECEIVED)
                            {
                                m_activeAudioVideoBuddy.ReceivedHeight = height;
                                m_activeAudioVideoBuddy.ReceivedWidth = width;
                            }
                        }
                    }
                    break;
                #region Group chat
                case JabberMessages.MSG_MUC_STATUS_UPDATE:
                    {
                        // Same unpacking as MSG_STATUS_UPDATE, for a participant's presence inside
                        // a group chat.
                        var jid = new Jid((string)parameters[1]);
                        int priority = (int)parameters[2];
                        int show = (int)parameters[3];
                        string statusstring = (string)parameters[4];
                        string nick = (string)parameters[5];
                        string photo_hash = (string)parameters[6];
                        bool available = (bool)parameters[7];
                        int e_code = (int)parameters[8];
                        string e_str = (string)parameters[9];
                        bool feedback_probation = (bool)parameters[10];
                        bool know_capabilities = (bool)parameters[11];
                        bool voice_capability = (bool)parameters[12];
                        bool pmuc_capability_ = (bool)parameters[13];
                        bool video_capability = (bool)parameters[14];
                        bool camera_capability = (bool)parameters[15];
                        bool fileshare_capability = (bool)parameters[16];
                        bool is_google_client = (bool)parameters[17];
                        var version = (string)parameters[18];
                        var sentTime = (string)parameters[19];

                        var status = new Status
                        {
                            Jid = jid,
                            KnowCapabilities = know_capabilities,
                            VoiceCapability = voice_capability,
                            VideoCapability = video_capability,
                            FileShareCapability = fileshare_capability,
                            IsGoogleClient = is_google_client,
                            FeedbackProbation = feedback_probation,
                            PhotoHash = photo_hash,
                            status = statusstring,
                            pmuc_capability = pmuc_capability_,
                            Show = (ShowStatus)show,
                            Available = available,
                            camera_capability = camera_capability,
                            Priority = priority,
                            Nick = nick,
                            SentTime = sentTime,
                            Version = version
                        };
                        status.SetError(e_code, e_str);

                        HandleMucStatusUpdate(status);
                    }
                    break;
                case JabberMessages.MSG_MUC_JOINED:
                    {
                        // Room join confirmed: slot 1 is the room and slot 2 the buddy the room
                        // was opened with, who must be in the store.
                        var roomJid = new Jid((string)parameters[1]);
                        var buddyJid = new Jid((string)parameters[2]);
                        Buddy initialBuddy = m_buddyStore.GetBuddy(buddyJid);
                        if (initialBuddy == null)
                        {
                            break;
                        }
                        ChatRoom chatRoom;
                        // First join creates the room entry with subscription "both" and feeds it
                        // a made-up online status with voice and video, so it appears in the buddy
                        // list as available.
                        if ((chatRoom = m_buddyStore.GetBuddy(roomJid) as ChatRoom) == null)
                        {
                            chatRoom = new ChatRoom(roomJid, string.Empty, string.Empty);
                            chatRoom.SubscriptionType = "both";
                            m_buddyStore.AddBuddy(chatRoom);

                            Status status = new Status();
                            status.Jid = roomJid;
                            status.Show = ShowStatus.SHOW_ONLINE;
                            status.pmuc_capability = true;
                            status.VoiceCapability = true;
                            status.VideoCapability = true;
                            status.Available = true;
                            status.status = "Available";
                            HandleStatusUpdate(status);

                            if (m_containerForm.MainForm != null && m_containerForm.MainForm.BuddyListTab != null)
                            {
                                m_containerForm.MainForm.BuddyListTab.UpdateBuddyList(chatRoom, true, UpdateBuddiesInBuddyList.Update);
                            }
                        }

                        MainAudioVideoChatForm chatForm;

                        // A one-to-one chat form already open with the buddy is handed over to the
                        // room, so the conversation moves into the same window; otherwise the
                        // room's own form is reused or created.
                        if ((chatForm = initialBuddy.m_audioVideoChatForm) != null && !chatForm.IsDisposed)
                        {
                            chatRoom.m_audioVideoChatForm = chatForm;
                            initialBuddy.m_audioVideoChatForm = null;
                            chatForm.AudioVideoControl.OnChatBuddyChanged(chatRoom);
                        }
                        else if ((chatForm = chatRoom.m_audioVideoChatForm) == null || chatForm.IsDisposed)
                        {
                            chatForm = chatRoom.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, chatRoom);
                        }

                        chatForm.Show();
                        chatForm.BringToFront();
                        chatForm.AudioVideoControl.OnChatRoomJoined();

                        // Participant keys are bare JIDs with '@' replaced by '_', so "ann@host"
                        // is looked up as "ann_host"; a buddy not yet in the room is invited.
                        if (!chatRoom.IsParticipant(buddyJid.BareJid().Str().Replace("@", "_")))
                        {
                            List<string> friends = new List<string>();
                            friends.Add(buddyJid.Str());
                            InviteToGroupChat(friends, roomJid.BareJid());
                        }

                        break;
                    }
                case JabberMessages.MSG_MUC_INVITE_RECEIVED:
                    {
                        // Invitation received: slot 1 is the inviting buddy and slot 2 the room.
                        var buddyJid = new Jid((string)parameters[1]);
                        var roomJid = new Jid((string)parameters[2]);
                        var desc = new List<AvailableMediaEntryClass>();
                        m_mainAppWrapper.GetAvailableMediaEntry(ref desc);

                        var buddy = m_buddyStore.GetBuddy(buddyJid);
                        ChatRoom newRoom = null;

                        // Invitations from unknown buddies, or for rooms already in the store, are
                        // ignored.
                        if (buddy == null || (newRoom = m_buddyStore.GetBuddy(roomJid) as ChatRoom) != null)
                        {
                            return;
                        }
                        // The room is added with subscription "both" and the inviter's open chat
                        // form is handed over to it, as in the join case.
                        newRoom = new ChatRoom(roomJid, string.Empty, string.Empty);
                        newRoom.SubscriptionType = "both";
                        m_buddyStore.AddBuddy(newRoom);

                        if (m_containerForm.MainForm != null && m_containerForm.MainForm.BuddyListTab != null)
                        {
                            m_containerForm.MainForm.BuddyListTab.UpdateBuddyList(newRoom, true, UpdateBuddiesInBuddyList.Update);
                        }
                        MainAudioVideoChatForm chatForm;
                        if ((chatForm = buddy.m_audioVideoChatForm) != null && !chatForm.IsDisposed)
                        {
                            newRoom.m_audioVideoChatForm = chatForm;
                            buddy.m_audioVideoChatForm = null;
                            chatForm.AudioVideoControl.OnChatBuddyChanged(newRoom);
                        }
                        else if ((chatForm = newRoom.m_audioVideoChatForm) == null || chatForm.IsDisposed)
                        {
                            chatForm = newRoom.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, newRoom);
                        }

                        chatForm.Show();
                        chatForm.BringToFront();
                        chatForm.AudioVideoControl.OnChatRoomJoined();
                        break;
                    }
                case JabberMessages.MSG_MUC_LEFT:
                    {
                        break;
                    }
                case JabberMessages.MSG_ROOM_LOOKUP_RESPONSE:
                    {
                        break;
                    }
                #endregion
                #region LicenseInfo
                case JabberMessages.MSG_INFO_ERROR:
                    {
                        var errerr = (string)parameters[1];
                        var text = (string)parameters[2];
                        HandleLicenseInfoError(errerr, text);
                    }
                    break;
                case JabberMessages.MSG_INFO_EXPIRED:
                    {
                        var id = (string)parameters[1];
                        var text = (string)parameters[2];
                        var errorCode = (string)parameters[3];
                        HandleLicenseInfoExpired(id, text, errorCode);
                    }
                    break;
                case JabberMessages.MSG_INFO_SET_UPDATE:
                    {
                        // Unpacks the license values in the order StatusChangeCallBack re-packed
                        // them.
                        var licType = (string)parameters[1];
                        var expDate = (string)parameters[2];
                        var version = (string)parameters[3];
                        var userId = (string)parameters[4];
                        var url = (string)parameters[5];
                        var upgrade = (bool)parameters[6];
                        HandleLicenseInfoSetUpdate(licType, expDate, version, userId, url, upgrade);
                    }
                    break;
                case JabberMessages.MSG_INFO_GET_UPDATE:
                    {
                        var uid = (string)parameters[1];
                        var pwd = (string)parameters[2];
                        HandleLicenseInfoGetUpdate(uid, pwd);
                    }
                    break;
                #endregion
                default:
                    break;
            }
        }
        #endregion
        #region Chat Window Managemnet
        /// <summary>
        /// Sends a one-to-one chat message to the buddy's bare JID; empty messages, unknown JIDs
        /// and Facebook buddies are skipped without error.
        /// </summary>
        public void SendMessage(Jid inJid, string message)
        {
            var retBuddy = m_buddyStore.GetBuddy(inJid);
            if (m_mainAppWrapper == null || message.Length == 0 || inJid == null || retBuddy == null) { return; }
            if (retBuddy.FacebookBuddy)
            {
                return;
            }
            m_mainAppWrapper.SendMessage(inJid.BareJid().Str(), message);
        }

        /// <summary>
        /// Records an incoming message and tells the user about it. For a chat room the sender's
        /// name is the room's name for the JID resource, or the resource itself; the message then
        /// goes into history, into the open chat form or a taskbar notification, and may play the
        /// message tone.
        /// </summary>
        public void HandleMessageReceived(Jid jid, string message, MessageReceivedType type, bool delay)
        {
            Buddy buddy = null;

            if (jid == null || string.IsNullOrEmpty(message) || (buddy = m_buddyStore.GetBuddy(jid)) == null)
            { return; }
            string nickname = string.Empty;
            if (buddy.IsChatRoom)
            {
                ChatRoom room;
                if ((room = buddy as ChatRoom) != null)
                {
                    // Room messages carry the sender in the resource part of the JID; the room's
                    // participant map turns it into a display name when it has one.
                    nickname = room.GetMucParticipantName(jid.resource());
                    if (string.IsNullOrEmpty(nickname))
                    {
                        nickname = jid.resource();
                    }
                }
            }
            if (!string.IsNullOrEmpty(nickname))
            {
                // History records a room message under a Jid built from the nickname, and any
                // other message under the sender's JID.
                buddy.AddMessageToHistory(message, new Jid(nickname));
            }
            else
            {
                buddy.AddMessageToHistory(message, jid);
            }

            if (buddy.m_audioVideoChatForm != null && !buddy.m_audioVideoChatForm.IsDisposed)
            {
                buddy.m_audioVideoChatForm.AudioVideoControl.StartMessageTimer();
                // One-to-one messages are labelled with the buddy's name; room messages with the
                // sender's nickname, plus " says to you" for plain chat messages.
                if (!buddy.IsChatRoom)
                {
                    buddy.m_audioVideoChatForm.AudioVideoControl.UpdateHistory(buddy.BuddyName, message);
                }
                else
                {
                    switch (type)
                    {
                        case MessageReceivedType.CHAT_MESSAGE:
                            buddy.m_audioVideoChatForm.AudioVideoControl.UpdateHistory(nickname + " says to you", message);
                            break;
                        case MessageReceivedType.SUBJECT_MESSAGE:
                            buddy.m_audioVideoChatForm.AudioVideoControl.UpdateHistory(nickname, message);
                            break;
                        case MessageReceivedType.SUBJECT_BODY_MESSAGE:
                            buddy.m_audioVideoChatForm.AudioVideoControl.UpdateHistory(nickname, message);
                            break;
                        default:
                            buddy.m_audioVideoChatForm.AudioVideoControl.UpdateHistory(nickname, message);
                            break;
                    }
                }
                // A full-screen chat hides other windows, so a taskbar notification is shown as
                // well.
                if (IsAnyBuddyOnFullScreenChat())
                {
                    ShowChatMessageNotifier(buddy, message);
                }
            }
            else
            {
                // Without an open chat form the message is announced by the notifier and the buddy
                // is flagged as having a new message.
                ShowChatMessageNotifier(buddy, message);
                buddy.NewMessage = true;
            }
            // The tone plays when incoming-chat alerts are on, and then either always, when alerts
            // for active chats are also on, or only when no chat form is open for this buddy.
            if (m_settings.alertIncomingChat)
            {
                if (m_settings.alertActiveChat || buddy.m_audioVideoChatForm == null || buddy.m_audioVideoChatForm.IsDisposed)
                {
                    m_inFileTonePlayer.Play();
                }
            }
        }
        private void ShowChatMessageNotifier(Buddy buddy, string message)
        {
            // Notifier text is the buddy's name, a colon and the message; the buddy list is
            // refreshed so the buddy's entry reflects the new message.
            TaskbarNotifier.GetTaskbarNotifier(buddy, buddy.BuddyName + ": " + message);
            m_containerForm.MainForm.BuddyListTab.UpdateBuddyList(buddy, true, UpdateBuddiesInBuddyList.Update);
        }
        #endregion

        #region Call Handling
        /// <summary>
        /// Handles an incoming call: records direction, start time and session type on the buddy,
        /// saves the user's current presence, switches presence to on-call or watching-TV and shows
        /// the ringing dialog with a caller description built from the SIP name and number when
        /// given.
        /// </summary>
        private void HandleInAudioVideo(Jid jid, int state, AudioVideoSessionType sessionType, string number, string name)
        {
            // With incoming calls disabled, the call is refused before any state or UI changes.
            if (m_settings.disableIncomingCall)
            {
                DenyCall(jid);
                return;
            }
            Buddy retBuddy = m_buddyStore.GetBuddy(jid);
            if (retBuddy == null) { return; }

            retBuddy.CallDirection = Buddy.CALL_DIRECTION_IN;
            retBuddy.CallStartTime = DateTime.Now;

            retBuddy.CallType = sessionType;

            // The user's own presence is saved only when nothing is saved yet, so a second call
            // arriving during a first does not overwrite it with the on-call status.
            if (m_statusIndex == ShowStatus.SHOW_NONE && string.IsNullOrEmpty(m_statusString))
            {
                int show = -1;
                m_containerForm.MainForm.GetStatus(ref show, ref m_statusString);
                m_statusIndex = (ShowStatus)show;
            }
            // Voice and video calls set busy with the on-call text; other session types set online
            // with the watching-TV text.
            if (retBuddy.IsAudioCall || retBuddy.IsVideoCall)
            {
                m_containerForm.MainForm.SetMyStatus(ShowStatus.SHOW_DND, m_resourceManager.GetString("IDS_ONCALL"));
            }
            else
            {

                m_containerForm.MainForm.SetMyStatus(ShowStatus.SHOW_ONLINE, m_resourceManager.GetString("IDS_WATCHINGTV"));
            }
            string messageToShow = string.Empty;
            string messageToShow2 = string.Empty;

            if (retBuddy.IsVideoCall)
            {
                messageToShow += string.Format(m_resourceManager.GetString("IDS_SHARING_LIVE_VIDEO"), retBuddy.BuddyName);
                messageToShow2 = m_resourceManager.GetString("IDS_WANT_TO_ACCEPT_VIDEO");
            }
            else
            {
                string stringtoshow = string.Empty;
                // For gateway calls the display is built from the SIP name and number, and without
                // either the buddy's name is used.
                if (!string.IsNullOrEmpty(number) || !string.IsNullOrEmpty(name))
                {
                    retBuddy.SipPhoneNo = number;
                    // A name equal to the number is shown once; a distinct name shows as
                    // "name<number>", so name "Ann" with number "555" gives "Ann<555>"; with no
                    // name only the number is shown.
                    if (!string.IsNullOrEmpty(name) && number.Equals(name))
                    {

                        stringtoshow += name;
                    }
                    else if (!string.IsNullOrEmpty(name))
                    {
                        retBuddy.SipPhoneNo = number;
                        stringtoshow += name;
                        stringtoshow += "<"; stringtoshow += number; stringtoshow += ">";

                    }
                    else
                    {
                        stringtoshow = number;
                    }
                }
                else
                {
                    stringtoshow = retBuddy.BuddyName;
                }
                messageToShow += string.Format(m_resourceManager.GetString("IDS_IS_CALLING"), stringtoshow);

                messageToShow2 = m_resourceManager.GetString("IDS_WANT_TO_ACCEPT_CALL");
            }

            // The ringing dialog is keyed by JID; a later termination that still finds it counts
            // the call as missed.
            ShowIncomingCallDialogue(messageToShow, messageToShow2, jid);
        }
        /// <summary>
        /// Handles an outgoing call starting: saves the user's presence if none is saved, sets the
        /// call presence, marks the buddy as calling out and shows the calling state in its chat
        /// form.
        /// </summary>
        public void HandleOutAudioVideo(Jid jid, AudioVideoSessionType sessionType)
        {
            Buddy retBuddy = m_buddyStore.GetBuddy(jid);
            if (retBuddy == null) { return; }
            // Same one-time save of the user's presence as for incoming calls.
            if (m_statusIndex == ShowStatus.SHOW_NONE && string.IsNullOrEmpty(m_statusString))
            {
                int show = -1;
                m_containerForm.MainForm.GetStatus(ref show, ref m_statusString);
                m_statusIndex = (ShowStatus)show;
            }
            // Any outgoing call, audio (EAudio) or video, is "On call", as for incoming calls.
            if (sessionType == AudioVideoSessionType.EAudio || sessionType == AudioVideoSessionType.EAudioVideo)
            {
                m_containerForm.MainForm.SetMyStatus(ShowStatus.SHOW_DND, m_resourceManager.GetString("IDS_ONCALL"));
            }
            else
            {
                m_containerForm.MainForm.SetMyStatus(ShowStatus.SHOW_ONLINE, m_resourceManager.GetString("IDS_WATCHINGTV"));
            }
            retBuddy.CallDirection = Buddy.CALL_DIRECTION_OUT;
            retBuddy.CallType = sessionType;
            retBuddy.IsCallCalling = true;
            UpdateAudioVideoStatus(retBuddy);
        }
        /// <summary>
        /// Marks the call of a valid, known JID as active; unlike
        /// HandleAudioVideoAnsweredorAccepted it keeps no hold state and updates no UI.
        /// </summary>
        private void HandleAudioVideoAcceptedOrAnswered(Jid newJid)
        {
            Buddy retBuddy = null;
            if (newJid != null && newJid.IsValid())
            {
                if ((retBuddy = m_buddyStore.GetBuddy(newJid)) != null)
                {
                    retBuddy.IsCallActive = true;
                }
            }
        }
        /// <summary>
        /// Marks a call as answered. Non-gateway calls restart their timing here, a held call keeps
        /// its hold, and the UI shown is the dialer for the SIP gateway or the chat form for anyone
        /// else.
        /// </summary>
        private void HandleAudioVideoAnsweredorAccepted(string stringJid, AudioVideoSessionType typeSession)
        {
            Jid newJid = null;
            Buddy retBuddy = null;
            Jid sipJid = GetSIPServer();
            if ((!string.IsNullOrEmpty(stringJid)) && (newJid = new Jid(stringJid)) != null && (retBuddy = m_buddyStore.GetBuddy(newJid)) != null && retBuddy != null)
            {
                // Gateway calls are timed from the "callstate_answered" message instead, in
                // UpdateCallStatus.
                if (sipJid == null || !retBuddy.GetBuddyId().BareEquals(sipJid))
                {
                    retBuddy.CallStartTime = DateTime.Now;
                }
                // A call answered while on hold stays held but is marked active as well.
                if (retBuddy.IsCallOnhold)
                {
                    retBuddy.SetCallActiveAndOnHold();
                }
                else
                {
                    retBuddy.IsCallActive = true;
                }
                if (sipJid != null && sipJid.BareEquals(newJid) && m_containerForm.MainForm != null)
                {
                    // A gateway call brings the hidden or minimized main window back so the dialer
                    // can be seen.
                    if (!m_containerForm.Visible || m_containerForm.WindowState == FormWindowState.Minimized)
                    {
                        m_containerForm.Visible = true;
                        m_containerForm.WindowState = FormWindowState.Normal;
                    }
                    if (m_containerForm.MainForm.DialerTab != null)
                    {
                        m_containerForm.MainForm.DialerTab.SetJid(newJid);
                    }
                }
                else
                {
                    UpdateAudioVideoStatus(retBuddy);
                }
            }
        }

        #region Call Hold Code
        /// <summary>
        /// Creates and shows the ringing dialog for a JID, registers it in the call map and starts
        /// the looping ring tone. A second dialog for the same bare JID while one is pending makes
        /// Dictionary.Add throw.
        /// </summary>
        public void ShowIncomingCallDialogue(string messageToShow, string messageToShow2, Jid injid)
        {
            var dialog = new InComingCall(injid);
            AddFormToAudioVideoMap(injid, dialog);
            dialog.SetCallingText(messageToShow, messageToShow2);

            bool bAnyBuddyOnFullScreen = false;
            // Full-screen chat counts like a hidden window: the dialog then goes to the screen
            // corner so it is not lost behind the chat.
            if (m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.m_audioVideoChatForm != null &&
            !m_activeAudioVideoBuddy.m_audioVideoChatForm.IsDisposed
            && m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.IsOnFullScreenChat())
            {
                bAnyBuddyOnFullScreen = true;
            }
            if (m_containerForm.WindowState == FormWindowState.Minimized || !m_containerForm.Visible || bAnyBuddyOnFullScreen)
            {
                // Bottom-right corner of the working area of the screen showing the container
                // form.
                dialog.Location = new Point(Screen.FromControl(m_containerForm).WorkingArea.Right - dialog.Width,
                        Screen.FromControl(m_containerForm).WorkingArea.Bottom - dialog.Height);
            }
            else
            {
                // Centred over the container with a 16-pixel shift to the right; a container at
                // X=100 and 400 wide with a 300-wide dialog gives x = 116 + 50 = 166.
                int x = (m_containerForm.Location.X + 16) + ((m_containerForm.Width - dialog.Width) / 2);
                int y = m_containerForm.Location.Y + ((m_containerForm.Height - dialog.Height) / 2);
                dialog.Location = new Point(x, y);
            }
            m_incallTonePlayer.PlayLooping();
            dialog.Show();
            dialog.BringToFront();
            // Tracked so logout disposes the dialog if the call is never resolved.
            m_openForms.Add(dialog);
        }
        /// <summary>
        /// Stops the ring tone and forgets the dialog for the JID; the dialog itself is neither
        /// closed nor disposed here. The dlg argument is not used.
        /// </summary>
        public void EraseFormAudioVideoMap(Jid jid, InComingCall dlg)
        {
            m_incallTonePlayer.Stop();
            InComingCall dialog = null;
            m_audioVideoCallMap.TryGetValue(jid.BareJid().Str(), out dialog);
            if (dialog != null)
            {
                m_audioVideoCallMap.Remove(jid.BareJid().Str());
            }
        }
        /// <summary>
        /// Returns the pending ringing dialog for the bare JID, or null when none is pending.
        /// </summary>
        public InComingCall GetFormFromAudioVideoMap(Jid jid)
        {
            InComingCall dialog = null;
            m_audioVideoCallMap.TryGetValue(jid.BareJid().Str(), out dialog);
            return dialog;
        }

        /// <summary>
        /// Keyed by bare JID string, so the resource part is ignored when dialogs are found, added
        /// and removed.
        /// </summary>
        public void AddFormToAudioVideoMap(Jid jid, InComingCall dialog)
        {
            m_audioVideoCallMap.Add(jid.BareJid().Str(), dialog);

        }
        /// <summary>
        /// Adds a buddy to the hold list and its view only while connected and only once; a
        /// duplicate is ignored.
        /// </summary>
        public void AddToHoldCallArray(Buddy inBuddy)
        {
            if (m_jabberState != JabberState.STATE_OPEN)
            {
                return;
            }
            int i = m_holdCallList.IndexOf(inBuddy);
            if (i == -1)
            {
                m_holdCallList.Add(inBuddy);
                HoldCallForm.AddToHoldCallListView(inBuddy);
            }
        }
        /// <summary>
        /// Removes the buddy from the hold list and its view; a buddy not in the list is ignored.
        /// </summary>
        public void RemoveFromHoldCallArray(Buddy inBuddy)
        {
            int i = m_holdCallList.IndexOf(inBuddy);
            if (i == -1)
            {
                return;
            }
            m_holdCallList.RemoveAt(i);
            HoldCallForm.RemoveHoldCallFromListview(inBuddy);
        }
        /// <summary>
        /// Finds a held buddy from an id string: a gateway buddy matches when the id contains its
        /// SIP phone number, any other when the id equals its JID node. Returns null when nothing
        /// matches.
        /// </summary>
        private Buddy GetFromHoldCallArray(string inId)
        {
            Buddy retBuddy = null;
            Jid sipServer = GetSIPServer();
            foreach (Buddy buddy in m_holdCallList)
            {
                if (sipServer != null && buddy.GetBuddyId().BareEquals(sipServer) && inId.IndexOf(buddy.SipPhoneNo) != -1)
                {
                    retBuddy = buddy;
                    break;
                }
                else if (inId.Equals(buddy.GetBuddyId().node()))
                {
                    retBuddy = buddy;
                    break;
                }
            }

            return retBuddy;
        }
        #endregion
        #region Calling functionality
        /// <summary>
        /// Each of the following call controls passes the full JID string, resource included, to
        /// the engine.
        /// </summary>
        public void SendCallAccepted(Jid inJid)
        {
            m_mainAppWrapper.AcceptCall(inJid.Str());
        }
        public void MuteAudio(Jid inJid)
        {
            m_mainAppWrapper.MuteAudio(inJid.Str());
        }
        public void UnMuteAudio(Jid inJid)
        {
            m_mainAppWrapper.UnMuteAudio(inJid.Str());
        }
        public void MuteVideo(Jid inJid)
        {
            m_mainAppWrapper.MuteVideo(inJid.Str());
        }
        public void UnMuteVideo(Jid inJid)
        {
            m_mainAppWrapper.UnMuteVideo(inJid.Str());
        }
        public void HangUp(Jid inJid)
        {
            m_mainAppWrapper.HangUp(inJid.Str());
        }
        public void HoldCall(Jid inJid)
        {
            m_mainAppWrapper.HoldCall(inJid.Str());
        }
        /// <summary>
        /// Refuses the call and, when this was the only pending incoming dialog and no call is
        /// active, restores the saved presence and clears the saved values.
        /// </summary>
        public void DenyCall(Jid inJid)
        {
            m_mainAppWrapper.DenyCall(inJid.Str());
            if (m_audioVideoCallMap.Count == 1 && !string.IsNullOrEmpty(m_statusString) && m_buddyStore.GetActiveCallCount() == 0)
            {
                {
                    m_containerForm.MainForm.SetMyStatus(m_statusIndex, m_statusString);
                    m_statusIndex = ShowStatus.SHOW_NONE;
                    m_statusString = string.Empty;
                }
            }
        }
        #endregion
        /// <summary>
        /// The engine returns a block of NUL-terminated UTF-16 device names and a count; the names
        /// are read in order, the pointer stepping over each name and its terminator, and the block
        /// is freed afterwards. Returns null when the count is zero.
        /// </summary>
        public unsafe string[] GetInputAudioDevice()
        {
            int iCount = 0;
            char* audio_input_strings_array_ptr = m_mainAppWrapper.GetInputAudioDeviceWrapper(&iCount);
            sbyte* bufferStart = (sbyte*)audio_input_strings_array_ptr;
            int i = 0;
            string[] inputDeviceArray = null;
            if (iCount > 0)
            {
                inputDeviceArray = new string[iCount];
                for (int j = 0; j < iCount; j++)
                {
                    inputDeviceArray[i] = Marshal.PtrToStringUni((IntPtr)audio_input_strings_array_ptr);
                    int temp = inputDeviceArray[i].Length;
                    i++;
                    // char pointer arithmetic moves in two-byte units, so Length + 1 steps past
                    // the name and its NUL; for "Mic" the pointer moves 4 chars.
                    audio_input_strings_array_ptr = audio_input_strings_array_ptr + temp + 1;
                }
            }

            // The saved start pointer is freed, since the walking pointer has moved past the data.
            m_mainAppWrapper.MyFreeW((void*)bufferStart);
            return inputDeviceArray;
        }
        /// <summary>
        /// Same layout and freeing as GetInputAudioDevice, for output devices.
        /// </summary>
        public unsafe string[] GetOutputAudioDevice()
        {
            int iCount = 0;
            char* audio_output_strings_array_ptr = m_mainAppWrapper.GetOutputAudioDeviceWrapper(&iCount);
            sbyte* bufferStart = (sbyte*)audio_output_strings_array_ptr;
            int i = 0;
            string[] outputDeviceArray = null;
            if (iCount > 0)
            {
                outputDeviceArray = new string[iCount];
                for (int j = 0; j < iCount; j++)
                {
                    outputDeviceArray[i] = Marshal.PtrToStringUni((IntPtr)audio_output_strings_array_ptr);
                    int temp = outputDeviceArray[i].Length;
                    i++;
                    audio_output_strings_array_ptr = audio_output_strings_array_ptr + temp + 1;
                }
            }
            m_mainAppWrapper.MyFreeW((void*)bufferStart);
            return outputDeviceArray;
        }
        /// <summary>
        /// Same layout and freeing as GetInputAudioDevice, for capture devices; HandleLoggedIn
        /// relies on a non-null result holding at least one name.
        /// </summary>
        public unsafe string[] GetVideoDevice()
        {
            int iCount = 0;
            char* video_strings_array_ptr = m_mainAppWrapper.GetVideoDeviceWrapper(&iCount);
            sbyte* bufferStart = (sbyte*)video_strings_array_ptr;
            int i = 0;
            string[] videoDeviceArray = null;
            if (iCount > 0)
            {
                videoDeviceArray = new string[iCount];
                for (int j = 0; j < iCount; j++)
                {
                    videoDeviceArray[i] = Marshal.PtrToStringUni((IntPtr)video_strings_array_ptr);
                    int temp = videoDeviceArray[i].Length;
                    i++;
                    video_strings_array_ptr = video_strings_array_ptr + temp + 1;
                }
            }
            m_mainAppWrapper.MyFreeW((void*)bufferStart);
            return videoDeviceArray;
        }
        /// <summary>
        /// Pulls the last decoded remote frame from the engine, converts it from RGB565 and hands
        /// it to the active buddy's chat form. The TV-video message is fetched and converted too,
        /// but only MSG_DRAW_VIDEO_RECIEVED is drawn.
        /// </summary>
        public unsafe void GetVideoBuffer(JabberMessages InMessage)
        {
            byte* frameBuffer = null;
            int videoH = -1, videoW = -1;
            // A false return means the engine has no frame; nothing is drawn.
            bool ret = m_mainAppWrapper.GetVideoBufferWrapper(&frameBuffer, &videoH, &videoW);
            if (!ret)
            {
                return;
            }
            Bitmap frame = null;
            // A frame is converted only with positive dimensions and a non-null buffer.
            if (videoH > 0 && videoW > 0 && (IntPtr)frameBuffer != IntPtr.Zero)
            {
                frame = BitmapFromRgb565(frameBuffer, videoW, videoH);
            }
            if (frame == null)
            {
                return;
            }
            if (InMessage == JabberMessages.MSG_DRAW_VIDEO_RECIEVED && m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.m_audioVideoChatForm != null && !m_activeAudioVideoBuddy.m_audioVideoChatForm.IsDisposed)
            {
                m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.SetVideoImage(frame, JabberMessages.MSG_DRAW_VIDEO_RECIEVED);

            }
            // Disposed right after drawing, so SetVideoImage must copy the frame rather than keep
            // it.
            frame.Dispose();
        }
        /// <summary>
        /// Same as GetVideoBuffer for the local preview frame, drawn only for MSG_DRAW_VIDEO_SENT
        /// to the active buddy.
        /// </summary>
        public unsafe void GetVideoBufferSent(JabberMessages InMessage)
        {
            byte* frameBuffer = null;
            int videoH = -1, videoW = -1;
            bool ret = m_mainAppWrapper.GetVideoBufferWrapperSent(&frameBuffer, &videoH, &videoW);
            if (!ret)
            {
                return;
            }
            if ((IntPtr)(frameBuffer) == IntPtr.Zero || videoH <= 0 || videoW <= 0)
            {
                return;
            }
            Bitmap frame = BitmapFromRgb565(frameBuffer, videoW, videoH);
            if (frame != null && InMessage == JabberMessages.MSG_DRAW_VIDEO_SENT && m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.m_audioVideoChatForm != null && !m_activeAudioVideoBuddy.m_audioVideoChatForm.IsDisposed)
            {
                m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.SetVideoImage(frame, JabberMessages.MSG_DRAW_VIDEO_SENT);

            }
            frame.Dispose();
        }
        /// <summary>
        /// The engine's RGB565 frame as a 32bpp copy: Mono's libgdiplus can't draw a
        /// Format16bppRgb565 bitmap (OutOfMemoryException), so every frame would be dropped.
        /// </summary>
        private static unsafe Bitmap BitmapFromRgb565(byte* frame, int width, int height)
        {
            // Fills a new 32-bit bitmap row by row from the engine's buffer, which is read as
            // tightly packed 16-bit RGB565 pixels, two bytes per pixel with no row padding.
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            for (int y = 0; y < height; y++)
            {
                // Source rows are width * 2 bytes apart; a 640-pixel row starts 1280 bytes after
                // the previous one.
                ushort* src = (ushort*)(frame + y * width * 2);
                // Destination rows use the bitmap's Stride, which can be wider than width * 4.
                uint* dst = (uint*)((byte*)data.Scan0 + y * data.Stride);
                for (int x = 0; x < width; x++)
                {
                    // RGB565 packs red in the top 5 bits, green in the middle 6 and blue in the
                    // low 5 bits.
                    uint r = (uint)src[x] >> 11, g = ((uint)src[x] >> 5) & 0x3F, b = (uint)src[x] & 0x1F;
                    // Each channel is widened to 8 bits by shifting left and repeating its top
                    // bits, so full scale maps to 255: red 31 gives 248 | 7 = 255, red 16 gives
                    // 128 | 4 = 132, green 63 gives 252 | 3 = 255; alpha is set opaque.
                    dst[x] = 0xFF000000 | ((r << 3 | r >> 2) << 16) | ((g << 2 | g >> 4) << 8) | (b << 3 | b >> 2);
                }
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }
        /// <summary>
        /// Decodes an encoded image held in a byte array through a MemoryStream.
        /// </summary>
        public Image ImageFromBuffer(Byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return Image.FromStream(stream);
            }
        }
        public string GetSelectedVideoDevice()
        {
            // Device names and quality come from the engine's current selection.
            return m_mainAppWrapper.GetSelectedVideoW();
        }
        public int GetSelectedVideoQuality()
        {
            return m_mainAppWrapper.GetSelectedVideoQualityW();
        }
        public string GetSelectedAudioInputDevice()
        {
            return m_mainAppWrapper.GetSelectedAudioInputDeviceW();
        }
        public string GetSelectedAudioOutputDevice()
        {
            return m_mainAppWrapper.GetSelectedAudioOutputDeviceW();
        }
        public string GetSelectedLanguage()
        {
            // Stored language name, also used by GetLanguageForResourceManager.
            return m_regConfig.GetLanguage();
        }

        /// <summary>
        /// Reads the call log for one call type from the engine database into ct. The engine
        /// returns a block of NUL-terminated ANSI fields, record after record: number, duration,
        /// time, SIP flag, session type, a SIP-call marker and an optional primary key, with a zero
        /// byte after the last record. A database error text in the first field shows an error box
        /// instead.
        /// </summary>
        public unsafe void GetCallLogFromDB(int callType, ref CallLogStruct[] ct)
        {
            int arrayCount = 0;
            int dbArrayCount = 0;
            sbyte* phonestr = null;

            // Logs are kept per user, keyed by the own JID's node, so this needs a completed
            // login.
            phonestr = (sbyte*)(m_mainAppWrapper.GetCallFromDb(m_myJid.node(), callType, &dbArrayCount));

            // A null block means no log; ct is then left untouched.
            if ((IntPtr)(phonestr) == IntPtr.Zero)
            {
                return;
            }
            string errtext = Marshal.PtrToStringAnsi((IntPtr)phonestr);
            // The first field starting with the database error text means the block holds only
            // that message.
            if (errtext.Contains("SQLite Call Log Error Code::"))
            {
                ErrorBox1Form errorform = new ErrorBox1Form(m_resourceManager.GetString("IDS_SQLITE_ERROR"));
                errorform.Show();
                errorform.SetText(m_resourceManager.GetString("IDS_SQLITE_ERROR"));
                m_mainAppWrapper.MyFreeW((void*)phonestr); return;
            }
            {
                ct = null;
                // Sized from the engine's record count; records are then filled until the
                // terminating zero byte.
                ct = new CallLogStruct[dbArrayCount];
                sbyte* bufferStart = null;
                bufferStart = phonestr;
                do
                {
                    // Each field is read and the pointer moved past it and its NUL; a number "555"
                    // moves the pointer 4 bytes.
                    ct[arrayCount].iNumber = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                    phonestr = phonestr + ct[arrayCount].iNumber.Length + 1;
                    ct[arrayCount].iDuration = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                    phonestr = phonestr + ct[arrayCount].iDuration.Length + 1;
                    ct[arrayCount].iTime = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                    phonestr = phonestr + ct[arrayCount].iTime.Length + 1;
                    ct[arrayCount].icallDir = callType;
                    string isSipString = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                    phonestr = phonestr + isSipString.Length + 1;
                    // The SIP flag is a decimal string, so "1" becomes true and "0" false; a
                    // non-numeric value throws.
                    ct[arrayCount].isSip = Convert.ToBoolean(Convert.ToInt32(isSipString));
                    string sessionTypeString = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                    phonestr = phonestr + sessionTypeString.Length + 1;
                    ct[arrayCount].icallSessionType = Convert.ToInt32(sessionTypeString);
                     string sipCall = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                     phonestr = phonestr + sipCall.Length + 1;
                    // A "0" marker prefixes the number with "*", so "555" is listed as "*555".
                    if (sipCall.Equals("0"))
                    {
                        ct[arrayCount].iNumber = ct[arrayCount].iNumber.Insert(0, "*");
                    }
                    if ((IntPtr)(phonestr)!=IntPtr.Zero)
                    {
                        string primaryKey = Marshal.PtrToStringAnsi((IntPtr)phonestr);
                        // An empty primary key leaves the pointer on its terminator, which is the
                        // zero byte the loop condition then sees.
                        if (!string.IsNullOrEmpty(primaryKey))
                        {
                            ct[arrayCount].primaryKey = Convert.ToInt32(primaryKey);
                            phonestr = phonestr + primaryKey.Length + 1;
                        }
                    }
                    // The loop stops when the byte after a record is 0, that is at the double NUL
                    // closing the block.
                    arrayCount++;


                }
                while (*phonestr != 0);

                m_mainAppWrapper.MyFreeW((void*)bufferStart);
            }
        }
        /// <summary>
        /// Reads the user's contacts into contactsArray from a block of NUL-terminated UTF-16
        /// fields, number, first name and last name per contact, closed by an extra NUL char; a
        /// database error text shows an error box instead.
        /// </summary>
        public unsafe void GetContactsList(ref contacts[] contactsArray)
        {
            int arrayCount = 0;
            int dbArrayCount = 0;
            char* phonestrnew = null;

            phonestrnew = (char*)(m_mainAppWrapper.GetContactsListW(m_myJid.node(), &dbArrayCount));

            if ((IntPtr)(phonestrnew) == IntPtr.Zero)
            {
                return;
            }
            // The first string is checked for the database error text before any record is parsed.
            if (Marshal.PtrToStringUni((IntPtr)phonestrnew).Contains("SQLite SMS Log Error Code::"))
            {
                ErrorBox1Form errorform = new ErrorBox1Form(m_resourceManager.GetString("IDS_SQLITE_ERROR"));
                errorform.Show();
                errorform.SetText(m_resourceManager.GetString("IDS_SQLITE_ERROR"));
                m_mainAppWrapper.MyFreeW((void*)phonestrnew); return;
            }
            {
                contactsArray = null;
                contactsArray = new contacts[dbArrayCount];
                char* bufferStart = null;
                bufferStart = phonestrnew;
                do
                {
                    contactsArray[arrayCount].number = Marshal.PtrToStringUni((IntPtr)phonestrnew);
                    // Steps are in chars, so a number "555" moves the pointer 4 chars past its
                    // start.
                    phonestrnew = phonestrnew + contactsArray[arrayCount].number.Length + 1;
                    contactsArray[arrayCount].firstName = Marshal.PtrToStringUni((IntPtr)phonestrnew);
                    phonestrnew = phonestrnew + contactsArray[arrayCount].firstName.Length + 1;
                    contactsArray[arrayCount].lastname = Marshal.PtrToStringUni((IntPtr)phonestrnew);
                    phonestrnew = phonestrnew + contactsArray[arrayCount].lastname.Length + 1;
                    arrayCount++;
                }
                while (*phonestrnew != 0);

                m_mainAppWrapper.MyFreeW((void*)bufferStart);
            }
        }
        public void DeleteContact(string num)
        {
            // Contact and record operations are scoped by the own JID's node, as for the call log.
            m_mainAppWrapper.DeleteContactW(m_myJid.node(), num);
        }
        public bool IsContact(string number)
        {
            return m_mainAppWrapper.IsContactW(m_myJid.node(), number);
        }
        public void DeleteRecords(string dbtype, string recToDel, int logTypeMain, int primaryKey)
        {
            m_mainAppWrapper.DelRecords(m_myJid.node(), dbtype, recToDel, logTypeMain, primaryKey);
        }
        /// <summary>
        /// Starts an audio or video call with a buddy. Facebook buddies cannot be called. The SIP
        /// gateway and chat rooms are called on their bare JID, everyone else on the full JID
        /// including the resource.
        /// </summary>
        public void MakeCall(Buddy bud, AudioVideoSessionType sessionType)
        {
            if (bud == null)
            {
                return;
            }
            else if (bud.FacebookBuddy)
            {
                return;
            }
            Jid inJid = bud.GetBuddyId();
            Jid sipServerJid = GetSIPServer();
            if (sipServerJid != null && inJid.BareEquals(sipServerJid))
            {
                inJid = inJid.BareJid();
            }
            string stringJid = inJid.Str();
            if (bud.IsChatRoom)
            {
                stringJid = inJid.BareJid().Str();
            }
            m_mainAppWrapper.MakeCall(stringJid, (int)sessionType);

        }
        /// <summary>
        /// Calls a phone number through the SIP gateway buddy as an audio session; without SIP
        /// configured nothing happens.
        /// </summary>
        public void MakeSIPCall(string number)
        {
            Jid inJid = GetSIPServer();
            if (inJid == null) { return; }
            m_mainAppWrapper.MakeSipCallWrap(inJid.Str(), (int)AudioVideoSessionType.EAudio, number);
        }
        /// <summary>
        /// Accepts or refuses a subscription request for the JID string.
        /// </summary>
        public void SendSubScription(string inJid, bool accept)
        {
            m_mainAppWrapper.SendSubSciptionAction(inJid, accept);
        }
        /// <summary>
        /// Moves call focus between buddies. The old buddy's live call goes on hold and its window
        /// is kept for chat or closed; the new buddy becomes the active one, gets a window suited
        /// to its call, or the dialer for the SIP gateway, and leaves hold if it was held. The hold
        /// timer stops when nothing is left on hold.
        /// </summary>
        private void HandleAudioVideoFocusChange(Jid newJid, Jid oldJid, AudioVideoSessionType newType,
            AudioVideoSessionType oldType)
        {
            Buddy oldBuddy = null;
            if (oldJid != null)
            {
                oldBuddy = m_buddyStore.GetBuddy(oldJid);
            }
            if (oldBuddy != null)
            {
                // A call that has not ended is put on hold, listed and shown as held.
                if (!oldBuddy.IsCallInactive)
                {
                    oldBuddy.SetCallOnhold();
                    AddToHoldCallArray(oldBuddy);
                    UpdateAudioVideoStatus(oldBuddy);
                    m_containerForm.MainForm.ShowAnimationHold();
                }
                // Cleared first; the new side below sets it again when a new buddy takes focus.
                m_activeAudioVideoBuddy = null;
                if (oldBuddy.m_audioVideoChatForm != null && !oldBuddy.m_audioVideoChatForm.IsDisposed)
                {
                    oldBuddy.m_audioVideoChatForm.AudioVideoControl.ExitFullScreen();
                    // The window stays open for chat when there are messages and the call was not
                    // held, or for a room; otherwise it is closed and forgotten.
                    if ((oldBuddy.MessageCount > 0 && !oldBuddy.IsCallOnhold) || oldBuddy.IsChatRoom)
                    {
                        oldBuddy.m_audioVideoChatForm.ShowChatDialog();
                    }
                    else
                    {
                        m_openForms.Remove(oldBuddy.m_audioVideoChatForm);
                        oldBuddy.m_audioVideoChatForm.Close(); oldBuddy.m_audioVideoChatForm = null;
                    }
                }
                // A held gateway call updates the dialer, which stops its timer; a call that ended
                // instead leaves the hold list.
                if (oldBuddy.IsCallOnhold)
                {
                    Jid inJid = GetSIPServer();
                    if (inJid != null && oldJid.BareEquals(inJid))
                    {
                        UpdateCallStatus(oldJid, null);
                    }
                }
                else
                {
                    RemoveFromHoldCallArray(oldBuddy);
                }
            }
            Buddy newBuddy = null;
            if (newJid != null)
            {
                if ((newBuddy = m_buddyStore.GetBuddy(newJid)) != null)
                {

                    Jid jid = GetSIPServer();
                    m_activeAudioVideoBuddy = newBuddy;
                    if (jid != null && newJid.BareEquals(jid))
                    {
                        //DIALER
                        if (m_containerForm.MainForm.DialerTab != null)
                        {
                            m_containerForm.MainForm.DialerTab.SetJid(newJid);
                        }
                    }
                    else if (newBuddy.ToShow || newBuddy.IsChatRoom)
                    {
                        if (newBuddy.m_audioVideoChatForm == null || newBuddy.m_audioVideoChatForm.IsDisposed)
                        {
                            // A new window opens in the mode of the current call: audio, video, or
                            // chat when there is no call.
                            AudioVideoSessionType lsessionType = AudioVideoSessionType.EChat;
                            if (newBuddy.IsAudioCall)
                            {
                                lsessionType = AudioVideoSessionType.EAudio;
                            }
                            else if (newBuddy.IsVideoCall)
                            {
                                lsessionType = AudioVideoSessionType.EAudioVideo;
                            }
                            newBuddy.m_audioVideoChatForm = new MainAudioVideoChatForm(lsessionType, newBuddy);
                            newBuddy.m_audioVideoChatForm.Show();
                        }
                        else if (newBuddy.IsAudioCall)
                        {
                            newBuddy.m_audioVideoChatForm.ShowAudioDialog();
                        }
                        else if (newBuddy.IsVideoCall)
                        {
                            newBuddy.m_audioVideoChatForm.ShowVideoDialog();
                        }
                        if (newBuddy.m_audioVideoChatForm != null && !newBuddy.m_audioVideoChatForm.IsDisposed)
                        {

                            // Outgoing calls still ringing show the calling animation; an active
                            // incoming call shows the buddy's picture and status.
                            if (newBuddy.IsCallCalling)
                            {
                                newBuddy.m_audioVideoChatForm.AudioVideoControl.StartAnimationTimer();
                                newBuddy.m_audioVideoChatForm.AudioVideoControl.SetRtbTimer(m_resourceManager.GetString("IDS_CALLING"));
                            }
                            else if (newBuddy.IsCallActive && (newBuddy.CallDirection == Buddy.CALL_DIRECTION_IN))
                            {
                                SetBuddyImagesInAudioVideoChatForm(newBuddy);
                            }
                        }
                    }
                    // A held buddy that was still calling is set to calling again, any other to
                    // active, before it leaves the hold list; the gateway then restarts the dialer
                    // timer and everyone else gets a refreshed chat window.
                    if (newBuddy.IsCallOnhold)
                    {
                        if (newBuddy.IsCallCalling)
                        {
                            newBuddy.IsCallCalling = true;
                        }
                        else
                        {
                            newBuddy.IsCallActive = true;
                        }
                        RemoveFromHoldCallArray(newBuddy);
                        if (jid != null && newJid.BareEquals(jid))
                        {
                            if (m_containerForm.MainForm.DialerTab != null)
                            {
                                m_containerForm.MainForm.DialerTab.StartCallTimer();
                                m_containerForm.MainForm.ShowDialerVisible(newJid);
                            }
                            UpdateCallStatus(newJid, null);
                        }
                        else
                        {
                            UpdateAudioVideoStatus(newBuddy);
                        }
                    }
                }
            }
            // The hold timer is stopped only when no call remains on hold.
            if (m_holdCallList.Count == 0)
            {
                m_containerForm.MainForm.StopHoldTimer();
            }
        }
        /// <summary>
        /// Updates call state for the SIP gateway. After a call has ended, an outgoing call to a
        /// number not yet in the contacts offers to save it. During a call, the state text drives
        /// the dialer: calling, ringing and answered map to localized texts, other "callstate_"
        /// texts are shown without the prefix, and a null text on a held call stops the dialer
        /// timer.
        /// </summary>
        private void UpdateCallStatus(Jid jid, string str)
        {
            Buddy buddy = null;
            if (jid == null || (buddy = m_buddyStore.GetBuddy(jid)) == null)
            {
                return;
            }

            if (buddy.IsCallInactive)
            {
                if (buddy.CallDirection != Buddy.CALL_DIRECTION_OUT)
                {
                    return;
                }
                string newNumber = buddy.SipPhoneNo;
                if (!string.IsNullOrEmpty(newNumber) && !IsContact(newNumber))
                {
                    AskToSaveForm.GetAskToSaveForm(newNumber);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(str) && m_containerForm.MainForm.DialerTab != null)
                {
                    // Matched with Contains, so the state may be embedded in longer text.
                    if (str.Contains("callstate_calling"))
                    {
                        m_containerForm.MainForm.DialerTab.SetJid(buddy.GetBuddyId());
                        m_containerForm.MainForm.DialerTab.SetCallState(m_resourceManager.GetString("IDS_CALLING"));
                    }
                    else if (str.Contains("callstate_proceeding"))
                    {
                        m_containerForm.MainForm.DialerTab.SetCallState(m_resourceManager.GetString("IDS_RINGING"));
                    }
                    else if (str.Contains("callstate_answered"))
                    {
                        m_containerForm.MainForm.ShowDialerVisible(jid);
                        m_containerForm.MainForm.DialerTab.SetCallState(m_resourceManager.GetString("IDS_CALL_ACTIVE"));
                        m_containerForm.MainForm.DialerTab.StartCallTimer();
                        // Gateway call time starts when the answer arrives, not when the call was
                        // accepted.
                        buddy.CallStartTime = DateTime.Now;
                    }
                    else
                    {
                        string stringToShow = str;
                        if (stringToShow.Contains("callstate_"))
                        {
                            // Strips the prefix, so "callstate_busy" is shown as "busy".
                            stringToShow = stringToShow.Remove(0, "callstate_".Length);
                        }
                        m_containerForm.MainForm.DialerTab.SetCallState(stringToShow);
                    }
                }
                else if (buddy.IsCallOnhold && m_containerForm.MainForm.DialerTab != null)
                {
                    m_containerForm.MainForm.DialerTab.StopCallTimer();
                }
            }
        }
        /// <summary>
        /// Shows a buddy's call state in its chat form, if one is open. Calling starts the calling
        /// animation; active shows the form, stops the animation and shows the picture and status;
        /// ended stops the timer, shows the call-ended text and clears the start time; held hides
        /// the form.
        /// </summary>
        private void UpdateAudioVideoStatus(Buddy newBuddy)
        {
            if (newBuddy == null || newBuddy.m_audioVideoChatForm == null || newBuddy.m_audioVideoChatForm.IsDisposed)
            {
                return;
            }
            if (newBuddy.IsCallCalling)
            {
                newBuddy.m_audioVideoChatForm.AudioVideoControl.StartAnimationTimer();
                newBuddy.m_audioVideoChatForm.AudioVideoControl.SetRtbTimer(m_resourceManager.GetString("IDS_CALLING"));
            }
            if (newBuddy.IsCallActive)
            {
                newBuddy.m_audioVideoChatForm.Show();
                newBuddy.m_audioVideoChatForm.AudioVideoControl.StopAnimationTimer();
                SetBuddyImagesInAudioVideoChatForm(newBuddy);
            }
            else if (newBuddy.IsCallInactive)
            {
                newBuddy.m_audioVideoChatForm.AudioVideoControl.StopTimerCall();
                newBuddy.m_audioVideoChatForm.AudioVideoControl.SetRtbTimer(m_resourceManager.GetString("IDS_CALL_ENDED"));
                newBuddy.CallStartTime = DateTime.MinValue;
            }
            else if (newBuddy.IsCallOnhold)
            {
                newBuddy.m_audioVideoChatForm.Hide();
            }
        }
        /// <summary>
        /// Ends a call: closes a still-pending ringing dialog, which makes the call missed, records
        /// the end and, for non-gateway buddies, writes the call to the log database with its
        /// duration. It then updates the UI, marks the call inactive, drops it from hold, clears
        /// the buddy's call data, shows remaining held calls and restores the user's saved presence
        /// once no call is active.
        /// </summary>
        private void HandleAudioVideoTerminate(Jid jidString, AudioVideoSessionType sessionType)
        {
            if (jidString == null)
            {
                return;
            }
            Jid sipJid = GetSIPServer();
            bool missedCall = false;
            var dialog = GetFormFromAudioVideoMap(jidString);
            // A ringing dialog still waiting means the call was never answered, so it is logged as
            // missed.
            if (dialog != null)
            {
                missedCall = true;
                m_openForms.Remove(dialog);
                EraseFormAudioVideoMap(jidString, dialog);

                dialog.Close();
                dialog.Dispose();
            }
            Buddy retBuddy = m_buddyStore.GetBuddy(jidString);
            if (retBuddy != null)
            {
                if (missedCall)
                {
                    retBuddy.CallDirection = Buddy.CALL_DIRECTION_MISSED;
                }
                else
                {
                    retBuddy.CallEndTime = DateTime.Now;
                }
                // Gateway calls only update the dialer: a started call stops the timer if it was
                // the active one, an unstarted one gets a start time, and the dialer is cleared
                // when it showed this call.
                if (sipJid != null && sipJid.BareEquals(jidString))
                {
                    if (m_containerForm.MainForm != null)
                    {
                        if (sipJid != null && sipJid.BareEquals(jidString))
                        {
                            if (retBuddy.CallStartTime != DateTime.MinValue)
                            {
                                if (m_containerForm.MainForm.DialerTab != null)
                                {
                                    if (m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy == retBuddy)
                                    {
                                        m_containerForm.MainForm.DialerTab.StopCallTimer();
                                    }
                                }
                            }
                            else
                            {
                                retBuddy.CallStartTime = DateTime.Now;
                            }
                            //DIALER
                            if (m_containerForm.MainForm.DialerTab != null && (m_activeAudioVideoBuddy == null || retBuddy.Equals(m_activeAudioVideoBuddy)))
                            {
                                m_containerForm.MainForm.DialerTab.SetJid(null);
                                m_containerForm.MainForm.DialerTab.ClearDetailsTimerStart();
                            }
                        }
                        else
                        {
                            if (m_containerForm.MainForm.DialerTab != null && m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.Equals(retBuddy))
                            {
                                m_containerForm.MainForm.DialerTab.StopCallTimer();
                            }
                            string strdur = "00:00:00";
                            if (!missedCall && retBuddy.IsCallActive)
                            {
                                strdur = m_containerForm.MainForm.DialerTab.EndTime();
                                m_containerForm.MainForm.DialerTab.SetCallState(string.Format(m_resourceManager.GetString("IDS_CALL_SUMMARY"), strdur));
                            }                        //DIALER
                            if (m_containerForm.MainForm.DialerTab != null && m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.Equals(retBuddy))
                            {
                                m_containerForm.MainForm.DialerTab.SetJid(null);
                                m_containerForm.MainForm.DialerTab.ClearDetailsTimerStart();
                            }

                            m_mainAppWrapper.AddCallToDb(m_myJid.node(), retBuddy.GetBuddyId().node(), (int)sessionType, retBuddy.CallDirection,
                                Convert.ToString(retBuddy.CallStartTime), strdur, false, !missedCall);
                        }
                    }
                }
                else
                {
                    // Duration is end minus start, written as two-digit hours, minutes and
                    // seconds: 1 h 5 min 9 s gives "01:05:09". Missed or never-active calls are
                    // logged as "00:00:00".
                    string strdur = "00:00:00";
                    if (!missedCall && retBuddy.IsCallActive)
                    {
                        TimeSpan globalduration = retBuddy.CallEndTime - retBuddy.CallStartTime;
                        strdur = Convert.ToString((globalduration.Hours < 10) ? (Convert.ToString("0" + globalduration.Hours)) : Convert.ToString(globalduration.Hours));
                        strdur = strdur + ":" + Convert.ToString((globalduration.Minutes < 10) ? Convert.ToString("0" + globalduration.Minutes) : Convert.ToString(globalduration.Minutes));
                        strdur = strdur + ":" + ((globalduration.Seconds < 10) ? Convert.ToString("0" + globalduration.Seconds) : Convert.ToString(globalduration.Seconds));
                    }
                    else if ((!missedCall))
                    {
                        // An outgoing call that ended while still calling is shown as not
                        // answered.
                        if (retBuddy.IsCallCalling || retBuddy.IsCallInactive)
                        {

                            if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                            {
                                retBuddy.m_audioVideoChatForm.AudioVideoControl.SetRtbTimer(m_resourceManager.GetString("IDS_CALL_NOT_ANSWERED"));
                                retBuddy.m_audioVideoChatForm.AudioVideoControl.StopAnimationTimer();
                                strdur = "00:00:00";
                            }
                        }
                    }
                    // The final flag is true for answered calls and false for missed ones.
                    m_mainAppWrapper.AddCallToDb(m_myJid.node(), retBuddy.GetBuddyId().node(), (int)sessionType, retBuddy.CallDirection,
                        retBuddy.CallStartTime.ToString(), strdur, false, !missedCall);
                }
                // The call history view and the missed-call indicator are refreshed after the log
                // entry is written.
                CallHistoryForm.UpdateForm();
                if (missedCall)
                {
                    m_containerForm.MainForm.PaintMissedCall();
                }
                // Marked inactive before the UI update below, so UpdateAudioVideoStatus shows the
                // call-ended state.
                retBuddy.IsCallInactive = true;
                RemoveFromHoldCallArray(retBuddy);

                if (sipJid != null && sipJid.BareEquals(jidString) && m_containerForm.MainForm != null)
                {

                    UpdateCallStatus(jidString, null);
                }
                else
                {
                    UpdateAudioVideoStatus(retBuddy);
                }
                // Call data is cleared last, after the log and UI have used it.
                retBuddy.ClearCallInfo();
            }

            // With held calls left and no active call, the hold dialog lets the user resume one.
            if (m_holdCallList.Count() != 0 && (m_activeAudioVideoBuddy == null || (!m_activeAudioVideoBuddy.IsCallActive)))
            {
                ShowHoldCallDiaLog();
            }
            else
            {
                m_containerForm.MainForm.StopHoldTimer();
            }
            // The saved presence comes back only when no call at all is active, and is then
            // forgotten.
            if (m_buddyStore.GetActiveCallCount() == 0 && !string.IsNullOrEmpty(m_statusString))
            {
                m_containerForm.MainForm.SetMyStatus(m_statusIndex, m_statusString);
                m_statusIndex = ShowStatus.SHOW_NONE;
                m_statusString = string.Empty;
            }
        }

        /// <summary>
        /// Shows the hold dialog through HoldCallForm.
        /// </summary>
        public void ShowHoldCallDiaLog()
        {
            HoldCallForm.GetHoldCallForm();
        }
        #endregion
        #region Avatar Cahche
        /// <summary>
        /// Creates the avatar cache folder when needed and returns its path, which ends with a
        /// directory separator.
        /// </summary>
        public string GetAvatarCacheFolder()
        {
            if (!Directory.Exists(m_avatarDir.Substring(0, m_avatarDir.Length - 2)))
            {
                Directory.CreateDirectory(m_avatarDir);
            }

            return m_avatarDir;
        }
        /// <summary>
        /// Refreshes a buddy's avatar from its presence. The advertised photo hash is compared with
        /// the one stored for the bare JID: a new or changed hash requests the vCard into the cache
        /// and stores the hash; an unchanged hash loads the cached file, or requests it again when
        /// the file is gone. No hash gives the offline avatar.
        /// </summary>
        public void UpdateVCard(Jid inJid)
        {
            var photo_path = string.Empty;
            try
            {
                Jid bareJid = null;
                Buddy retBuddy = null;
                string photoHash = string.Empty;
                string hash = string.Empty;
                if (inJid != null && (bareJid = inJid.BareJid()) != null && (retBuddy = m_buddyStore.GetBuddy(inJid)) != null && retBuddy.BuddyStatus != null)
                {
                    photoHash = retBuddy.BuddyStatus.PhotoHash;
                    if (!string.IsNullOrEmpty(photoHash))
                    {
                        m_regConfig.GetVCardHash(bareJid.BareJid(), ref hash);
                        if (string.IsNullOrEmpty(hash) || !photoHash.Equals(hash))
                        {
                            var photoPath = GetAvatarCacheFolder();
                            photoPath += bareJid.Str();

                            GetBuddyVCard(bareJid, photoPath);

                            // The hash is stored right after the request, before the photo has
                            // arrived.
                            m_regConfig.SetVCardHash(bareJid.BareJid(), photoHash);
                        }

                        else
                            if (photoHash.Equals(hash))
                            {
                                m_regConfig.GetFileAvtaar(bareJid, ref photo_path);

                                if (!string.IsNullOrEmpty(photo_path) && File.Exists(photo_path))
                                {
                                    var fileAvatar = Image.FromFile(photo_path);
                                    if (fileAvatar != null)
                                    {
                                        // A copy releases the cached file, as with the other
                                        // avatar loads.
                                        var bitmap = new Bitmap(fileAvatar);
                                        retBuddy.AvatarImage = bitmap;
                                        fileAvatar.Dispose();
                                        fileAvatar = null;
                                    }
                                }
                                else
                                {
                                    var photoPath = GetAvatarCacheFolder();
                                    photoPath += bareJid.Str();
                                    GetBuddyVCard(bareJid, photoPath);
                                }
                            }
                    }
                    else
                    {
                        retBuddy.AvatarImage = Resources.offline_Avtar;
                    }
                }

            }
            catch (OutOfMemoryException)
            {
            }
        }
        /// <summary>
        /// Asks the engine to fetch a buddy's vCard photo to the given path; Facebook buddies and
        /// unknown JIDs are skipped.
        /// </summary>
        private void GetBuddyVCard(Jid jid, string filePath)
        {
            Buddy retBuddy = null;
            if (jid == null || (retBuddy = m_buddyStore.GetBuddy(jid)) == null) { return; }
            if (retBuddy.FacebookBuddy)
            {
                return;
            }
            else
            {
                m_mainAppWrapper.GetBuddyVCard(jid.Str(), filePath);
            }

        }
        /// <summary>
        /// Sends vCard data to the engine; inMine selects the user's own card.
        /// </summary>
        public void SetVCard(string inImagePath, string inJid, string inPhone, string inNick, bool inMine)
        {
            m_mainAppWrapper.SetVCardWrapper(inImagePath, inJid, inPhone, inNick, inMine);
        }
        /// <summary>
        /// Asks the engine for the own vCard into the avatar cache; the reply arrives as
        /// MSG_MYVCARD_UPDATED.
        /// </summary>
        public void GetMyVCard()
        {
            m_mainAppWrapper.GetMyVCardWrapper(m_myJid.Str(), GetAvatarCacheFolder());
        }
        #endregion
        #region BuddyManagement
        /// <summary>
        /// Adds or updates a roster entry with the given nickname through the engine; an empty
        /// nickname stores none.
        /// </summary>
        public void AddNewBuddy(string newBuddyId, string nick_Name)
        {
            m_mainAppWrapper.AddBuddyW(newBuddyId, nick_Name);
        }
        /// <summary>
        /// Sends the user's presence to the engine. During an active call, a presence other than
        /// the automatic call texts is also saved, so it is the one restored when the call ends.
        /// </summary>
        public void SetMyPresence(ShowStatus show, string statusString)
        {
            if (m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.IsCallActive
                && !statusString.Equals(m_resourceManager.GetString("IDS_ONCALL")) &&
                    !statusString.Equals(m_resourceManager.GetString("IDS_WATCHINGTV")))
            {
                m_statusString = statusString; m_statusIndex = show;
            }
            m_mainAppWrapper.SetMyStatusWrapper((int)show, statusString);

        }
        /// <summary>
        /// Removes a buddy from the server roster, the store and the list view, unless a call with
        /// it is still running. Facebook buddies are removed locally only. A JID with an empty
        /// string form is deleted by its domain.
        /// </summary>
        public void DeleteBuddy(Buddy inBuddy)
        {
            if (inBuddy == null) { return; }
            if (!inBuddy.IsCallInactive)
            {
                MessageBox.Show("Buddy cant be deleted while call is in progress. Please end the call and try again", "Remove Error",
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Jid id = inBuddy.GetBuddyId();
            string jidString = id.Str();
            if (string.IsNullOrEmpty(jidString))
            {
                jidString = id.domain();
            }
            if (!inBuddy.FacebookBuddy)
            {
                m_mainAppWrapper.DeleteBuddyW(jidString);
            }
            m_buddyStore.DeleteBuddy(inBuddy);
            m_containerForm.MainForm.BuddyListTab.RemoveItemInBuddyList(inBuddy);
        }
        /// <summary>
        /// Picks the list icon for a presence: extended away counts as offline, free-for-chat as
        /// online, and unknown values as offline.
        /// </summary>
        public Bitmap GetBuddyStatusBitmap(Buddy buddy)
        {
            if (buddy == null)
            {
                return null;
            }
            Status status = buddy.BuddyStatus;

            switch (status.Show)
            {
                case ShowStatus.SHOW_OFFLINE:
                    return global::Melvizo.Properties.Resources.offline;
                case ShowStatus.SHOW_XA:
                    return global::Melvizo.Properties.Resources.offline;
                case ShowStatus.SHOW_AWAY:
                    return global::Melvizo.Properties.Resources.away;
                case ShowStatus.SHOW_DND:
                    return global::Melvizo.Properties.Resources.busy;
                case ShowStatus.SHOW_ONLINE:
                    return global::Melvizo.Properties.Resources.online;
                case ShowStatus.SHOW_CHAT:
                    return global::Melvizo.Properties.Resources.online;
                default:
                    return global::Melvizo.Properties.Resources.offline;
            }
        }

        #endregion
        /// <summary>
        /// Deletes the run's temporary folder and everything in it.
        /// </summary>
        private void DisposeResources()
        {
            Directory.Delete(m_tempDir, true);
        }

        /// <summary>
        /// Reconnect timer tick: asks the engine to log in again with its stored details, then
        /// stops and drops the one-shot timer.
        /// </summary>
        public void LoginRetryHandle(object sender, EventArgs e)
        {


            m_mainAppWrapper.DoLogin(false);

            m_loginRetryTimer.Stop(); m_loginRetryTimer = null;
        }
        #region PDM FUNCTIONS
        /// <summary>
        /// Loads the user's PDM list from the registry, or fills it with nine built-in localized
        /// phrases when the registry has none.
        /// </summary>
        public void GetPDMFromRegistry()
        {
            m_PDMs.Clear();
            string[] arr = null;
            m_regConfig.GetPDM(m_myJid, ref arr);
            if (arr == null)
            {
                m_PDMs.Add(m_resourceManager.GetString("IDS_CANNOT_TALK_RIGHT_NOW"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_ON_A_CALL"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_ARE_YOU_THERE"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_IN_A_MEETING"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_CALL_ME_IF_YOU_CAN"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_PLZ_EMAIL_ME"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_CAN_WE_TALK_NOW"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_WHERE_R_U"));
                m_PDMs.Add(m_resourceManager.GetString("IDS_BYE_FOR_NOW"));
            }
            else
            {
                foreach (string str in arr)
                {
                    m_PDMs.Add(str);
                }
            }
        }
        /// <summary>
        /// Saves the list under the user's JID; an empty list is saved as null, which
        /// GetPDMFromRegistry reads back as a request for the built-in phrases.
        /// </summary>
        public void SetPDMToRegistry()
        {
            string[] arr = null;
            if (m_PDMs.Count != 0)
            {
                arr = new string[m_PDMs.Count];
                int count = 0;
                foreach (string str in m_PDMs)
                {
                    arr[count] = str;
                    count++;
                }
            }

            m_regConfig.SetPDM(m_myJid, arr);
        }
        #endregion
        #region Login-LogOut
        /// <summary>
        /// Cleans up after a disconnect. The engine session is cleared, tracked dialogs are
        /// disposed, running calls are ended so they are logged, and the login form is shown. Known
        /// errors show a message; an unexpected disconnect schedules a reconnect with doubling
        /// delay; a user logout disposes all chat windows. Finally OnLoggedOut is raised.
        /// </summary>
        private void HandleLoggedOut(int loggedoutstate, int dologout)
        {
            ClearJabber();
            m_backgroundIndex = 0;
            // Tracked dialogs are hidden and disposed before the calls are ended.
            if (m_openForms.Count != 0)
            {
                foreach (Form frm in m_openForms)
                {
                    frm.Hide();
                    frm.Dispose();
                }
                m_openForms.Clear();
            }
            List<Buddy> list = m_buddyStore.GetBuddyList();
            if (list != null)
            {
                foreach (Buddy retBuddy in list)
                {
                    if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                    {
                        // Any buddy with an open window and a voice or video call goes through the
                        // normal termination path, so the call is logged; a call already ended is
                        // passed with session type ENone.
                        if (retBuddy.IsAudioCall || retBuddy.IsVideoCall)
                        {
                            AudioVideoSessionType sessionType = AudioVideoSessionType.ENone;
                            if (!retBuddy.IsCallInactive)
                            {
                                if (retBuddy.IsVideoCall)
                                {
                                    sessionType = AudioVideoSessionType.EAudioVideo;
                                }
                                else if (retBuddy.IsAudioCall)
                                {
                                    sessionType = AudioVideoSessionType.EAudio;
                                }
                            }
                            HandleAudioVideoTerminate(retBuddy.GetBuddyId(), sessionType);
                        }
                    }
                }
                // The gateway buddy is ended separately when its call is still active.
                Jid jid = GetSIPServer();
                if (jid != null)
                {
                    Buddy sipBuddy = m_buddyStore.GetBuddy(jid);
                    if (sipBuddy != null)
                    {
                        if (sipBuddy.IsCallActive)
                        {
                            if (sipBuddy.IsAudioCall)
                            {
                                HandleAudioVideoTerminate(jid, AudioVideoSessionType.EAudio);
                            }
                            else if (sipBuddy.IsVideoCall)
                            {
                                HandleAudioVideoTerminate(jid, AudioVideoSessionType.EAudioVideo);
                            }
                        }
                    }
                }
            }
            m_holdCallList.Clear();
            m_containerForm.CreateAndShowLoginForm();
            m_myAvatar = null;
            m_friendInfo = null;
            // Fatal errors and user logouts also end the Facebook session.
            if (loggedoutstate == (int)LogginError.ERROR_STREAM || loggedoutstate == (int)LogginError.ERROR_VERSION
                || loggedoutstate == (int)LogginError.ERROR_UNAUTHORIZED || loggedoutstate == (int)LogginError.ERROR_TLS
                || loggedoutstate == (int)LogginError.ERROR_REGISTERATION_CONFLICT || dologout != 0)
            {
                FacebookPage.LogoutFromFacebook();
            }
            switch (loggedoutstate)
            {
                case (int)LogginError.ERROR_STREAM:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(m_resourceManager.GetString("IDS_SIGNED_IN_FROM_OTHER_LOCATION"));
                        errorForm.SetText(m_resourceManager.GetString("IDS_LOGGED_OUT")); errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_VERSION:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(m_resourceManager.GetString("IDS_VERSION_JABBER_NOT_SUPPORTED"));
                        errorForm.SetText(m_resourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_UNAUTHORIZED:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(m_resourceManager.GetString("IDS_USER_NOT_AUTHORISED"), m_resourceManager.GetString("IDS_CHECK_USERNAME_PASSWORD"));
                        errorForm.SetText(m_resourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_TLS:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(m_resourceManager.GetString("IDS_TLS_NOT_NEGOTIATED"));
                        errorForm.SetText(m_resourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_REGISTERATION_CONFLICT:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(m_resourceManager.GetString("IDS_USERNAME_ALREADY_INUSE"), m_resourceManager.GetString("IDS_TRY_ANOTHER_USERNAME"));
                        errorForm.SetText(m_resourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                default:
                    {
                        if (dologout == 0)
                        {
                            // Back-off: the exponent rises to at most 6, so delays are 2, 4, 8,
                            // 16, 32 seconds and then 64 seconds, capped to 60000 ms.
                            if (m_numLoginRetry < 6)
                            {
                                m_numLoginRetry++;
                            }
                            // Any earlier retry timer is stopped so only one reconnect is pending.
                            if (m_loginRetryTimer != null)
                            {
                                m_loginRetryTimer.Stop();
                                m_loginRetryTimer = null;
                            }
                            m_loginRetryTimer = new Timer();
                            m_loginRetryTimer.Tick += LoginRetryHandle;
                            int retryTime = 1 << m_numLoginRetry;
                            m_loginRetryTimer.Interval = (60000 < (1000 * retryTime)) ? 60000 : (1000 * retryTime);
                            m_loginRetryTimer.Start();
                        }
                        else
                        {
                            // With no buddy list the method returns here, and OnLoggedOut is not
                            // raised.
                            if (list == null)
                            {
                                return;
                            }
                            foreach (Buddy retBuddy in list)
                            {
                                if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                                {
                                    retBuddy.m_audioVideoChatForm.Dispose();
                                    retBuddy.m_audioVideoChatForm = null;
                                }
                            }
                        }
                    }
                    break;
            }
            if (OnLoggedOut != null)
            {
                OnLoggedOut();
            }
        }
        /// <summary>
        /// Stops the Facebook worker and clears the engine's session.
        /// </summary>
        public void ClearJabber()
        {
            DeleteFacebookThread();
            m_mainAppWrapper.ClearJabberW();
        }
        #endregion
        #region Status and Audio Video Function
        public int GetAudioVideoVolume()
        {
            return m_volumeLevel;
        }
        /// <summary>
        /// The volume goes to the engine and the registry; HandleLoggedIn calls this with the
        /// stored value to restore it.
        /// </summary>
        public void SetAudioVideoVolume(int volumeLevel)
        {
            m_volumeLevel = volumeLevel;
            m_mainAppWrapper.SendVolume(volumeLevel);
            m_regConfig.SetAudioVideoVolumeToRegistry(m_volumeLevel);
        }
        /// <summary>
        /// Adds a busy status item to the list and the status menu and saves the whole list for the
        /// user.
        /// </summary>
        public void AddToCustomStatusListBusy(ToolStripMenuItem customStatus)
        {
            m_customStatusBusy.Add(customStatus);
            m_containerForm.MainForm.AddBusyItemsToMenuStatus(customStatus);
            m_regConfig.SetCustomStatusStringBusyList(m_myJid, m_customStatusBusy);
        }
        public void AddToCustomStatusListOnline(ToolStripMenuItem customStatus)
        {
            m_customStatusOnline.Add(customStatus);
            m_containerForm.MainForm.AddOnlineItemsToMenuStatus(customStatus);
            m_regConfig.SetCustomStatusStringOnlineList(m_myJid, m_customStatusOnline);
        }
        #endregion
        /// <summary>
        /// Completes a login. A license check runs on the first login and then at most once in 24
        /// hours. The own JID, main form, skin, display setting, PDMs, settings and SIP data are
        /// loaded; SIP registers again if it was registered before; devices and volume are
        /// restored; open chat windows refresh their capabilities; the conference server, custom
        /// statuses and own vCard follow.
        /// </summary>
        private void HandleLoggedIn()
        {
            if (m_lastLicenseTime.Equals(DateTime.MinValue) || DateTime.Now - m_lastLicenseTime > TimeSpan.FromHours(24))
            {
                string licUser = m_regConfig.GetLicenseUsername();
                string licPwd = m_regConfig.GetLicensePassword();
                // Without stored credentials the engine asks the license service for device
                // information; with them, they are sent as the device's license identity.
                if (string.IsNullOrEmpty(licPwd))
                {
                    m_mainAppWrapper.GetDeviceInfo();
                }
                else
                {
                    m_mainAppWrapper.SetDeviceInfo(licUser, licPwd, DeviceType());
                }
            }
            // The own JID is only known after login, and most of the following steps depend on it.
            m_myJid = new Jid(m_mainAppWrapper.GetMyJidW());
            m_containerForm.CreateAndShowMainform();
            m_mainAppWrapper.GetSkinW();
            m_displayAllBuddies = m_regConfig.GetDisplayList(m_myJid);
            GetPDMFromRegistry();
            m_regConfig.GetSettings(ref m_settings);

            //Sip Stuff
            m_regConfig.GetSipInfoFromRegistry(m_myJid, ref m_sipInfo);
            // Registration is renewed only for users who were registered when they last used SIP.
            if (m_sipInfo != null && m_sipInfo.m_registered)
            {
                RegisterSip();
            }
            SetAudioVideoVolume(GetAudioVideoVolume());
            string[] videoDevice = GetVideoDevice();
            if (videoDevice != null)
            {
                // A stored capture device that is no longer present is replaced by the first one
                // found; GetVideoDevice returns null rather than an empty array, so index 0
                // exists.
                if (!videoDevice.Contains(m_settings.videoDevice))
                {
                    m_settings.videoDevice = videoDevice[0];
                }
            }
            m_mainAppWrapper.SetPrefferedSettingsWrapper(m_settings.videoDevice, (int)m_settings.videoquality,
                m_settings.inputaudiodevice, m_settings.outputaudiodevice);
            if (m_settings.enableStreamToWeb)
            {
                m_streamToWebId = new Jid(m_settings.streamToWebBuddy);
            }
            foreach (Buddy retBuddy in m_buddyStore.GetBuddyList())
            {
                if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                {
                    retBuddy.m_audioVideoChatForm.AudioVideoControl.SetCapabilities();
                }
            }

            SetPmucDomain(m_settings.conferenceServer);
            GetAndSetCustomStatus();
            GetMyVCard();
        }

        /// <summary>
        /// Loads the user's custom busy and online status items from the registry and adds them to
        /// the main form's status menu; without a main form nothing is loaded.
        /// </summary>
        private void GetAndSetCustomStatus()
        {
            if (m_containerForm.MainForm == null) { return; }
            m_regConfig.GetCustomStatusStringBusyList(m_myJid, ref m_customStatusBusy);
            m_regConfig.GetCustomStatusStringOnlineList(m_myJid, ref m_customStatusOnline);
            if (m_customStatusBusy.Count != 0)
            {
                foreach (ToolStripMenuItem item in m_customStatusBusy)
                {
                    m_containerForm.MainForm.AddBusyItemsToMenuStatus(item);
                }
            }
            if (m_customStatusOnline.Count != 0)
            {
                foreach (ToolStripMenuItem item in m_customStatusOnline)
                {
                    m_containerForm.MainForm.AddOnlineItemsToMenuStatus(item);
                }
            }
        }
        /// <summary>
        /// Empties both custom status lists and removes them from the registry; menu items already
        /// added are not removed here.
        /// </summary>
        public void ClearCustomMessages()
        {
            m_customStatusBusy.Clear();
            m_customStatusOnline.Clear();
            m_regConfig.ClearCustomMessagesFromRegistry(m_myJid);
        }
        #region File Sharing Function
        public void AddFileToList(string file)
        {
            // Files and folders are collected in the engine before FileSend starts the transfer.
            m_mainAppWrapper.AddFileToListW(file);
        }
        public void AddFoldersToList(string folder)
        {
            m_mainAppWrapper.AddFoldersToListW(folder);
        }
        public void FileSend(Jid jid, string path)
        {
            m_mainAppWrapper.FileSendW(jid.Str(), path);
        }
        #endregion
        #region Phone Method
        public void AddContactToDatabase(string Number, string FirstName, string LastName)
        {
            m_mainAppWrapper.AddContactToDatabaseW(m_myJid.node(), Number, FirstName, LastName);
        }
        #endregion
        /// <summary>
        /// Returns the saved presence and clears it, so it is handed out only once.
        /// </summary>
        public void GetStatus(ref string statusString, ref int show)
        {
            statusString = m_statusString;
            show = (int)m_statusIndex;
            m_statusIndex = ShowStatus.SHOW_NONE;
            m_statusString = string.Empty;
        }
        /// <summary>
        /// Starts the call timer and shows the buddy's picture, or the offline avatar, in the chat
        /// form; for buddies other than rooms it also sets a status picture and refreshes name and
        /// status. Here extended away shows as busy and free-for-chat as away, unlike
        /// GetBuddyStatusBitmap.
        /// </summary>
        private void SetBuddyImagesInAudioVideoChatForm(Buddy newBuddy)
        {
            newBuddy.m_audioVideoChatForm.AudioVideoControl.StartTimerCall();
            var bitmap = newBuddy.AvatarImage;
            if (bitmap == null)
            {
                newBuddy.m_audioVideoChatForm.AudioVideoControl.SetAnimationBox(Resources.offline_Avtar);
            }
            else
            {
                newBuddy.m_audioVideoChatForm.AudioVideoControl.SetAnimationBox(bitmap);
            }
            if (!newBuddy.IsChatRoom)
            {
                var status = newBuddy.BuddyStatus;
                if (status != null)
                {
                    switch (status.Show)
                    {
                        case ShowStatus.SHOW_OFFLINE:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                           global::Melvizo.Properties.Resources.chatstatus_offline;
                            break;
                        case ShowStatus.SHOW_XA:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                           global::Melvizo.Properties.Resources.chatstatus_busy;
                            break;
                        case ShowStatus.SHOW_AWAY:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                           global::Melvizo.Properties.Resources.chatstatus_away;
                            break;
                        case ShowStatus.SHOW_DND:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                           global::Melvizo.Properties.Resources.chatstatus_busy;
                            break;
                        case ShowStatus.SHOW_ONLINE:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                           global::Melvizo.Properties.Resources.chatstatus_online;
                            break;
                        case ShowStatus.SHOW_CHAT:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                           global::Melvizo.Properties.Resources.chatstatus_away;
                            break;
                        default:
                            newBuddy.m_audioVideoChatForm.AudioVideoControl.AudioOpenStatusPic =
                          global::Melvizo.Properties.Resources.chatstatus_offline;
                            break;
                    }
                    newBuddy.m_audioVideoChatForm.AudioVideoControl.SetBuddyName();
                    newBuddy.m_audioVideoChatForm.AudioVideoControl.SetStatus();
                }
            }
        }

        #region Skinning
        /// <summary>
        /// Sends the skin id to the engine as text and remembers it.
        /// </summary>
        public void SetBackGround(int skinId)
        {
            m_mainAppWrapper.SetSkinDataW(skinId.ToString());
            m_backgroundIndex = skinId;
        }
        /// <summary>
        /// Hashes the image's encoded bytes, as produced by ImageConverter, broadcasts the hash so
        /// contacts fetch the new picture, and stores it as the own vCard hash so later comparisons
        /// find it unchanged.
        /// </summary>
        public void CalculateHashAndBroadcast(Image image)
        {
            if (image == null) { return; }
            Byte[] bytes = null;
            ImageConverter converter = new ImageConverter();
            bytes = (byte[])(converter.ConvertTo(image, typeof(byte[])));
            var hash = HelperFunctions.ComputeSha1Hash(bytes);
            if (!string.IsNullOrEmpty(hash))
            {
                m_mainAppWrapper.BroadcastHash(hash);
                m_regConfig.SetVCardHash(m_myJid.BareJid(), hash);
            }
        }
        #endregion
        #region Get-Set
        public void SetDisplayList()
        {
            m_regConfig.SetDisplayList(m_myJid, m_displayAllBuddies);
        }
        public int GetBackGround()
        {
            return m_backgroundIndex;
        }
        public string GetExePath()
        {
            return m_AppDir;
        }
        #endregion
        /// <summary>
        /// Returns text the engine sent as UTF-8 bytes. PtrToStringAnsi reads the bytes under the
        /// default code page; Encoding.Default turns them back into the same bytes, which are then
        /// decoded as UTF-8. This holds when both use the same code page. A null pointer gives an
        /// empty string.
        /// </summary>
        private string MarshalStringFromUTF8(IntPtr pointer)
        {
            string text;
            if (pointer.Equals(IntPtr.Zero))
            {
                text = string.Empty;
            }
            else
            {
                text = Marshal.PtrToStringAnsi(pointer);

                var bytes = Encoding.Default.GetBytes(text);
                text = Encoding.UTF8.GetString(bytes);
            }
            return text;
        }
        public bool HasUnreadMessages()
        {
            // Unread-message and missed-call checks are per user, keyed by the own JID's node.
            return m_mainAppWrapper.HasUnreadMessagesW(m_myJid.node());
        }
        public bool HasUnseenMissedCalls()
        {
            return m_mainAppWrapper.HasUnseenMissedCallsW(m_myJid.node());
        }
        public bool UpdateDatabase(string tableName, int primaryKey)
        {
            return (m_mainAppWrapper.UpdateDatabaseW(m_myJid.node(), tableName, primaryKey));
        }
        public string GetContactNameFromDatabase(string number)
        {
            return m_mainAppWrapper.GetContactNameW(m_myJid.node(), number);
        }
        #region fileshare
        /// <summary>
        /// Transfers are addressed by the engine's numeric id.
        /// </summary>
        public void CancelFile(int id)
        {
            m_mainAppWrapper.CancelFileSendingW(id);
        }
        public void DenyFile(int id)
        {
            m_mainAppWrapper.DenyIncomingFileW(id);
        }
        public void AcceptIncomingFile(int id)
        {
            // Accepted files go to the configured share folder, which GetFileSharePath creates if
            // needed.
            m_mainAppWrapper.AcceptIncomingFile(id, GetFileSharePath());
        }
        /// <summary>
        /// Stops the message tone and forgets the dialog for the id; the dialog itself is not
        /// closed here.
        /// </summary>
        public void EraseFormFileShareMap(int id)
        {
            m_inFileTonePlayer.Stop();
            m_incomingFileMap.Remove(id);
        }
        /// <summary>
        /// Shows an incoming-file dialog with the two labels, placed like the ringing dialog: in
        /// the screen corner when the main window is hidden, minimized or covered by full-screen
        /// chat, and centred over it otherwise. A second dialog for the same id makes
        /// Dictionary.Add throw.
        /// </summary>
        private void ShowIncomingFileDialogue(int id, string lbl1, string lbl2)
        {
            var incomingFileForm = new InComingFile(id);
            incomingFileForm.SetLabels(lbl1, lbl2);
            m_incomingFileMap.Add(id, incomingFileForm);
            bool bAnyBuddyOnFullScreen = false;
            if (m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.m_audioVideoChatForm != null &&
                !m_activeAudioVideoBuddy.m_audioVideoChatForm.IsDisposed
                && m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.IsOnFullScreenChat())
            {
                bAnyBuddyOnFullScreen = true;
            }
            if (m_containerForm.WindowState == FormWindowState.Minimized || !m_containerForm.Visible || bAnyBuddyOnFullScreen)
            {
                incomingFileForm.Location = new Point(Screen.FromControl(m_containerForm).WorkingArea.Right - incomingFileForm.Width,
                        Screen.FromControl(m_containerForm).WorkingArea.Bottom - incomingFileForm.Height);
            }
            else
            {
                int x = (m_containerForm.Location.X + 16) + ((m_containerForm.Width - incomingFileForm.Width) / 2);
                int y = m_containerForm.Location.Y + ((m_containerForm.Height - incomingFileForm.Height) / 2);
                incomingFileForm.Location = new Point(x, y);
            }
            m_inFileTonePlayer.Play();
            incomingFileForm.Show();
            incomingFileForm.BringToFront();
            m_openForms.Add(incomingFileForm);
        }

        /// <summary>
        /// Closes the dialog for a transfer id if it is still open, and always stops the tone and
        /// drops the map entry.
        /// </summary>
        private void HideIncomingFileDialog(int id)
        {
            InComingFile incomingFileForm = null;
            m_incomingFileMap.TryGetValue(id, out incomingFileForm);
            if (incomingFileForm != null && !incomingFileForm.IsDisposed)
            {
                m_openForms.Remove(incomingFileForm);
                incomingFileForm.Close();
            }
            EraseFormFileShareMap(id);
        }

        /// <summary>
        /// Builds the offer description into stringfirst and returns a short list of file names.
        /// The resource chosen depends on which counts are above zero; for 2 files, 1 folder and no
        /// images it is IDS_FILES_AND_FOLDERS with 2, 1 and the size. Sending and receiving use
        /// different sentence orders, and the name list joins the first and last of three or more
        /// names with "...".
        /// </summary>
        private string GetFileShareString(int fileCount, int folderCount, int imageCount, string manifest_size_desc, FileTranferState type, ref string stringfirst, string BuddyName, ManifestStruct[] manifestItem)
        {
            string sizestring = string.Empty;
            if (manifest_size_desc != null)
            {
                if (fileCount > 0 && folderCount > 0 && imageCount > 0)
                {
                    sizestring = string.Format(m_resourceManager.GetString("IDS_IMAGES_FILES_AND_FOLDERS"), imageCount, fileCount, folderCount, manifest_size_desc);
                }

                else if (fileCount > 0 && folderCount > 0 && imageCount == 0)
                {
                    sizestring = string.Format(m_resourceManager.GetString("IDS_FILES_AND_FOLDERS"), fileCount, folderCount, manifest_size_desc);
                }
                else if (fileCount > 0 && folderCount == 0 && imageCount > 0)
                {
                    sizestring = string.Format(m_resourceManager.GetString("IDS_IMAGES_AND_FILES"), imageCount, fileCount);
                }
                else if (fileCount == 0 && folderCount > 0 && imageCount > 0)
                {
                    sizestring = string.Format(m_resourceManager.GetString("IDS_IMAGES_AND_FOLDERS"), imageCount, folderCount);
                }

                else if (fileCount > 0)
                {
                    if (fileCount == 1)
                    {
                        sizestring = string.Format(m_resourceManager.GetString("IDS_FILE"), manifest_size_desc);
                    }
                    else
                    {
                        sizestring = string.Format(m_resourceManager.GetString("IDS_FILES"), fileCount, manifest_size_desc);
                    }
                }
                else if (folderCount > 0)
                {

                    if (folderCount == 1)
                    {
                        sizestring = string.Format(m_resourceManager.GetString("IDS_FOLDER"), manifest_size_desc);
                    }
                    else
                    {
                        sizestring = string.Format(m_resourceManager.GetString("IDS_FOLDERS"), folderCount, manifest_size_desc);
                    }
                }
                else if (imageCount > 0)
                {
                    if (imageCount == 1)
                    {
                        sizestring = string.Format(m_resourceManager.GetString("IDS_AN_IMAGE"), manifest_size_desc);
                    }
                    else
                    {
                        sizestring = string.Format(m_resourceManager.GetString("IDS_IMAGES"), imageCount, manifest_size_desc);
                    }
                }
            }
            if (type == FileTranferState.FT_SENDINIT)
            {
                stringfirst = string.Format(m_resourceManager.GetString("IDS_YOU_ARE_SHARING_WITH"), sizestring, BuddyName);
            }
            else
            {
                stringfirst = string.Format(m_resourceManager.GetString("IDS_IS_SHARING_WITH_YOU"), BuddyName, sizestring);
            }
            if (manifestItem != null)
            {
                int manifestItemCount = manifestItem.Count();
                if (manifestItemCount > 2)
                {
                    // Three or more names are shortened to first and last: "a.txt", "b.txt",
                    // "c.txt" become "a.txt...c.txt".
                    return (manifestItem[0].FileName + "..." + manifestItem[manifestItemCount - 1].FileName);
                }
                else if (manifestItemCount == 2)
                {
                    return (manifestItem[0].FileName + "," + manifestItem[1].FileName);
                }
                else
                {
                    return manifestItem[0].FileName;
                }
            }
            return ("");
        }

        #endregion

        internal string Server
        {
            // Server, host and resource are read from the engine on each access, not cached.
            get { return m_mainAppWrapper.GetServer(); }
        }
        public string Host
        {
            get
            {
                return m_mainAppWrapper.GetHostW();
            }
        }
        public string Resource
        {
            get
            {
                return m_mainAppWrapper.GetResourceW();
            }
        }
        /// <summary>
        /// Cancels a transfer in the buddy's chat form when the buddy went offline and stops
        /// tracking it; without an open form nothing is done.
        /// </summary>
        internal void CancelFileShareWhenBuddyGoesOffline(Buddy fileShareBuddy, int id)
        {
            if (fileShareBuddy != null && fileShareBuddy.m_audioVideoChatForm != null && !fileShareBuddy.m_audioVideoChatForm.IsDisposed)
            {
                fileShareBuddy.m_audioVideoChatForm.AudioVideoControl.CancelFileTranferUserHasLoggedOut(id);
                fileShareBuddy.RemoveFromFileIdStruct(id);
            }
        }
        /// <summary>
        /// Always false, so the TV check in the file-offer case never adds a dialog.
        /// </summary>
        public bool IsTvBuddyActiveOnFullscreen()
        {
            return false;
        }
        /// <summary>
        /// True only while the active audio/video buddy's open chat form is in full-screen chat.
        /// </summary>
        public bool IsAnyBuddyOnFullScreenChat()
        {
            if (m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.m_audioVideoChatForm != null && !m_activeAudioVideoBuddy.m_audioVideoChatForm.IsDisposed && m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.IsOnFullScreenChat())
                return true;
            return false;
        }
        public void ExitFullScreenChat()
        {
            if (m_activeAudioVideoBuddy != null && m_activeAudioVideoBuddy.m_audioVideoChatForm != null)
                m_activeAudioVideoBuddy.m_audioVideoChatForm.AudioVideoControl.ExitFullScreen();
        }
        public void ExitFulScreenTv()
        {
        }
        /// <summary>
        /// Edits a contact in the user's database; returns the engine's result.
        /// </summary>
        public bool UpdateContactList(string oldNumber, string newNumber, string newFirstName, string newLastName)
        {
            return (m_mainAppWrapper.UpdateContactListW(m_myJid.node(), oldNumber, newNumber, newFirstName, newLastName));
        }

        #region UIThreadFunctions
        /// <summary>
        /// Adds a roster entry or updates it. The user's own JID and invalid JIDs are ignored. A
        /// known buddy gets its name and subscription; "both" refreshes the name in its open form,
        /// any other non-empty type clears its statuses and closes its form. A new buddy is created
        /// with its group.
        /// </summary>
        private void HandleBuddyRecieved(Jid inBuddyJid, string buddyName, string group, string subscriptionType)
        {
            if (inBuddyJid == null)
            {
                return;
            }
            if (m_myJid == null || !inBuddyJid.BareEquals(m_myJid))
            {
                if (!inBuddyJid.IsValid())
                {
                    return;
                }
                Buddy retBuddy = null;
                if ((retBuddy = m_buddyStore.GetBuddy(inBuddyJid)) != null)
                {
                    string newSubscriptionType = subscriptionType;
                    retBuddy.BuddyName = buddyName;
                    retBuddy.SubscriptionType = newSubscriptionType;
                    // An empty subscription type leaves statuses and window untouched.
                    if (!string.IsNullOrEmpty(newSubscriptionType))
                    {
                        if (newSubscriptionType.Equals("both"))
                        {
                            if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                            {
                                retBuddy.m_audioVideoChatForm.AudioVideoControl.SetBuddyName();
                            }
                        }
                        else
                        {
                            retBuddy.ClearStatusList();
                            if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                            {
                                retBuddy.m_audioVideoChatForm.Close();
                            }
                        }
                    }
                }
                else
                {
                    retBuddy = new Buddy(inBuddyJid, buddyName, group);
                    retBuddy.SubscriptionType = subscriptionType;
                    m_buddyStore.AddBuddy(retBuddy);
                }

                if (m_containerForm.MainForm != null && m_containerForm.MainForm.BuddyListTab != null)
                {
                    m_containerForm.MainForm.BuddyListTab.UpdateBuddyList(retBuddy, true, UpdateBuddiesInBuddyList.Update);
                }
            }
        }
        /// <summary>
        /// Applies a presence update. Unknown and unsubscribed buddies are ignored. The SIP
        /// gateway's presence may trigger re-registration first; the store then applies the update,
        /// the avatar is checked, the list refreshed and, for the gateway, the main form told
        /// whether SIP is registered.
        /// </summary>
        private void HandleStatusUpdate(Status iStatus)
        {
            Jid jid = iStatus.Jid;
            if (jid == null)
            {
                return;
            }
            Buddy retBuddy = null;
            if ((retBuddy = m_buddyStore.GetBuddy(jid)) == null || !retBuddy.IsSubscribed)
            {
                return;
            }
            // Runs before the store update, so the reconnect check sees the buddy's previous data.
            CheckSipStatusUnavailable(iStatus);
            Buddy updatedBuddy = m_buddyStore.UpdateBuddyStatus(iStatus);
            if (updatedBuddy == null) { return; }
            UpdateVCard(jid);
            m_containerForm.MainForm.BuddyListTab.UpdateBuddyList(updatedBuddy, true, UpdateBuddiesInBuddyList.Update);
            Jid sipJid = GetSIPServer();
            if (sipJid != null && sipJid.BareEquals(jid))
            {
                // The gateway's availability stands for SIP registration.
                bool registered = updatedBuddy.BuddyStatus.Available;
                //DIALER
                if (m_containerForm.MainForm != null)
                {
                    if (registered)
                    {
                        m_containerForm.MainForm.OnSIPRegistered();
                    }
                    else
                    {
                        m_containerForm.MainForm.OnSIPUnregistered();
                    }
                }
            }
            UpdateAudioVideoFormBuddyStatus(updatedBuddy);
        }
        /// <summary>
        /// Checks the own advertised photo hash against the stored one: a changed hash fetches the
        /// own vCard, an unchanged one shows the cached avatar, or fetches again when the file is
        /// gone. An empty hash returns at once.
        /// </summary>
        private void UpdateMyStatus(Status iStatus)
        {
            var photoHash = iStatus.PhotoHash;
            if (string.IsNullOrEmpty(photoHash)) { return; }
            string storedHash = string.Empty;
            var bareMyJid = m_myJid.BareJid();
            string path = string.Empty;
            m_regConfig.GetVCardHash(bareMyJid, ref storedHash);
            if (string.IsNullOrEmpty(photoHash))
            {
                if (m_containerForm.MainForm != null)
                {
                    m_containerForm.MainForm.SetEmptyAvatar();
                }
                return;
            }
            if (string.IsNullOrEmpty(storedHash) || !photoHash.Equals(storedHash))
            {
                var photoPath = GetAvatarCacheFolder();
                photoPath += bareMyJid.Str();
                GetMyVCard();
            }
            else if (photoHash.Equals(storedHash))
            {
                m_regConfig.GetFileAvtaar(bareMyJid, ref path);
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    if (m_myAvatar != null && m_containerForm.MainForm != null)
                    {
                        m_containerForm.MainForm.SetAvatar();
                    }
                }
                else
                {
                    GetMyVCard();
                }
            }
        }
        /// <summary>
        /// Tells the buddy's open chat form that the buddy's status changed.
        /// </summary>
        private void UpdateAudioVideoFormBuddyStatus(Buddy retBuddy)
        {
            MainAudioVideoChatForm chatForm;
            if ((chatForm = retBuddy.m_audioVideoChatForm) == null || chatForm.IsDisposed)
            {
                return;
            }
            chatForm.AudioVideoControl.OnBuddyStatusUpdate();
        }
        #endregion
        #region SettingsForm Functionality
        /// <summary>
        /// Applies new settings: devices go to the engine, all values to the registry and the
        /// field; the stream-to-web JID is renewed only when it changed; open chat windows refresh
        /// their capabilities and the conference server is set again.
        /// </summary>
        internal void SetPreferences(SettingsStruct strt)
        {
            m_mainAppWrapper.SetPrefferedSettingsWrapper(strt.videoDevice, (int)strt.videoquality, strt.inputaudiodevice, strt.outputaudiodevice);
            m_regConfig.SetPreferencesToRegistry(strt);
            m_settings = strt;
            if (m_settings.enableStreamToWeb && (m_streamToWebId == null || !m_streamToWebId.Str().Equals(m_settings.streamToWebBuddy)))
            {
                m_streamToWebId = new Jid(m_settings.streamToWebBuddy);
            }
            foreach (Buddy retBuddy in m_buddyStore.GetBuddyList())
            {
                if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                {
                    retBuddy.m_audioVideoChatForm.AudioVideoControl.SetCapabilities();
                }
            }
            SetPmucDomain(m_settings.conferenceServer);
        }
        #endregion
        #region Facebook
        /// <summary>
        /// Sends a room message to the bare room JID; a null JID is ignored.
        /// </summary>
        internal void SendGroupMessage(Jid jid, String message)
        {
            if (jid == null) { return; }
            m_mainAppWrapper.SendGroupMessage(jid.BareJid().Str(), message);
        }
        #region Hanlde Group Msgs
        /// <summary>
        /// Reports participants joining or leaving a room whose chat form is open. The participant
        /// is the JID resource; its name comes from the presence nickname, then from the room's
        /// map, then the resource. Only a change in membership writes a line such as "ann has
        /// joined." and refreshes the participant list.
        /// </summary>
        private void HandleMucStatusUpdate(Status iStatus)
        {
            Jid jid = null;
            ChatRoom room = null;
            MainAudioVideoChatForm form;
            if (iStatus == null || (jid = iStatus.Jid) == null || (room = m_buddyStore.GetBuddy(jid.BareJid()) as ChatRoom) == null ||
                (form = room.m_audioVideoChatForm) == null || form.IsDisposed)
            {
                return;
            }
            var participant = jid.resource();
            string changeString = string.Empty;
            string nickname = iStatus.Nick;
            if (string.IsNullOrEmpty(nickname))
            {
                nickname = room.GetMucParticipantName(participant);
                if (string.IsNullOrEmpty(nickname))
                {
                    nickname = participant;
                }
            }
            bool av = iStatus.Available;
            bool changeInParticipants = false;
            // Available and not yet listed means joined; unavailable and listed means left; other
            // combinations change nothing.
            if (av && !room.IsParticipant(participant))
            {
                changeString = " has joined.";
                changeInParticipants = true;
                if (!string.IsNullOrEmpty(nickname))
                {
                    room.AddMucParticipantsName(participant, nickname);
                }
            }
            else if (!av && room.IsParticipant(participant))
            {
                changeString = " has left.";
                changeInParticipants = true;
                room.RemoveMucParticipantsName(jid);
            }
            if (changeInParticipants)
            {
                form.AudioVideoControl.UpdateHistory(string.Empty, nickname + changeString);
                form.AudioVideoControl.OnParticipantsChanged(iStatus);
            }
        }
        #endregion
        /// <summary>
        /// Conference domain used by the engine for rooms.
        /// </summary>
        internal void SetPmucDomain(String pmucDomain)
        {
            m_mainAppWrapper.SetPmucDomain(pmucDomain);
        }
        /// <summary>
        /// Posted by DoFacebookLogin: resets the retry count and restarts the friend-list worker,
        /// deleting the old thread first since a Thread object can be started only once.
        /// </summary>
        private void HandleFacebookLoggedIn()
        {
            m_facebookNumberOfTries = 0;
            DeleteFacebookThread();
            StartFacebookThread();
        }
        public void SetLoggedInOnFacebook(Boolean loggedIn)
        {
            m_loggedInOnFacebook = loggedIn;
        }
        /// <summary>
        /// Stops the worker and drops the friend data.
        /// </summary>
        public void DoLogOutFromFacebookChat()
        {
            DeleteFacebookThread();
            m_friendInfo = null;
        }
        /// <summary>
        /// Handles the end of a Facebook session. A user logout disposes all chat windows and
        /// removes Facebook buddies from the list; known errors show the usual messages with "On
        /// Facebook" appended; an unexpected end schedules a retry with the same doubling delay
        /// capped at 60 seconds.
        /// </summary>
        private void HandleFacebookLoggedOut(int loggedoutstate, int dologout)
        {
            if (m_buddyStore == null || ContainerForm.MainForm == null || ContainerForm.MainForm.IsDisposed || ContainerForm.MainForm.BuddyListTab == null)
            {
                return;
            }
            List<Buddy> buddyList = null;
            if (dologout != 0)
            {
                buddyList = m_buddyStore.GetBuddyList();
                if (buddyList == null || buddyList.Count == 0)
                {
                    return;
                }
                foreach (Buddy retBuddy in buddyList)
                {
                    if (retBuddy.m_audioVideoChatForm != null && !retBuddy.m_audioVideoChatForm.IsDisposed)
                    {
                        retBuddy.m_audioVideoChatForm.Dispose();
                        retBuddy.m_audioVideoChatForm = null;
                    }
                    if (retBuddy.FacebookBuddy)
                    {
                        ContainerForm.MainForm.BuddyListTab.RemoveItemInBuddyList(retBuddy);

                    }

                }
            }
            switch (loggedoutstate)
            {
                case (int)LogginError.ERROR_STREAM:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(ResourceManager.GetString("IDS_SIGNED_IN_FROM_OTHER_LOCATION") + "On Facebook");
                        errorForm.SetText(ResourceManager.GetString("IDS_LOGGED_OUT")); errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_VERSION:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(ResourceManager.GetString("IDS_VERSION_JABBER_NOT_SUPPORTED") + "On Facebook");
                        errorForm.SetText(ResourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_UNAUTHORIZED:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(ResourceManager.GetString("IDS_USER_NOT_AUTHORISED") + "On Facebook", ResourceManager.GetString("IDS_CHECK_USERNAME_PASSWORD"));
                        errorForm.SetText(ResourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_TLS:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(ResourceManager.GetString("IDS_TLS_NOT_NEGOTIATED") + "On Facebook");
                        errorForm.SetText(ResourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                case (int)LogginError.ERROR_REGISTERATION_CONFLICT:
                    {
                        ErrorBox1Form errorForm = new ErrorBox1Form(ResourceManager.GetString("IDS_USERNAME_ALREADY_INUSE") + "On Facebook", ResourceManager.GetString("IDS_TRY_ANOTHER_USERNAME"));
                        errorForm.SetText(ResourceManager.GetString("IDS_LOGGED_OUT"));
                        errorForm.ShowDialog();
                    }
                    break;
                default:
                    {
                        if (dologout == 0)
                        {
                            if (m_facebookNumberOfTries < 6)
                            {
                                m_facebookNumberOfTries++;
                            }
                            if (m_facebookLoginRetryTimer == null)
                            {
                                m_facebookLoginRetryTimer = new Timer();
                                m_facebookLoginRetryTimer.Tick += FacebookLoginRetryHandle;
                            }
                            m_facebookLoginRetryTimer.Stop();
                            int retryTime = 1 << m_facebookNumberOfTries;
                            m_facebookLoginRetryTimer.Interval = (60000 < (1000 * retryTime)) ? 60000 : (1000 * retryTime);
                            m_facebookLoginRetryTimer.Start();
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Stops the Facebook retry timer once the main connection is open; while it is not open
        /// the timer keeps ticking.
        /// </summary>
        private void FacebookLoginRetryHandle(object sender, EventArgs e)
        {
            if (m_jabberState != JabberState.STATE_OPEN)
            {
                return;
            }
            if (m_facebookLoginRetryTimer != null)
            {
                m_facebookLoginRetryTimer.Stop();
            }
        }
        private void DoFacebookLogin()
        {
            // The engine offers no Facebook chat sign-in, so the Graph session stands for it. It
            // runs once the sign-in's caller is done, as FacebookPage sets the access token after it.
            m_containerForm.BeginInvoke(new MethodInvoker(HandleFacebookLoggedIn));
        }
        /// <summary>
        /// Public entry point that forwards to DoFacebookLogin.
        /// </summary>
        public void SignInForFacebookChat()
        {
            DoFacebookLogin();
        }

        public Boolean IsLoggedInOnFacebook()
        {
            return m_loggedInOnFacebook;
        }
        /// <summary>
        /// Schedules the Facebook logout for when the token expires. The expiry is given in
        /// seconds: "3600" becomes 3,600,000 ms, one hour. An empty, unparsable or non-positive
        /// value schedules nothing.
        /// </summary>
        public void SetFacebookExpiryTime(String expiryTime)
        {
            int expiry = 0;
            Int32.TryParse(expiryTime, out expiry);
            expiry *= 1000;
            if (expiryTime == null || expiryTime.Length == 0 || expiry < 1)
            {
                return;
            }
            m_facebookLoggoutTimer = new Timer();
            m_facebookLoggoutTimer.Tick += new EventHandler(m_facebookLoggoutTimer_Tick);
            m_facebookLoggoutTimer.Interval = expiry;
            m_facebookLoggoutTimer.Start();
        }

        /// <summary>
        /// One-shot: the timer is stopped, then the Facebook page and the chat data are logged out.
        /// </summary>
        void m_facebookLoggoutTimer_Tick(object sender, EventArgs e)
        {
            m_facebookLoggoutTimer.Stop();
            FacebookPage.LogoutFromFacebook();
            DoLogOutFromFacebookChat();
        }
        public FacebookApiWrapper GetFacebookApi()
        {
            return m_facebookApi;
        }
        /// <summary>
        /// Creates the worker on first use and starts it; callers clear the field first through
        /// DeleteFacebookThread, as HandleFacebookLoggedIn does, because a started thread cannot be
        /// started again.
        /// </summary>
        public void StartFacebookThread()
        {
            if (m_facebookThread == null)
            {
                m_facebookThread = new System.Threading.Thread(ThreadStart);
            }
            m_facebookThread.Start();
        }
        /// <summary>
        /// Worker body: loads the friend list, posts the UI refresh to the container form's thread,
        /// then downloads each friend's picture into the same array.
        /// </summary>
        private void ThreadStart()
        {
            try
            {
                GetFriendsList();
                // The refresh is posted before the pictures are loaded, so the UI may show friends
                // without images at first.
                m_containerForm.BeginInvoke(new MethodInvoker(InviteFriendsToFacebook.UpdateFriends));
                for (int i = 0; m_friendInfo != null && i < m_friendInfo.Length; i++)
                {
                    m_friendInfo[i].image = GetImage(m_friendInfo[i].id);
                }
            }
            catch (Facebook.FacebookAPIException)
            {
                // A refused token leaves the list as it is; nothing on this thread can show it.
            }
            catch (WebException)
            {
            }
        }
        /// <summary>
        /// Aborts a running worker and forgets it, so StartFacebookThread creates a new one.
        /// </summary>
        public void DeleteFacebookThread()
        {
            if (m_facebookThread != null)
            {
                if (m_facebookThread.IsAlive)
                {
                    m_facebookThread.Abort();
                }
                m_facebookThread = null;
            }
        }

        public FriendInfo[] GetFacebookFriendInfo()
        {
            return m_friendInfo;
        }
        /// <summary>
        /// Downloads one friend's profile picture from the Graph API with the current access token
        /// and decodes it.
        /// </summary>
        private Image GetImage(string idOfPersonForWhomImageisToBeGet)
        {
            WebClient wc = new WebClient();
            return Image.FromStream(new MemoryStream(wc.DownloadData(Facebook.FacebookAPI.GraphAddress + "/" + idOfPersonForWhomImageisToBeGet + "/picture?access_token=" + m_facebookApi.AccessToken)));
        }
        /// <summary>
        /// Reads /me/friends through the Graph API into m_friendInfo, taking each entry's name and
        /// id when present, and sorts the result. The array is only replaced when the reply holds
        /// at least one friend.
        /// </summary>
        private void GetFriendsList()
        {
            FacebookApiWrapper apiWrap = m_mainApp.GetFacebookApi();
            try
            {
                Facebook.JSONObject friends = apiWrap.Get("/me/friends");
                if (friends.Dictionary["data"].IsArray)
                {
                    Facebook.JSONObject[] friendData = friends.Dictionary["data"].Array;
                    int friendCount = friendData.Length;
                    if (friendCount > 0)
                    {
                        m_friendInfo = new FriendInfo[friendCount];
                    }
                    for (int i = 0; i < friendCount; i++)
                    {
                        if (friendData[i].Dictionary.Keys.Contains("name"))
                        {
                            m_friendInfo[i].name = friendData[i].Dictionary["name"].String;
                        }
                        if (friendData[i].Dictionary.Keys.Contains("id"))
                        {
                            m_friendInfo[i].id = friendData[i].Dictionary["id"].String;
                        }
                    }
                }
                SortFriendList();
            }
            catch (WebException e)
            {
                // A failed request appends the server's response text to a file in the program
                // folder and is then rethrown to ThreadStart, which ends the worker quietly.
                StreamReader reader = new StreamReader(e.Response.GetResponseStream());
                string httpResponse = reader.ReadToEnd();
                TextWriter tw = new StreamWriter(m_mainApp.GetExePath() + @"\facebookErrorMessages.txt", true);
                tw.WriteLine("On Getting Friends"); tw.WriteLine(httpResponse); tw.WriteLine();
                tw.Close();
                throw e;
            }
        }

        /// <summary>
        /// Sorts the friends with FriendComparator; an empty or missing list is left alone.
        /// </summary>
        private void SortFriendList()
        {
            if (m_friendInfo == null || m_friendInfo.Count() == 0)
            {
                return;
            }
            FriendComparator friendComparator = new FriendComparator();
            Array.Sort(m_friendInfo, friendComparator);
        }

        public void CloseInviteFriendsForm()
        {

        }
        #endregion
        /// <summary>
        /// Clears the engine session, closes every tracked dialog and then the container form. It
        /// iterates a copy of the list, so the list can change while the forms close.
        /// </summary>
        public void ExitApplication()
        {
            ClearJabber();
            foreach (Form frm in m_openForms.ToArray())
            {
                if (frm != null && !frm.IsDisposed)
                {
                    frm.Close();
                }
            }
            if (m_containerForm != null && !m_containerForm.IsDisposed)
            {
                m_containerForm.Close();
            }
        }
        private void GetMyDetails()
        {

        }
        public String GetMyFacebookName()
        {
            return string.Empty;
        }
        #region Resource Managing
        /// <summary>
        /// Returns the configured file share folder, creating it when it does not exist.
        /// </summary>
        internal string GetFileSharePath()
        {
            string result = m_settings.fileSharePath;
            if (!Directory.Exists(result))
            {
                Directory.CreateDirectory(result);
            }
            return result;
        }
        /// <summary>
        /// Sets the thread's UI culture from the stored language, Arabic (Jordan) for the
        /// Arabic-script value compared here and US English otherwise, and creates the resource
        /// manager; GetString calls without a culture then return that language.
        /// </summary>
        private void GetLanguageForResourceManager()
        {
            CultureInfo culture;
            string language = m_regConfig.GetLanguage();
            if (language.Equals("عربي"))
            {
                culture = new CultureInfo("ar-JO");
            }
            else
            {
                culture = new CultureInfo("EN-US");
            }
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            m_resourceManager = new ResourceManager("Melvizo.Strings", typeof(MainFormInvisible).Assembly);
        }
        /// <summary>
        /// Copies the embedded chat page, script, style sheet and smiley images into the temporary
        /// folder, so they exist as files on disk.
        /// </summary>
        private void LoadResources()
        {
            Stream readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.facebookLikeButton.html");
            FileStream writeStream = new FileStream(m_tempDir + @"\facebookLikeButton.html", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.Main.html");
            writeStream = new FileStream(m_tempDir + @"\Main.html", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.chat.js");
            writeStream = new FileStream(m_tempDir + @"\chat.js", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.style.css");
            writeStream = new FileStream(m_tempDir + @"\style.css", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.angry_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\angry_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.smiley.png");
            writeStream = new FileStream(m_tempDir + @"\smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.confused_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\confused_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.surprised_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\surprised_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.sad_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\sad_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.smiley_with_tongue_out.png");
            writeStream = new FileStream(m_tempDir + @"\smiley_with_tongue_out.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.open_mouthed_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\open_mouthed_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.embarrassed_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\embarrassed_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.disappointed_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\disappointed_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.hot_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\hot_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.crying_face.png");
            writeStream = new FileStream(m_tempDir + @"\crying_face.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Melvizo.Resources.winking_smiley.png");
            writeStream = new FileStream(m_tempDir + @"\winking_smiley.png", FileMode.Create, FileAccess.Write);
            ReadWriteStream(readStream, writeStream);
            readStream.Close(); readStream.Dispose();
            writeStream.Close(); writeStream.Dispose();
        }
        /// <summary>
        /// Copies a stream in 256-byte blocks and closes both streams. A null source, as for a
        /// resource name that is not found, copies nothing and leaves the write stream open.
        /// </summary>
        private void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            int Length = 256;
            Byte[] buffer = new Byte[Length];
            if (readStream != null)
            {
                int bytesRead = readStream.Read(buffer, 0, Length);
                while (bytesRead > 0)
                {
                    writeStream.Write(buffer, 0, bytesRead);
                    bytesRead = readStream.Read(buffer, 0, Length);
                }
                readStream.Close();
                writeStream.Close();
            }
        }
        #endregion

        internal RegConfig Registry
        {
            get { return m_regConfig; }
        }
        /// <summary>
        /// Invites the given JIDs to the room through the engine.
        /// </summary>
        internal void InviteToGroupChat(List<string> frnds, Jid roomJid)
        {
            m_mainAppWrapper.InviteFriendsToGroupChat(frnds, roomJid.Str());
        }
        internal void JoinRoom(string roomJid, Jid buddyId)
        {
            m_mainAppWrapper.JoinRoom(roomJid, buddyId.Str());
        }
        /// <summary>
        /// Removes the room locally first, then leaves it on the server by its bare JID.
        /// </summary>
        internal void LeaveMuc(Buddy chatRoom)
        {
            m_buddyStore.DeleteBuddy(chatRoom);
            m_containerForm.MainForm.BuddyListTab.RemoveItemInBuddyList(chatRoom);
            m_mainAppWrapper.LeaveMucPublic(chatRoom.GetBuddyId().BareJid().Str());
        }
        internal ResourceManager ResourceManager
        {
            get { return m_resourceManager; }
        }
        internal List<Form> OpenFormsList
        {
            get { return m_openForms; }
        }
        public JabberState JabberState
        {
            get { return m_jabberState; }
        }
        public BuddyStore BuddyStore
        {
            get { return m_buddyStore; }
        }
        internal MainFormInvisible ContainerForm
        {
            get
            {
                return m_containerForm;
            }
        }
        internal Jid MyJid
        {
            get
            {
                return m_myJid;
            }
        }
        internal string TemporaryDirectory
        {
            get
            {
                return m_tempDir;
            }
        }
        internal List<string> PDMs
        {
            get { return m_PDMs; }
        }
        internal List<Buddy> HoldCallList
        {
            get { return m_holdCallList; }
        }
        internal Bitmap MyAvatar
        {
            get
            {
                return m_myAvatar;
            }
            set
            {
                m_myAvatar = value;
            }
        }

        internal List<ToolStripMenuItem> CustomStatusBusyList
        {
            get { return m_customStatusBusy; }
        }
        internal List<ToolStripMenuItem> CustomStatusOnlineList
        {
            get { return m_customStatusOnline; }
        }
        internal Jid FacebookJid
        {
            get { return m_facebookId; }
        }
        internal SettingsStruct Settings
        {
            get { return m_settings; }
        }
        internal bool DisplayAllBuddies
        {
            get { return m_displayAllBuddies; }
            set { m_displayAllBuddies = value; }
        }
        internal JabberState MyJabberState
        {
            get { return m_jabberState; }
        }
        internal void ChangePassword(string password)
        {
            m_mainAppWrapper.ChangePassword(m_myJid.Str(), password);
        }
        public void TrySynchronization(Jid jid, bool sync)
        {
            m_mainAppWrapper.TrySynchronizationW(jid.Str(), sync);
        }
        /// <summary>
        /// Returns the stream-to-web buddy, creating its JID from the settings and a placeholder
        /// buddy in the store when they do not exist yet.
        /// </summary>
        internal Buddy GetStreamToWebBuddy()
        {
            if (m_streamToWebId == null)
            {
                m_streamToWebId = new Jid(m_settings.streamToWebBuddy);
            }
            Buddy retBuddy = m_buddyStore.GetBuddy(m_streamToWebId);
            if (retBuddy == null)
            {
                retBuddy = new Buddy(m_streamToWebId, string.Empty, string.Empty);
                m_buddyStore.AddBuddy(retBuddy);
            }
            return retBuddy;
        }
        /// <summary>
        /// Asks the engine for the SIP call logs; they arrive as MSG_SIPLOGS.
        /// </summary>
        internal void GetSipCallLogs()
        {
            Jid sipJid = GetSIPServer();
            if (sipJid == null) { return; }
            m_mainAppWrapper.GetSipLogs(sipJid.Str());
        }
        internal SIPInfo SIPInfo
        {
            get { return m_sipInfo; }
            set
            {
                m_sipInfo = value;
            }
        }
        /// <summary>
        /// Returns the SIP gateway JID from the SIP info, or null when SIP is not configured or the
        /// server is empty; a new Jid is created on each call.
        /// </summary>
        internal Jid GetSIPServer()
        {
            string server = string.Empty;
            if (m_sipInfo == null || string.IsNullOrEmpty(server = m_sipInfo.m_server))
            {
                return null;
            }
            return new Jid(server);
        }
        /// <summary>
        /// Requests the gateway list for the configured SIP server; it arrives as
        /// MSG_GATEWAY_UPDATED or MSG_SIP_GATEWAY_ERROR.
        /// </summary>
        internal void GetSipGateway()
        {
            string server = m_settings.sipServer;
            if (string.IsNullOrEmpty(server)) { return; }
            m_mainAppWrapper.GetSip(server);
        }
        /// <summary>
        /// Sets up the gateway for a JID; missing arguments are ignored.
        /// </summary>
        internal void InitSip(Jid jid, string gatewayName)
        {
            if (jid == null || string.IsNullOrEmpty(gatewayName)) { return; }
            m_mainAppWrapper.InitSip(jid.Str(), gatewayName);
        }
        /// <summary>
        /// Registers the SIP account with the engine. It needs SIP info, an open connection and a
        /// gateway, and only acts when settings are present. It unregisters first, then starts a
        /// one-shot retry timer, marks the account registered, registers, saves the info and shows
        /// the logging-in state.
        /// </summary>
        internal void RegisterSip()
        {
            if (m_sipInfo == null || m_jabberState != JabberState.STATE_OPEN || string.IsNullOrEmpty(m_sipInfo.m_sipGateway))
            {
                return;
            }
            // The attempt time lets CheckSipStatusUnavailable hold back a new attempt that would
            // follow too soon.
            m_sipOp.m_lastTransportLoginRetry = DateTime.Now;

            if (m_sipRetryTimer != null)
            {
                m_sipRetryTimer.Stop();
            }

            if (m_sipInfo.m_settingsMap.size() > 0)
            {
                // UnregisterSip sets m_registered to false and drops the timer, so both are set
                // again after it.
                UnregisterSip();
                if (m_sipRetryTimer == null)
                {
                    m_sipRetryTimer = new Timer();
                    m_sipRetryTimer.Tick += SipRetryTimer_Tick;
                }
                // The retry tick checks later whether the gateway became available and registers
                // again if not.
                m_sipRetryTimer.Interval = HelperFunctions.TRANSPORT_LOGIN_RETRY_TIME;
                m_sipRetryTimer.Start();
                m_sipInfo.m_registered = true;
                m_mainAppWrapper.RegisterSip(m_sipInfo);
                m_regConfig.SetSipInfoToRegistry(m_myJid, m_sipInfo);
                if (m_containerForm.MainForm != null && m_containerForm.MainForm.SipTab != null)
                {
                    m_containerForm.MainForm.SipTab.SetStateLoggingIn();
                }
            }
        }
        /// <summary>
        /// Unregisters the SIP account, cancels pending retries and saves the unregistered state
        /// when a saved entry exists.
        /// </summary>
        internal void UnregisterSip()
        {
            if (m_sipInfo == null) { return; }
            if (m_sipRetryTimer != null)
            {
                m_sipRetryTimer.Stop();
                m_sipRetryTimer = null;
            }
            m_sipInfo.m_registered = false;
            m_regConfig.SetSipInfoToRegistryIfExists(m_myJid, m_sipInfo);
            m_mainAppWrapper.UnregisterSip(m_sipInfo.m_server);
        }
        /// <summary>
        /// One-shot retry: while connected, registers again when the gateway buddy is missing or
        /// unavailable, and resets the retry count when it is available.
        /// </summary>
        void SipRetryTimer_Tick(object sender, EventArgs e)
        {
            if (m_sipRetryTimer != null)
            {
                m_sipRetryTimer.Stop();
                m_sipRetryTimer = null;
            }
            if (m_jabberState == JabberState.STATE_OPEN)
            {

                Jid jid = GetSIPServer();
                Buddy retBuddy = m_buddyStore.GetBuddy(jid);
                if (retBuddy != null)
                {
                    if (!retBuddy.BuddyStatus.Available)
                    {
                        m_sipOp.m_numLoginRetry++;
                        RegisterSip();
                    }
                    else
                    {
                        m_sipOp.m_numLoginRetry = 0;
                    }
                }
                else
                {
                    m_sipOp.m_numLoginRetry++;
                    RegisterSip();
                }
            }
        }
        /// <summary>
        /// Reacts to the SIP gateway reporting itself unavailable. When nothing has been heard from
        /// the gateway for at least TIMEGAP_BETWEEN_TRANSPORT_MSG seconds and the account is
        /// registered, it registers again, or waits one retry period when the last attempt was too
        /// recent. Other JIDs and available states are ignored.
        /// </summary>
        internal void CheckSipStatusUnavailable(Status status)
        {
            Jid jid = GetSIPServer();
            Buddy buddy;
            if (!status.Jid.BareEquals(jid) || status.Available || (buddy = m_buddyStore.GetBuddy(jid)) == null)
            {
                return;
            }
            DateTime currentTime = DateTime.Now;
            TimeSpan timeFromLastConnect = currentTime - buddy.LastMessageTime;
            TimeSpan timeFromLastLoginAttempt = currentTime - m_sipOp.m_lastTransportLoginRetry;
            bool reconnectCalls = false;
            // A pending retry is stopped; one is started again below only when the last attempt
            // was too recent.
            if (m_sipRetryTimer != null)
            {
                m_sipRetryTimer.Stop();
            }
            if (timeFromLastConnect.TotalSeconds >= HelperFunctions.TIMEGAP_BETWEEN_TRANSPORT_MSG)
            {
                reconnectCalls = true;
            }
            if (m_sipInfo.m_registered)
            {
                if (reconnectCalls)
                {
                    m_sipOp.m_numLoginRetry++;
                    if (timeFromLastLoginAttempt.TotalMilliseconds < HelperFunctions.TRANSPORT_LOGIN_RETRY_TIME)
                    {
                        if (m_sipRetryTimer == null)
                        {
                            m_sipRetryTimer = new Timer();
                            m_sipRetryTimer.Tick += SipRetryTimer_Tick;
                        }
                        m_sipRetryTimer.Interval = HelperFunctions.TRANSPORT_LOGIN_RETRY_TIME;
                        m_sipRetryTimer.Start();
                        return;
                    }
                    RegisterSip();
                }
            }
        }
        #endregion
        #region License Info
        /// <summary>
        /// Time of the last license update from the engine; HandleLoggedIn repeats the license
        /// check when more than 24 hours have passed.
        /// </summary>
        private DateTime m_lastLicenseTime;

        /// <summary>
        /// Makes a random numeric password from 8 secure random bytes. The sign bit is masked off,
        /// so the result is the decimal form of a non-negative 64-bit number.
        /// </summary>
        string LicensePassword()
        {
            string password = string.Empty;
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                byte[] randomBytes = new byte[8];
                rng.GetBytes(randomBytes);
                password = (BitConverter.ToInt64(randomBytes, 0) & long.MaxValue).ToString();
            }
            return password;
        }
        /// <summary>
        /// Answers the engine's request for license credentials. The password it received is
        /// replaced with a new random one, sent with the user id and the device type, and saved
        /// with the id.
        /// </summary>
        private void HandleLicenseInfoGetUpdate(string uid, string pwd)
        {
            pwd = LicensePassword();
            m_mainAppWrapper.SetDeviceInfo(uid, pwd, DeviceType());
            m_regConfig.SaveLicenseUsernameAndPassword(uid, pwd);
        }
        /// <summary>
        /// Stores the license values from the engine, records the time so the check is not repeated
        /// for a day, refreshes an open license form and checks for a newer version.
        /// </summary>
        private void HandleLicenseInfoSetUpdate(string licType, string expDate, string version, string userId, string url,
            bool upgrade)
        {
            m_licenseInfo.Clear();

            m_licenseInfo.Add("TYPE", licType);
            m_licenseInfo.Add("DATE", expDate);
            m_licenseInfo.Add("VERSION", version);
            m_licenseInfo.Add("UNIQUEID", userId);
            m_licenseInfo.Add("URL", url);
            m_lastLicenseTime = DateTime.Now;
            LicenseInfoForm licinfo = LicenseInfoForm.LicenseForm;
            if (licinfo != null && !licinfo.IsDisposed)
            {
                licinfo.UpdateInfo();
            }
            m_upgrade = upgrade;
            UpgradeToNewVersion();
        }
        /// <summary>
        /// Shows the expiry message and exits; the id, text and code are not shown.
        /// </summary>
        private void HandleLicenseInfoExpired(string id, string text, string errorCode)
        {
            OnLicenseExpired(text);
        }
        /// <summary>
        /// Retries the license check after an error. The first three errors ask the engine again,
        /// with the stored credentials when both are present; from the fourth error on, the license
        /// service is queried directly over HTTP with the device id, user, device type and version,
        /// and LicenseInfoDownloadCompleted handles the reply.
        /// </summary>
        private void HandleLicenseInfoError(string error, string errorCode)
        {
            m_numLicenseTries++;
            if (m_numLicenseTries > 3)
            {
                WebClient client = new WebClient();
                client.DownloadStringCompleted += LicenseInfoDownloadCompleted;
                StringBuilder sb = new StringBuilder();
                sb.Append("http://license.vendor.example/License.php?IMEI=");
                sb.Append(HttpUtility.UrlEncode(m_mainAppWrapper.GetDeviceUniqueID()));
                sb.Append("&USER-ID="); sb.Append(HttpUtility.UrlEncode(m_myJid.Str()));
                sb.Append("&DEVICE-TYPE="); sb.Append(HttpUtility.UrlEncode(DeviceType())); sb.Append("&VERSION=");
                sb.Append(m_versionString);
                client.DownloadStringAsync(new Uri(sb.ToString()));
            }
            else
            {
                string licUser = m_regConfig.GetLicenseUsername();
                string licPwd = m_regConfig.GetLicensePassword();
                if (string.IsNullOrEmpty(licUser) || string.IsNullOrEmpty(licPwd))
                {
                    m_mainAppWrapper.GetDeviceInfo();
                }
                else
                {
                    m_mainAppWrapper.SetDeviceInfo(licUser, licPwd, DeviceType());
                }
            }
        }
        /// <summary>
        /// Parses the HTTP license reply into m_licenseInfo. Text after the last "&lt;/BR&gt;" is
        /// cut, the html, body and BR tags are removed, each remaining "&lt;/BR&gt;" becomes ';',
        /// and the parts are split at the first colon, so
        /// "STATE:ACTIVE&lt;/BR&gt;UNIQUEID:a:b&lt;/BR&gt;" gives STATE = ACTIVE and UNIQUEID =
        /// a:b. Expiry states exit the application, a UNIQUEID is saved with a new password, and an
        /// UPDATE entry containing MANDATORY makes the update required.
        /// </summary>
        void LicenseInfoDownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                var s = e.Result;
                int index = s.LastIndexOf("</BR>");
                if (index != -1)
                {
                    s = s.Remove(index);
                }
                s = s.Replace("<html>", string.Empty); s = s.Replace("</html>", string.Empty);
                s = s.Replace("<body>", string.Empty); s = s.Replace("</body>", string.Empty);
                s = s.Replace("<BR>", string.Empty); s = s.Replace("</BR>", ";");
                s = s.Replace("\n", string.Empty);
                var licenseArray = s.Split(';');
                m_licenseInfo.Clear();
                foreach (var str in licenseArray)
                {
                    var l = str.Split(new[] { ':' }, 2);
                    // Parts without a colon, such as the empty text after the final ';', are
                    // skipped; a key that appears twice makes Add throw.
                    if (l.Length < 2)
                    {
                        continue;
                    }
                    m_licenseInfo.Add(l[0], l[1]);
                }
                if (m_licenseInfo.Keys.Contains("STATE"))
                {
                    string message = "server not reached";
                    string msg = m_licenseInfo["STATE"];
                    if (msg.Contains("TRIAL EXPIRED")) { message = "Trial Expired"; OnLicenseExpired(string.Empty); }
                    else if (msg.Contains("LICENSE EXPIRED")) { message = "License Expired"; OnLicenseExpired(message); }
                }
                if (m_licenseInfo.Keys.Contains("UNIQUEID"))
                { string pwd = LicensePassword(); m_regConfig.SaveLicenseUsernameAndPassword(m_licenseInfo["UNIQUEID"], pwd); }
            }
            else
            {
                // A failed request is treated as fatal: after the message the application exits.
                MessageBox.Show("The licensing server for CalreFen could not be reached, please try again after some time. If you need help, please contact support@vendor.example.",
                    "server not reached", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ExitApplication();
            }
            bool reqUpdate = false;
            if (m_licenseInfo.Keys.Contains("UPDATE"))
            {
                string arg = m_licenseInfo["UPDATE"];
                if (!string.IsNullOrEmpty(arg) && arg.Contains("MANDATORY"))
                {
                    reqUpdate = true;
                }
            }
            m_upgrade = reqUpdate;
            UpgradeToNewVersion();
        }
        /// <summary>
        /// Shows the expiry message and exits the application; the text argument is not shown.
        /// </summary>
        private void OnLicenseExpired(string text)
        {
            MessageBox.Show("Your licensing for CalreFen has expired. Application will not exit. If you need help, please contact support@vendor.example.", "server not reached", MessageBoxButtons.OK, MessageBoxIcon.Error);
            ExitApplication();
        }

        /// <summary>
        /// Offers the newer version named by the VERSION entry. The versions are compared as
        /// strings with CompareTo, not as numbers. A mandatory update either downloads or exits; an
        /// optional one downloads only if the user agrees.
        /// </summary>
        private void UpgradeToNewVersion()
        {
            string newVerString = string.Empty;
            if (!m_licenseInfo.Keys.Contains("VERSION"))
            {
                return;
            }
            newVerString = m_licenseInfo["VERSION"];

            if (newVerString.CompareTo(m_versionString) > 0)
            {
                if (m_upgrade)
                {
                    string message = "You have the old version of CalreFen. Please Download the latest version(" + newVerString + ") to continue";
                    DialogResult answer = MessageBox.Show(message, "Download CalreFen new version", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    if (answer == DialogResult.OK)
                    {
                        DownLoadNewVersion(newVerString);
                    }
                    else
                    {
                        ExitApplication();
                    }
                }
                else
                {
                    string message = "New Version(" + newVerString + ") of CalreFen is available for download. Do you want to upgrade";
                    DialogResult answer = MessageBox.Show(message, "CalreFen new version available", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (answer == DialogResult.Yes)
                    {
                        DownLoadNewVersion(newVerString);
                    }
                }
            }
        }

        /// <summary>
        /// Stops a running installer download; its completion handler then runs with an error or a
        /// cancel result.
        /// </summary>
        internal void CanceUpdate()
        {
            if (m_webClient != null)
            {
                m_webClient.CancelAsync();
            }
        }
        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Forwards received bytes, total size and percentage to the update form.
            ApplicationUpdateForm.UpdateProgress(e.BytesReceived, e.TotalBytesToReceive, e.ProgressPercentage);
        }
        /// <summary>
        /// Ends the download: any error, or a missing VERSION value, is reported as failed.
        /// Otherwise the installer saved by DownLoadNewVersion is started and the application exits
        /// so it can be replaced.
        /// </summary>
        void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ApplicationUpdateForm.DownloadCompleted();
            if (e == null || e.Error != null)
            {
                HandleDownloadError();
                return;
            }
            // The file name is rebuilt from the same VERSION value DownLoadNewVersion used, so
            // both name the same file.
            string versionString = m_licenseInfo["VERSION"];
            if (string.IsNullOrEmpty(versionString))
            {
                HandleDownloadError();
                return;
            }
            Process.Start(m_tempDir + "\\CalreFenSetup" + versionString + ".msi");
            ExitApplication();
        }
        /// <summary>
        /// Reports a failed update; a mandatory update then exits the application, an optional one
        /// lets it keep running.
        /// </summary>
        void HandleDownloadError()
        {
            MessageBox.Show("There was an error while updating. Please try againg later", "update Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (m_upgrade)
            {
                ExitApplication();
            }
        }
        /// <summary>
        /// Downloads the installer into the temporary folder as a file named with the version, from
        /// the URL in the license information or from UPDATE_URL when that is missing or empty.
        /// </summary>
        private void DownLoadNewVersion(string version)
        {
            m_webClient = new WebClient();
            string url = UPDATE_URL;
            if (m_licenseInfo.Keys.Contains("URL"))
            {
                url = m_licenseInfo["URL"];
            }
            if (string.IsNullOrEmpty(url))
            {
                url = UPDATE_URL;
            }
            m_webClient.DownloadFileAsync(new Uri(url), m_tempDir + "\\CalreFenSetup" + version + ".msi");
            m_webClient.DownloadFileCompleted += wc_DownloadFileCompleted;
            m_webClient.DownloadProgressChanged += wc_DownloadProgressChanged;
        }
        #endregion
    }
}
