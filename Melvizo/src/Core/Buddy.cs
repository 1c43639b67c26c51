using System;
using System.Collections.Generic;
using System.Drawing;
using Melvizo.Forms;

namespace Melvizo.Core
{
    /// <summary>
    /// A contact of the roster (or a helper contact such as the stream-to-web buddy): its
    /// presence per resource, the state of a call with it, its conversation and file transfers,
    /// and the chat or call window that belongs to it.
    /// </summary>
    public class Buddy
    {
        // The same numbers are stored in the engine's call log (see CallLogSelectedTab).
        public const int CALL_DIRECTION_MISSED = 1;
        public const int CALL_DIRECTION_IN = 2;
        public const int CALL_DIRECTION_OUT = 3;

        /// <summary>
        /// Session types as the call log stores them; equal to AudioVideoSessionType's EAudio and
        /// EAudioVideo.
        /// </summary>
        public enum CallSessionTypes
        {
            IGS_LIBRARY_CALLSESSION_MEDIATYPE_AUDIO = 0,
            IGS_LIBRARY_CALLSESSION_MEDIATYPE_VIDEO = 1
        }

        private enum CallState
        {
            Inactive,
            Calling,
            Active
        }

        public MainAudioVideoChatForm m_audioVideoChatForm;

        private Jid m_buddyId;
        private string m_buddyName;
        // One presence per resource; the best of them is m_status.
        private readonly Dictionary<string, Status> m_statusList;
        private Status m_status;
        private readonly List<MessageHistory> m_messageHistory;
        private readonly List<FileIdStruct> m_fileIds;
        // Transfers in progress, with whether the user is the sender.
        private readonly Dictionary<int, bool> m_sharingFiles;
        private DateTime m_lastMessageTime;

        private CallState m_callState;
        private bool m_callOnHold;
        private bool m_callMute;
        private uint m_sendFps;
        private uint m_recvFps;

        public Buddy(Jid jid, string name, string group)
        {
            m_buddyId = jid;
            m_buddyName = name;
            m_statusList = new Dictionary<string, Status>();
            m_status = OfflineStatus();
            m_messageHistory = new List<MessageHistory>();
            m_fileIds = new List<FileIdStruct>();
            m_sharingFiles = new Dictionary<int, bool>();
            m_lastMessageTime = DateTime.MinValue;
            ClearCallInfo();
        }

        #region Identity and presence
        /// <summary>
        /// The full address of the chosen presence, or the roster address while none is
        /// available.
        /// </summary>
        public Jid GetBuddyId()
        {
            return m_buddyId;
        }

        /// <summary>
        /// The nickname; without one, the node of the address.
        /// </summary>
        public string BuddyName
        {
            get { return string.IsNullOrEmpty(m_buddyName) ? m_buddyId.node() : m_buddyName; }
            set { m_buddyName = value; }
        }

        public Status BuddyStatus
        {
            get { return m_status; }
        }

        public string BuddyStatusString
        {
            get { return m_status.status; }
        }

        public string SubscriptionType { get; set; }

        public bool IsSubscribed
        {
            get { return SubscriptionType == "both"; }
        }

        /// <summary>
        /// Roster entries are listed; helper buddies that are not in the roster (no subscription,
        /// or removed) and the SIP server, which the dialer shows, are not.
        /// </summary>
        public bool ToShow
        {
            get
            {
                if (SubscriptionType == null || SubscriptionType == "remove")
                {
                    return false;
                }
                Jid sipServer = MainApp.m_mainApp == null ? null : MainApp.m_mainApp.GetSIPServer();
                return !m_buddyId.BareEquals(sipServer);
            }
        }

        public bool IsChatRoom
        {
            get { return this is ChatRoom; }
        }

        public bool FacebookBuddy
        {
            get { return MainApp.m_mainApp != null && string.Equals(m_buddyId.domain(), MainApp.m_mainApp.FacebookJid.domain(), StringComparison.OrdinalIgnoreCase); }
        }

        public bool VoiceCapability
        {
            get { return m_status.KnowCapabilities && m_status.VoiceCapability; }
        }

