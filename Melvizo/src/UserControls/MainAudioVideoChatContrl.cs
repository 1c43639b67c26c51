using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.Properties;

namespace Melvizo.UserControls
{
    /// <summary>
    /// The content of a chat, audio or video window (MainAudioVideoChatForm): the conversation
    /// history and input, the call panel, the file transfer bar and the group chat state for one
    /// buddy or chat room.
    /// </summary>
    public partial class MainAudioVideoChatContrl : UserControl
    {
        #region Instance Variables
        private Buddy m_chatBuddy;
        private readonly Chat m_chat;
        private FullscreenChat m_fullscreenChat;
        private NetworkQualityDetailsForm m_networkQualityDetailsForm;
        private ChannelInfo m_audioChannelInfo;
        private ChannelInfo m_videoChannelInfo;
        private double m_fractionLost;
        // Id of the transfer shown in the file bar; -1 when the bar shows none.
        private int m_fileShareId;
        private bool m_videoMuted;
        // Frames this control scaled for its own picture boxes; disposed when replaced.
        private Bitmap m_buddyFrame;
        private Bitmap m_myFrame;
        // Buddies picked for a group chat before the room exists; invited once it is joined.
        private readonly List<string> m_pendingInvites;
        // Room occupants by nick (JID resource), with the name shown for each.
        private readonly Dictionary<string, string> m_participants;

        /// <summary>
        /// The codes the smiley grid inserts, in the cell order MainAudioVideoChatForm fills the
        /// grid. Each is a code Chat.ReplaceEmoticons turns back into the same picture; the crying
        /// face uses ":$" because the apostrophe of ":'(" is HTML-encoded before the replacement.
        /// </summary>
        private static readonly string[,] s_smileyCodes =
        {
            { ":)", ":D", ";)", ":O" },
            { ":P", "(H)", ":@", ":S" },
            { "OOPS:", ":(", ":$", ":|" }
        };
        #endregion

        #region Constructor and Layouts
        public MainAudioVideoChatContrl(AudioVideoSessionType type, Buddy buddy)
        {
            InitializeComponent();
            m_chatBuddy = buddy;
            m_fileShareId = -1;
            m_pendingInvites = new List<string>();
            m_participants = new Dictionary<string, string>();

            // The history is the page Main.html in the application's temporary directory; Chat
            // writes into it through the page's script once it has loaded, starting with the
            // conversation kept on the buddy.
            m_chat = new Chat(buddy);
            m_chat.SetChatHistory(webBrowserHistory);
            webBrowserHistory.DocumentCompleted += (sender, e) => m_chat.ShowPendingLines();
            webBrowserHistory.Navigate(MainApp.m_mainApp.TemporaryDirectory + "\\Main.html");
            Jid me = MainApp.m_mainApp.MyJid;
            foreach (MessageHistory line in buddy.History)
            {
                bool self = line.m_identifier.BareEquals(me);
                m_chat.Append((self ? me.node() : buddy.IsChatRoom ? line.m_identifier.Str() : buddy.BuddyName) + ": ", line.m_message, self);
            }

            myMediaSlider.Value = MainApp.m_mainApp.GetAudioVideoVolume();
            ResetChannelQualityStats();
            picAnimation.Image = buddy.AvatarImage ?? Resources.offline_Avtar;
            picMyVideo.Image = MainApp.m_mainApp.MyAvatar;

            SetBuddyName();
            SetStatus();
            SetCapabilities();
            switch (type)
            {
                case AudioVideoSessionType.EAudio:
                    ShowAudioDialog();
                    break;
                case AudioVideoSessionType.EAudioVideo:
                    ShowVideoDialog();
                    break;
                default:
                    ShowChatDialog();
                    break;
            }
            // Opening the conversation clears the unread mark the buddy list draws for it.
            buddy.NewMessage = false;
        }

        private void MainAudioVideoChatContrl_Load(object sender, EventArgs e)
        {
            // The window is closed with the other open forms at logout and exit.
            if (!MainApp.m_mainApp.OpenFormsList.Contains(ParentForm))
            {
                MainApp.m_mainApp.OpenFormsList.Add(ParentForm);
            }
            txtMessage.Focus();
        }

