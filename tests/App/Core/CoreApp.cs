using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Melvizo.Forms;
using Xunit;

namespace Melvizo.Tests
{
    /// <summary>
    /// The application as it starts (MainFormInvisible, which builds MainApp and its engine), owned
    /// by one STA thread that runs every piece of UI work given to it. MainApp.m_mainApp points at
    /// this application while a piece runs and is put back afterwards.
    /// </summary>
    internal sealed class CoreApp
    {
        internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        internal static readonly Assembly Exe = typeof(MainFormInvisible).Assembly;
        static readonly FieldInfo MainAppField = Exe.GetType("Melvizo.Core.MainApp").GetField("m_mainApp", Any);

        readonly BlockingCollection<System.Action> m_work = new BlockingCollection<System.Action>();
        internal MainFormInvisible Container;
        internal object MainApp;

        static CoreApp s_current;
        readonly string m_user, m_password;
        readonly string[] m_buddies;

        /// <summary>
        /// The engine stand-in's data file the application starts with (MELVIZO_ENGINE_DATA);
        /// null for its default data. Set it before the first Run.
        /// </summary>
        internal string EngineDataFile;

        /// <summary>Runs on the UI thread each time the application has started, before the body.</summary>
        internal System.Action Started;

        /// <summary>
        /// An application that signs user@talkserver.example (an account of the engine stand-in's data)
        /// in as it starts and brings the given buddies of its roster into the buddy list (see SignIn).
        /// </summary>
        internal CoreApp(string user, string password, params string[] buddies) : this()
        {
            m_user = user;
            m_password = password;
            m_buddies = buddies;
        }

