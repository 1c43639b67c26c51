using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using BelsaTo;
using Xunit;

namespace Melvizo.Tests
{
	// What the app's job tests don't reach of the wrapper: its start and end,
	// non-ASCII text both ways, and MelvizoMap. The app's jobs go through the wrapper to the engine
	// stand-in.
	public class MainAppWrapperTests
	{
		// Nothing arrives during start-up; callbacks come after the first call; Dispose stops them.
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
	}
}
