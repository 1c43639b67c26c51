// A stand-in for the native engine (CMainApp) and for the servers behind it: the Jabber server,
// the SIP gateway, the licence server and the media devices. It does no networking, audio or
// video. Its state is kept in memory, seeded from engine-data.txt beside the BelsaTo assembly
// (or from the file that MELVIZO_ENGINE_DATA names). Callbacks are fired from one stand-in thread,
// in order, after the call that caused them has returned, and never during StartUp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace BelsaTo
{
	internal sealed unsafe partial class StandInEngine
	{
		// Message codes of the callback protocol (JabberMessages in the application).
		const int MSG_CONNECTED = 200, MSG_LOGGEDIN = 201, MSG_LOGGEDOUT = 202, MSG_MESSAGE_RECEIVED = 203,
			MSG_STATUS_UPDATE = 204, MSG_BUDDY_RECEIVED = 205, MSG_SUBSCRIPTION_RECEIVED = 206,
			MSG_JABBERSTATECHANGE = 208, MSG_OUT_TERMINATE = 244, MSG_REC_TERMINATE = 245, MSG_OUT_AUDIOVIDEO = 246,
			MSG_ACCEPTED = 247, MSG_ANSWERED = 248, MSG_IN_AUDIOVIDEO = 249, MSG_RESET_DC = 252,
			MSG_DRAW_VIDEO_RECIEVED = 271, MSG_DRAW_VIDEO_SENT = 272, MSG_BUDDYVCARD_UPDATED = 274,
			MSG_MYVCARD_UPDATED = 275, MSG_GET_STATUS_SUCCESS = 282, STOP_MISSEDCALL_TIMER = 318,
			MSG_FILESTATE = 319, MSG_FILEPROGRESS = 320, MSG_FILESHAREINIT = 321, MSG_CHANNEL_QUALITY_AUDIO = 324,
			MSG_CHANNEL_QUALITY_VIDEO = 325, MSG_RTT_RECIEVED = 326, MSG_FPS_RECVD = 327, MSG_GATEWAY_UPDATED = 345,
			MSG_SIP_REGISTER_QUERY_UPDATE = 346, MSG_SIP_ERROR = 349, MSG_CHANGEPASSWORD_SUCCESS = 350,
			MSG_CHANGEPASSWORD_ERROR = 351, MSG_SIPLOGS = 353, MSG_SIP_GATEWAY_ERROR = 354,
			MSG_MUC_INVITE_RECEIVED = 355, MSG_MUC_JOINED = 356, MSG_MUC_STATUS_UPDATE = 357, MSG_INFO_ERROR = 363,
			MSG_SIP_REGISTER_QUERY_ERROR = 365;
		const int STATE_OPENING = 2, STATE_OPEN = 3, STATE_CLOSED = 4, STATE_GETTING_TOKEN = 5;
		const int ERROR_NONE = 0, ERROR_UNAUTHORIZED = 4, ERROR_USERNAME_IN_USE = 13;
		const int SHOW_OFFLINE = 1, SHOW_ONLINE = 5;
		const int FT_SENDINIT = 0, FT_RECINIT = 1, FT_STARTED = 2, FT_FAILURE = 3, FT_LOCALCANCEL = 5, FT_REMOTECANCEL = 6, FT_COMPLETE = 7;
		const int CALL_DIRECTION_MISSED = 1;

		// Delays in milliseconds of what the remote side and the servers do.
		const int ReplyDelay = 300, AnswerDelay = 1000, SipStepDelay = 700, FileStepDelay = 200,
			UnansweredOutgoing = 20000, UnansweredIncoming = 30000, FrameInterval = 200, TicksPerQualityReport = 10;
		const int FrameWidth = 320, FrameHeight = 240;

		static readonly List<StandInEngine> s_running = new List<StandInEngine>();

		/// <summary>The engine most recently started and not shut down; the peer API acts on it.</summary>
		internal static StandInEngine Current
		{
			get { lock (s_running) return s_running.Count == 0 ? null : s_running[s_running.Count - 1]; }
		}

		readonly object m_sync = new object();
		readonly MainCallBack m_main;
		readonly AudioVideoFocusChangeCallBack m_focus;
		readonly AudioVideoStateChangeCallBack m_avState;
		readonly StatusChangeCallBack m_status;
		readonly FileShareCallBack m_file;
		readonly ChannelQualityCallBack m_quality;
		readonly GoogleLoginCallBack m_google;
		readonly string m_appDir;
		readonly EngineData m_data;
		readonly List<string> m_log = new List<string>();
		readonly Dictionary<string, IntPtr> m_owned = new Dictionary<string, IntPtr>();

		// The callback thread and its timed queue.
		readonly Thread m_thread;
		readonly List<QueuedEvent> m_queue = new List<QueuedEvent>();
		long m_seq;
		bool m_stopping;

		// Settings handed in by the application.
		internal string Server, Host, Resource, SelectedVideo, SelectedAudioIn, SelectedAudioOut;
		internal int SelectedQuality;
		string m_version, m_deviceType, m_pmucDomain = "groupchat.google.com";
		int m_port, m_volume;

		// The Jabber session.
		int m_session;
		string m_loginUser, m_loginPassword;
		EngineData.User m_me;
		readonly Dictionary<string, Call> m_calls = new Dictionary<string, Call>();
		string m_focused;
		readonly Dictionary<int, Transfer> m_transfers = new Dictionary<int, Transfer>();
		readonly List<EngineData.FileItem> m_queuedFiles = new List<EngineData.FileItem>();
		int m_nextFileId;
		readonly Dictionary<string, List<string>> m_rooms = new Dictionary<string, List<string>>();
		int m_nextRoom;
		readonly HashSet<string> m_subscriptionRequests = new HashSet<string>();
		IntPtr m_receivedFrame, m_sentFrame;

		// What the pull calls read back.
		internal List<EngineData.FileItem> Manifest = new List<EngineData.FileItem>();
		internal List<EngineData.Gateway> GatewayList = new List<EngineData.Gateway>();
		internal SipQueryInfo SipQuery;
		internal List<EngineData.SipLogEntry> SipLogResult = new List<EngineData.SipLogEntry>();
		readonly Dictionary<string, string> m_sipSettings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		bool m_sipRegistered;

		internal StandInEngine(IntPtr main, IntPtr focus, IntPtr avState, IntPtr status, IntPtr file, IntPtr quality, IntPtr google, string appDir)
		{
			m_main = Marshal.GetDelegateForFunctionPointer<MainCallBack>(main);
			m_focus = Marshal.GetDelegateForFunctionPointer<AudioVideoFocusChangeCallBack>(focus);
			m_avState = Marshal.GetDelegateForFunctionPointer<AudioVideoStateChangeCallBack>(avState);
			m_status = Marshal.GetDelegateForFunctionPointer<StatusChangeCallBack>(status);
			m_file = Marshal.GetDelegateForFunctionPointer<FileShareCallBack>(file);
			m_quality = Marshal.GetDelegateForFunctionPointer<ChannelQualityCallBack>(quality);
			m_google = Marshal.GetDelegateForFunctionPointer<GoogleLoginCallBack>(google);
			m_appDir = appDir;
			m_data = EngineData.Load(appDir);
			m_thread = new Thread(Run);
			m_thread.IsBackground = true;
			m_thread.Name = "engine stand-in";
			m_thread.Start();
			lock (s_running)
				s_running.Add(this);
		}

		internal void Shutdown()
		{
			lock (m_sync)
			{
				m_stopping = true;
				m_queue.Clear();
				Monitor.PulseAll(m_sync);
			}
			if (Thread.CurrentThread != m_thread)
				m_thread.Join(2000);
			lock (m_sync)
			{
				foreach (IntPtr p in m_owned.Values)
					Marshal.FreeHGlobal(p);
				m_owned.Clear();
				if (m_receivedFrame != IntPtr.Zero)
					Marshal.FreeHGlobal(m_receivedFrame);
				if (m_sentFrame != IntPtr.Zero)
					Marshal.FreeHGlobal(m_sentFrame);
				m_receivedFrame = m_sentFrame = IntPtr.Zero;
			}
			lock (s_running)
				s_running.Remove(this);
		}

		#region Queue and callbacks
		sealed class QueuedEvent
		{
			public DateTime Due;
			public long Seq;
			public int Session;
			public bool Bound;
			public Action Run;
		}

		/// <summary>
		/// Queues work for the callback thread. Work bound to the session is dropped once the
		/// session has ended (log out, ClearJabber or a new login).
		/// </summary>
		void Post(int delay, Action run, bool bound = true)
		{
			lock (m_sync)
			{
				m_queue.Add(new QueuedEvent { Due = DateTime.UtcNow.AddMilliseconds(delay), Seq = ++m_seq, Session = m_session, Bound = bound, Run = run });
				Monitor.PulseAll(m_sync);
			}
		}

		void Run()
		{
			lock (m_sync)
			{
				while (!m_stopping)
				{
					QueuedEvent next = null;
					foreach (QueuedEvent e in m_queue)
						if (next == null || e.Due < next.Due || (e.Due == next.Due && e.Seq < next.Seq))
							next = e;
					if (next == null)
					{
						Monitor.Wait(m_sync);
						continue;
					}
					TimeSpan wait = next.Due - DateTime.UtcNow;
					if (wait > TimeSpan.Zero)
					{
						Monitor.Wait(m_sync, wait);
						continue;
					}
					m_queue.Remove(next);
					if (next.Bound && next.Session != m_session)
						continue;
					try
					{
						next.Run();
					}
					catch (Exception ex)
					{
						Log("error " + ex.Message);
					}
				}
			}
		}

		static IntPtr U(string s)
		{
			return s == null ? IntPtr.Zero : (IntPtr)Utf8(s);
		}

		static void Free(params IntPtr[] ptrs)
		{
			foreach (IntPtr p in ptrs)
				if (p != IntPtr.Zero)
					Marshal.FreeHGlobal(p);
		}

		void Main(int code, string jid = null, string name = null, string group = null, int show = 0, string status = null)
		{
			IntPtr a = U(jid), b = U(name), c = U(group), d = U(status);
			try { m_main(code, a, b, c, show, d); }
			catch (Exception ex) { Log("callback " + code + " failed: " + ex.Message); }
			finally { Free(a, b, c, d); }
		}

		void Focus(string newJid, string oldJid, int newType, int oldType)
		{
			IntPtr a = U(newJid), b = U(oldJid);
			try { m_focus(a, b, newType, oldType); }
			catch (Exception ex) { Log("callback 243 failed: " + ex.Message); }
			finally { Free(a, b); }
		}

		void AvState(int code, string jid, int type, string name = null, string number = null)
		{
			IntPtr a = U(jid), b = U(name), c = U(number);
			try { m_avState(code, a, b, c, type); }
			catch (Exception ex) { Log("callback " + code + " failed: " + ex.Message); }
			finally { Free(a, b, c); }
		}

		void Presence(int code, string jid, int show, string text, string nick, string photoHash, bool available, EngineData.User caps)
		{
			IntPtr a = U(jid), b = U(text), c = U(nick), d = U(photoHash ?? ""), e = U(""), f = U(""), g = U("");
			Func<string, bool> has = k => caps != null && caps.Caps.Contains(k);
			try
			{
				m_status(code, a, 0, show, b, c, d, available, 0, e, false, caps != null, has("voice"), has("pmuc"),
					has("video"), has("camera"), has("fileshare"), false, f, g);
			}
			catch (Exception ex) { Log("callback " + code + " failed: " + ex.Message); }
			finally { Free(a, b, c, d, e, f, g); }
		}

		void FileEvent(int code, int id, int type, string p1, string p2 = null, int files = 0, int folders = 0, int images = 0, string p4 = null, bool one = false)
		{
			IntPtr a = U(p1), b = U(p2), d = U(p4);
			try { m_file(code, id, type, files, folders, images, a, b, IntPtr.Zero, d, one); }
			catch (Exception ex) { Log("callback " + code + " failed: " + ex.Message); }
			finally { Free(a, b, d); }
		}

		void Quality(int code, string jid, uint cumLost, uint extMax, uint jitter, long bytesSent, long packetsSent, double bitrate)
		{
			IntPtr a = U(jid);
			try { m_quality(code, a, 0.01, 0.02, cumLost, extMax, jitter, bytesSent, packetsSent, bytesSent, packetsSent, bitrate, bitrate); }
			catch (Exception ex) { Log("callback " + code + " failed: " + ex.Message); }
			finally { Free(a); }
		}
		#endregion

		#region Strings handed to the wrapper
		/// <summary>A NUL-terminated UTF-8 copy that the caller frees (MyFreeW).</summary>
		internal static sbyte* Utf8(string s)
		{
			if (s == null)
				return null;
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			IntPtr p = Marshal.AllocHGlobal(bytes.Length + 1);
			Marshal.Copy(bytes, 0, p, bytes.Length);
			((byte*)p)[bytes.Length] = 0;
			return (sbyte*)p;
		}

		/// <summary>
		/// A UTF-8 copy that the engine keeps until the same slot is asked for again.
		/// </summary>
		internal sbyte* Owned(string slot, string value)
		{
			lock (m_sync)
			{
				IntPtr old;
				if (m_owned.TryGetValue(slot, out old))
					Marshal.FreeHGlobal(old);
				sbyte* p = Utf8(value);
				m_owned[slot] = (IntPtr)p;
				return p;
			}
		}

		/// <summary>
		/// NUL-terminated UTF-16 strings back to back, for the caller to free; null when empty.
		/// </summary>
		internal static char* Utf16List(IList<string> items, int* count)
		{
			*count = items == null ? 0 : items.Count;
			if (*count == 0)
				return null;
			string packed = string.Join("\0", items) + "\0\0";
			return (char*)Marshal.StringToHGlobalUni(packed);
		}
		#endregion

		#region Log
		/// <summary>
		/// Records an outbound action; the log is also written, line by line, to engine-log.txt
		/// in the application folder.
		/// </summary>
		internal void Log(string line)
		{
			lock (m_sync)
			{
				m_log.Add(line);
				try
				{
					if (!string.IsNullOrEmpty(m_appDir))
						File.AppendAllText(Path.Combine(m_appDir, "engine-log.txt"), DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
				}
				catch (IOException) { }
				catch (UnauthorizedAccessException) { }
			}
		}

		internal string[] LogLines()
		{
			lock (m_sync)
				return m_log.ToArray();
		}
		#endregion

		#region Helpers
		static string Bare(string jid)
		{
			if (string.IsNullOrEmpty(jid))
				return jid;
			int slash = jid.IndexOf('/');
			return (slash < 0 ? jid : jid.Substring(0, slash)).ToLowerInvariant();
		}

		static string Node(string jid)
		{
			string bare = Bare(jid);
			int at = bare.IndexOf('@');
			return at < 0 ? bare : bare.Substring(0, at);
		}

		/// <summary>The full JID under which a user of the data file is online.</summary>
		string Full(string jid)
		{
			if (jid.IndexOf('/') >= 0)
				return jid;
			EngineData.User user = m_data.Find(jid);
			return jid + "/" + (user != null && user.Resource != null ? user.Resource : "standin");
		}

		internal string MyFullJid
		{
			get { return m_me == null ? null : m_me.Jid + "/" + (string.IsNullOrEmpty(Resource) ? "Melvizo" : Resource); }
		}

		static bool Online(EngineData.User user)
		{
			return user != null && user.Show > SHOW_OFFLINE;
		}

		EngineData.RosterItem RosterItem(string jid)
		{
			string bare = Bare(jid);
			return m_me == null ? null : m_me.Roster.FirstOrDefault(r => r.Jid == bare);
		}

		string PhotoHash(string jid)
		{
			byte[] photo = m_data.Avatar(Bare(jid));
			if (photo == null)
				return "";
			using (SHA1 sha = SHA1.Create())
				return BitConverter.ToString(sha.ComputeHash(photo)).Replace("-", "").ToLowerInvariant();
		}

		/// <summary>Fires the presence of a roster buddy whose presence the user may see.</summary>
		void FirePresence(EngineData.RosterItem item)
		{
			if (item.Subscription != "both" && item.Subscription != "to")
				return;
			EngineData.User user = m_data.Find(item.Jid);
			if (!Online(user))
				return;
			Presence(MSG_STATUS_UPDATE, Full(item.Jid), user.Show, user.Text, item.Name, PhotoHash(item.Jid), true, user);
		}
		#endregion
	}
}
