using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using BelsaTo;
using Xunit;

namespace Melvizo.Tests
{
	// The wrapper's purposes (jobs.md, part 002, L1-L14) through MainAppWrapper with the engine
	// stand-in behind it, as MainApp drives them.
	public class MainAppWrapperTests
	{
		const string BobFull = "bob@talkserver.example/standin";

		// L1: nothing arrives during start-up; callbacks come after the first call; Dispose stops them.
		[Fact]
		public void StartUp_fires_nothing_until_called_and_Dispose_ends_the_engine()
		{
			using (EngineHarness h = new EngineHarness())
			{
				Thread.Sleep(300);
				Assert.Empty(h.Events);
				h.Login();
				h.WaitFor("main", 201);
				h.Wrapper.SendMessage(EngineHarness.Bob, "ping");
				h.Wrapper.Dispose();
				int count = h.Events.Length;
				Thread.Sleep(600);
				Assert.Equal(count, h.Events.Length);
				Assert.DoesNotContain(h.Events, e => e.Code == 203);
				h.Wrapper.Dispose();
			}
		}

		// L2: login, its state changes and the account values read back.
		[Fact]
		public void Login_opens_the_session_and_reports_the_account()
		{
			using (EngineHarness h = new EngineHarness())
			{
				h.Login();
				EngineEvent open = h.WaitFor("main", 208, e => e.N[0] == 3);
				EngineEvent loggedIn = h.WaitFor("main", 201);
				EngineEvent[] events = h.Events;
				Assert.Equal(2, events.First(e => e.Code == 208).N[0]);
				Assert.True(Array.IndexOf(events, open) < Array.IndexOf(events, loggedIn));
				Assert.Equal("alice@talkserver.example/Melvizo", h.Wrapper.GetMyJidW());
				Assert.Equal("talkserver.example", h.Wrapper.GetServer());
				Assert.Equal("talkserver.example", h.Wrapper.GetHostW());
				Assert.Equal("Melvizo", h.Wrapper.GetResourceW());

				h.Clear();
				h.Wrapper.DoLogOut();
				EngineEvent loggedOut = h.WaitFor("main", 202);
				Assert.Equal(0, loggedOut.N[0]);
				Assert.Equal("1", loggedOut.S[3]);
			}
		}

		// L2: a wrong password and a name already in use end with the codes the app maps to messages;
		// the retry DoLogin(false) uses the credentials of the last login.
		[Fact]
		public void Login_refusals_give_their_codes_and_retry_reuses_the_credentials()
		{
			using (EngineHarness h = new EngineHarness())
			{
				h.Login(password: "wrong");
				EngineEvent refused = h.WaitFor("main", 202);
				Assert.Equal(4, refused.N[0]);
				Assert.Equal("0", refused.S[3]);
				Assert.Contains(h.Events, e => e.Code == 208 && e.N[0] == 4);
				Assert.DoesNotContain(h.Events, e => e.Code == 201);

				h.Clear();
				h.Login("bob", "whatever", true);
				Assert.Equal(13, h.WaitFor("main", 202).N[0]);

				h.Clear();
				h.Login("newcomer", "fresh", true);
				h.WaitFor("main", 201);
				h.Clear();
				h.Wrapper.ClearJabberW();
				h.Wrapper.DoLogin(false);
				h.WaitFor("main", 201);
				Assert.Equal("newcomer@talkserver.example/Melvizo", h.Wrapper.GetMyJidW());
			}
		}