        public void ShowChatDialog()
        {
            pnlCall.Visible = false;
            HideSmileys(this, EventArgs.Empty);
        }

        public void ShowAudioDialog()
        {
            pnlCall.Dock = DockStyle.Top;
            pnlCall.Height = 160;
            picBuddyVideo.Visible = picMyVideo.Visible = picVideoMute.Visible = picFullScreen.Visible = false;
            pnlCall.Visible = true;
        }

        public void ShowVideoDialog()
        {
            pnlCall.Dock = DockStyle.Left;
            pnlCall.Width = 336;
            picBuddyVideo.Visible = picMyVideo.Visible = picVideoMute.Visible = picFullScreen.Visible = true;
            picMyVideo.BringToFront();
            picAnimation.BringToFront();
            pnlCall.Visible = true;
        }

        public void ReloadBackgroundImage()
        {
            // Same theme files as the other windows: themes\common<N>.png beside the program.
            int backGroundNumber = MainApp.m_mainApp.GetBackGround();
            string backGroundImage = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + backGroundNumber.ToString() + ".png";
            if (File.Exists(backGroundImage))
            {
                BackgroundImage = new Bitmap(backGroundImage);
            }
        }

        /// <summary>
        /// Returns true when the window must stay open. Closing during a call hangs it up instead;
        /// MainApp closes the window, or turns it back into a chat, once the call has ended.
        /// </summary>
        public bool CloseThis()
        {
            // A held call goes on without its window; the hold list resumes it.
            if ((m_chatBuddy.IsCallActive || m_chatBuddy.IsCallCalling) && !m_chatBuddy.IsCallOnhold)
            {
                m_chat.HangUp();
                return true;
            }
            ExitFullScreen();
            // An offer nobody answered is refused, so the sender is not left waiting.
            if (btnAcceptFile.Visible)
            {
                MainApp.m_mainApp.DenyFile(m_fileShareId);
            }
            if (m_chatBuddy.IsChatRoom)
            {
                MainApp.m_mainApp.LeaveMuc(m_chatBuddy);
            }
            if (m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                MainApp.m_mainApp.OpenFormsList.Remove(m_networkQualityDetailsForm);
                m_networkQualityDetailsForm.Dispose();
            }
            callTimer.Stop();
            animationTimer.Stop();
            messageTimer.Stop();
            MainApp.m_mainApp.OpenFormsList.Remove(ParentForm);
            return false;
        }
        #endregion

        #region Chat
        public DataGridView DataGridSmileys
        {
            get { return dataGridSmileys; }
        }

        public void UpdateHistory(string id, string message)
        {
            m_chat.UpdateHistory(id, message);
        }

        /// <summary>
        /// Restarts the quiet-time count. After a minute without messages the time of the last
        /// one is shown, and the next message shows its sender's name again.
        /// </summary>
        public void StartMessageTimer()
        {
            messageTimer.Stop();
            messageTimer.Start();
        }

        private void messageTimer_Tick(object sender, EventArgs e)
        {
            messageTimer.Stop();
            m_chat.ShowLastMessageSentAt();
            m_chat.ClearLastUserName();
        }

        private void SendChatMessage(string message)
        {
            m_chat.SendMessage(message);
            // A room reflects the message back to every occupant, so it is shown when it returns.
            if (!m_chatBuddy.IsChatRoom)
            {
                m_chat.Append(MainApp.m_mainApp.MyJid.node() + ": ", message, true);
            }
            StartMessageTimer();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            SendChatMessage(txtMessage.Text);
            txtMessage.Clear();
            txtMessage.Focus();
        }

