// Part of the stand-in for the native engine (see StandInEngine.cs): the Jabber server's
// accounts, rosters and presence, the SIP gateway, the media devices, and the engine's local
// call log and contacts store, all in memory. The seed is a plain text file:
//   [user <bare jid>]     password, presence (show | text), caps, flags, resource, avatar (base64),
//                         roster = jid | name | group | subscription (one line per buddy)
//   [sip <sip jid>]       gateway = jid | name | registration fields,  login = gateway jid | user | password
//   [devices]             video, audio-in, audio-out (one line per device)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelsaTo
{
	internal sealed class EngineData
	{
		/// <summary>The environment variable that may name another data file.</summary>
		internal const string DataFileVariable = "MELVIZO_ENGINE_DATA";

		internal sealed class User
		{
			public string Jid, Password, Text = "", Resource;
			public int Show;
			public HashSet<string> Caps = new HashSet<string>(), Flags = new HashSet<string>();
			public List<RosterItem> Roster = new List<RosterItem>();
			public byte[] Avatar;
			// Own status as last set, reported at the next login.
			public int LastShow;
			public string LastText;
			// The engine's local store for this user.
			public List<CallRow> Calls = new List<CallRow>();
			public List<Contact> Contacts = new List<Contact>();
			public List<SipLogEntry> SipLog = new List<SipLogEntry>();
		}

		internal sealed class RosterItem
		{
			public string Jid, Name, Group, Subscription;
		}

		internal sealed class Gateway
		{
			public string Jid, Name;
			public List<string> Fields = new List<string>();
			public List<KeyValuePair<string, string>> Logins = new List<KeyValuePair<string, string>>();
		}

		internal sealed class CallRow
		{
			public int Pk, Type, Direction;
			public string Peer, Start, Duration;
			public bool IsSip, Seen;
		}

		internal sealed class Contact
		{
			public string Number, First, Last;
		}

		internal sealed class SipLogEntry
		{
			public string Start, Duration, Number;
			public bool Incoming;
		}

		internal sealed class FileItem
		{
			public int Type;
			public string Name, Path;
			public long Size;
			public byte[] Content;
		}

		internal readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		internal readonly Dictionary<string, List<Gateway>> SipServers = new Dictionary<string, List<Gateway>>();
		internal readonly Dictionary<string, List<string>> Devices = new Dictionary<string, List<string>>();
		internal int NextPk;

		internal static string DataFilePath(string appDir)
		{
			string path = Environment.GetEnvironmentVariable(DataFileVariable);
			if (!string.IsNullOrEmpty(path))
				return path;
			path = Path.Combine(Path.GetDirectoryName(typeof(EngineData).Assembly.Location), "engine-data.txt");
			if (!File.Exists(path) && !string.IsNullOrEmpty(appDir))
				path = Path.Combine(appDir, "engine-data.txt");
			return path;
		}

		internal static EngineData Load(string appDir)
		{
			EngineData data = new EngineData();
			string path = DataFilePath(appDir);
			if (!File.Exists(path))
				return data;
			string section = null, name = null;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					string[] head = line.Substring(1, line.Length - 2).Trim().Split(new[] { ' ' }, 2);
					section = head[0];
					name = head.Length > 1 ? head[1].Trim().ToLowerInvariant() : null;
					if (section == "user")
						data.AddUser(name);
					else if (section == "sip" && !data.SipServers.ContainsKey(name))
						data.SipServers[name] = new List<Gateway>();
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq < 0 || section == null)
					continue;
				string key = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).Trim();
				string[] f = value.Split('|').Select(x => x.Trim()).ToArray();
				if (section == "user")
					data.SetUserValue(data.Users[name], key, value, f);
				else if (section == "sip")
				{
					List<Gateway> gateways = data.SipServers[name];
					if (key == "gateway")
						gateways.Add(new Gateway { Jid = f[0].ToLowerInvariant(), Name = f.Length > 1 ? f[1] : f[0], Fields = f.Length > 2 ? Words(f[2]) : new List<string>() });
					else if (key == "login" && f.Length > 2)
					{
						Gateway gw = gateways.FirstOrDefault(g => g.Jid == f[0].ToLowerInvariant());
						if (gw != null)
							gw.Logins.Add(new KeyValuePair<string, string>(f[1], f[2]));
					}
				}
				else if (section == "devices")
				{
					if (!data.Devices.ContainsKey(key))
						data.Devices[key] = new List<string>();
					data.Devices[key].Add(value);
				}
			}
			return data;
		}

		static List<string> Words(string s)
		{
			return s.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		}

		/// <summary>ShowStatus numbers: 1 offline, 2 xa, 3 away, 4 dnd, 5 online, 6 chat.</summary>
		static int ShowOf(string word)
		{
			switch (word.ToLowerInvariant())
			{
				case "xa": return 2;
				case "away": return 3;
				case "dnd": return 4;
				case "online": return 5;
				case "chat": return 6;
				default: return 1;
			}
		}

		void SetUserValue(User user, string key, string value, string[] f)
		{
			switch (key)
			{
				case "password": user.Password = value; break;
				case "resource": user.Resource = value; break;
				case "presence":
					user.Show = ShowOf(f[0]);
					user.Text = f.Length > 1 ? f[1] : "";
					break;
				case "caps": user.Caps = new HashSet<string>(Words(value)); break;
				case "flags": user.Flags = new HashSet<string>(Words(value)); break;
				case "avatar": user.Avatar = Convert.FromBase64String(value); break;
				case "roster":
					user.Roster.Add(new RosterItem
					{
						Jid = f[0].ToLowerInvariant(),
						Name = f.Length > 1 ? f[1] : "",
						Group = f.Length > 2 ? f[2] : "",
						Subscription = f.Length > 3 && f[3].Length > 0 ? f[3] : "both"
					});
					break;
			}
		}

		internal User AddUser(string jid)
		{
			jid = jid.ToLowerInvariant();
			User user;
			if (!Users.TryGetValue(jid, out user))
			{
				user = new User { Jid = jid };
				Users[jid] = user;
			}
			return user;
		}

		internal User Find(string jid)
		{
			if (string.IsNullOrEmpty(jid))
				return null;
			int slash = jid.IndexOf('/');
			User user;
			Users.TryGetValue((slash < 0 ? jid : jid.Substring(0, slash)).ToLowerInvariant(), out user);
			return user;
		}

		internal byte[] Avatar(string jid)
		{
			User user = Find(jid);
			return user == null ? null : user.Avatar;
		}

		/// <summary>The local store of the user whose node the application passes.</summary>
		internal User Store(string node)
		{
			string n = (node ?? "").ToLowerInvariant();
			User user = Users.Values.FirstOrDefault(u => u.Jid == n || u.Jid.StartsWith(n + "@"));
			return user ?? AddUser(n + "@local");
		}
	}
}
