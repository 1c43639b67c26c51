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

        internal CoreApp()
        {
            var thread = new Thread(() => { foreach (var work in m_work.GetConsumingEnumerable()) work(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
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
                        Container = new MainFormInvisible();
                        IntPtr handle = Container.Handle;
                        MainApp = MainAppField.GetValue(null);
                    }
                    MainAppField.SetValue(null, MainApp);
                    body();
                }
                catch (Exception e) { error = e; }
                finally
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Container).ToArray()) f.Dispose();
                    if (before != null) MainAppField.SetValue(null, before);
                    done.Set();
                }
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Lets the engine's callbacks (posted with BeginInvoke) run until done holds.</summary>
        internal static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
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

        internal static T Get<T>(object target, string member)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Any);
                if (f != null) return (T)f.GetValue(target);
                PropertyInfo p = t.GetProperty(member, Any);
                if (p != null) return (T)p.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        internal static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Any).SetValue(target, value);
        }
    }
}
