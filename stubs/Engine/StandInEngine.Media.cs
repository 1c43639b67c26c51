// Part of the stand-in for the native engine (see StandInEngine.cs): calls with a test video
// frame, file transfer, the SIP gateway, and the local call log and contacts store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace BelsaTo
{
	internal sealed class SipQueryInfo
	{
		public string Server, Gateway;
		public List<string> Fields;
	}

	internal sealed unsafe partial class StandInEngine
	{
		enum CallState { Calling, Ringing, Active, Held }

		sealed class Call
		{
			public string Full, Number;
			public int Type;
			public bool Sip, Incoming;
			public CallState State;
			public DateTime Start;
		}

		sealed class Transfer
		{
			public int Id;
			public string Peer;
			public bool Incoming;
			public List<EngineData.FileItem> Items;
		}

		#region Calls
		Call Focused
		{
			get { Call c; return m_focused != null && m_calls.TryGetValue(m_focused, out c) ? c : null; }
		}

		/// <summary>
		/// Starts a call, or resumes it when it is on hold. The call in focus goes on hold.
		/// A buddy flagged "autoanswer" that is online answers.
		/// </summary>
		internal void MakeCall(string jid, int type)
		{
			lock (m_sync)
			{
				if (m_me == null || string.IsNullOrEmpty(jid))
					return;
				string bare = Bare(jid);
				Call call;
				if (m_calls.TryGetValue(bare, out call))
				{
					if (call.State == CallState.Held)
					{
						Log("resume " + bare);
						TakeFocus(bare, call);
					}
					return;
				}
				call = new Call { Full = Full(jid), Type = type, State = CallState.Calling };
				m_calls[bare] = call;
				Log("call " + bare + (type == 1 ? " video" : " audio"));
				Post(0, () => AvState(MSG_OUT_AUDIOVIDEO, call.Full, call.Type));
				TakeFocus(bare, call);
				EngineData.User peer = m_data.Find(bare);
				if (Online(peer) && peer.Flags.Contains("autoanswer"))
					Post(AnswerDelay, () => { if (call.State == CallState.Calling && m_calls.ContainsValue(call)) Answered(call, MSG_ANSWERED); });
				Post(UnansweredOutgoing, () => { if (call.State == CallState.Calling && m_calls.ContainsValue(call)) Ended(bare, call, MSG_REC_TERMINATE); });
			}
		}

		void TakeFocus(string bare, Call call)
		{
			Call old = Focused;
			if (old == call)
				return;
			if (old != null && old.State == CallState.Active)
				old.State = CallState.Held;
			if (call.State == CallState.Held)
				call.State = CallState.Active;
			m_focused = bare;
			Post(0, () => Focus(call.Full, old == null ? null : old.Full, call.Type, old == null ? -1 : old.Type));
		}

		void Answered(Call call, int code)
		{
			call.State = CallState.Active;
			call.Start = DateTime.Now;
			AvState(code, call.Full, call.Type);
			if (call.Type == 1)
			{
				Main(MSG_RESET_DC, FrameWidth.ToString(), FrameHeight.ToString(), "1", 0);
				Main(MSG_RESET_DC, FrameWidth.ToString(), FrameHeight.ToString(), "1", 1);
			}
			int tick = 0;
			Action media = null;
			media = () =>
			{
				if (!m_calls.ContainsValue(call))
					return;
				tick++;
				if (call.State == CallState.Active && call.Type == 1 && Focused == call)
				{
					Main(MSG_DRAW_VIDEO_RECIEVED);
					Main(MSG_DRAW_VIDEO_SENT);
				}
				if (call.State == CallState.Active && tick % TicksPerQualityReport == 0)
				{
					long seconds = (long)(DateTime.Now - call.Start).TotalSeconds;
					Quality(MSG_CHANNEL_QUALITY_AUDIO, call.Full, 2, (uint)(seconds * 50), 12, seconds * 8000, seconds * 50, 64.0);
					if (call.Type == 1)
						Quality(MSG_CHANNEL_QUALITY_VIDEO, call.Full, 4, (uint)(seconds * 15), 20, seconds * 48000, seconds * 15, 384.0);
					Quality(MSG_RTT_RECIEVED, call.Full, 40, 0, 0, 0, 0, 0);
					if (call.Type == 1)
						Quality(MSG_FPS_RECVD, call.Full, 15, 15, 0, 0, 0, 0);
				}
				Post(FrameInterval, media);
			};
			Post(FrameInterval, media);
		}

		/// <summary>
		/// Removes the call (a SIP call goes into the SIP log) and returns what reports its end:
		/// the code, then the loss of focus if it had it.
		/// </summary>
		Action Remove(string bare, Call call, int code)
		{
			m_calls.Remove(bare);
			bool focused = m_focused == bare;
			if (focused)
				m_focused = null;
			if (call.Sip && m_me != null)
				m_me.SipLog.Add(new EngineData.SipLogEntry
				{
					Start = (call.Start == default(DateTime) ? DateTime.Now : call.Start).ToString("yyyy-MM-dd HH:mm:ss"),
					Duration = (call.Start == default(DateTime) ? TimeSpan.Zero : DateTime.Now - call.Start).ToString(@"hh\:mm\:ss"),
					Number = call.Number,
					Incoming = call.Incoming
				});
			return () =>
			{
				AvState(code, call.Full, call.Type);
				if (focused)
					Focus(null, call.Full, -1, call.Type);
			};
		}

		void Ended(string bare, Call call, int code)
		{
			Remove(bare, call, code)();
		}

		internal void AcceptCall(string jid)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				Call call;
				if (!m_calls.TryGetValue(bare, out call) || call.State != CallState.Ringing)
					return;
				Log("accept call " + bare);
				call.State = CallState.Active;
				Post(0, () => Answered(call, MSG_ACCEPTED));
				TakeFocus(bare, call);
			}
		}

		internal void DenyCall(string jid)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				Call call;
				if (!m_calls.TryGetValue(bare, out call) || call.State != CallState.Ringing)
					return;
				Log("deny call " + bare);
				Post(0, Remove(bare, call, MSG_OUT_TERMINATE));
			}
		}

		internal void HangUp(string jid)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				Call call;
				if (!m_calls.TryGetValue(bare, out call))
					return;
				Log("hang up " + bare);
				Post(0, Remove(bare, call, MSG_OUT_TERMINATE));
			}
		}

		internal void HoldCall(string jid)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				Call call;
				if (!m_calls.TryGetValue(bare, out call) || call.State != CallState.Active)
					return;
				Log("hold " + bare);
				call.State = CallState.Held;
				if (m_focused == bare)
				{
					m_focused = null;
					Post(0, () => Focus(null, call.Full, -1, call.Type));
				}
			}
		}

		internal void Mute(string jid, string what, bool mute)
		{
			Log((mute ? "mute " : "unmute ") + what + " " + Bare(jid));
		}

		internal void IncomingCall(string fromJid, int type)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				string bare = Bare(fromJid);
				if (m_calls.ContainsKey(bare))
					return;
				Call call = new Call { Full = Full(fromJid), Type = type, State = CallState.Ringing };
				m_calls[bare] = call;
				Post(0, () => AvState(MSG_IN_AUDIOVIDEO, call.Full, call.Type));
				Post(UnansweredIncoming, () => { if (call.State == CallState.Ringing && m_calls.ContainsValue(call)) Ended(bare, call, MSG_REC_TERMINATE); });
			}
		}

		/// <summary>A number calls in through the registered SIP gateway.</summary>
		internal void IncomingSipCall(string number)
		{
			lock (m_sync)
			{
				string bare = m_me == null ? null : m_me.Roster.Select(r => r.Jid).FirstOrDefault(j => m_data.SipServers.ContainsKey(j));
				if (bare == null || !m_sipRegistered || m_calls.ContainsKey(bare))
					return;
				Call call = new Call { Full = bare + "/sip", Type = 0, Sip = true, Incoming = true, Number = number, State = CallState.Ringing };
				m_calls[bare] = call;
				Post(0, () => AvState(MSG_IN_AUDIOVIDEO, call.Full, call.Type, number, number));
				Post(UnansweredIncoming, () => { if (call.State == CallState.Ringing && m_calls.ContainsValue(call)) Ended(bare, call, MSG_REC_TERMINATE); });
			}
		}

		internal void PeerHangsUp(string fromJid)
		{
			lock (m_sync)
			{
				string bare = Bare(fromJid);
				Call call;
				if (!m_calls.TryGetValue(bare, out call))
					return;
				Post(0, () => { if (m_calls.ContainsValue(call)) Ended(bare, call, MSG_REC_TERMINATE); });
			}
		}

		/// <summary>
		/// The test frame of a video call in focus (colour bars received, a grey ramp sent), as
		/// RGB565; the buffers stay the engine's until it shuts down.
		/// </summary>
		internal bool GetVideoFrame(bool sent, byte** buffer, int* height, int* width)
		{
			lock (m_sync)
			{
				Call call = Focused;
				if (call == null || call.Type != 1 || call.State != CallState.Active)
					return false;
				if (m_receivedFrame == IntPtr.Zero)
				{
					m_receivedFrame = Marshal.AllocHGlobal(FrameWidth * FrameHeight * 2);
					m_sentFrame = Marshal.AllocHGlobal(FrameWidth * FrameHeight * 2);
					ushort[] bars = { 0xFFFF, 0xFFE0, 0x07FF, 0x07E0, 0xF81F, 0xF800, 0x001F, 0x0000 };
					ushort* r = (ushort*)m_receivedFrame, s = (ushort*)m_sentFrame;
					for (int y = 0; y < FrameHeight; y++)
						for (int x = 0; x < FrameWidth; x++)
						{
							r[y * FrameWidth + x] = bars[x * bars.Length / FrameWidth];
							int g = x * 32 / FrameWidth;
							s[y * FrameWidth + x] = (ushort)((g << 11) | ((g * 2) << 5) | g);
						}
				}
				*buffer = (byte*)(sent ? m_sentFrame : m_receivedFrame);
				*height = FrameHeight;
				*width = FrameWidth;
				return true;
			}
		}

		/// <summary>Label, type_t and status_t of each stream of the call in focus.</summary>
		internal List<int[]> MediaEntries()
		{
			lock (m_sync)
			{
				List<int[]> entries = new List<int[]>();
				Call call = Focused;
				if (call != null && call.State == CallState.Active)
				{
					entries.Add(new[] { 1, 1, 1 });
					if (call.Type == 1)
						entries.Add(new[] { 2, 2, 1 });
				}
				return entries;
			}
		}
		#endregion

		#region File transfer
		static bool IsImage(string name)
		{
			string ext = Path.GetExtension(name ?? "").ToLowerInvariant();
			return ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif" || ext == ".bmp";
		}

		static string SizeText(long bytes)
		{
			return bytes < 1024 ? bytes + " B" : bytes < 1024 * 1024 ? (bytes / 1024) + " KB" : (bytes / (1024 * 1024)) + " MB";
		}

		internal void QueueFile(string name, bool folder)
		{
			lock (m_sync)
				m_queuedFiles.Add(new EngineData.FileItem { Name = name, Type = folder ? 2 : IsImage(name) ? 1 : 0 });
		}

		/// <summary>
		/// Offers the queued files to the buddy; one that is online takes them.
		/// </summary>
		internal void FileSend(string jid, string parentDir)
		{
			lock (m_sync)
			{
				if (m_me == null || m_queuedFiles.Count == 0)
					return;
				List<EngineData.FileItem> items = new List<EngineData.FileItem>(m_queuedFiles);
				m_queuedFiles.Clear();
				foreach (EngineData.FileItem item in items)
				{
					item.Path = string.IsNullOrEmpty(parentDir) ? item.Name : Path.Combine(parentDir, item.Name);
					if (File.Exists(item.Path))
						item.Size = new FileInfo(item.Path).Length;
					else if (Directory.Exists(item.Path))
						item.Size = Directory.GetFiles(item.Path, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
				}
				Transfer t = new Transfer { Id = ++m_nextFileId, Peer = Full(jid), Items = items };
				m_transfers[t.Id] = t;
				Manifest = items;
				Log("file " + m_me.Jid + " -> " + Bare(jid) + ": " + string.Join(", ", items.Select(i => i.Name)));
				Post(0, () => FileEvent(MSG_FILESHAREINIT, t.Id, FT_SENDINIT, items[0].Name, t.Peer,
					items.Count(i => i.Type == 0), items.Count(i => i.Type == 2), items.Count(i => i.Type == 1),
					SizeText(items.Sum(i => i.Size)), items.Count == 1));
				if (Online(m_data.Find(jid)))
					RunTransfer(t, null);
				else
					Post(FileStepDelay, () => { if (m_transfers.Remove(t.Id)) FileEvent(MSG_FILESTATE, t.Id, FT_FAILURE, t.Items[0].Name, t.Peer); });
			}
		}

		/// <summary>Started, progress, complete; received files are written into saveDir.</summary>
		void RunTransfer(Transfer t, string saveDir)
		{
			Post(FileStepDelay, () => { if (m_transfers.ContainsKey(t.Id)) FileEvent(MSG_FILESTATE, t.Id, FT_STARTED, t.Items[0].Name, t.Peer); });
			Post(FileStepDelay * 2, () => { if (m_transfers.ContainsKey(t.Id)) FileEvent(MSG_FILEPROGRESS, t.Id, 50, t.Items[0].Name, t.Peer); });
			Post(FileStepDelay * 3, () =>
			{
				if (!m_transfers.ContainsKey(t.Id))
					return;
				if (saveDir != null)
					foreach (EngineData.FileItem item in t.Items)
						File.WriteAllBytes(Path.Combine(saveDir, item.Name), item.Content ?? new byte[0]);
				FileEvent(MSG_FILEPROGRESS, t.Id, 100, t.Items[0].Name, t.Peer);
				m_transfers.Remove(t.Id);
				FileEvent(MSG_FILESTATE, t.Id, FT_COMPLETE, t.Items[0].Name, t.Peer);
			});
		}

		internal void AcceptIncomingFile(int id, string saveDir)
		{
			lock (m_sync)
			{
				Transfer t;
				if (!m_transfers.TryGetValue(id, out t) || !t.Incoming)
					return;
				Log("accept file " + id + " into " + saveDir);
				RunTransfer(t, saveDir);
			}
		}

		/// <summary>Denied or cancelled here: the transfer ends as a local cancel.</summary>
		internal void EndTransfer(int id, int state, string why)
		{
			lock (m_sync)
			{
				Transfer t;
				if (!m_transfers.TryGetValue(id, out t))
					return;
				m_transfers.Remove(id);
				Log("file " + id + " " + why);
				Post(0, () => FileEvent(MSG_FILESTATE, id, state, t.Items[0].Name, t.Peer));
			}
		}

		internal int IncomingFile(string fromJid, string name, byte[] content)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return 0;
				EngineData.FileItem item = new EngineData.FileItem { Name = name, Type = IsImage(name) ? 1 : 0, Size = content.Length, Content = content };
				Transfer t = new Transfer { Id = ++m_nextFileId, Peer = Full(fromJid), Incoming = true, Items = new List<EngineData.FileItem> { item } };
				m_transfers[t.Id] = t;
				Post(0, () =>
				{
					Manifest = t.Items;
					FileEvent(MSG_FILESHAREINIT, t.Id, FT_RECINIT, name, t.Peer, item.Type == 0 ? 1 : 0, 0, item.Type == 1 ? 1 : 0, SizeText(item.Size), true);
				});
				return t.Id;
			}
		}

		internal void PeerCancelsFile(int id)
		{
			lock (m_sync)
			{
				Transfer t;
				if (!m_transfers.TryGetValue(id, out t))
					return;
				m_transfers.Remove(id);
				Post(0, () => FileEvent(MSG_FILESTATE, id, FT_REMOTECANCEL, t.Items[0].Name, t.Peer));
			}
		}
		#endregion

		#region SIP gateway
		List<EngineData.Gateway> Gateways(string server)
		{
			List<EngineData.Gateway> list;
			return server != null && m_data.SipServers.TryGetValue(Bare(server), out list) ? list : null;
		}

		internal void GetSipGateways(string server)
		{
			lock (m_sync)
			{
				List<EngineData.Gateway> list = Gateways(server);
				Post(0, () =>
				{
					if (list == null)
					{
						GatewayList = new List<EngineData.Gateway>();
						Main(MSG_SIP_GATEWAY_ERROR, server);
						return;
					}
					GatewayList = new List<EngineData.Gateway>(list);
					Main(MSG_GATEWAY_UPDATED);
				});
			}
		}

		internal void InitSip(string sipJid, string gatewayJid)
		{
			lock (m_sync)
			{
				List<EngineData.Gateway> list = Gateways(sipJid);
				EngineData.Gateway gw = list == null ? null : list.FirstOrDefault(g => g.Jid == Bare(gatewayJid));
				Post(0, () =>
				{
					if (gw == null)
					{
						Main(MSG_SIP_REGISTER_QUERY_ERROR);
						return;
					}
					SipQuery = new SipQueryInfo { Server = sipJid, Gateway = gw.Jid, Fields = new List<string>(gw.Fields) };
					Main(MSG_SIP_REGISTER_QUERY_UPDATE);
				});
			}
		}

		internal void ClearSipSettings()
		{
			lock (m_sync)
				m_sipSettings.Clear();
		}

		internal void AddSipSetting(string key, string value)
		{
			lock (m_sync)
				if (key != null)
					m_sipSettings[key] = value;
		}

		/// <summary>
		/// The gateway registers the account when its user name and password match one of its
		/// logins; it then appears on the roster as an available buddy.
		/// </summary>
		internal void RegisterSip(string server, string gatewayJid, bool disable)
		{
			lock (m_sync)
			{
				if (m_me == null || string.IsNullOrEmpty(server))
					return;
				string bare = Bare(server);
				List<EngineData.Gateway> list = Gateways(server);
				EngineData.Gateway gw = list == null ? null : list.FirstOrDefault(g => g.Jid == Bare(gatewayJid));
				string user, password;
				m_sipSettings.TryGetValue("username", out user);
				m_sipSettings.TryGetValue("password", out password);
				bool ok = gw != null && gw.Logins.Any(l => l.Key == user && l.Value == password);
				Log("sip register " + bare + " " + gatewayJid + " " + user + (ok ? "" : " refused"));
				m_sipRegistered = ok;
				EngineData.RosterItem item = RosterItem(bare);
				bool add = ok && item == null;
				if (add)
				{
					item = new EngineData.RosterItem { Jid = bare, Name = "SIP", Group = "", Subscription = "both" };
					m_me.Roster.Add(item);
				}
				Post(0, () =>
				{
					if (add)
						Main(MSG_BUDDY_RECEIVED, item.Jid, item.Name, item.Group, status: item.Subscription);
					if (!ok)
						Main(MSG_SIP_ERROR, bare);
					Presence(MSG_STATUS_UPDATE, bare + "/sip", ok ? SHOW_ONLINE : SHOW_OFFLINE, "", "SIP", "", ok, SipCaps);
				});
			}
		}

		static readonly EngineData.User SipCaps = new EngineData.User { Caps = new HashSet<string> { "voice" } };

		internal void UnregisterSip(string server)
		{
			lock (m_sync)
			{
				Log("sip unregister " + Bare(server));
				if (!m_sipRegistered || string.IsNullOrEmpty(server))
					return;
				m_sipRegistered = false;
				string bare = Bare(server);
				Post(0, () => Presence(MSG_STATUS_UPDATE, bare + "/sip", SHOW_OFFLINE, "", "SIP", "", false, SipCaps));
			}
		}

		/// <summary>
		/// A call through the registered gateway, whose progress arrives as chat messages from
		/// the gateway's JID; the number answers.
		/// </summary>
		internal void MakeSipCall(string sipJid, int type, string number)
		{
			lock (m_sync)
			{
				if (m_me == null || string.IsNullOrEmpty(sipJid))
					return;
				string bare = Bare(sipJid);
				Log("sip call " + number);
				if (!m_sipRegistered || m_calls.ContainsKey(bare))
				{
					Post(0, () => Main(MSG_SIP_ERROR, bare));
					return;
				}
				Call call = new Call { Full = bare + "/sip", Type = type, Sip = true, Number = number, State = CallState.Calling };
				m_calls[bare] = call;
				Post(0, () => AvState(MSG_OUT_AUDIOVIDEO, call.Full, call.Type));
				TakeFocus(bare, call);
				Post(0, () => Main(MSG_MESSAGE_RECEIVED, call.Full, show: 0, status: "callstate_calling"));
				Post(SipStepDelay, () => { if (call.State == CallState.Calling) Main(MSG_MESSAGE_RECEIVED, call.Full, show: 0, status: "callstate_proceeding"); });
				Post(SipStepDelay * 2, () =>
				{
					if (call.State != CallState.Calling || !m_calls.ContainsValue(call))
						return;
					Answered(call, MSG_ANSWERED);
					Main(MSG_MESSAGE_RECEIVED, call.Full, show: 0, status: "callstate_answered");
				});
			}
		}

		internal void GetSipLogs(string sipJid)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				EngineData.User me = m_me;
				Post(0, () =>
				{
					SipLogResult = new List<EngineData.SipLogEntry>(me.SipLog);
					Main(MSG_SIPLOGS);
				});
			}
		}
		#endregion

		#region Call log and contacts store
		EngineData.User StoreOf(string node)
		{
			if (m_me != null && Node(m_me.Jid) == (node ?? "").ToLowerInvariant())
				return m_me;
			return m_data.Store(node);
		}

		internal void AddCallToDb(string user, string peer, int type, int direction, string start, string duration, bool isSip, bool seen)
		{
			lock (m_sync)
				StoreOf(user).Calls.Add(new EngineData.CallRow { Pk = ++m_data.NextPk, Peer = peer, Type = type, Direction = direction, Start = start, Duration = duration, IsSip = isSip, Seen = seen });
		}

		/// <summary>
		/// Rows of one direction as seven NUL-terminated strings each (number, duration, time,
		/// isSip, session type, seen, key), then one more NUL; null when there are none.
		/// </summary>
		internal sbyte* GetCallFromDb(string user, int direction, int* count)
		{
			lock (m_sync)
			{
				List<EngineData.CallRow> rows = StoreOf(user).Calls.Where(r => r.Direction == direction).ToList();
				*count = rows.Count;
				if (rows.Count == 0)
					return null;
				StringBuilder sb = new StringBuilder();
				foreach (EngineData.CallRow r in rows)
					sb.Append(r.Peer).Append('\0').Append(r.Duration).Append('\0').Append(r.Start).Append('\0')
						.Append(r.IsSip ? "1" : "0").Append('\0').Append(r.Type).Append('\0')
						.Append(r.Seen ? "1" : "0").Append('\0').Append(r.Pk).Append('\0');
				return Utf8(sb.ToString());
			}
		}

		internal void DelRecords(string user, string dbType, string which, int direction, int primaryKey)
		{
			lock (m_sync)
			{
				EngineData.User store = StoreOf(user);
				if (which == "ALL")
					store.Calls.RemoveAll(r => r.Direction == direction);
				else
					store.Calls.RemoveAll(r => r.Pk == primaryKey);
				MissedCallsSeen(store);
			}
		}

		internal bool UpdateDatabase(string user, string table, int primaryKey)
		{
			lock (m_sync)
			{
				EngineData.User store = StoreOf(user);
				EngineData.CallRow row = store.Calls.FirstOrDefault(r => r.Pk == primaryKey);
				if (row == null)
					return false;
				row.Seen = true;
				MissedCallsSeen(store);
				return true;
			}
		}

		void MissedCallsSeen(EngineData.User store)
		{
			if (store == m_me && !store.Calls.Any(r => r.Direction == CALL_DIRECTION_MISSED && !r.Seen))
				Post(0, () => Main(STOP_MISSEDCALL_TIMER));
		}

		internal bool HasUnseenMissedCalls(string user)
		{
			lock (m_sync)
				return StoreOf(user).Calls.Any(r => r.Direction == CALL_DIRECTION_MISSED && !r.Seen);
		}

		internal void AddContact(string user, string number, string first, string last)
		{
			lock (m_sync)
			{
				EngineData.User store = StoreOf(user);
				store.Contacts.RemoveAll(c => c.Number == number);
				store.Contacts.Add(new EngineData.Contact { Number = number, First = first ?? "", Last = last ?? "" });
			}
		}

		/// <summary>UTF-16 triples (number, first, last name), then one more NUL; null when empty.</summary>
		internal char* GetContactsList(string user, int* count)
		{
			lock (m_sync)
			{
				List<EngineData.Contact> contacts = StoreOf(user).Contacts;
				*count = contacts.Count;
				if (contacts.Count == 0)
					return null;
				StringBuilder sb = new StringBuilder();
				foreach (EngineData.Contact c in contacts)
					sb.Append(c.Number).Append('\0').Append(c.First).Append('\0').Append(c.Last).Append('\0');
				sb.Append('\0');
				return (char*)Marshal.StringToHGlobalUni(sb.ToString());
			}
		}

		internal void DeleteContact(string user, string number)
		{
			lock (m_sync)
			{
				EngineData.User store = StoreOf(user);
				if (number == "ALL")
					store.Contacts.Clear();
				else
					store.Contacts.RemoveAll(c => c.Number == number);
			}
		}

		internal EngineData.Contact FindContact(string user, string number)
		{
			lock (m_sync)
				return StoreOf(user).Contacts.FirstOrDefault(c => c.Number == number);
		}

		internal bool UpdateContact(string user, string oldNumber, string newNumber, string first, string last)
		{
			lock (m_sync)
			{
				EngineData.Contact c = FindContact(user, oldNumber);
				if (c == null)
					return false;
				c.Number = newNumber;
				c.First = first ?? "";
				c.Last = last ?? "";
				return true;
			}
		}

		/// <summary>The contact's name, or the number itself when it is not a contact.</summary>
		internal string GetContactName(string user, string number)
		{
			EngineData.Contact c = FindContact(user, number);
			return c == null ? number : (c.First + " " + c.Last).Trim();
		}
		#endregion
	}
}
