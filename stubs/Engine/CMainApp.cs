// A stand-in for the native engine (CMainApp) that BelsaTo.MainAppWrapper drives, and for the
// servers behind it: the Jabber server, the SIP gateway, the licence server and the media devices.
// It does no networking, audio or video: StandInEngine keeps the state in memory, seeded from
// engine-data.txt, and fires the callbacks from its own thread after each call has returned.
// This struct is the engine's face to the wrapper: it holds the engine behind a GCHandle and
// turns the wrapper's UTF-8 std::strings into managed strings and the engine's answers into
// native buffers.
using System;
using System.Runtime.InteropServices;

namespace BelsaTo
{
	/// <summary>
	/// Each call reaches the in-memory engine through the GCHandle that StartUp allocates, so
	/// StartUp must run before any other method; until then m_engine is zero, and
	/// GCHandle.FromIntPtr throws. Shutdown shuts the engine down, frees that handle and clears
	/// m_engine, so a second Shutdown returns at once.
	/// </summary>
	internal unsafe struct CMainApp
	{
		private IntPtr m_engine;

		private StandInEngine Engine
		{
			get { return (StandInEngine)GCHandle.FromIntPtr(m_engine).Target; }
		}

		private static string S(std.basic_string* s)
		{
			return s->ToManaged();
		}

		public void StartUp(IntPtr main, IntPtr focus, IntPtr avState, IntPtr status, IntPtr file, IntPtr quality, IntPtr google, std.basic_string* appDir)
		{
			StandInEngine engine = new StandInEngine(main, focus, avState, status, file, quality, google, S(appDir));
			m_engine = GCHandle.ToIntPtr(GCHandle.Alloc(engine));
		}
		public void Shutdown()
		{
			if (m_engine == IntPtr.Zero)
				return;
			Engine.Shutdown();
			GCHandle.FromIntPtr(m_engine).Free();
			m_engine = IntPtr.Zero;
		}

		// Settings and connection
		public void SetVersionString(std.basic_string* v) { Engine.SetVersionString(S(v)); }
		public void SetDeviceType(std.basic_string* t) { Engine.SetDeviceType(S(t)); }
		public void SetServerAndPort(std.basic_string* host, int port, bool secure) { Engine.SetServerAndPort(S(host), port, secure); }
		public void SetHost(std.basic_string* host) { Engine.SetHost(S(host)); }
		public void SetResource(std.basic_string* resource) { Engine.SetResource(S(resource)); }
		public void UseTls(bool use) { Engine.UseTls(use); }
		public void SetIgnoreBadCert(bool set) { Engine.SetIgnoreBadCert(set); }
		public void DoLogin(std.basic_string* user, std.basic_string* pwd, bool reg) { Engine.DoLogin(S(user), S(pwd), reg); }
		public void DoLogin(bool reg) { Engine.DoLogin(reg); }
		public void DoLogOut() { Engine.DoLogOut(); }
		public void ClearJabberW() { Engine.ClearJabber(); }
		public sbyte* GetServer() { return Engine.Owned("server", Engine.Server); }
		public sbyte* GetHostW() { return Engine.Owned("host", Engine.Host); }
		public sbyte* GetResourceW() { return Engine.Owned("resource", Engine.Resource); }
		public sbyte* GetMyJidW() { return StandInEngine.Utf8(Engine.MyFullJid); }
		public void ChangePassword(std.basic_string* jid, std.basic_string* pwd) { Engine.ChangePassword(S(jid), S(pwd)); }
		public void MyFreeW(void* p)
		{
			if (p != null)
				Marshal.FreeHGlobal((IntPtr)p);
		}

