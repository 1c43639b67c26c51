/*
 * Forwards application requests to the native engine object behind m_mainApp, turning each managed
 * string argument into a UTF-8 std.basic_string local and passing its address. Every string-taking
 * method follows the same sequence: start the local from default, which is an empty string, fill
 * it with MarshalStringToUtf8, make one engine call, then release every local it created. Ints,
 * bools and pointers pass through unchanged. The readers near the end go the other way: they ask
 * the engine for a count, fetch each item by index through out pointers, and copy the text they
 * get into managed strings, arrays and lists.
 */
using System;
using System.Collections.Generic;

namespace BelsaTo
{
	/// <summary>
	/// The engine calls that the application makes besides those in MainAppWrapper.cs. Each string
	/// goes to the engine as a UTF-8 std::string that is released once the call returns; a string
	/// the engine returns stays the engine's unless the caller frees it with MyFreeW.
	/// </summary>
	public partial class MainAppWrapper
	{
		/// <summary>
		/// Only the local's address reaches the engine, so the local must stay alive for the whole
		/// call; it is released only after SetVersionString returns.
		/// </summary>
		public unsafe void SetVersionString(string version){
			std.basic_string version8 = default(std.basic_string);
			MarshalStringToUtf8(version, &version8);
			m_mainApp->SetVersionString(&version8);
			std.basic_string.Release(&version8);
		}
		public unsafe void SetDeviceType(string deviceType){
			std.basic_string deviceType8 = default(std.basic_string);
			MarshalStringToUtf8(deviceType, &deviceType8);
			m_mainApp->SetDeviceType(&deviceType8);
			std.basic_string.Release(&deviceType8);
		}
		/// <summary>
		/// Same single-string pattern as the setters above, with the host text converted once and
		/// freed after the engine call.
		/// </summary>
		public unsafe void SetHost(string host){
			std.basic_string host8 = default(std.basic_string);
			MarshalStringToUtf8(host, &host8);
			m_mainApp->SetHost(&host8);
			std.basic_string.Release(&host8);
		}
		public unsafe void SetResource(string resource){
			std.basic_string resource8 = default(std.basic_string);
			MarshalStringToUtf8(resource, &resource8);
			m_mainApp->SetResource(&resource8);
			std.basic_string.Release(&resource8);
		}
		/// <summary>
		/// Both arguments are converted before the engine call and released after it, in the order
		/// they were created; every two-string method below keeps this shape.
		/// </summary>
		public unsafe void SendMessage(string jid, string message){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string message8 = default(std.basic_string);
			MarshalStringToUtf8(message, &message8);
			m_mainApp->SendMessage(&jid8, &message8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&message8);
		}
		public unsafe void AcceptCall(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->AcceptCall(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void MuteAudio(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->MuteAudio(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void UnMuteAudio(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->UnMuteAudio(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void MuteVideo(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->MuteVideo(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void UnMuteVideo(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->UnMuteVideo(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void HangUp(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->HangUp(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void HoldCall(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->HoldCall(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void DenyCall(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->DenyCall(&jid8);
			std.basic_string.Release(&jid8);
		}
		/// <summary>
		/// The wrapper's user and number are passed to the engine's DeleteContact in that order;
		/// the trailing W in the wrapper name does not change what is sent.
		/// </summary>
		public unsafe void DeleteContactW(string user, string number){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string number8 = default(std.basic_string);
			MarshalStringToUtf8(number, &number8);
			m_mainApp->DeleteContact(&user8, &number8);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&number8);
		}
		/// <summary>
		/// jid and filePath go to GetBuddyVCard as two separate UTF-8 locals; nothing comes back
		/// from this call.
		/// </summary>
		public unsafe void GetBuddyVCard(string jid, string filePath){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string filePath8 = default(std.basic_string);
			MarshalStringToUtf8(filePath, &filePath8);
			m_mainApp->GetBuddyVCard(&jid8, &filePath8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&filePath8);
		}
		/// <summary>
		/// Forwards to the engine's GetMyVCard with jid first and avatarFolder second, then
		/// releases both.
		/// </summary>
		public unsafe void GetMyVCardWrapper(string jid, string avatarFolder){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string avatarFolder8 = default(std.basic_string);
			MarshalStringToUtf8(avatarFolder, &avatarFolder8);
			m_mainApp->GetMyVCard(&jid8, &avatarFolder8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&avatarFolder8);
		}
		public unsafe void AddBuddyW(string jid, string nick){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string nick8 = default(std.basic_string);
			MarshalStringToUtf8(nick, &nick8);
			m_mainApp->AddBuddy(&jid8, &nick8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&nick8);
		}
		public unsafe void DeleteBuddyW(string jid){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->DeleteBuddy(&jid8);
			std.basic_string.Release(&jid8);
		}
		public unsafe void AddFileToListW(string name){
			std.basic_string name8 = default(std.basic_string);
			MarshalStringToUtf8(name, &name8);
			m_mainApp->AddFileToList(&name8);
			std.basic_string.Release(&name8);
		}
		/// <summary>
		/// Forwards one path to the engine's AddFolderToList, although the wrapper's name is
		/// plural; a path is added per call.
		/// </summary>
		public unsafe void AddFoldersToListW(string name){
			std.basic_string name8 = default(std.basic_string);
			MarshalStringToUtf8(name, &name8);
			m_mainApp->AddFolderToList(&name8);
			std.basic_string.Release(&name8);
		}
		public unsafe void FileSendW(string jid, string parentDir){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string parentDir8 = default(std.basic_string);
			MarshalStringToUtf8(parentDir, &parentDir8);
			m_mainApp->FileSend(&jid8, &parentDir8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&parentDir8);
		}
		/// <summary>
		/// The four strings are converted in argument order and released in the same order;
		/// AddContact receives them as user, number, first name, last name, matching this wrapper's
		/// parameters.
		/// </summary>
		public unsafe void AddContactToDatabaseW(string user, string number, string firstName, string lastName){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string number8 = default(std.basic_string);
			MarshalStringToUtf8(number, &number8);
			std.basic_string firstName8 = default(std.basic_string);
			MarshalStringToUtf8(firstName, &firstName8);
			std.basic_string lastName8 = default(std.basic_string);
			MarshalStringToUtf8(lastName, &lastName8);
			m_mainApp->AddContact(&user8, &number8, &firstName8, &lastName8);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&number8);
			std.basic_string.Release(&firstName8);
			std.basic_string.Release(&lastName8);
		}
		public unsafe void SetSkinDataW(string skin){
			std.basic_string skin8 = default(std.basic_string);
			MarshalStringToUtf8(skin, &skin8);
			m_mainApp->SetSkinData(&skin8);
			std.basic_string.Release(&skin8);
		}
		public unsafe void BroadcastHash(string hash){
			std.basic_string hash8 = default(std.basic_string);
			MarshalStringToUtf8(hash, &hash8);
			m_mainApp->BroadcastHash(&hash8);
			std.basic_string.Release(&hash8);
		}
		/// <summary>
		/// roomJid comes first and message second, the same order SendMessage uses for a single
		/// buddy.
		/// </summary>
		public unsafe void SendGroupMessage(string roomJid, string message){
			std.basic_string roomJid8 = default(std.basic_string);
			MarshalStringToUtf8(roomJid, &roomJid8);
			std.basic_string message8 = default(std.basic_string);
			MarshalStringToUtf8(message, &message8);
			m_mainApp->SendGroupMessage(&roomJid8, &message8);
			std.basic_string.Release(&roomJid8);
			std.basic_string.Release(&message8);
		}
		public unsafe void SetPmucDomain(string domain){
			std.basic_string domain8 = default(std.basic_string);
			MarshalStringToUtf8(domain, &domain8);
			m_mainApp->SetPmucDomain(&domain8);
			std.basic_string.Release(&domain8);
		}
		/// <summary>
		/// JoinRoom gets the room address first and the buddy address second; both locals are
		/// released after the call.
		/// </summary>
		public unsafe void JoinRoom(string roomJid, string buddyJid){
			std.basic_string roomJid8 = default(std.basic_string);
			MarshalStringToUtf8(roomJid, &roomJid8);
			std.basic_string buddyJid8 = default(std.basic_string);
			MarshalStringToUtf8(buddyJid, &buddyJid8);
			m_mainApp->JoinRoom(&roomJid8, &buddyJid8);
			std.basic_string.Release(&roomJid8);
			std.basic_string.Release(&buddyJid8);
		}
		public unsafe void LeaveMucPublic(string roomJid){
			std.basic_string roomJid8 = default(std.basic_string);
			MarshalStringToUtf8(roomJid, &roomJid8);
			m_mainApp->LeaveMuc(&roomJid8);
			std.basic_string.Release(&roomJid8);
		}
		public unsafe void ChangePassword(string jid, string password){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string password8 = default(std.basic_string);
			MarshalStringToUtf8(password, &password8);
			m_mainApp->ChangePassword(&jid8, &password8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&password8);
		}
		/// <summary>
		/// Only the SIP address is sent; GetReceivedSipLogs further down reads SIP log entries back
		/// from the engine.
		/// </summary>
		public unsafe void GetSipLogs(string sipJid){
			std.basic_string sipJid8 = default(std.basic_string);
			MarshalStringToUtf8(sipJid, &sipJid8);
			m_mainApp->GetSipLogs(&sipJid8);
			std.basic_string.Release(&sipJid8);
		}
		/// <summary>
		/// Forwards to the engine's GetSipGateways, not a call named GetSip; GetGatewayItems
		/// further down reads a gateway list back from the engine.
		/// </summary>
		public unsafe void GetSip(string sipServer){
			std.basic_string sipServer8 = default(std.basic_string);
			MarshalStringToUtf8(sipServer, &sipServer8);
			m_mainApp->GetSipGateways(&sipServer8);
			std.basic_string.Release(&sipServer8);
		}
		/// <summary>
		/// sipJid and gatewayJid are converted in that order and passed to InitSip in the same
		/// order.
		/// </summary>
		public unsafe void InitSip(string sipJid, string gatewayJid){
			std.basic_string sipJid8 = default(std.basic_string);
			MarshalStringToUtf8(sipJid, &sipJid8);
			std.basic_string gatewayJid8 = default(std.basic_string);
			MarshalStringToUtf8(gatewayJid, &gatewayJid8);
			m_mainApp->InitSip(&sipJid8, &gatewayJid8);
			std.basic_string.Release(&sipJid8);
			std.basic_string.Release(&gatewayJid8);
		}
		public unsafe void UnregisterSip(string sipServer){
			std.basic_string sipServer8 = default(std.basic_string);
			MarshalStringToUtf8(sipServer, &sipServer8);
			m_mainApp->UnregisterSip(&sipServer8);
			std.basic_string.Release(&sipServer8);
		}
		/// <summary>
		/// Only the host is converted; port and secure reach the engine exactly as given, with no
		/// range check on port here.
		/// </summary>
		public unsafe void SetServerAndPort(string host, int port, bool secure){
			std.basic_string host8 = default(std.basic_string);
			MarshalStringToUtf8(host, &host8);
			m_mainApp->SetServerAndPort(&host8, port, secure);
			std.basic_string.Release(&host8);
		}
		/// <summary>
		/// reg passes through unchanged beside the two converted strings.
		/// </summary>
		public unsafe void DoLogin(string user, string password, bool reg){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string password8 = default(std.basic_string);
			MarshalStringToUtf8(password, &password8);
			m_mainApp->DoLogin(&user8, &password8, reg);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&password8);
		}
		/// <summary>
		/// The engine's answer is stored in retVal first so that both strings can be released
		/// before it is returned.
		/// </summary>
		public unsafe bool IsContactW(string user, string number){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string number8 = default(std.basic_string);
			MarshalStringToUtf8(number, &number8);
			bool retVal = m_mainApp->IsContact(&user8, &number8);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&number8);
			return retVal;
		}
		/// <summary>
		/// direction and primaryKey pass unchanged; the three strings are released after DelRecords
		/// returns.
		/// </summary>
		public unsafe void DelRecords(string user, string dbType, string which, int direction, int primaryKey){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string dbType8 = default(std.basic_string);
			MarshalStringToUtf8(dbType, &dbType8);
			std.basic_string which8 = default(std.basic_string);
			MarshalStringToUtf8(which, &which8);
			m_mainApp->DelRecords(&user8, &dbType8, &which8, direction, primaryKey);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&dbType8);
			std.basic_string.Release(&which8);
		}
		public unsafe void MakeCall(string jid, int sessionType){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->MakeCall(&jid8, sessionType);
			std.basic_string.Release(&jid8);
		}
		public unsafe void MakeSipCallWrap(string sipJid, int sessionType, string number){
			std.basic_string sipJid8 = default(std.basic_string);
			MarshalStringToUtf8(sipJid, &sipJid8);
			std.basic_string number8 = default(std.basic_string);
			MarshalStringToUtf8(number, &number8);
			m_mainApp->MakeSipCall(&sipJid8, sessionType, &number8);
			std.basic_string.Release(&sipJid8);
			std.basic_string.Release(&number8);
		}
		/// <summary>
		/// accept is a plain bool beside the one converted address.
		/// </summary>
		public unsafe void SendSubSciptionAction(string jid, bool accept){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->SendSubscriptionAction(&jid8, accept);
			std.basic_string.Release(&jid8);
		}
		/// <summary>
		/// startTime and duration are sent as strings rather than numbers; sessionType, direction,
		/// isSip and seen pass through unchanged between them in the engine call.
		/// </summary>
		public unsafe void AddCallToDb(string user, string peer, int sessionType, int direction, string startTime, string duration, bool isSip, bool seen){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string peer8 = default(std.basic_string);
			MarshalStringToUtf8(peer, &peer8);
			std.basic_string startTime8 = default(std.basic_string);
			MarshalStringToUtf8(startTime, &startTime8);
			std.basic_string duration8 = default(std.basic_string);
			MarshalStringToUtf8(duration, &duration8);
			m_mainApp->AddCallToDb(&user8, &peer8, sessionType, direction, &startTime8, &duration8, isSip, seen);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&peer8);
			std.basic_string.Release(&startTime8);
			std.basic_string.Release(&duration8);
		}
		/// <summary>
		/// The four strings go to SetVCard in the order imagePath, jid, phone, nick, followed by
		/// the mine flag as given.
		/// </summary>
		public unsafe void SetVCardWrapper(string imagePath, string jid, string phone, string nick, bool mine){
			std.basic_string imagePath8 = default(std.basic_string);
			MarshalStringToUtf8(imagePath, &imagePath8);
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			std.basic_string phone8 = default(std.basic_string);
			MarshalStringToUtf8(phone, &phone8);
			std.basic_string nick8 = default(std.basic_string);
			MarshalStringToUtf8(nick, &nick8);
			m_mainApp->SetVCard(&imagePath8, &jid8, &phone8, &nick8, mine);
			std.basic_string.Release(&imagePath8);
			std.basic_string.Release(&jid8);
			std.basic_string.Release(&phone8);
			std.basic_string.Release(&nick8);
		}
		/// <summary>
		/// show is passed as an int ahead of the converted status text.
		/// </summary>
		public unsafe void SetMyStatusWrapper(int show, string status){
			std.basic_string status8 = default(std.basic_string);
			MarshalStringToUtf8(status, &status8);
			m_mainApp->SetMyStatus(show, &status8);
			std.basic_string.Release(&status8);
		}
		/// <summary>
		/// quality sits between the video string and the two audio strings; the three locals are
		/// released in the order video, audioIn, audioOut.
		/// </summary>
		public unsafe void SetPrefferedSettingsWrapper(string video, int quality, string audioIn, string audioOut){
			std.basic_string video8 = default(std.basic_string);
			MarshalStringToUtf8(video, &video8);
			std.basic_string audioIn8 = default(std.basic_string);
			MarshalStringToUtf8(audioIn, &audioIn8);
			std.basic_string audioOut8 = default(std.basic_string);
			MarshalStringToUtf8(audioOut, &audioOut8);
			m_mainApp->SetPreferredSettings(&video8, quality, &audioIn8, &audioOut8);
			std.basic_string.Release(&video8);
			std.basic_string.Release(&audioIn8);
			std.basic_string.Release(&audioOut8);
		}
		/// <summary>
		/// The result is kept in retVal until the string is released, as in IsContactW.
		/// </summary>
		public unsafe bool HasUnreadMessagesW(string user){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			bool retVal = m_mainApp->HasUnreadMessages(&user8);
			std.basic_string.Release(&user8);
			return retVal;
		}
		public unsafe bool HasUnseenMissedCallsW(string user){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			bool retVal = m_mainApp->HasUnseenMissedCalls(&user8);
			std.basic_string.Release(&user8);
			return retVal;
		}
		public unsafe bool UpdateDatabaseW(string user, string table, int primaryKey){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string table8 = default(std.basic_string);
			MarshalStringToUtf8(table, &table8);
			bool retVal = m_mainApp->UpdateDatabase(&user8, &table8, primaryKey);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&table8);
			return retVal;
		}
		/// <summary>
		/// The engine's returned text is copied into a new managed string before the inputs are
		/// released, so retVal does not depend on the engine's buffer afterwards.
		/// </summary>
		public unsafe string GetContactNameW(string user, string number){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string number8 = default(std.basic_string);
			MarshalStringToUtf8(number, &number8);
			string retVal = new string(m_mainApp->GetContactName(&user8, &number8));
			std.basic_string.Release(&user8);
			std.basic_string.Release(&number8);
			return retVal;
		}
		/// <summary>
		/// id is passed unchanged; only saveDir is converted.
		/// </summary>
		public unsafe void AcceptIncomingFile(int id, string saveDir){
			std.basic_string saveDir8 = default(std.basic_string);
			MarshalStringToUtf8(saveDir, &saveDir8);
			m_mainApp->AcceptIncomingFile(id, &saveDir8);
			std.basic_string.Release(&saveDir8);
		}
		/// <summary>
		/// Five strings are converted and released in argument order, and the engine's bool from
		/// UpdateContact is returned after all of them are freed.
		/// </summary>
		public unsafe bool UpdateContactListW(string user, string oldNumber, string newNumber, string firstName, string lastName){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			std.basic_string oldNumber8 = default(std.basic_string);
			MarshalStringToUtf8(oldNumber, &oldNumber8);
			std.basic_string newNumber8 = default(std.basic_string);
			MarshalStringToUtf8(newNumber, &newNumber8);
			std.basic_string firstName8 = default(std.basic_string);
			MarshalStringToUtf8(firstName, &firstName8);
			std.basic_string lastName8 = default(std.basic_string);
			MarshalStringToUtf8(lastName, &lastName8);
			bool retVal = m_mainApp->UpdateContact(&user8, &oldNumber8, &newNumber8, &firstName8, &lastName8);
			std.basic_string.Release(&user8);
			std.basic_string.Release(&oldNumber8);
			std.basic_string.Release(&newNumber8);
			std.basic_string.Release(&firstName8);
			std.basic_string.Release(&lastName8);
			return retVal;
		}
		/// <summary>
		/// sync passes through as a bool next to the converted jid.
		/// </summary>
		public unsafe void TrySynchronizationW(string jid, bool sync){
			std.basic_string jid8 = default(std.basic_string);
			MarshalStringToUtf8(jid, &jid8);
			m_mainApp->TrySynchronization(&jid8, sync);
			std.basic_string.Release(&jid8);
		}
		/// <summary>
		/// The engine's pointer is handed back as is, with no copy; the engine writes the count
		/// through the caller's pointer, so the caller must pass the address of a real int.
		/// </summary>
		public unsafe sbyte* GetCallFromDb(string user, int direction, int* count){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			sbyte* retVal = m_mainApp->GetCallFromDb(&user8, direction, count);
			std.basic_string.Release(&user8);
			return retVal;
		}
		/// <summary>
		/// Same as GetCallFromDb but returns a char pointer; only the user string is converted, and
		/// nothing is copied here.
		/// </summary>
		public unsafe char* GetContactsListW(string user, int* count){
			std.basic_string user8 = default(std.basic_string);
			MarshalStringToUtf8(user, &user8);
			char* retVal = m_mainApp->GetContactsList(&user8, count);
			std.basic_string.Release(&user8);
			return retVal;
		}
		/// <summary>
		/// id, pwd and deviceType are converted in that order; delay passes unchanged.
		/// </summary>
		public unsafe void SetDeviceInfo(string id, string pwd, string deviceType, bool delay){
			std.basic_string id8 = default(std.basic_string);
			MarshalStringToUtf8(id, &id8);
			std.basic_string pwd8 = default(std.basic_string);
			MarshalStringToUtf8(pwd, &pwd8);
			std.basic_string deviceType8 = default(std.basic_string);
			MarshalStringToUtf8(deviceType, &deviceType8);
			m_mainApp->SetDeviceInfo(&id8, &pwd8, &deviceType8, delay);
			std.basic_string.Release(&id8);
			std.basic_string.Release(&pwd8);
			std.basic_string.Release(&deviceType8);
		}
		/// <summary>
		/// No string arguments, so nothing is converted or released; count and the returned pointer
		/// pass straight between caller and engine.
		/// </summary>
		public unsafe char* GetInputAudioDeviceWrapper(int* count){
			return m_mainApp->GetAudioInputDevices(count);
		}
		public unsafe char* GetOutputAudioDeviceWrapper(int* count){
			return m_mainApp->GetAudioOutputDevices(count);
		}
		public unsafe char* GetVideoDeviceWrapper(int* count){
			return m_mainApp->GetVideoDevices(count);
		}
		/// <summary>
		/// The engine's result is copied into a managed string here, unlike the device list
		/// wrappers just above.
		/// </summary>
		public unsafe string GetDeviceUniqueID(){
			return new string(m_mainApp->GetDeviceUniqueID());
		}
		/// <summary>
		/// One engine invitation per list entry, in list order: an empty list sends none, a
		/// repeated address is invited twice, and a null list throws NullReferenceException at the
		/// foreach.
		/// </summary>
		public void InviteFriendsToGroupChat(List<string> friends, string roomJid){
			foreach(string friend in friends)
				InviteToGroupChat(friend, roomJid);
		}
		/// <summary>
		/// Both locals are declared before either is filled; the release order still matches the
		/// conversion order.
		/// </summary>
		private unsafe void InviteToGroupChat(string friendJid, string roomJid){
			std.basic_string friend8 = default(std.basic_string);
			std.basic_string room8 = default(std.basic_string);
			MarshalStringToUtf8(friendJid, &friend8);
			MarshalStringToUtf8(roomJid, &room8);
			m_mainApp->InviteToGroupChat(&friend8, &room8);
			std.basic_string.Release(&friend8);
			std.basic_string.Release(&room8);
		}
		public unsafe void RegisterSip(SIPInfo info){
			// The engine's SIP settings are cleared first, so only the entries of this info's map
			// are present when registration runs; without it, keys sent by an earlier call could
			// remain.
			m_mainApp->ClearSipSettings();
			// The map is read by index from 0 to size() - 1. For a map of two entries,
			// AddSipSetting is called twice and then RegisterSip once.
			for(int i = 0; i < info.m_settingsMap.size(); i++){
				// key and val start null for each entry and GetAt overwrites them by reference.
				string key = null, val = null;
				info.m_settingsMap.GetAt(i, ref key, ref val);
				std.basic_string key8 = default(std.basic_string);
				std.basic_string val8 = default(std.basic_string);
				MarshalStringToUtf8(key, &key8);
				MarshalStringToUtf8(val, &val8);
				m_mainApp->AddSipSetting(&key8, &val8);
				std.basic_string.Release(&key8);
				std.basic_string.Release(&val8);
			}
			// Server, gateway and the disable flag are sent only after every setting, so the
			// engine already holds the whole map when RegisterSip is called.
			std.basic_string server8 = default(std.basic_string);
			std.basic_string gateway8 = default(std.basic_string);
			MarshalStringToUtf8(info.m_server, &server8);
			MarshalStringToUtf8(info.m_sipGateway, &gateway8);
			m_mainApp->RegisterSip(&server8, &gateway8, info.m_disable);
			std.basic_string.Release(&server8);
			std.basic_string.Release(&gateway8);
		}
		/// <summary>
		/// Leaves items null when the engine has no manifest, because callers read items[0].
		/// </summary>
		public unsafe void GetMainFestItemList(ref ManifestStruct[] items){
			// The count is fetched once and fixes the size of the array.
			int count = m_mainApp->GetManifestCount();
			if(count <= 0)
				return;
			// A new array replaces whatever the caller passed, but only when count is positive.
			// With count 3, indices 0, 1 and 2 each get one GetManifestItem call.
			items = new ManifestStruct[count];
			for(int i = 0; i < count; i++){
				// The locals are reset on every pass, so a field the engine does not write for an
				// item stays zero instead of keeping the previous item's value.
				int fileType = 0, size = 0, width = 0, height = 0;
				sbyte* name = null;
				// The engine writes through five out pointers; name receives a pointer to engine
				// text, which is copied into FileName right away.
				m_mainApp->GetManifestItem(i, &fileType, &name, &size, &width, &height);
				items[i].FileType = fileType;
				items[i].FileName = new string(name);
				items[i].size = size;
				items[i].width = width;
				items[i].height = height;
			}
		}
		public unsafe void GetGatewayItems(ref List<SipGatewayItem> items){
			// Appends to the caller's list without clearing it, so two calls add the gateways
			// twice; the list must not be null.
			int count = m_mainApp->GetGatewayCount();
			for(int i = 0; i < count; i++){
				sbyte* jid = null;
				sbyte* name = null;
				// An index for which the engine reports failure is skipped: with count 3 and index
				// 1 failing, two items are added.
				if(!m_mainApp->GetGatewayItem(i, &jid, &name))
					continue;
				SipGatewayItem item = new SipGatewayItem();
				item.m_jid = new string(jid);
				item.m_name = new string(name);
				items.Add(item);
			}
		}
		/// <summary>
		/// The caller passes a SIPInfo without a settings map, so the map is created here.
		/// </summary>
		public unsafe void GetSipInfo(ref SIPInfo info){
			sbyte* server = null;
			sbyte* gateway = null;
			bool disable = false, registered = false;
			// The map is made before the engine call, so a caller still gets an empty map when
			// GetSipInfo fails; server, gateway and the two flags are then left as passed in.
			info.m_settingsMap = new MelvizoMap();
			if(!m_mainApp->GetSipInfo(&server, &gateway, &disable, &registered))
				return;
			info.m_server = new string(server);
			info.m_sipGateway = new string(gateway);
			info.m_disable = disable;
			info.m_registered = registered;
			// Settings are read only once the main info has succeeded; an entry that fails is
			// skipped and the loop goes on.
			int count = m_mainApp->GetSipSettingCount();
			for(int i = 0; i < count; i++){
				sbyte* key = null;
				sbyte* val = null;
				if(m_mainApp->GetSipSetting(i, &key, &val))
					info.m_settingsMap.push_back(new string(key), new string(val));
			}
		}
		public unsafe void GetReceivedSipLogs(ref List<SipLog> logs){
			// Appends to the caller's list; an entry is added only when GetSipLog succeeds, its
			// three strings copied at once and incoming taken as is.
			int count = m_mainApp->GetSipLogCount();
			for(int i = 0; i < count; i++){
				sbyte* start = null;
				sbyte* duration = null;
				sbyte* number = null;
				bool incoming = false;
				if(m_mainApp->GetSipLog(i, &start, &duration, &number, &incoming))
					logs.Add(new SipLog(new string(start), new string(duration), new string(number), incoming));
			}
		}
		public unsafe void GetAvailableMediaEntry(ref List<AvailableMediaEntryClass> entries){
			// Same count-and-index pattern: entries are appended, and indices the engine reports
			// as failed are left out.
			int count = m_mainApp->GetMediaEntryCount();
			for(int i = 0; i < count; i++){
				uint label = 0;
				int type = 0, status = 0;
				if(!m_mainApp->GetMediaEntry(i, &label, &type, &status))
					continue;
				AvailableMediaEntryClass entry = new AvailableMediaEntryClass();
				entry.label = label;
				// The int-to-enum casts are not range-checked; C# lets an enum hold a value with
				// no named member, so any engine number is stored as it is.
				entry.type = (type_t) type;
				entry.status = (status_t) status;
				entries.Add(entry);
			}
		}
	}
}
