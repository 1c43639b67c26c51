// Part of the stand-in for the native engine (see StandInEngine.cs): settings, login and logout,
// presence, roster, subscriptions, messages, vCards, group chat and the licence server.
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
		#region Settings
		internal void SetVersionString(string v) { lock (m_sync) m_version = v; }
		internal void SetDeviceType(string t) { lock (m_sync) m_deviceType = t; }
		internal void SetServerAndPort(string host, int port, bool secure) { lock (m_sync) { Server = host; m_port = port; } }
		internal void SetHost(string host) { lock (m_sync) Host = host; }
		internal void SetResource(string resource) { lock (m_sync) Resource = resource; }
		internal void UseTls(bool use) { }
		internal void SetIgnoreBadCert(bool set) { }
		internal void SendVolume(int level) { lock (m_sync) m_volume = level; }
		internal void SetPmucDomain(string domain) { lock (m_sync) m_pmucDomain = domain; }

		internal List<string> Devices(string kind)
		{
			lock (m_sync)
			{
				List<string> list;
				return m_data.Devices.TryGetValue(kind, out list) ? new List<string>(list) : null;
			}
		}

		internal void SetPreferredSettings(string video, int quality, string audioIn, string audioOut)
		{
			lock (m_sync)
			{
				SelectedVideo = video;
				SelectedQuality = quality;
				SelectedAudioIn = audioIn;
				SelectedAudioOut = audioOut;
			}
		}

		internal string DeviceUniqueId
		{
			get
			{
				using (SHA1 sha = SHA1.Create())
					return "STANDIN-" + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").Substring(0, 12);
			}
		}
		#endregion

		#region Login and logout
		internal void DoLogin(string user, string password, bool register)
		{
			lock (m_sync)
			{
				m_loginUser = user;
				m_loginPassword = password;
			}
			DoLogin(register);
		}

		/// <summary>
		/// Logs in with the credentials of the last DoLogin(user, password, register).
		/// </summary>
		internal void DoLogin(bool register)
		{
			lock (m_sync)
			{
				EndSession();
				string user = m_loginUser ?? "";
				string domain = !string.IsNullOrEmpty(Host) ? Host : Server;
				string jid = (user.IndexOf('@') >= 0 ? user : user + "@" + domain).ToLowerInvariant();
				string password = m_loginPassword;
				Log("login " + jid + (register ? " (register)" : ""));
				Post(0, () => Main(MSG_JABBERSTATECHANGE, "connecting", show: STATE_OPENING));
				string d = Bare(jid).Substring(Bare(jid).IndexOf('@') + 1);
				if (d == "gmail.com" || d == "googlemail.com" || string.Equals(Server, "talk.google.com", StringComparison.OrdinalIgnoreCase))
				{
					Post(0, () => GoogleLogin(jid, user, password));
					return;
				}
				EngineData.User account = m_data.Find(jid);
				if (register)
				{
					if (account != null)
					{
						Post(0, () => LoginFailed(ERROR_USERNAME_IN_USE));
						return;
					}
					account = m_data.AddUser(jid);
					account.Password = password;
				}
				if (account == null || account.Password == null || account.Password != password)
				{
					Post(0, () => LoginFailed(ERROR_UNAUTHORIZED));
					return;
				}
				Post(0, () => LoggedIn(account));
			}
		}

		/// <summary>
		/// A Google account signs in with a token that the application gets through the
		/// synchronous Google callback; the call is made from this thread, never the UI thread.
		/// </summary>
		void GoogleLogin(string jid, string user, string password)
		{
			Main(MSG_JABBERSTATECHANGE, "getting token", show: STATE_GETTING_TOKEN);
			int session = m_session;
			// Google signs in with the whole address (user@gmail.com), not the node alone.
			IntPtr u = U(jid), p = U(password), token = IntPtr.Zero;
			Monitor.Exit(m_sync);
			try { token = m_google(0, u, p); }
			catch (Exception ex) { Log("callback google failed: " + ex.Message); }
			finally { Monitor.Enter(m_sync); Free(u, p); }
			if (session != m_session)
				return;
			if (token == IntPtr.Zero)
			{
				LoginFailed(ERROR_UNAUTHORIZED);
				return;
			}
			try { m_google(1, token, IntPtr.Zero); }
			catch (Exception ex) { Log("callback google failed: " + ex.Message); }
			EngineData.User account = m_data.AddUser(jid);
			LoggedIn(account);
		}

		void LoginFailed(int error)
		{
			Main(MSG_JABBERSTATECHANGE, "offline", show: STATE_CLOSED);
			Main(MSG_LOGGEDOUT, show: error, status: "0");
		}

		void LoggedIn(EngineData.User account)
		{
			m_me = account;
			Main(MSG_JABBERSTATECHANGE, "online", show: STATE_OPEN);
			Main(MSG_LOGGEDIN);
			foreach (EngineData.RosterItem item in account.Roster.ToList())
				Main(MSG_BUDDY_RECEIVED, item.Jid, item.Name, item.Group, status: item.Subscription);
			Main(MSG_CONNECTED);
			foreach (EngineData.RosterItem item in account.Roster.ToList())
				FirePresence(item);
			if (account.LastShow > 0)
				Main(MSG_GET_STATUS_SUCCESS, name: account.LastText, status: account.LastShow.ToString());
			foreach (string jid in m_subscriptionRequests.ToList())
				Main(MSG_SUBSCRIPTION_RECEIVED, Full(jid));
		}

		internal void DoLogOut()
		{
			lock (m_sync)
			{
				Log("logout");
				EndSession();
				Post(0, () =>
				{
					Main(MSG_JABBERSTATECHANGE, "offline", show: STATE_CLOSED);
					Main(MSG_LOGGEDOUT, show: ERROR_NONE, status: "1");
				});
			}
		}

		/// <summary>Drops the session, its calls, transfers and rooms without any callback.</summary>
		internal void ClearJabber()
		{
			lock (m_sync)
				EndSession();
		}

		void EndSession()
		{
			m_session++;
			m_me = null;
			m_calls.Clear();
			m_focused = null;
			m_transfers.Clear();
			m_queuedFiles.Clear();
			m_rooms.Clear();
			m_sipRegistered = false;
		}

		internal void ChangePassword(string jid, string password)
		{
			lock (m_sync)
			{
				Log("change password " + Bare(jid));
				EngineData.User user = m_data.Find(jid);
				if (string.IsNullOrEmpty(password) || user == null || user != m_me)
				{
					Post(0, () => Main(MSG_CHANGEPASSWORD_ERROR));
					return;
				}
				user.Password = password;
				if (m_loginUser != null)
					m_loginPassword = password;
				Post(0, () => Main(MSG_CHANGEPASSWORD_SUCCESS));
			}
		}
		#endregion

		#region Presence, roster and subscriptions
		internal void SetMyStatus(int show, string text)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				m_me.LastShow = show;
				m_me.LastText = text;
				Log("presence " + m_me.Jid + " " + show + " " + text);
			}
		}

		internal void BroadcastHash(string hash)
		{
			Log("photo hash " + hash);
		}

		/// <summary>
		/// Adds a buddy, or renames one already on the roster (an empty name clears it, as on a
		/// Jabber server). A user that the server knows, or one whose subscription request was
		/// accepted, approves at once ("both").
		/// </summary>
		internal void AddBuddy(string jid, string nick)
		{
			lock (m_sync)
			{
				if (m_me == null || string.IsNullOrEmpty(jid))
					return;
				string bare = Bare(jid);
				EngineData.RosterItem item = RosterItem(bare);
				bool approved = m_data.Find(bare) != null || m_subscriptionRequests.Remove(bare);
				if (item == null)
				{
					item = new EngineData.RosterItem { Jid = bare, Name = string.IsNullOrEmpty(nick) ? Node(bare) : nick, Group = "", Subscription = approved ? "both" : "none" };
					m_me.Roster.Add(item);
					Log("add buddy " + bare + " " + item.Name);
				}
				else
				{
					item.Name = nick ?? string.Empty;
					if (approved)
						item.Subscription = "both";
					Log("rename buddy " + bare + " " + item.Name);
				}
				Post(0, () =>
				{
					Main(MSG_BUDDY_RECEIVED, item.Jid, item.Name, item.Group, status: item.Subscription);
					FirePresence(item);
				});
			}
		}

		/// <summary>
		/// Only the roster item is dropped, and no callback follows. A Jabber server would also
		/// cancel the subscriptions in both directions and push the removal to the client's roster.
		/// </summary>
		internal void DeleteBuddy(string jid)
		{
			lock (m_sync)
			{
				EngineData.RosterItem item = RosterItem(jid);
				if (item != null)
					m_me.Roster.Remove(item);
				Log("remove buddy " + Bare(jid));
			}
		}

		internal void SubscriptionRequest(string fromJid)
		{
			lock (m_sync)
			{
				m_subscriptionRequests.Add(Bare(fromJid));
				if (m_me != null)
					Post(0, () => Main(MSG_SUBSCRIPTION_RECEIVED, Full(fromJid)));
			}
		}

		/// <summary>A user's new presence reaches those who have them on the roster.</summary>
		internal void PresenceChanged(string jid, int show, string text)
		{
			lock (m_sync)
			{
				EngineData.User user = m_data.AddUser(Bare(jid));
				user.Show = show;
				user.Text = text ?? "";
				EngineData.RosterItem item = RosterItem(jid);
				if (item == null || (item.Subscription != "both" && item.Subscription != "to"))
					return;
				Post(0, () => Presence(MSG_STATUS_UPDATE, Full(item.Jid), show, user.Text, item.Name, PhotoHash(item.Jid), show > SHOW_OFFLINE, user));
			}
		}

		/// <summary>
		/// Accepting only logs, and the request stays in m_subscriptionRequests, so a later
		/// AddBuddy of that JID is approved at once. A Jabber server would also mark the user's
		/// roster item for the requester as subscription "from" and push that change to the client.
		/// </summary>
		internal void SendSubscriptionAction(string jid, bool accept)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				Log("subscription " + bare + (accept ? " allowed" : " denied"));
				if (!accept)
					m_subscriptionRequests.Remove(bare);
			}
		}
		#endregion

		#region Messages
		/// <summary>
		/// Logs every message. One to the user's own JID comes back as received; an "echo" buddy
		/// that is online writes the same text back. Messages to the SIP gateway are DTMF.
		/// </summary>
		internal void SendMessage(string jid, string text)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				string bare = Bare(jid);
				if (m_data.SipServers.ContainsKey(bare))
				{
					Log("dtmf " + bare + " " + text);
					return;
				}
				Log("message " + m_me.Jid + " -> " + bare + ": " + text);
				if (bare == m_me.Jid)
				{
					string me = MyFullJid;
					Post(0, () => Main(MSG_MESSAGE_RECEIVED, me, show: 0, status: text));
					return;
				}
				EngineData.User peer = m_data.Find(bare);
				if (Online(peer) && peer.Flags.Contains("echo"))
					Post(ReplyDelay, () => Main(MSG_MESSAGE_RECEIVED, Full(bare), show: 0, status: text));
			}
		}

		internal void Received(string fromJid, string text)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				Post(0, () => Main(MSG_MESSAGE_RECEIVED, Full(fromJid), show: 0, status: text));
			}
		}
		#endregion

		#region vCards
		internal void GetBuddyVCard(string jid, string path)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				byte[] photo = m_data.Avatar(bare);
				if (photo == null)
					return;
				Post(0, () =>
				{
					File.WriteAllBytes(path, photo);
					Main(MSG_BUDDYVCARD_UPDATED, bare, path);
				});
			}
		}

		internal void GetMyVCard(string jid, string folder)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				byte[] photo = m_data.Avatar(bare);
				if (photo == null)
					return;
				string path = folder + bare + ".jpg";
				Post(0, () =>
				{
					File.WriteAllBytes(path, photo);
					Main(MSG_BUDDYVCARD_UPDATED, bare, path);
				});
			}
		}

		/// <summary>Stores the picture as the vCard photo of the JID.</summary>
		internal void SetVCard(string path, string jid, string phone, string nick, bool mine)
		{
			lock (m_sync)
			{
				string bare = Bare(jid);
				EngineData.User user = m_data.Find(bare);
				if (user == null)
					return;
				user.Avatar = File.Exists(path) ? File.ReadAllBytes(path) : null;
				Log("vcard " + bare);
				if (mine)
					Post(0, () => Main(MSG_MYVCARD_UPDATED));
			}
		}
		#endregion

		#region Group chat
		static string Occupant(string jid)
		{
			return Bare(jid).Replace('@', '_');
		}

		internal void JoinRoom(string room, string buddyJid)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				if (string.IsNullOrEmpty(room))
					room = "private-chat-" + (++m_nextRoom) + "@" + m_pmucDomain;
				room = Bare(room);
				if (!m_rooms.ContainsKey(room))
					m_rooms[room] = new List<string>();
				Log("join room " + room);
				Post(0, () => Main(MSG_MUC_JOINED, room, buddyJid));
			}
		}

		/// <summary>An online user of the server that is invited joins at once.</summary>
		internal void InviteToGroupChat(string friendJid, string room)
		{
			lock (m_sync)
			{
				List<string> occupants;
				room = Bare(room);
				if (m_me == null || !m_rooms.TryGetValue(room, out occupants))
					return;
				string bare = Bare(friendJid);
				Log("invite " + bare + " to " + room);
				List<string> joining = new List<string>();
				if (!occupants.Contains(m_me.Jid))
					joining.Add(m_me.Jid);
				if (Online(m_data.Find(bare)) && !occupants.Contains(bare))
					joining.Add(bare);
				occupants.AddRange(joining);
				Post(0, () => AnnounceOccupants(room, joining));
			}
		}

		void AnnounceOccupants(string room, List<string> joining)
		{
			foreach (string jid in joining)
			{
				EngineData.User user = m_data.Find(jid);
				EngineData.RosterItem item = RosterItem(jid);
				string nick = item != null ? item.Name : Node(jid);
				Presence(MSG_MUC_STATUS_UPDATE, room + "/" + Occupant(jid), SHOW_ONLINE, "", nick, "", true, user);
			}
		}

		internal void SendGroupMessage(string room, string text)
		{
			lock (m_sync)
			{
				List<string> occupants;
				room = Bare(room);
				if (m_me == null || !m_rooms.TryGetValue(room, out occupants))
					return;
				Log("group message " + m_me.Jid + " -> " + room + ": " + text);
				string me = room + "/" + Occupant(m_me.Jid);
				Post(0, () => Main(MSG_MESSAGE_RECEIVED, me, show: 2, status: text));
				foreach (string jid in occupants.Where(o => o != m_me.Jid))
				{
					EngineData.User user = m_data.Find(jid);
					if (Online(user) && user.Flags.Contains("echo"))
						Post(ReplyDelay, () => Main(MSG_MESSAGE_RECEIVED, room + "/" + Occupant(jid), show: 2, status: text));
				}
			}
		}

		internal void LeaveMuc(string room)
		{
			lock (m_sync)
			{
				m_rooms.Remove(Bare(room));
				Log("leave room " + Bare(room));
			}
		}

		internal void InvitedToRoom(string inviterJid, string room)
		{
			lock (m_sync)
			{
				if (m_me == null)
					return;
				room = Bare(room);
				List<string> joining = new List<string> { Bare(inviterJid), m_me.Jid };
				m_rooms[room] = new List<string>(joining);
				Post(0, () =>
				{
					Main(MSG_MUC_INVITE_RECEIVED, Bare(inviterJid), room);
					AnnounceOccupants(room, joining);
				});
			}
		}
		#endregion

		#region Licence server
		/// <summary>
		/// The licence server's stand-in refuses every request at once; nothing changes that.
		/// </summary>
		internal void LicenceRequest(string what)
		{
			Log("licence " + what);
			Post(0, () => Main(MSG_INFO_ERROR, "0", "The licence server refused the request"), false);
		}
		#endregion
	}
}