		// Presence, roster, vCards
		public void SetMyStatus(int show, std.basic_string* text) { Engine.SetMyStatus(show, S(text)); }
		public void SetMyPreviousStatusWrapper() { }
		public void BroadcastHash(std.basic_string* hash) { Engine.BroadcastHash(S(hash)); }
		public void AddBuddy(std.basic_string* jid, std.basic_string* nick) { Engine.AddBuddy(S(jid), S(nick)); }
		public void DeleteBuddy(std.basic_string* jid) { Engine.DeleteBuddy(S(jid)); }
		public void SendSubscriptionAction(std.basic_string* jid, bool accept) { Engine.SendSubscriptionAction(S(jid), accept); }
		public void TrySynchronization(std.basic_string* jid, bool sync) { Engine.Log("sync " + S(jid) + " " + sync); }
		public void GetBuddyVCard(std.basic_string* jid, std.basic_string* path) { Engine.GetBuddyVCard(S(jid), S(path)); }
		public void SetVCard(std.basic_string* path, std.basic_string* jid, std.basic_string* phone, std.basic_string* nick, bool mine) { Engine.SetVCard(S(path), S(jid), S(phone), S(nick), mine); }
		public void GetMyVCard(std.basic_string* jid, std.basic_string* folder) { Engine.GetMyVCard(S(jid), S(folder)); }

		// Messages and group chat
		public void SendMessage(std.basic_string* jid, std.basic_string* text) { Engine.SendMessage(S(jid), S(text)); }
		public bool HasUnreadMessages(std.basic_string* user) { return false; }
		public void StartSmsListenerW() { }
		public void SendGroupMessage(std.basic_string* room, std.basic_string* text) { Engine.SendGroupMessage(S(room), S(text)); }
		public void SetPmucDomain(std.basic_string* domain) { Engine.SetPmucDomain(S(domain)); }
		public void InviteToGroupChat(std.basic_string* friendJid, std.basic_string* room) { Engine.InviteToGroupChat(S(friendJid), S(room)); }
		public void JoinRoom(std.basic_string* room, std.basic_string* buddy) { Engine.JoinRoom(S(room), S(buddy)); }
		public void LeaveMuc(std.basic_string* room) { Engine.LeaveMuc(S(room)); }
		public int GetMediaEntryCount() { return Engine.MediaEntries().Count; }
		public bool GetMediaEntry(int i, uint* label, int* type, int* status)
		{
			var entries = Engine.MediaEntries();
			if (i < 0 || i >= entries.Count)
				return false;
			*label = (uint)entries[i][0];
			*type = entries[i][1];
			*status = entries[i][2];
			return true;
		}

		// Calls and media
		public void MakeCall(std.basic_string* jid, int type) { Engine.MakeCall(S(jid), type); }
		public void AcceptCall(std.basic_string* jid) { Engine.AcceptCall(S(jid)); }
		public void DenyCall(std.basic_string* jid) { Engine.DenyCall(S(jid)); }
		public void HangUp(std.basic_string* jid) { Engine.HangUp(S(jid)); }
		public void HoldCall(std.basic_string* jid) { Engine.HoldCall(S(jid)); }
		public void MuteAudio(std.basic_string* jid) { Engine.Mute(S(jid), "audio", true); }
		public void UnMuteAudio(std.basic_string* jid) { Engine.Mute(S(jid), "audio", false); }
		public void MuteVideo(std.basic_string* jid) { Engine.Mute(S(jid), "video", true); }
		public void UnMuteVideo(std.basic_string* jid) { Engine.Mute(S(jid), "video", false); }
		public void SendVolume(int level) { Engine.SendVolume(level); }
		public bool GetVideoBufferWrapper(byte** buffer, int* height, int* width) { return Engine.GetVideoFrame(false, buffer, height, width); }
		public bool GetVideoBufferWrapperSent(byte** buffer, int* height, int* width) { return Engine.GetVideoFrame(true, buffer, height, width); }
		public bool GetNumberOFChannelsW(int count) { return false; }
		public bool GetChannelListW(sbyte** name, sbyte** number, sbyte** info, int count) { return false; }