		// L2: a Google account signs in with the token from the Google callback, called off the
		// caller's thread; no token means the login is refused.
		[Fact]
		public void Google_login_takes_the_token_path()
		{
			using (EngineHarness h = new EngineHarness())
			{
				int callerThread = Thread.CurrentThread.ManagedThreadId, tokenThread = 0;
				IntPtr token = Marshal.StringToHGlobalAnsi("token-1");
				h.Google = (code, user, pass) => { tokenThread = Thread.CurrentThread.ManagedThreadId; return user == "carl@gmail.com" ? token : IntPtr.Zero; };
				h.Wrapper.SetServerAndPort("talk.google.com", 5222, false);
				h.Wrapper.SetHost("gmail.com");
				h.Wrapper.DoLogin("carl@gmail.com", "pw", false);
				h.WaitFor("main", 201);
				Assert.Contains(h.Events, e => e.Code == 208 && e.N[0] == 5);
				Assert.Equal("token-1", h.WaitFor("google", 1).S[0]);
				Assert.NotEqual(callerThread, tokenThread);
				Marshal.FreeHGlobal(token);

				h.Clear();
				h.Wrapper.DoLogin("nobody@gmail.com", "pw", false);
				Assert.Equal(4, h.WaitFor("main", 202).N[0]);
			}
		}

		// L2: the new password is the one the server accepts next time; an empty one is refused.
		[Fact]
		public void ChangePassword_takes_effect_at_the_next_login()
		{
			using (EngineHarness h = new EngineHarness())
			{
				h.Login("carol", "carol-pw");
				h.WaitFor("main", 201);
				h.Wrapper.ChangePassword("carol@talkserver.example/Melvizo", "");
				h.WaitFor("main", 351);
				h.Wrapper.ChangePassword("carol@talkserver.example/Melvizo", "new-pw");
				h.WaitFor("main", 350);
				h.Wrapper.DoLogOut();
				h.WaitFor("main", 202);
				h.Clear();
				h.Login("carol", "carol-pw");
				Assert.Equal(4, h.WaitFor("main", 202).N[0]);
				h.Clear();
				h.Login("carol", "new-pw");
				h.WaitFor("main", 201);
			}
		}

		// L3: the own status is reported back at the next login; a buddy's change arrives as 204.
		[Fact]
		public void Own_status_comes_back_at_login_and_buddy_presence_changes_arrive()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.SetMyStatusWrapper(4, "In a meeting");
				h.Wrapper.BroadcastHash("abc");
				h.Wrapper.DoLogOut();
				h.WaitFor("main", 202);
				h.Clear();
				h.Login();
				EngineEvent status = h.WaitFor("main", 282);
				Assert.Equal("In a meeting", status.S[1]);
				Assert.Equal("4", status.S[3]);