        /// <summary>
        /// Enter sends; Shift+Enter starts a new line.
        /// </summary>
        private void txtMessage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !e.Shift)
            {
                e.Handled = e.SuppressKeyPress = true;
                btnSend_Click(sender, e);
            }
        }

        private void picSmiley_Click(object sender, EventArgs e)
        {
            if (dataGridSmileys.Visible)
            {
                HideSmileys(sender, e);
                return;
            }
            dataGridSmileys.Location = new Point(pnlTools.Left + 2, pnlTools.Top - dataGridSmileys.Height);
            dataGridSmileys.ClearSelection();
            dataGridSmileys.Visible = true;
            dataGridSmileys.BringToFront();
        }

        public void HideSmileys(object sender, EventArgs e)
        {
            dataGridSmileys.Visible = false;
        }

        private void dataGridSmileys_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            txtMessage.SelectedText = s_smileyCodes[e.RowIndex, e.ColumnIndex];
            HideSmileys(sender, e);
            txtMessage.Focus();
        }

        /// <summary>
        /// Lists the predefined messages; picking one sends it. The last item opens the window
        /// that edits them.
        /// </summary>
        private void btnQuickMessages_Click(object sender, EventArgs e)
        {
            cmsQuickMessages.Items.Clear();
            foreach (string pdm in MainApp.m_mainApp.PDMs)
            {
                cmsQuickMessages.Items.Add(pdm, null, quickMessage_Click);
            }
            cmsQuickMessages.Items.Add(new ToolStripSeparator());
            cmsQuickMessages.Items.Add("Edit quick messages...", null, editQuickMessages_Click);
            cmsQuickMessages.Show(btnQuickMessages, new Point(0, btnQuickMessages.Height));
        }

        private void quickMessage_Click(object sender, EventArgs e)
        {
            SendChatMessage(((ToolStripItem)sender).Text);
        }

        private void editQuickMessages_Click(object sender, EventArgs e)
        {
            ShowPDMForm.GetShowPDMForm();
        }
        #endregion

        #region Buddy and Room State
        public Image AudioOpenStatusPic
        {
            set { picStatus.Image = value; }
        }

        public void SetBuddyName()
        {
            string name = m_chatBuddy.BuddyName;
            if (String.IsNullOrEmpty(name))
            {
                name = m_chatBuddy.GetBuddyId().node();
            }
            lblBuddyName.Text = name;
            // Chat rooms keep the title from the form's resources.
            if (!m_chatBuddy.IsChatRoom && ParentForm != null)
            {
                ParentForm.Text = name;
            }
        }

        public void SetStatus()
        {
            if (m_chatBuddy.IsChatRoom)
            {
                lblStatus.Text = String.Join(", ", new List<string>(m_participants.Values).ToArray());
                return;
            }
            lblStatus.Text = m_chatBuddy.BuddyStatusString;
            switch (m_chatBuddy.BuddyStatus.Show)
            {
                case ShowStatus.SHOW_ONLINE:
                    picStatus.Image = Resources.chatstatus_online;
                    break;
                case ShowStatus.SHOW_XA:
                case ShowStatus.SHOW_DND:
                    picStatus.Image = Resources.chatstatus_busy;
                    break;
                case ShowStatus.SHOW_AWAY:
                case ShowStatus.SHOW_CHAT:
                    picStatus.Image = Resources.chatstatus_away;
                    break;
                default:
                    picStatus.Image = Resources.chatstatus_offline;
                    break;
            }
        }

        /// <summary>
        /// Offers only what the buddy's client supports; files also need file transfer enabled in
        /// the preferences. Invitations need group chat support, which a room always has.
        /// </summary>
        public void SetCapabilities()
        {
            picAudioCall.Enabled = m_chatBuddy.VoiceCapability;
            picVideoCall.Enabled = m_chatBuddy.VideoCapability;
            btnSendFile.Enabled = btnSendFolder.Enabled = m_chatBuddy.FileShareCapability && !MainApp.m_mainApp.Settings.disableFileTransfer;
            picInvite.Enabled = m_chatBuddy.IsChatRoom || m_chatBuddy.BuddyStatus.pmuc_capability;
        }

        public void OnBuddyStatusUpdate()
        {
            SetStatus();
            SetCapabilities();
        }

        /// <summary>
        /// The conversation moved to a chat room (this one-to-one chat was turned into a group
        /// chat, or an invitation arrived).
        /// </summary>
        public void OnChatBuddyChanged(Buddy room)
        {
            m_chatBuddy = room;
            m_chat.ChatBuddy = room;
            m_participants.Clear();
            SetBuddyName();
            SetStatus();
            SetCapabilities();
        }

        public void OnChatRoomJoined()
        {
            SetBuddyName();
            SetStatus();
            SetCapabilities();
            if (m_pendingInvites.Count != 0)
            {
                MainApp.m_mainApp.InviteToGroupChat(new List<string>(m_pendingInvites), m_chatBuddy.GetBuddyId().BareJid());
                m_pendingInvites.Clear();
            }
        }

        public void OnParticipantsChanged(Status s)
        {
            string participant = s.Jid.resource();
            if (s.Available)
            {
                string nickname = s.Nick;
                ChatRoom room = m_chatBuddy as ChatRoom;
                if (String.IsNullOrEmpty(nickname) && room != null)
                {
                    nickname = room.GetMucParticipantName(participant);
                }
                if (String.IsNullOrEmpty(nickname))
                {
                    nickname = participant;
                }
                m_participants[participant] = nickname;
            }
            else
            {
                m_participants.Remove(participant);
            }
            SetStatus();
        }

        /// <summary>
        /// Lists the online buddies. In a room the picked buddy is invited to it; in a one-to-one
        /// chat a new room is opened with this buddy and the picked one is invited once it is
        /// joined (OnChatRoomJoined).
        /// </summary>
        private void picInvite_Click(object sender, EventArgs e)
        {
            cmsInvite.Items.Clear();
            foreach (Buddy buddy in MainApp.m_mainApp.BuddyStore.GetBuddyList())
            {
                if (buddy == m_chatBuddy || buddy.IsChatRoom || !buddy.ToShow || !buddy.IsSubscribed || buddy.BuddyStatus.Show == ShowStatus.SHOW_OFFLINE)
                {
                    continue;
                }
                ToolStripItem item = cmsInvite.Items.Add(buddy.BuddyName, null, inviteBuddy_Click);
                item.Tag = buddy;
            }
            cmsInvite.Show(picInvite, new Point(0, picInvite.Height));
        }

        private void inviteBuddy_Click(object sender, EventArgs e)
        {
            Buddy buddy = (Buddy)((ToolStripItem)sender).Tag;
            if (m_chatBuddy.IsChatRoom)
            {
                List<string> friends = new List<string>();
                friends.Add(buddy.GetBuddyId().Str());
                MainApp.m_mainApp.InviteToGroupChat(friends, m_chatBuddy.GetBuddyId().BareJid());
            }
            else
            {
                m_pendingInvites.Add(buddy.GetBuddyId().Str());
                MainApp.m_mainApp.JoinRoom(String.Empty, m_chatBuddy.GetBuddyId());
            }
        }
        #endregion

        #region Calls
        private void picAudioCall_Click(object sender, EventArgs e)
        {
            // A new call, or resuming a held audio call.
            if (m_chatBuddy.IsCallInactive || (m_chatBuddy.IsCallOnhold && m_chatBuddy.IsAudioCall))
            {
                MainApp.m_mainApp.MakeCall(m_chatBuddy, AudioVideoSessionType.EAudio);
            }
        }

        private void picVideoCall_Click(object sender, EventArgs e)
        {
            if (m_chatBuddy.IsCallInactive || (m_chatBuddy.IsCallOnhold && m_chatBuddy.IsVideoCall))
            {
                MainApp.m_mainApp.MakeCall(m_chatBuddy, AudioVideoSessionType.EAudioVideo);
            }
        }

        private void picMute_Click(object sender, EventArgs e)
        {
            if (!m_chatBuddy.IsCallActive)
            {
                return;
            }
            if (m_chatBuddy.IsCallMute)
            {
                m_chat.UnmuteAudio();
                m_chatBuddy.SetCallUnmute = true;
                myMediaSlider.Enabled = true;
            }
            else
            {
                m_chat.MuteAudio();
                m_chatBuddy.SetCallMute = true;
                myMediaSlider.Enabled = false;
            }
            picMute_MouseLeave(sender, e);
        }

        private void picMute_MouseLeave(object sender, EventArgs e)
        {
            picMute.Image = m_chatBuddy.IsCallMute ? Resources.phone_mute_onclick : Resources.phone_mute1;
        }

        /// <summary>
        /// Stops or restarts sending the camera picture; the sound goes on.
        /// </summary>
        private void picVideoMute_Click(object sender, EventArgs e)
        {
            if (!m_chatBuddy.IsCallActive)
            {
                return;
            }
            if (m_videoMuted)
            {
                MainApp.m_mainApp.UnMuteVideo(m_chatBuddy.GetBuddyId());
            }
            else
            {
                MainApp.m_mainApp.MuteVideo(m_chatBuddy.GetBuddyId());
            }
            m_videoMuted = !m_videoMuted;
            picVideoMute_MouseLeave(sender, e);
        }

        private void picVideoMute_MouseLeave(object sender, EventArgs e)
        {
            picVideoMute.Image = m_videoMuted ? Resources.videocall_mouseover : Resources.videocall1;
        }

        /// <summary>
        /// Holds the call, or resumes a held one the way the hold list does (MakeCall again).
        /// </summary>
        private void picHold_Click(object sender, EventArgs e)
        {
            if (m_chatBuddy.IsCallInactive)
            {
                return;
            }
            if (!m_chatBuddy.IsCallOnhold)
            {
                m_chat.HoldCall();
            }
            else
            {
                MainApp.m_mainApp.MakeCall(m_chatBuddy, m_chatBuddy.IsVideoCall ? AudioVideoSessionType.EAudioVideo : AudioVideoSessionType.EAudio);
            }
            picHold_MouseLeave(sender, e);
        }

        private void picHold_MouseLeave(object sender, EventArgs e)
        {
            picHold.Image = m_chatBuddy.IsCallOnhold ? Resources.hold_onclick : Resources.hold1;
        }

        private void picHangUp_Click(object sender, EventArgs e)
        {
            if (!m_chatBuddy.IsCallInactive)
            {
                m_chat.HangUp();
            }
        }

        private void myMediaSlider_ValueChanged(object sender, EventArgs e)
        {
            int volume = MainApp.m_mainApp.GetAudioVideoVolume();
            if (myMediaSlider.Value != volume)
            {
                // Changes within 6 of the current volume are ignored, as in the dialer.
                if (myMediaSlider.Value > volume + 6 || myMediaSlider.Value < volume - 6)
                {
                    MainApp.m_mainApp.SetAudioVideoVolume(myMediaSlider.Value);
                }
            }
        }

        public void StartTimerCall()
        {
            m_videoMuted = false;
            picVideoMute_MouseLeave(this, EventArgs.Empty);
            picMute_MouseLeave(this, EventArgs.Empty);
            picHold_MouseLeave(this, EventArgs.Empty);
            myMediaSlider.Visible = true;
            myMediaSlider.Enabled = !m_chatBuddy.IsCallMute;
            networkQualityControl.Visible = true;
            rtbTimer.Text = CallTime();
            callTimer.Start();
            if (m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                m_networkQualityDetailsForm.StartCallTimer();
            }
        }

        public void StopTimerCall()
        {
            callTimer.Stop();
            myMediaSlider.Visible = false;
            ResetChannelQualityStats();
            // The last frames go; the pictures show the avatars again until the next call.
            picBuddyVideo.Image = null;
            picMyVideo.Image = MainApp.m_mainApp.MyAvatar;
            if (m_buddyFrame != null)
            {
                m_buddyFrame.Dispose();
                m_buddyFrame = null;
            }
            if (m_myFrame != null)
            {
                m_myFrame.Dispose();
                m_myFrame = null;
            }
            picAnimation.Visible = true;
            if (m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                m_networkQualityDetailsForm.SetBlankRtt();
            }
        }

        private void callTimer_Tick(object sender, EventArgs e)
        {
            rtbTimer.Text = CallTime();
        }

        /// <summary>
        /// Time since the call started, as HH:MM:SS.
        /// </summary>
        private string CallTime()
        {
            TimeSpan ts = DateTime.Now - m_chatBuddy.CallStartTime;
            string callTime = (ts.Hours < 10) ? Convert.ToString("0" + ts.Hours) : Convert.ToString(ts.Hours);
            callTime += ":" + ((ts.Minutes < 10) ? Convert.ToString("0" + ts.Minutes) : Convert.ToString(ts.Minutes));
            callTime += ":" + ((ts.Seconds < 10) ? Convert.ToString("0" + ts.Seconds) : Convert.ToString(ts.Seconds));
            return callTime;
        }

        public void SetRtbTimer(string text)
        {
            rtbTimer.Text = text;
        }

        /// <summary>
        /// While calling, the buddy's picture blinks every half second.
        /// </summary>
        public void StartAnimationTimer()
        {
            animationTimer.Start();
        }

        public void StopAnimationTimer()
        {
            animationTimer.Stop();
            // Once the buddy's video arrives it takes the picture's place.
            picAnimation.Visible = m_buddyFrame == null;
        }

        private void animationTimer_Tick(object sender, EventArgs e)
        {
            picAnimation.Visible = !picAnimation.Visible;
        }

        public void SetAnimationBox(Bitmap avatar)
        {
            picAnimation.Image = avatar;
        }

        /// <summary>
        /// Shows a received frame (the buddy) or a sent one (the own camera), in full screen when
        /// that is open. The frame is scaled into a copy, because its pixels belong to the engine.
        /// </summary>
        public void SetVideoImage(Bitmap frame, JabberMessages which)
        {
            if (IsOnFullScreenChat())
            {
                if (which == JabberMessages.MSG_DRAW_VIDEO_RECIEVED)
                {
                    m_fullscreenChat.SetImageBuddy(frame);
                }
                else
                {
                    m_fullscreenChat.SetImageMy(frame);
                }
                return;
            }
            if (which == JabberMessages.MSG_DRAW_VIDEO_RECIEVED)
            {
                Bitmap old = m_buddyFrame;
                m_buddyFrame = HelperFunctions.GetImageAccordingToAspectRatio(picBuddyVideo.Height, picBuddyVideo.Width, frame, frame.Height, frame.Width);
                picBuddyVideo.Image = m_buddyFrame;
                picAnimation.Visible = false;
                if (old != null)
                {
                    old.Dispose();
                }
            }
            else
            {
                Bitmap old = m_myFrame;
                m_myFrame = HelperFunctions.GetImageAccordingToAspectRatio(picMyVideo.Height, picMyVideo.Width, frame, frame.Height, frame.Width);
                picMyVideo.Image = m_myFrame;
                if (old != null)
                {
                    old.Dispose();
                }
            }
        }

        private void picFullScreen_Click(object sender, EventArgs e)
        {
            if (m_fullscreenChat == null || m_fullscreenChat.IsDisposed)
            {
                m_fullscreenChat = new FullscreenChat(m_chatBuddy);
            }
            m_fullscreenChat.Show();
        }

        public bool IsOnFullScreenChat()
        {
            return m_fullscreenChat != null && !m_fullscreenChat.IsDisposed && m_fullscreenChat.Visible;
        }

        public void ExitFullScreen()
        {
            if (IsOnFullScreenChat())
            {
                m_fullscreenChat.Exit();
            }
            m_fullscreenChat = null;
        }

        /// <summary>
        /// A subscription request arrived while in full screen: the full screen window flashes its
        /// notice instead of a dialog covering the video.
        /// </summary>
        public void StartBuddyTimer()
        {
            m_fullscreenChat.StartBuddyRequestTimer();
        }
        #endregion

        #region Network Quality
        public void networkQualityControl_Click(object sender, EventArgs e)
        {
            if (m_chatBuddy.IsCallInactive)
            {
                return;
            }
            if (m_networkQualityDetailsForm == null || m_networkQualityDetailsForm.IsDisposed)
            {
                m_networkQualityDetailsForm = new NetworkQualityDetailsForm(m_chatBuddy);
            }
            m_networkQualityDetailsForm.Show();
            m_networkQualityDetailsForm.BringToFront();
        }

        /// <summary>
        /// States other than 0 and 1 leave the icons unchanged.
        /// </summary>
        public void UpdateChannelState(int state)
        {
            if (state == 1)
            {
                networkQualityControl.BackgroundImage = Resources.signal_3;
            }
            else if (state == 0)
            {
                networkQualityControl.BackgroundImage = Resources.signal;
            }
            if (IsOnFullScreenChat())
            {
                m_fullscreenChat.UpdateChannelState(state);
            }
            if (m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                m_networkQualityDetailsForm.SetChannelState(state);
            }
        }

        /// <summary>
        /// Keeps the last report of each channel. The loss shown is the worse of the audio and
        /// video averages of both directions, in the same bands as the dialer.
        /// </summary>
        public void UpdateChannelQuality(JabberMessages msg, ChannelInfo info)
        {
            if (msg == JabberMessages.MSG_CHANNEL_QUALITY_AUDIO)
            {
                m_audioChannelInfo = info;
            }
            else if (msg == JabberMessages.MSG_CHANNEL_QUALITY_VIDEO)
            {
                m_videoChannelInfo = info;
            }

            double fractionLost = (m_audioChannelInfo.myFractionLost + m_audioChannelInfo.recieverfractionLost) / 2;
            double videoFractionLost = (m_videoChannelInfo.myFractionLost + m_videoChannelInfo.recieverfractionLost) / 2;
            if (fractionLost < videoFractionLost)
            {
                fractionLost = videoFractionLost;
            }
            m_fractionLost = fractionLost;

            if (m_chatBuddy.ChannelState == 1)
            {
                if (fractionLost >= 20)
                    networkQualityControl.BackgroundImage = Resources.signal;
                else if (fractionLost >= 10)
                    networkQualityControl.BackgroundImage = Resources.signal_1;
                else if (fractionLost >= 7)
                    networkQualityControl.BackgroundImage = Resources.signal_2;
                else if (fractionLost >= 4)
                    networkQualityControl.BackgroundImage = Resources.signal_3;
                else if (fractionLost >= 2)
                    networkQualityControl.BackgroundImage = Resources.signal_4;
                else if (fractionLost >= 0)
                    networkQualityControl.BackgroundImage = Resources.signal_5;
            }
            else
            {
                networkQualityControl.BackgroundImage = Resources.signal;
            }

            if (IsOnFullScreenChat())
            {
                m_fullscreenChat.UpdateChannelQuality(fractionLost);
            }
            if (m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                m_networkQualityDetailsForm.RedrawNetWorkStatus(fractionLost);
                m_networkQualityDetailsForm.OnNetworkStatisticsChanged();
                if (msg == JabberMessages.MSG_CHANNEL_QUALITY_VIDEO)
                {
                    uint sendFps = 0, recvFps = 0;
                    m_chatBuddy.GetFps(ref sendFps, ref recvFps);
                    m_networkQualityDetailsForm.SetFps(sendFps, recvFps);
                }
            }
        }

        public void SetRTT(uint rtt)
        {
            if (m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                m_networkQualityDetailsForm.SetRTT(rtt);
            }
        }

        public double GetFractionLost()
        {
            return m_fractionLost;
        }

        public void GetNetworkStatistics(out ChannelInfo audio, out ChannelInfo video)
        {
            audio = m_audioChannelInfo;
            video = m_videoChannelInfo;
        }

        /// <summary>
        /// -1 marks a value not reported yet: the loss icon stays and the details show
        /// "retrieving".
        /// </summary>
        private void ResetChannelQualityStats()
        {
            m_fractionLost = -1;

            m_audioChannelInfo.cumLost = 0;
            m_audioChannelInfo.extMax = 0;
            m_audioChannelInfo.jitter = 0;
            m_audioChannelInfo.myFractionLost = -1;
            m_audioChannelInfo.recieverfractionLost = -1;
            m_audioChannelInfo.rxBitrate = -1;
            m_audioChannelInfo.txBitrate = -1;

            m_videoChannelInfo.cumLost = 0;
            m_videoChannelInfo.extMax = 0;
            m_videoChannelInfo.jitter = 0;
            m_videoChannelInfo.myFractionLost = -1;
            m_videoChannelInfo.recieverfractionLost = -1;
            m_videoChannelInfo.rxBitrate = -1;
            m_videoChannelInfo.txBitrate = -1;

            networkQualityControl.BackgroundImage = Resources.signal;
            networkQualityControl.Visible = false;
        }
        #endregion

        #region File Transfer
        /// <summary>
        /// An offer from the buddy: secondLine says what is shared, firstLine asks whether to take
        /// it.
        /// </summary>
        public void FileSharedRecvInit(int id, string secondLine, string firstLine)
        {
            m_fileShareId = id;
            lblFileDescription.Text = secondLine;
            lblFileName.Text = firstLine;
            progressFileShare.Value = 0;
            progressFileShare.Visible = btnCancelFile.Visible = false;
            btnAcceptFile.Visible = btnDenyFile.Visible = true;
            pnlFileShare.Visible = true;
        }

        public void FileSharedSendInit(string secondLine, int id)
        {
            m_fileShareId = id;
            lblFileDescription.Text = secondLine;
            lblFileName.Text = String.Empty;
            progressFileShare.Value = 0;
            btnAcceptFile.Visible = btnDenyFile.Visible = false;
            progressFileShare.Visible = btnCancelFile.Visible = true;
            pnlFileShare.Visible = true;
        }

        private void btnAcceptFile_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.AcceptIncomingFile(m_fileShareId);
            btnAcceptFile.Visible = btnDenyFile.Visible = false;
            progressFileShare.Visible = btnCancelFile.Visible = true;
        }

        private void btnDenyFile_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.DenyFile(m_fileShareId);
            btnAcceptFile.Visible = btnDenyFile.Visible = false;
        }

        private void btnCancelFile_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.CancelFile(m_fileShareId);
            btnCancelFile.Visible = false;
        }

        public void TransferStarted(int id)
        {
            m_fileShareId = id;
            btnAcceptFile.Visible = btnDenyFile.Visible = false;
            progressFileShare.Visible = btnCancelFile.Visible = true;
            pnlFileShare.Visible = true;
        }

        public void SetFileShareProgress(int id, string fileName, int progress)
        {
            lblFileName.Text = fileName;
            progressFileShare.Value = progress;
        }

        public void TransferComplete(int id)
        {
            EndTransfer(id, "The file transfer is complete.");
        }

        public void TransferFailure(int id)
        {
            EndTransfer(id, "The file transfer failed.");
        }

        public void CancelFileTransfer(int id, bool local)
        {
            EndTransfer(id, local ? "The file transfer was cancelled." : lblBuddyName.Text + " cancelled the file transfer.");
        }

        public void CancelFileTranferUserHasLoggedOut(int id)
        {
            EndTransfer(id, lblBuddyName.Text + " went offline. The file transfer was cancelled.");
        }

        /// <summary>
        /// The outcome goes into the conversation, after what was shared when the bar shows this
        /// transfer; the bar then closes.
        /// </summary>
        private void EndTransfer(int id, string result)
        {
            if (id != m_fileShareId)
            {
                m_chat.UpdateHistory(String.Empty, result);
                return;
            }
            m_chat.UpdateHistory(String.Empty, lblFileDescription.Text + " " + result);
            pnlFileShare.Visible = false;
            m_fileShareId = -1;
        }

        /// <summary>
        /// Files from one folder; the engine takes their names and that folder.
        /// </summary>
        private void btnSendFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                foreach (String name in openFileDialog.SafeFileNames)
                    MainApp.m_mainApp.AddFileToList(name);

                FileInfo info = new FileInfo(openFileDialog.FileName);
                MainApp.m_mainApp.FileSend(m_chatBuddy.GetBuddyId(), info.DirectoryName);
            }
        }

        /// <summary>
        /// A folder; the engine takes its name and the folder that holds it.
        /// </summary>
        private void btnSendFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo info = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                MainApp.m_mainApp.AddFoldersToList(info.Name);
                MainApp.m_mainApp.FileSend(m_chatBuddy.GetBuddyId(), info.Parent.FullName);
            }
        }
        #endregion
    }
}
