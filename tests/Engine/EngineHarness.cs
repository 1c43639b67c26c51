/*
 * Drives MainAppWrapper directly for engine-level tests. The constructor starts it with a fresh
 * temporary data directory and callback lambdas that turn native callbacks into EngineEvent
 * records in a shared list. Add appends under a lock and pulses waiters, and WaitFor blocks on
 * that lock until a matching event arrives or the timeout passes. Tests call Login or LoggedIn,
 * then WaitFor. Dispose shuts the wrapper down and removes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using BelsaTo;

namespace Melvizo.Tests
{
	// One engine callback as the test saw it: the delegate, its code, its strings (decoded as
	// UTF-8) and its numbers.
	public sealed class EngineEvent
	{
		public string Kind;
		public int Code;
		public string[] S;
		public long[] N;

		public override string ToString()
		{
			// Null strings print as "null", so timeout messages show every slot.
			return Kind + " " + Code + " [" + string.Join(", ", S.Select(s => s ?? "null")) + "] [" + string.Join(", ", N) + "]";
		}
	}

	// A MainAppWrapper started with the engine stand-in behind it and seven delegates that record
	// every callback, as MainApp's would. Logs in as alice unless told otherwise.
	public sealed class EngineHarness : IDisposable
	{
		public const string Me = "alice@talkserver.example", Bob = "bob@talkserver.example";
		public readonly MainAppWrapper Wrapper = new MainAppWrapper();
		/// <summary>
		/// A unique directory per harness, so parallel or repeated runs share no engine files.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "engine-test-" + Guid.NewGuid().ToString("N"));
		readonly List<EngineEvent> events = new List<EngineEvent>();

		public EngineHarness()
		{
			Directory.CreateDirectory(Dir);
			// Each lambda records only some of its arguments. The focus callback stores a fixed
			// code of 243, and the seventh delegate returns IntPtr.Zero without recording
			// anything.
			Wrapper.StartUp(
				(code, jid, name, group, show, status) => Add("main", code, new[] { jid, name, group, status }, show),
				(newJid, oldJid, newType, oldType) => Add("focus", 243, new[] { newJid, oldJid }, newType, oldType),
				(code, jid, name, number, type) => Add("call", code, new[] { jid, name, number }, type),
				(code, jid, pri, show, status, nick, hash, available, ecode, estr, probation, caps, voice, pmuc, video, camera, fileshare, google, version, sent)
					=> Add("status", code, new[] { jid, status, nick, hash }, show, available ? 1 : 0, voice ? 1 : 0, video ? 1 : 0, fileshare ? 1 : 0),
				(code, id, type, files, folders, images, p1, p2, p3, p4, one) => Add("file", code, new[] { p1, p2, p4 }, id, type, files, folders, images, one ? 1 : 0),
				(code, jid, myLost, rcvLost, cumLost, extMax, jitter, bytesSent, pktSent, bytesRcvd, pktRcvd, rx, tx) => Add("quality", code, new[] { jid }, cumLost, extMax),
				(code, user, pass) => IntPtr.Zero,
				Dir);
			Wrapper.SetDeviceType("XP");
			Wrapper.SetVersionString("3.00.03");
		}

		/// <summary>
		/// Counts bytes up to the terminating zero, copies them and decodes them as UTF-8. A zero
		/// pointer gives null.
		/// </summary>
		public static string Utf8(IntPtr p)
		{
			if (p == IntPtr.Zero)
				return null;
			int len = 0;
			while (Marshal.ReadByte(p, len) != 0)
				len++;
			byte[] bytes = new byte[len];
			Marshal.Copy(p, bytes, 0, len);
			return Encoding.UTF8.GetString(bytes);
		}

		void Add(string kind, int code, IntPtr[] strings, params long[] numbers)
		{
			// Strings are decoded inside the callback, before the record is stored.
			EngineEvent e = new EngineEvent { Kind = kind, Code = code, S = strings.Select(Utf8).ToArray(), N = numbers };
			lock (events)
			{
				events.Add(e);
				// PulseAll wakes every thread blocked in WaitFor so it can rescan the list.
				Monitor.PulseAll(events);
			}
		}

		public EngineEvent[] Events
		{
			// Returns a copy taken under the lock, which later callbacks cannot change.
			get { lock (events) return events.ToArray(); }
		}

		// Waits for the first recorded callback that matches, or fails with what did arrive.
		public EngineEvent WaitFor(string kind, int code, Func<EngineEvent, bool> match = null, int timeoutMs = 30000)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			lock (events)
			{
				while (true)
				{
					// The earliest match wins, including events recorded before WaitFor was
					// called.
					EngineEvent e = events.FirstOrDefault(x => x.Kind == kind && x.Code == code && (match == null || match(x)));
					if (e != null)
						return e;
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						throw new TimeoutException("no " + kind + " " + code + "; got:\n" + string.Join("\n", events));
					// Wait releases the lock until a pulse or the remaining time runs out; the
					// loop then rescans and rechecks the deadline.
					Monitor.Wait(events, left);
				}
			}
		}

		public void Login()
		{
			Wrapper.SetServerAndPort("talkserver.example", 5222, false);
			Wrapper.SetHost("talkserver.example");
			Wrapper.SetResource("Melvizo");
			Wrapper.DoLogin("alice", "wonderland", false);
		}

		// Logs in as alice and waits until the roster and presence have arrived.
		public EngineHarness LoggedIn()
		{
			Login();
			// The login waits for main callback code 200, sleeps briefly, then clears the list so
			// later waits see only new events.
			WaitFor("main", 200);
			Thread.Sleep(100);
			lock (events) events.Clear();
			return this;
		}

		public void Dispose()
		{
			Wrapper.Dispose();
			// An IOException while deleting the directory is ignored.
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}
	}
}