				EnginePeer.ChangesPresence(EngineHarness.Bob, 3, "Lunch");
				EngineEvent away = h.WaitFor("status", 204, e => e.S[0] == BobFull && e.N[0] == 3);
				Assert.Equal(BobFull, away.S[0]);
				Assert.Equal("Lunch", away.S[1]);
			}
		}

		// L4: the roster follows MSG_LOGGEDIN, and presence only for subscribed buddies who are online.
		[Fact]
		public void Roster_and_presence_follow_login()
		{
			using (EngineHarness h = new EngineHarness())
			{
				h.Login();
				h.WaitFor("main", 200);
				Thread.Sleep(100);
				EngineEvent[] events = h.Events;
				int loggedIn = Array.FindIndex(events, e => e.Code == 201);
				EngineEvent[] buddies = events.Where(e => e.Code == 205).ToArray();
				Assert.Equal(5, buddies.Length);
				Assert.True(Array.IndexOf(events, buddies[0]) > loggedIn);
				EngineEvent bob = buddies.First(e => e.S[0] == EngineHarness.Bob);
				Assert.Equal(new[] { "Bob Builder", "Friends", "both" }, new[] { bob.S[1], bob.S[2], bob.S[3] });
				Assert.Equal("none", buddies.First(e => e.S[0] == "erin@talkserver.example").S[3]);
				string[] present = events.Where(e => e.Code == 204).Select(e => e.S[0]).ToArray();
				Assert.Equal(new[] { BobFull, "carol@talkserver.example/standin", "jose@talkserver.example/standin" }, present);
				EngineEvent bobPresence = events.First(e => e.Code == 204 && e.S[0] == BobFull);
				Assert.Equal(new long[] { 5, 1, 1, 1, 1 }, bobPresence.N);
			}
		}

		// L4: add, rename, remove, and a subscription request answered.
		[Fact]
		public void Buddies_are_added_renamed_removed_and_subscriptions_answered()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.AddBuddyW("3001@voip-switch.example", "");
				EngineEvent added = h.WaitFor("main", 205);
				Assert.Equal(new[] { "3001@voip-switch.example", "3001", "both" }, new[] { added.S[0], added.S[1], added.S[3] });
				h.WaitFor("status", 204, e => e.S[0].StartsWith("3001@"));

				h.Clear();
				h.Wrapper.AddBuddyW("stranger@elsewhere.example", "Stranger");
				Assert.Equal("none", h.WaitFor("main", 205).S[3]);

				h.Clear();
				h.Wrapper.AddBuddyW(EngineHarness.Bob, "Bobby");
				EngineEvent renamed = h.WaitFor("main", 205);
				Assert.Equal(new[] { "Bobby", "Friends", "both" }, new[] { renamed.S[1], renamed.S[2], renamed.S[3] });

				h.Clear();
				h.Wrapper.DeleteBuddyW(EngineHarness.Bob);
				EnginePeer.AsksToSubscribe("newfriend@elsewhere.example");
				Assert.Equal("newfriend@elsewhere.example/standin", h.WaitFor("main", 206).S[0]);
				Assert.DoesNotContain(h.Events, e => e.Code == 205);
				h.Wrapper.SendSubSciptionAction("newfriend@elsewhere.example", true);
				h.Wrapper.AddBuddyW("newfriend@elsewhere.example", "");
				Assert.Equal("both", h.WaitFor("main", 205).S[3]);

				h.Wrapper.DoLogOut();
				h.WaitFor("main", 202);
				h.Clear();
				h.Login();
				h.WaitFor("main", 200);
				Assert.DoesNotContain(h.Events, e => e.Code == 205 && e.S[0] == EngineHarness.Bob);
			}
		}

		// L5: a message to one's own JID comes back as received; an echo buddy writes back; every
		// sent message is logged; text written by a buddy arrives.
		[Fact]
		public void Messages_are_logged_and_a_message_to_self_comes_back()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.SendMessage(EngineHarness.Me, "note to self");
				EngineEvent self = h.WaitFor("main", 203);
				Assert.Equal("alice@talkserver.example/Melvizo", self.S[0]);
				Assert.Equal("note to self", self.S[3]);
				Assert.Equal(0, self.N[0]);

				h.Wrapper.SendMessage(EngineHarness.Bob, "ping");
				Assert.Equal("ping", h.WaitFor("main", 203, e => e.S[0] == BobFull).S[3]);
				h.Wrapper.SendMessage("carol@talkserver.example", "no echo here");
				EnginePeer.Writes("carol@talkserver.example", "hello alice");
				Assert.Equal("hello alice", h.WaitFor("main", 203, e => e.S[0].StartsWith("carol@")).S[3]);

				Assert.Equal(new[] { "alice@talkserver.example -> alice@talkserver.example: note to self",
					"alice@talkserver.example -> bob@talkserver.example: ping",
					"alice@talkserver.example -> carol@talkserver.example: no echo here" }, EnginePeer.MessageLog());
				Assert.False(h.Wrapper.HasUnreadMessagesW("alice"));
			}
		}

		// Text with non-ASCII characters crosses the wrapper both ways intact (UTF-8 in, UTF-8 and
		// UTF-16 out).
		[Fact]
		public void Non_ascii_text_crosses_the_wrapper_intact()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				const string text = "Grüße, José! Привет ✓ 日本";
				h.Wrapper.SendMessage(EngineHarness.Me, text);
				Assert.Equal(text, h.WaitFor("main", 203).S[3]);
				Assert.EndsWith(text, EnginePeer.MessageLog().Single());

				h.Wrapper.AddContactToDatabaseW("alice", "0049301234", "Jürgen", "Ørsted");
				Assert.Equal("Jürgen Ørsted", h.Wrapper.GetContactNameW("alice", "0049301234"));
				unsafe
				{
					int count = 0;
					char* list = h.Wrapper.GetContactsListW("alice", &count);
					Assert.Equal(1, count);
					Assert.Equal("Jürgen", Marshal.PtrToStringUni((IntPtr)(list + "0049301234".Length + 1)));
					h.Wrapper.MyFreeW(list);
				}
			}
		}

		// L6: a room is created, the buddy invited joins, group messages are reflected; an invitation
		// from a buddy arrives with the inviter and the room.
		[Fact]
		public void Group_chat_room_is_joined_invited_and_written_to()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.SetPmucDomain("groupchat.talkserver.example");
				h.Wrapper.JoinRoom("", EngineHarness.Bob);
				EngineEvent joined = h.WaitFor("main", 356);
				Assert.Equal("private-chat-1@groupchat.talkserver.example", joined.S[0]);
				Assert.Equal(EngineHarness.Bob, joined.S[1]);

				string room = joined.S[0];
				h.Wrapper.InviteFriendsToGroupChat(new List<string> { EngineHarness.Bob }, room);
				h.WaitFor("status", 357, e => e.S[0] == room + "/bob_talkserver.example");
				Assert.Contains(h.Events, e => e.Code == 357 && e.S[0] == room + "/alice_talkserver.example" && e.N[1] == 1);

				h.Wrapper.SendGroupMessage(room, "hi all");
				EngineEvent mine = h.WaitFor("main", 203, e => e.S[0] == room + "/alice_talkserver.example");
				Assert.Equal(2, mine.N[0]);
				Assert.Equal("hi all", h.WaitFor("main", 203, e => e.S[0] == room + "/bob_talkserver.example").S[3]);
				h.Wrapper.LeaveMucPublic(room);

				EnginePeer.InvitesToRoom(EngineHarness.Bob, "party@groupchat.talkserver.example");
				EngineEvent invite = h.WaitFor("main", 355);
				Assert.Equal(new[] { EngineHarness.Bob, "party@groupchat.talkserver.example" }, new[] { invite.S[0], invite.S[1] });
				List<AvailableMediaEntryClass> media = new List<AvailableMediaEntryClass>();
				h.Wrapper.GetAvailableMediaEntry(ref media);
				Assert.Empty(media);
			}
		}

		// L7: the own picture is stored and handed back at login; a buddy's avatar is written to the
		// path asked for and matches the photo hash of the buddy's presence.
		[Fact]
		public void VCards_store_and_hand_out_avatars_per_jid()
		{
			using (EngineHarness h = new EngineHarness())
			{
				h.Login();
				string hash = h.WaitFor("status", 204, e => e.S[0] == BobFull).S[3];
				h.WaitFor("main", 200);
				string bobPath = Path.Combine(h.Dir, EngineHarness.Bob);
				h.Wrapper.GetBuddyVCard(EngineHarness.Bob, bobPath);
				EngineEvent bob = h.WaitFor("main", 274);
				Assert.Equal(new[] { EngineHarness.Bob, bobPath }, new[] { bob.S[0], bob.S[1] });
				using (SHA1 sha = SHA1.Create())
					Assert.Equal(hash, BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(bobPath))).Replace("-", "").ToLowerInvariant());

				string picture = Path.Combine(h.Dir, "me.png");
				File.WriteAllBytes(picture, new byte[] { 1, 2, 3, 4 });
				h.Clear();
				h.Wrapper.SetVCardWrapper(picture, "alice@talkserver.example/Melvizo", "", "", true);
				h.WaitFor("main", 275);
				string folder = h.Dir + Path.DirectorySeparatorChar;
				h.Wrapper.GetMyVCardWrapper("alice@talkserver.example/Melvizo", folder);
				EngineEvent mine = h.WaitFor("main", 274);
				Assert.Equal(folder + EngineHarness.Me + ".jpg", mine.S[1]);
				Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(mine.S[1]));
			}
		}

		// L8: an outgoing video call is answered and sends frames; hold, resume and hang up; an
		// incoming call is accepted, and one hung up by the caller ends.
		[Fact]
		public unsafe void Calls_go_through_their_states_with_a_test_frame()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.SendVolume(70);
				h.Wrapper.MakeCall(EngineHarness.Bob, 1);
				Assert.Equal(1, h.WaitFor("call", 246).N[0]);
				Assert.Equal(BobFull, h.WaitFor("focus", 243).S[0]);
				h.WaitFor("call", 248);
				Assert.Equal("320", h.WaitFor("main", 252, e => e.N[0] == 1).S[0]);
				h.WaitFor("main", 271);
				byte* buffer = null;
				int height = 0, width = 0;
				Assert.True(h.Wrapper.GetVideoBufferWrapper(&buffer, &height, &width));
				Assert.Equal(new[] { 240, 320 }, new[] { height, width });
				Assert.Equal(0xFFFF, *(ushort*)buffer);
				Assert.True(h.Wrapper.GetVideoBufferWrapperSent(&buffer, &height, &width));
				h.WaitFor("quality", 326);
				h.Wrapper.MuteAudio(BobFull);
				h.Wrapper.UnMuteAudio(BobFull);

				h.Clear();
				h.Wrapper.HoldCall(BobFull);
				EngineEvent held = h.WaitFor("focus", 243);
				Assert.Equal(new[] { null, BobFull }, held.S);
				Assert.False(h.Wrapper.GetVideoBufferWrapper(&buffer, &height, &width));
				h.Clear();
				h.Wrapper.MakeCall(EngineHarness.Bob, 1);
				Assert.Equal(BobFull, h.WaitFor("focus", 243).S[0]);
				h.Wrapper.HangUp(EngineHarness.Bob);
				h.WaitFor("call", 244);
				Assert.DoesNotContain(h.Events, e => e.Code == 246);

				h.Clear();
				EnginePeer.Calls("carol@talkserver.example", false);
				EngineEvent ring = h.WaitFor("call", 249);
				Assert.Equal(new[] { "carol@talkserver.example/standin", null, null }, ring.S);
				h.Wrapper.AcceptCall(ring.S[0]);
				h.WaitFor("call", 247);
				Assert.Equal(ring.S[0], h.WaitFor("focus", 243).S[0]);
				EnginePeer.HangsUp("carol@talkserver.example");
				h.WaitFor("call", 245);

				h.Clear();
				EnginePeer.Calls("jose@talkserver.example", true);
				h.WaitFor("call", 249);
				h.Wrapper.DenyCall("jose@talkserver.example");
				Assert.Equal(1, h.WaitFor("call", 244).N[0]);
			}
		}

		// L9: device lists come back as UTF-16 strings; the preferred settings are read back.
		[Fact]
		public unsafe void Devices_are_listed_and_preferred_settings_read_back()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				int count = 0;
				char* list = h.Wrapper.GetVideoDeviceWrapper(&count);
				Assert.Equal(2, count);
				Assert.Equal("Stand-in Camera", Marshal.PtrToStringUni((IntPtr)list));
				Assert.Equal("Stand-in Second Camera", Marshal.PtrToStringUni((IntPtr)(list + "Stand-in Camera".Length + 1)));
				h.Wrapper.MyFreeW(list);
				list = h.Wrapper.GetInputAudioDeviceWrapper(&count);
				Assert.Equal("Stand-in Microphone", Marshal.PtrToStringUni((IntPtr)list));
				h.Wrapper.MyFreeW(list);

				h.Wrapper.SetPrefferedSettingsWrapper("Stand-in Second Camera", 2, null, "Stand-in Speaker");
				Assert.Equal("Stand-in Second Camera", h.Wrapper.GetSelectedVideoW());
				Assert.Equal(2, h.Wrapper.GetSelectedVideoQualityW());
				Assert.Equal("", h.Wrapper.GetSelectedAudioInputDeviceW());
				Assert.Equal("Stand-in Speaker", h.Wrapper.GetSelectedAudioOutputDeviceW());
			}
		}

		// L10: files offered to a buddy go through; a file offered by a buddy is accepted into the
		// folder, another is denied.
		[Fact]
		public void Files_are_sent_received_and_denied()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				ManifestStruct[] items = null;
				h.Wrapper.GetMainFestItemList(ref items);
				Assert.Null(items);

				File.WriteAllBytes(Path.Combine(h.Dir, "report.txt"), new byte[2048]);
				h.Wrapper.AddFileToListW("report.txt");
				h.Wrapper.FileSendW(EngineHarness.Bob, h.Dir);
				EngineEvent init = h.WaitFor("file", 321);
				Assert.Equal(new[] { BobFull, "2 KB" }, new[] { init.S[1], init.S[2] });
				Assert.Equal(new long[] { 0, 1, 0, 0, 1 }, init.N.Skip(1).ToArray());
				h.Wrapper.GetMainFestItemList(ref items);
				Assert.Equal("report.txt", items[0].FileName);
				Assert.Equal(2048, items[0].size);
				Assert.Equal(new[] { "report.txt", BobFull }, h.WaitFor("file", 319, e => e.N[1] == 2).S.Take(2));
				h.WaitFor("file", 320, e => e.N[1] == 100);
				h.WaitFor("file", 319, e => e.N[1] == 7);

				h.Clear();
				int id = EnginePeer.OffersFile(EngineHarness.Bob, "photo.png", new byte[] { 9, 8, 7 });
				EngineEvent offer = h.WaitFor("file", 321);
				Assert.Equal(new long[] { id, 1, 0, 0, 1, 1 }, offer.N);
				Assert.Equal("photo.png", offer.S[0]);
				string inbox = Path.Combine(h.Dir, "in");
				Directory.CreateDirectory(inbox);
				h.Wrapper.AcceptIncomingFile(id, inbox);
				h.WaitFor("file", 319, e => e.N[1] == 7);
				Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(Path.Combine(inbox, "photo.png")));

				int other = EnginePeer.OffersFile(EngineHarness.Bob, "big.zip", new byte[10]);
				h.WaitFor("file", 321, e => e.N[0] == other);
				h.Wrapper.DenyIncomingFileW(other);
				h.WaitFor("file", 319, e => e.N[0] == other && e.N[1] == 5);
				int third = EnginePeer.OffersFile(EngineHarness.Bob, "late.txt", new byte[1]);
				EnginePeer.CancelsFile(third);
				h.WaitFor("file", 319, e => e.N[0] == third && e.N[1] == 6);
			}
		}

		// L11: the provider list, the registration form, registration as the gateway's presence, a
		// dialled call reported through the gateway's messages, and the SIP log.
		[Fact]
		public void Sip_gateway_registers_dials_and_logs()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				const string sip = "sip@voip-switch.example";
				h.Wrapper.GetSip(sip);
				h.WaitFor("main", 345);
				List<SipGatewayItem> gateways = new List<SipGatewayItem>();
				h.Wrapper.GetGatewayItems(ref gateways);
				Assert.Equal(new[] { "VoIP One", "CallFar" }, gateways.Select(g => g.m_name));
				h.Wrapper.GetSip("sip@nowhere.example");
				h.WaitFor("main", 354);

				h.Wrapper.InitSip(sip, gateways[0].m_jid);
				h.WaitFor("main", 346);
				SIPInfo info = new SIPInfo();
				h.Wrapper.GetSipInfo(ref info);
				Assert.Equal(new[] { "username", "password" }, new[] { info.m_settingsMap.GetKey(0), info.m_settingsMap.GetKey(1) });
				Assert.Equal(gateways[0].m_jid, info.m_sipGateway);

				info.m_settingsMap.push_back("username", "4471001");
				info.m_settingsMap.push_back("password", "wrong");
				h.Wrapper.RegisterSip(info);
				h.WaitFor("main", 349);
				Assert.Equal(0, h.WaitFor("status", 204).N[1]);

				h.Clear();
				info.m_settingsMap.push_back("password", "sip-secret");
				h.Wrapper.UnregisterSip(sip);
				h.Wrapper.RegisterSip(info);
				Assert.Equal(new[] { sip, "SIP", "both" }, new[] { h.WaitFor("main", 205).S[0], h.WaitFor("main", 205).S[1], h.WaitFor("main", 205).S[3] });
				Assert.Equal(1, h.WaitFor("status", 204).N[1]);

				h.Wrapper.MakeSipCallWrap(sip, 0, "004930123456");
				h.WaitFor("call", 246);
				h.WaitFor("main", 203, e => e.S[3] == "callstate_proceeding");
				h.WaitFor("call", 248);
				h.WaitFor("main", 203, e => e.S[3] == "callstate_answered");
				string[] states = h.Events.Where(e => e.Code == 203).Select(e => e.S[3]).ToArray();
				Assert.Equal(new[] { "callstate_calling", "callstate_proceeding", "callstate_answered" }, states);
				h.Wrapper.SendMessage(sip, "+5");
				h.Wrapper.HangUp(sip);
				h.WaitFor("call", 244);
				h.Wrapper.GetSipLogs(sip);
				h.WaitFor("main", 353);
				List<SipLog> logs = new List<SipLog>();
				h.Wrapper.GetReceivedSipLogs(ref logs);
				Assert.Equal("004930123456", logs.Single().m_numberStr);
				Assert.False(logs[0].m_in);
				Assert.Empty(EnginePeer.MessageLog());

				h.Clear();
				EnginePeer.SipCalls("00441234");
				Assert.Equal(new[] { sip + "/sip", "00441234", "00441234" }, h.WaitFor("call", 249).S);
				h.Wrapper.DenyCall(sip);
				h.WaitFor("call", 244);

				h.Clear();
				h.Wrapper.UnregisterSip(sip);
				Assert.Equal(0, h.WaitFor("status", 204).N[1]);
			}
		}

		// L12: calls written by the app are read back by direction; a missed call stays unseen until
		// marked; contacts are added, edited, looked up and deleted.
		[Fact]
		public unsafe void Call_log_and_contacts_are_stored_and_read_back()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				int count = -1;
				Assert.True(h.Wrapper.GetCallFromDb("alice", 1, &count) == null);
				Assert.Equal(0, count);
				h.Wrapper.AddCallToDb("alice", "bob", 1, 1, "2026-12-14 10:00:00", "00:00:00", false, false);
				h.Wrapper.AddCallToDb("alice", "carol", 0, 3, "2026-12-14 11:00:00", "00:02:05", false, true);
				Assert.True(h.Wrapper.HasUnseenMissedCallsW("alice"));

				sbyte* rows = h.Wrapper.GetCallFromDb("alice", 1, &count);
				Assert.Equal(1, count);
				List<string> fields = new List<string>();
				sbyte* p = rows;
				while (*p != 0)
				{
					string s = Marshal.PtrToStringAnsi((IntPtr)p);
					fields.Add(s);
					p += s.Length + 1;
				}
				h.Wrapper.MyFreeW(rows);
				Assert.Equal(new[] { "bob", "00:00:00", "2026-12-14 10:00:00", "0", "1", "0" }, fields.Take(6));
				int pk = int.Parse(fields[6]);

				Assert.False(h.Wrapper.UpdateDatabaseW("alice", "CALL", 9999));
				Assert.True(h.Wrapper.UpdateDatabaseW("alice", "CALL", pk));
				h.WaitFor("main", 318);
				Assert.False(h.Wrapper.HasUnseenMissedCallsW("alice"));
				h.Wrapper.DelRecords("alice", "CALL_LOG", "ALL", 3, -1);
				Assert.True(h.Wrapper.GetCallFromDb("alice", 3, &count) == null);

				h.Wrapper.AddContactToDatabaseW("alice", "0044123", "Ann", "Lee");
				Assert.True(h.Wrapper.IsContactW("alice", "0044123"));
				Assert.Equal("0099", h.Wrapper.GetContactNameW("alice", "0099"));
				Assert.True(h.Wrapper.UpdateContactListW("alice", "0044123", "0044999", "Anne", "Lee"));
				Assert.False(h.Wrapper.UpdateContactListW("alice", "0044123", "1", "x", "y"));
				Assert.Equal("Anne Lee", h.Wrapper.GetContactNameW("alice", "0044999"));
				h.Wrapper.DeleteContactW("alice", "ALL");
				Assert.False(h.Wrapper.IsContactW("alice", "0044999"));
				Assert.True(h.Wrapper.GetContactsListW("alice", &count) == null);
			}
		}

		// L13: the licence server refuses every request at once and never sends licence data.
		[Fact]
		public void Licence_requests_are_refused()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.GetDeviceInfo();
				EngineEvent refused = h.WaitFor("main", 363);
				Assert.False(string.IsNullOrEmpty(refused.S[1]));
				h.Clear();
				h.Wrapper.SetDeviceInfo("user-1", "pw", "XP");
				h.WaitFor("main", 363);
				Thread.Sleep(200);
				Assert.DoesNotContain(h.Events, e => e.Code == 361 || e.Code == 362 || e.Code == 364);
				Assert.False(string.IsNullOrEmpty(h.Wrapper.GetDeviceUniqueID()));
			}
		}

		// L14: the skin calls reach the engine and need no answer.
		[Fact]
		public void Skin_calls_reach_the_engine()
		{
			using (EngineHarness h = new EngineHarness().LoggedIn())
			{
				h.Wrapper.GetSkinW();
				h.Wrapper.SetSkinDataW("3");
				Assert.Contains("skin set 3", EnginePeer.ActivityLog());
				Thread.Sleep(200);
				Assert.Empty(h.Events);
			}
		}

		[Fact]
		public void MelvizoMap_replaces_on_add()
		{
			MelvizoMap map = new MelvizoMap();
			map.push_back("a", "1");
			map.push_back("b", "2");
			map.push_back("c", "3");
			map.push_back("a", "x");
			Assert.Equal(3, map.size());
			Assert.Equal(new[] { "b", "c", "a" }, new[] { map.GetKey(0), map.GetKey(1), map.GetKey(2) });
			Assert.Equal("x", map.GetVal(2));
			Assert.Equal(-1, map.find("A"));
		}

		[Fact]
		public void AvailableMediaEntry_tables_follow_the_enums()
		{
			AvailableMediaEntryClass entry = new AvailableMediaEntryClass();
			Assert.Equal(new[] { "unknown", "audio", "video" }, new[] { type_t.unknown, type_t.audio, type_t.video }.Select(entry.TypeAsString));
			Assert.Equal(new[] { "unknown", "sendrecv", "sendonly", "recvonly", "inactive" },
				new[] { status_t.unknown, status_t.sendrecv, status_t.sendonly, status_t.recvonly, status_t.inactive }.Select(entry.StatusAsString));
			Assert.Throws<IndexOutOfRangeException>(() => entry.TypeAsString((type_t)3));
		}
	}
}
