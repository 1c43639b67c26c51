using System;
using System.Linq;
using System.Windows.Forms;
using Melvizo.Forms;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>What the user does with the mouse and keyboard, and what the jobs' tests read back.</summary>
    internal static class JobsUi
    {
        /// <summary>A string of the application's resources (Strings.resx).</summary>
        internal static string Text(string id)
        {
            return ((System.Resources.ResourceManager)Get<object>(MainAppInstance, "ResourceManager")).GetString(id);
        }

        static object MainAppInstance
        {
            get { return Exe.GetType("Melvizo.Core.MainApp").GetField("m_mainApp", Any).GetValue(null); }
        }

        /// <summary>The error box showing the message, if one is open.</summary>
        internal static ErrorBox1Form ErrorBox(string message)
        {
            return Application.OpenForms.OfType<ErrorBox1Form>().FirstOrDefault(f => !f.IsDisposed && f.Visible && Get<Label>(f, "lblMessage").Text == message);
        }

        /// <summary>
        /// Acts on the first open form of type T once it shows up: modal dialogs block the UI
        /// thread, so a timer started before them does what the user does in them.
        /// </summary>
        internal static void WhenShown<T>(Action<T> act) where T : Form { WhenShown(f => f is T, f => act((T)f)); }

        /// <summary>Picks the file in the open-file dialog that is about to open, and presses Open.</summary>
        internal static void ChooseFile(string path)
        {
            WhenShown(f => f.GetType().Name == "DialogForm", f =>
            {
                object dialog = Get<object>(f, "owner");
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        internal static void WhenShown(Func<Form, bool> which, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f));
                if (form == null && ++ticks < 200)
                    return;
                timer.Stop();
                timer.Dispose();
                if (form != null)
                    act(form);
            };
            timer.Start();
        }
    }
}