		// Devices and settings
		public char* GetAudioInputDevices(int* count) { return StandInEngine.Utf16List(Engine.Devices("audio-in"), count); }
		public char* GetAudioOutputDevices(int* count) { return StandInEngine.Utf16List(Engine.Devices("audio-out"), count); }
		public char* GetVideoDevices(int* count) { return StandInEngine.Utf16List(Engine.Devices("video"), count); }
		public void SetPreferredSettings(std.basic_string* video, int quality, std.basic_string* audioIn, std.basic_string* audioOut) { Engine.SetPreferredSettings(S(video), quality, S(audioIn), S(audioOut)); }
		public sbyte* GetSelectedVideoW() { return Engine.Owned("selvideo", Engine.SelectedVideo); }
		public sbyte* GetSelectedAudioInputDeviceW() { return Engine.Owned("selin", Engine.SelectedAudioIn); }
		public sbyte* GetSelectedAudioOutputDeviceW() { return Engine.Owned("selout", Engine.SelectedAudioOut); }
		public int GetSelectedVideoQualityW() { return Engine.SelectedQuality; }
		public void GetSkinW() { Engine.Log("skin get"); }
		public void SetSkinData(std.basic_string* skin) { Engine.Log("skin set " + S(skin)); }

		// File transfer
		public void AddFileToList(std.basic_string* name) { Engine.QueueFile(S(name), false); }
		public void AddFolderToList(std.basic_string* name) { Engine.QueueFile(S(name), true); }
		public void FileSend(std.basic_string* jid, std.basic_string* parentDir) { Engine.FileSend(S(jid), S(parentDir)); }
		public void AcceptIncomingFile(int id, std.basic_string* dir) { Engine.AcceptIncomingFile(id, S(dir)); }
		public void DenyIncomingFileW(int id) { Engine.EndTransfer(id, 5, "denied"); }
		public void CancelFileSendingW(int id) { Engine.EndTransfer(id, 5, "cancelled"); }
		public int GetManifestCount() { return Engine.Manifest.Count; }
		public bool GetManifestItem(int i, int* fileType, sbyte** name, int* size, int* width, int* height)
		{
			var manifest = Engine.Manifest;
			if (i < 0 || i >= manifest.Count)
				return false;
			*fileType = manifest[i].Type;
			*name = Engine.Owned("manifest" + i, manifest[i].Name);
			*size = (int)manifest[i].Size;
			*width = 0;
			*height = 0;
			return true;
		}

		// SIP gateway
		public void GetSipGateways(std.basic_string* server) { Engine.GetSipGateways(S(server)); }
		public int GetGatewayCount() { return Engine.GatewayList.Count; }
		public bool GetGatewayItem(int i, sbyte** jid, sbyte** name)
		{
			var list = Engine.GatewayList;
			if (i < 0 || i >= list.Count)
				return false;
			*jid = Engine.Owned("gwjid" + i, list[i].Jid);
			*name = Engine.Owned("gwname" + i, list[i].Name);
			return true;
		}
		public void InitSip(std.basic_string* sipJid, std.basic_string* gateway) { Engine.InitSip(S(sipJid), S(gateway)); }
		public bool GetSipInfo(sbyte** server, sbyte** gateway, bool* disable, bool* registered)
		{
			var info = Engine.SipQuery;
			if (info == null)
				return false;
			*server = Engine.Owned("sipserver", info.Server);
			*gateway = Engine.Owned("sipgateway", info.Gateway);
			*disable = false;
			*registered = false;
			return true;
		}
		public int GetSipSettingCount() { return Engine.SipQuery == null ? 0 : Engine.SipQuery.Fields.Count; }
		public bool GetSipSetting(int i, sbyte** key, sbyte** val)
		{
			var info = Engine.SipQuery;
			if (info == null || i < 0 || i >= info.Fields.Count)
				return false;
			*key = Engine.Owned("sipkey" + i, info.Fields[i]);
			*val = Engine.Owned("sipval" + i, "");
			return true;
		}
		public void ClearSipSettings() { Engine.ClearSipSettings(); }
		public void AddSipSetting(std.basic_string* key, std.basic_string* val) { Engine.AddSipSetting(S(key), S(val)); }
		public void RegisterSip(std.basic_string* server, std.basic_string* gateway, bool disable) { Engine.RegisterSip(S(server), S(gateway), disable); }
		public void UnregisterSip(std.basic_string* server) { Engine.UnregisterSip(S(server)); }
		public void MakeSipCall(std.basic_string* sipJid, int type, std.basic_string* number) { Engine.MakeSipCall(S(sipJid), type, S(number)); }
		public void GetSipLogs(std.basic_string* sipJid) { Engine.GetSipLogs(S(sipJid)); }
		public int GetSipLogCount() { return Engine.SipLogResult.Count; }
		public bool GetSipLog(int i, sbyte** start, sbyte** duration, sbyte** number, bool* incoming)
		{
			var logs = Engine.SipLogResult;
			if (i < 0 || i >= logs.Count)
				return false;
			*start = Engine.Owned("siplogstart" + i, logs[i].Start);
			*duration = Engine.Owned("siplogdur" + i, logs[i].Duration);
			*number = Engine.Owned("siplognum" + i, logs[i].Number);
			*incoming = logs[i].Incoming;
			return true;
		}