        internal CoreApp()
        {
            var thread = new Thread(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                foreach (var work in m_work.GetConsumingEnumerable()) work();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Mono's WinForms posts every asynchronous completion (WebClient's, for one) to the first UI
        /// thread of the process; in a program there is one, here each application has its own, so
        /// completions are posted to the application's own window (and WinForms is kept from putting
        /// its own context back, as each modal loop would).
        /// </summary>
        sealed class WindowContext : SynchronizationContext
        {
            readonly Control m_window;
            internal WindowContext(Control window) { m_window = window; }
            public override void Post(SendOrPostCallback d, object state) { m_window.BeginInvoke(d, state); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>Runs body on the UI thread; a closed application is started again first.</summary>
        internal void Run(System.Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            m_work.Add(() =>
            {
                object before = MainAppField.GetValue(null);
                try
                {
                    if (Container == null || Container.IsDisposed)
                    {
                        string data = Environment.GetEnvironmentVariable("MELVIZO_ENGINE_DATA");
                        if (EngineDataFile != null) Environment.SetEnvironmentVariable("MELVIZO_ENGINE_DATA", EngineDataFile);
                        // The application of the tests before is done: its session (and any call
                        // whose frames the engine stand-in would keep sending) ends.
                        CoreApp previous = Interlocked.Exchange(ref s_current, this);
                        if (previous != null && previous != this && previous.MainApp != null)
                            previous.m_work.Add(() => Call(previous.MainApp, "ClearJabber"));
                        try { Container = new MainFormInvisible(); }
                        finally { Environment.SetEnvironmentVariable("MELVIZO_ENGINE_DATA", data); }
                        MainApp = MainAppField.GetValue(null);
                        if (m_user != null) SignIn();
                        IntPtr handle = Container.Handle;
                        if (Started != null) Started();
                    }
                    MainAppField.SetValue(null, MainApp);
                    SynchronizationContext.SetSynchronizationContext(new WindowContext(Container));
                    body();
                }
                catch (Exception e) { error = e; }
                finally
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Container).ToArray()) f.Dispose();
                    // A ring left playing would loop on (under Mono, without a sound card, busily).
                    if (MainApp != null) Get<System.Media.SoundPlayer>(MainApp, "m_incallTonePlayer").Stop();
                    if (before != null) MainAppField.SetValue(null, before);
                    done.Set();
                }
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Signs in through LoginForm's calls before the window has a handle: the engine's MSG_LOGGEDIN
        /// then finds no window to post to, so HandleLoggedIn, and the licence check it starts (whose
        /// stand-in always refuses and ends the application), never runs. The tests begin behind that
        /// check: what HandleLoggedIn does after it, and the jobs rest on, is done here.
        /// </summary>
        void SignIn()
        {
            string host = "talkserver.example";
            Call(MainApp, "SetServer", host, 5222);
            Call(MainApp, "SetHost", host);
            Call(MainApp, "SetResource", "Melvizo");
            Call(MainApp, "DoLogin", m_user, m_password, false);
            var watch = Stopwatch.StartNew();
            while (!BelsaTo.EnginePeer.ActivityLog().Any(l => l.StartsWith("callback 201 failed")) && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(10);
            Assert.Contains(BelsaTo.EnginePeer.ActivityLog(), l => l.StartsWith("callback 201 failed"));
            IntPtr handle = Container.Handle;
            Set(MainApp, "m_myJid", new Melvizo.Core.Jid(m_user + "@" + host + "/Melvizo"));
            // The engine's "open" state change was dropped with the other sign-in callbacks.
            Set(MainApp, "m_jabberState", Melvizo.Core.JabberState.STATE_OPEN);
            object[] args = { Get<Melvizo.Core.SettingsStruct>(MainApp, "Settings") };
            Call(Get<object>(MainApp, "Registry"), "GetSettings", args);
            Set(MainApp, "m_settings", args[0]);
            Container.CreateAndShowMainform();
            PumpUntil(() => Container.MainForm != null);
            // The roster came with MSG_LOGGEDIN and was lost with it: asking for each buddy again,
            // under its name in the engine data (an empty one would clear it), brings its roster
            // entry and presence.
            string data = EngineDataFile ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(BelsaTo.MainAppWrapper).Assembly.Location), "engine-data.txt");
            string[][] roster = System.IO.File.ReadLines(data).SkipWhile(l => l != "[user " + m_user + "@" + host + "]").Skip(1)
                .TakeWhile(l => !l.StartsWith("[")).Where(l => l.StartsWith("roster")).Select(l => l.Split('=')[1].Split('|')).ToArray();
            var store = Get<Melvizo.Core.BuddyStore>(MainApp, "BuddyStore");
            foreach (string buddy in m_buddies)
            {
                string[] entry = roster.FirstOrDefault(f => f[0].Trim() == buddy);
                Call(MainApp, "AddNewBuddy", buddy, entry == null ? "" : entry[1].Trim());
                PumpUntil(() => store.GetBuddy(new Melvizo.Core.Jid(buddy)) != null);
            }
        }

        /// <summary>
        /// Lets the engine's callbacks (posted with BeginInvoke) run until done holds. The limit is
        /// generous: in a full run on two cores, HTTP answers from the local servers at times take
        /// more than ten seconds to come through.
        /// </summary>
        internal static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "the application did not get there");
        }

        internal static object Call(object target, string method, params object[] args)
        {
            System.Type type = target as System.Type ?? target.GetType();
            return type.GetMethods(Any).Single(m => m.Name == method && m.GetParameters().Length == args.Length)
                .Invoke(target is System.Type ? null : target, args);
        }

        /// <summary>A field's or property's value; a Type as target reads a static one.</summary>
        internal static T Get<T>(object target, string member)
        {
            object instance = target is System.Type ? null : target;
            for (System.Type t = target as System.Type ?? target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Any);
                if (f != null) return (T)f.GetValue(instance);
                PropertyInfo p = t.GetProperty(member, Any);
                if (p != null) return (T)p.GetValue(instance);
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        internal static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Any).SetValue(target, value);
        }

        /// <summary>A click as the user makes it: raises Click, whatever the designer wired to it.</summary>
        internal static void Click(object control) { typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty }); }

        /// <summary>The open form of type T, or null.</summary>
        internal static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().SingleOrDefault(); }
    }
}