        public bool VideoCapability
        {
            get { return m_status.KnowCapabilities && m_status.VideoCapability; }
        }

        public bool FileShareCapability
        {
            get { return m_status.KnowCapabilities && m_status.FileShareCapability; }
        }

        public bool SyncCapabilty { get; set; }

        public Bitmap AvatarImage { get; set; }

        public DateTime LastMessageTime
        {
            get { return m_lastMessageTime; }
        }

        /// <summary>
        /// Stores the presence of its resource and makes the best one current: available before
        /// unavailable, then the higher priority, then the more available show. The id follows
        /// the current presence while it is available.
        /// </summary>
        internal void SetStatus(Status status)
        {
            m_statusList[status.Jid.resource()] = status;
            Status best = null;
            foreach (Status s in m_statusList.Values)
            {
                if (best == null || IsBetter(s, best))
                {
                    best = s;
                }
            }
            m_status = best;
            m_buddyId = best.Available ? best.Jid : m_buddyId.BareJid();
            m_lastMessageTime = DateTime.Now;
        }

        private static bool IsBetter(Status s, Status than)
        {
            if (s.Available != than.Available)
            {
                return s.Available;
            }
            if (s.Priority != than.Priority)
            {
                return s.Priority > than.Priority;
            }
            return s.Show > than.Show;
        }

        /// <summary>
        /// Forgets every presence: the buddy is offline and its id bare again.
        /// </summary>
        public void ClearStatusList()
        {
            m_statusList.Clear();
            m_status = OfflineStatus();
            m_buddyId = m_buddyId.BareJid();
        }

        private Status OfflineStatus()
        {
            return new Status { Jid = m_buddyId.BareJid(), Show = ShowStatus.SHOW_OFFLINE, Available = false };
        }
        #endregion

        #region Conversation
        public void AddMessageToHistory(string msg, Jid from)
        {
            m_messageHistory.Add(new MessageHistory { m_identifier = from, m_message = msg });
            m_lastMessageTime = DateTime.Now;
        }

        public int MessageCount
        {
            get { return m_messageHistory.Count; }
        }

        public List<MessageHistory> History
        {
            get { return m_messageHistory; }
        }

        public bool NewMessage { get; set; }
        #endregion

        #region Call
        public int CallDirection { get; set; }

        public AudioVideoSessionType CallType { get; set; }

        public bool IsAudioCall
        {
            get { return CallType == AudioVideoSessionType.EAudio || CallType == AudioVideoSessionType.EAudioSecure; }
        }

        public bool IsVideoCall
        {
            get { return CallType == AudioVideoSessionType.EAudioVideo; }
        }

        // DateTime.MinValue means not started.
        public DateTime CallStartTime { get; set; }

        public DateTime CallEndTime { get; set; }

        /// <summary>
        /// A call is inactive, calling or active; being on hold and being muted are flags beside
        /// that. Setting one of the three states ends the hold; ending the call also ends the
        /// mute.
        /// </summary>
        public bool IsCallInactive
        {
            get { return m_callState == CallState.Inactive; }
            set
            {
                if (value)
                {
                    m_callState = CallState.Inactive;
                    m_callOnHold = false;
                    m_callMute = false;
                }
            }
        }

        public bool IsCallCalling
        {
            get { return m_callState == CallState.Calling; }
            set
            {
                if (value)
                {
                    m_callState = CallState.Calling;
                    m_callOnHold = false;
                }
            }
        }

        /// <summary>
        /// An active call on hold is not active.
        /// </summary>
        public bool IsCallActive
        {
            get { return m_callState == CallState.Active && !m_callOnHold; }
            set
            {
                if (value)
                {
                    m_callState = CallState.Active;
                    m_callOnHold = false;
                }
            }
        }

        public bool IsCallOnhold
        {
            get { return m_callOnHold; }
        }

        public bool IsCallMute
        {
            get { return m_callMute; }
        }

        public void SetCallOnhold()
        {
            m_callOnHold = true;
        }

