// Part of the stand-in for the native engine (see StandInEngine.cs): what a remote party does.
// Tests call these to make a buddy write, call, hang up, send a file, ask to subscribe, invite
// to a room or change presence, and read what the stand-in logged.
using System;
using System.Linq;

namespace BelsaTo
{
	public static class EnginePeer
	{
		static StandInEngine Engine
		{
			get
			{
				StandInEngine engine = StandInEngine.Current;
				if (engine == null)
					throw new InvalidOperationException("The engine has not been started.");
				return engine;
			}
		}

		/// <summary>The buddy writes a chat message to the logged-in user.</summary>
		public static void Writes(string fromJid, string text) { Engine.Received(fromJid, text); }

		/// <summary>The buddy calls (video or audio only).</summary>
		public static void Calls(string fromJid, bool video) { Engine.IncomingCall(fromJid, video ? 1 : 0); }

		/// <summary>A phone number calls in through the registered SIP gateway.</summary>
		public static void SipCalls(string number) { Engine.IncomingSipCall(number); }

		/// <summary>The other end of a call hangs up.</summary>
		public static void HangsUp(string jid) { Engine.PeerHangsUp(jid); }

		/// <summary>The buddy offers a file; returns the transfer id.</summary>
		public static int OffersFile(string fromJid, string fileName, byte[] content) { return Engine.IncomingFile(fromJid, fileName, content); }

		/// <summary>The sender cancels a transfer.</summary>
		public static void CancelsFile(int id) { Engine.PeerCancelsFile(id); }

		/// <summary>Someone asks to see the user's presence.</summary>
		public static void AsksToSubscribe(string fromJid) { Engine.SubscriptionRequest(fromJid); }

		/// <summary>The buddy invites the user into a group chat room.</summary>
		public static void InvitesToRoom(string inviterJid, string roomJid) { Engine.InvitedToRoom(inviterJid, roomJid); }

		/// <summary>A user changes presence (show: 1 offline, 2 xa, 3 away, 4 dnd, 5 online, 6 chat).</summary>
		public static void ChangesPresence(string jid, int show, string text) { Engine.PresenceChanged(jid, show, text); }

		/// <summary>Every outbound action the stand-in recorded, oldest first.</summary>
		public static string[] ActivityLog() { return Engine.LogLines(); }

		/// <summary>The messages sent through the stand-in, as "from -> to: text".</summary>
		public static string[] MessageLog()
		{
			return Engine.LogLines().Where(l => l.StartsWith("message ") || l.StartsWith("group message "))
				.Select(l => l.Substring(l.IndexOf(' ', l.StartsWith("group") ? 6 : 0) + 1)).ToArray();
		}
	}
}
