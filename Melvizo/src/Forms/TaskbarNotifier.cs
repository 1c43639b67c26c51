using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;

namespace Melvizo.Forms
{
    /// <summary>
    /// The new-message toast in the bottom-right corner of the screen. The map keeps every message
    /// a buddy sent since their chat was last opened; the toast shows the last buddy's messages,
    /// hides itself after a few seconds, and a click opens that buddy's chat.
    /// </summary>
    public partial class TaskbarNotifier : Form
    {
        #region Instance Variables
        private static TaskbarNotifier m_taskbarNotifier;
        private static readonly Dictionary<Buddy, List<string>> m_messageMap = new Dictionary<Buddy, List<string>>();
        /// <summary>
        /// Only this many of a buddy's messages fit in the toast; the newest are shown.
        /// </summary>
        private const int MaxShownMessages = 4;
        private Buddy m_buddy;
        #endregion

        #region Constructors, Getters
        private TaskbarNotifier()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.melvizo_logo;
        }

        /// <summary>
        /// Adds the text to the buddy's messages and shows them in the toast.
        /// </summary>
        public static void GetTaskbarNotifier(Buddy buddy, string text)
        {
            List<string> messages;
            if (!m_messageMap.TryGetValue(buddy, out messages))
            {
                messages = new List<string>();
                m_messageMap.Add(buddy, messages);
            }
            messages.Add(text);
            if (m_taskbarNotifier == null || m_taskbarNotifier.IsDisposed)
            {
                m_taskbarNotifier = new TaskbarNotifier();
            }
            m_taskbarNotifier.ShowMessages(buddy, messages);
        }

        /// <summary>
        /// Forgets every buddy's messages, e.g. when another user logs in.
        /// </summary>
        public static void ClearMessagesFromMap()
        {
            m_messageMap.Clear();
            HideNotifier(null);
        }

        /// <summary>
        /// Forgets one buddy's messages once their chat is opened.
        /// </summary>
        public static void ClearMessagesFromMap(Buddy buddy)
        {
            m_messageMap.Remove(buddy);
            HideNotifier(buddy);
        }
        #endregion

        #region Private Utility Functions
        /// <summary>
        /// Hides the toast if it shows the given buddy, or whichever buddy for null.
        /// </summary>
        private static void HideNotifier(Buddy buddy)
        {
            if (m_taskbarNotifier == null || m_taskbarNotifier.IsDisposed)
                return;
            if (buddy == null || m_taskbarNotifier.m_buddy == buddy)
            {
                m_taskbarNotifier.hideTimer.Stop();
                m_taskbarNotifier.Hide();
            }
        }

        private void ShowMessages(Buddy buddy, List<string> messages)
        {
            m_buddy = buddy;
            this.Text = buddy.BuddyName;
            int first = Math.Max(0, messages.Count - MaxShownMessages);
            lblMessages.Text = string.Join(Environment.NewLine, messages.GetRange(first, messages.Count - first).ToArray());
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(workingArea.Right - this.Width, workingArea.Bottom - this.Height);
            hideTimer.Stop();
            hideTimer.Start();
            this.Show();
        }

        /// <summary>
        /// The toast must not take the focus from the window the user is typing in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
        #endregion

        #region Event Handlers
        private void hideTimer_Tick(object sender, EventArgs e)
        {
            hideTimer.Stop();
            this.Hide();
        }

        /// <summary>
        /// Opens the buddy's chat like the buddy list does; the chat form clears the buddy's
        /// messages from the map.
        /// </summary>
        private void lblMessages_Click(object sender, EventArgs e)
        {
            hideTimer.Stop();
            this.Hide();
            if (m_buddy.m_audioVideoChatForm == null || m_buddy.m_audioVideoChatForm.IsDisposed)
                m_buddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, m_buddy);
            m_buddy.m_audioVideoChatForm.Show();
            m_buddy.m_audioVideoChatForm.WindowState = FormWindowState.Normal;
            m_buddy.m_audioVideoChatForm.Focus();
        }
        #endregion
    }
}