        public void SetCallActiveAndOnHold()
        {
            m_callState = CallState.Active;
            m_callOnHold = true;
        }

        public bool SetCallMute
        {
            set { m_callMute = value; }
        }

        public bool SetCallUnmute
        {
            set { m_callMute = !value; }
        }

        /// <summary>
        /// Forgets what belonged to the call that ended.
        /// </summary>
        public void ClearCallInfo()
        {
            CallType = AudioVideoSessionType.ENone;
            CallDirection = 0;
            CallStartTime = DateTime.MinValue;
            CallEndTime = DateTime.MinValue;
            SipPhoneNo = string.Empty;
            m_callMute = false;
            ChannelState = 0;
            RTT = 0;
            m_sendFps = m_recvFps = 0;
            RefreshNetworkStatsAudio(0, 0, 0, 0);
            RefreshNetworkStatsVideo(0, 0, 0, 0);
            SentWidth = SentHeight = ReceivedWidth = ReceivedHeight = 0;
        }

        // The number of the current SIP call.
        public string SipPhoneNo { get; set; }
        #endregion

        #region Call quality
        public int ChannelState { get; set; }

        public uint RTT { get; set; }

        public void SetFps(uint sendFps, uint recvFps)
        {
            m_sendFps = sendFps;
            m_recvFps = recvFps;
        }

        public void GetFps(ref uint sendFps, ref uint recvFps)
        {
            sendFps = m_sendFps;
            recvFps = m_recvFps;
        }

        public void RefreshNetworkStatsAudio(long pktRecv, long bytesRecv, long pktSent, long bytesSent)
        {
            ReceivedPacketCountAudio = pktRecv;
            ReceivedBytesAudio = bytesRecv;
            SentPacketCountAudio = pktSent;
            SentBytesAudio = bytesSent;
        }

        public void RefreshNetworkStatsVideo(long pktRecv, long bytesRecv, long pktSent, long bytesSent)
        {
            ReceivedPacketCountVideo = pktRecv;
            ReceivedBytesVideo = bytesRecv;
            SentPacketCountVideo = pktSent;
            SentBytesVideo = bytesSent;
        }

        public long ReceivedPacketCountAudio { get; private set; }
        public long ReceivedBytesAudio { get; private set; }
        public long SentPacketCountAudio { get; private set; }
        public long SentBytesAudio { get; private set; }
        public long ReceivedPacketCountVideo { get; private set; }
        public long ReceivedBytesVideo { get; private set; }
        public long SentPacketCountVideo { get; private set; }
        public long SentBytesVideo { get; private set; }

        public int SentWidth { get; set; }
        public int SentHeight { get; set; }
        public int ReceivedWidth { get; set; }
        public int ReceivedHeight { get; set; }
        #endregion

        #region File sharing
        public void SetSharingFile(int id)
        {
            m_sharingFiles[id] = false;
        }

        public void SetNotSharingFile(int id)
        {
            m_sharingFiles.Remove(id);
        }

        public void SetFileSharedByMe(int id, bool byMe)
        {
            m_sharingFiles[id] = byMe;
        }

        public void AddToFileIdStruct(int id, string fileName, bool notMoreThanOneFile, int fileType, string manifestStringfileCount, string manifestStringfileName)
        {
            RemoveFromFileIdStruct(id);
            m_fileIds.Add(new FileIdStruct
            {
                fileId = id,
                fileName = fileName,
                notMoreThanOneFile = notMoreThanOneFile,
                fileType = (Type)fileType,
                manifestStringfileCount = manifestStringfileCount,
                manifestStringfileName = manifestStringfileName
            });
        }

        public void ChangeFileNameInFileIdStruct(int id, string fileName)
        {
            int index = m_fileIds.FindIndex(f => f.fileId == id);
            if (index >= 0)
            {
                FileIdStruct file = m_fileIds[index];
                file.fileName = fileName;
                m_fileIds[index] = file;
            }
        }

        public void RemoveFromFileIdStruct(int id)
        {
            m_fileIds.RemoveAll(f => f.fileId == id);
        }
        #endregion
    }
}