		// Call log and contacts store
		public void AddCallToDb(std.basic_string* user, std.basic_string* peer, int type, int direction, std.basic_string* start, std.basic_string* duration, bool isSip, bool seen) { Engine.AddCallToDb(S(user), S(peer), type, direction, S(start), S(duration), isSip, seen); }
		public sbyte* GetCallFromDb(std.basic_string* user, int direction, int* count) { return Engine.GetCallFromDb(S(user), direction, count); }
		public void DelRecords(std.basic_string* user, std.basic_string* dbType, std.basic_string* which, int direction, int primaryKey) { Engine.DelRecords(S(user), S(dbType), S(which), direction, primaryKey); }
		public bool UpdateDatabase(std.basic_string* user, std.basic_string* table, int primaryKey) { return Engine.UpdateDatabase(S(user), S(table), primaryKey); }
		public bool HasUnseenMissedCalls(std.basic_string* user) { return Engine.HasUnseenMissedCalls(S(user)); }
		public void AddContact(std.basic_string* user, std.basic_string* number, std.basic_string* first, std.basic_string* last) { Engine.AddContact(S(user), S(number), S(first), S(last)); }
		public char* GetContactsList(std.basic_string* user, int* count) { return Engine.GetContactsList(S(user), count); }
		public void DeleteContact(std.basic_string* user, std.basic_string* number) { Engine.DeleteContact(S(user), S(number)); }
		public bool IsContact(std.basic_string* user, std.basic_string* number) { return Engine.FindContact(S(user), S(number)) != null; }
		public bool UpdateContact(std.basic_string* user, std.basic_string* oldNumber, std.basic_string* newNumber, std.basic_string* first, std.basic_string* last) { return Engine.UpdateContact(S(user), S(oldNumber), S(newNumber), S(first), S(last)); }
		public sbyte* GetContactName(std.basic_string* user, std.basic_string* number) { return Engine.Owned("contactname", Engine.GetContactName(S(user), S(number))); }

		// Licence server and device identity
		public void GetDeviceInfo(bool delay) { Engine.LicenceRequest("get-device-info"); }
		public void SetDeviceInfo(std.basic_string* id, std.basic_string* pwd, std.basic_string* type, bool delay) { Engine.LicenceRequest("set-device-info " + S(id) + " " + S(type)); }
		public void GetKey() { }
		public sbyte* GetDeviceUniqueID() { return Engine.Owned("deviceid", Engine.DeviceUniqueId); }
	}
}
