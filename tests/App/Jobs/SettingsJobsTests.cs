/*
 * Drives the preferences dialog, the About box, the licence information window and the update
 * download through one CoreApp shared by every test, with alice signed in. Each test hands a body
 * to s_app.Run and reaches private fields and methods through CoreApp's reflection helpers Get,
 * Set and Call. State outlives a test: the app itself, the preferences registry key and
 * MainApp.LicenseInfo, so each test restores what it touches in a finally block. The update tests
 * start a local HttpListener that sends a setup file in two halves and holds the second half back.
 * That pause lets the progress window be checked midway before the download finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.UserControls;
using Microsoft.Win32;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// Preferences, the About box, the licence information and the update download,
    /// from the main window's Options menu or, for the update, from the licence data that triggers
    /// it. Alice is signed in behind the licence check, whose stand-in always refuses: no licence
    /// data arrives, so the licence and update tests fill MainApp.LicenseInfo themselves.
    ///
    /// The refusal ending the application is another class's test. Options ▸ Check for new
    /// versions is not offered as coded: the item has no Click handler, and opening the Menu drop-down
    /// (menuToolStripMenuItem_DropDownOpening) hides it.
    /// </summary>
    public class SettingsJobsTests
    {
        /// <summary>
        /// Registry key that holds the preferences; the first test snapshots it and puts it back.
        /// </summary>
        const string PreferencesKey = @"Software\Melvizo, Inc.\MelvizoTalk\preferences";
        /// <summary>
        /// A single application for the whole class: a body that exits it ends that run, and the
        /// following Run starts it afresh.
        /// </summary>
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland");

        static MainForm Main { get { return s_app.Container.MainForm; } }
        /// <summary>
        /// These properties read through reflection on every access, so they return the objects of
        /// whichever run is current, not ones cached from an earlier run.
        /// </summary>
        static MainAppWrapper Engine { get { return Get<MainAppWrapper>(s_app.MainApp, "m_mainAppWrapper"); } }
        static Dictionary<string, string> LicenseInfo { get { return Get<Dictionary<string, string>>(s_app.MainApp, "LicenseInfo"); } }
        static void Menu(string item) { Get<ToolStripMenuItem>(Main, item).PerformClick(); }
        /// <summary>
        /// This class's own Click takes precedence over the statically imported one; it invokes the
        /// protected OnClick, so the control's Click handlers run without any mouse input.
        /// </summary>
        static void Click(Control control) { Call(control, "OnClick", EventArgs.Empty); }
        /// <summary>
        /// LastOrDefault picks the newest form of the type that is not disposed; it yields null
        /// when none is open, which HalfDownloaded relies on while it waits.
        /// </summary>
        static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(f => !f.IsDisposed); }

        [Fact]
        public void Preferences_are_saved_handed_to_the_engine_and_read_back_at_the_next_login()
        {
            // The preferences are the user's own: they are put back as they were afterwards.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(PreferencesKey);
            // Each value is kept with its RegistryValueKind so the restore writes it back with the
            // same kind; null means the key did not exist, and then the finally leaves it deleted.
            var before = key == null ? null : key.GetValueNames().ToDictionary(n => n, n => Tuple.Create(key.GetValue(n), key.GetValueKind(n)));
            if (key != null) key.Close();
            try
            {
                s_app.Run(() =>
                {
                    Menu("preferencesToolStripMenuItem");
                    PreferrencesForm prefs = Open<PreferrencesForm>();
                    // Tab titles are compared in order, so adding or reordering a tab fails this
                    // check.
                    Assert.Equal(new[] { "Video", "Miscellaneous", "Defaults", "Alerts" }, Get<TabControl>(prefs, "tab").TabPages.Cast<TabPage>().Select(p => p.Text));
                    ComboBox video = Get<ComboBox>(prefs, "comboVideoDevice");
                    Assert.Equal(new[] { "Stand-in Camera", "Stand-in Second Camera" }, video.Items.Cast<string>());
                    // The folders' tab is not shown: they keep what was saved.
                    Assert.Equal(Get<SettingsStruct>(s_app.MainApp, "Settings").fileSharePath, Get<TextBox>(prefs, "txtIncoming").Text);

                    video.SelectedItem = "Stand-in Second Camera";
                    Get<TextBox>(prefs, "txtConfServer").Text = "conference.talkserver.example";
                    Get<CheckBox>(prefs, "checkBoxIncoming").Checked = true;
                    Get<TextBox>(prefs, "txtSip").Text = "sip2@voip-switch.example";
                    // The active-chat alert only takes input while the general chat alert is
                    // checked; toggling the general alert off and back on shows that dependency
                    // both ways.
                    CheckBox alert = Get<CheckBox>(prefs, "chkBxNAcChatting"), alertActive = Get<CheckBox>(prefs, "chkBxAcChatting");
                    alert.Checked = false;
                    Assert.False(alertActive.Enabled);
                    alert.Checked = true;
                    Assert.True(alertActive.Enabled);
                    alertActive.Checked = true;
                    // OK saves the choices and closes the dialog; the checks below read them back
                    // from the engine wrapper and the engine.
                    Click(Get<Button>(prefs, "buttonOK"));
                    Assert.True(prefs.IsDisposed);

                    Assert.Equal("Stand-in Second Camera", Engine.GetSelectedVideoW());
                    Assert.Equal((int)quality_t.HIGH, Engine.GetSelectedVideoQualityW());
                    // The engine object is found by type name in EnginePeer's assembly, and its
                    // static Current property is read to get at m_pmucDomain.
                    object engine = typeof(EnginePeer).Assembly.GetType("BelsaTo.StandInEngine").GetProperty("Current", Any).GetValue(null);
                    Assert.Equal("conference.talkserver.example", Get<string>(engine, "m_pmucDomain"));
                    // Saved as fixed beside the form's comment.
                    Assert.True(Get<SettingsStruct>(s_app.MainApp, "Settings").disableFileTransfer);

                    // Options ▸ Exit; the next Run starts the program again and signs alice in.
                    Menu("exitToolStripMenuItem");
                    // Exit disposes the container inside this run, so nothing after it may use the
                    // main window.
                    Assert.True(s_app.Container.IsDisposed);
                });
                s_app.Run(() =>
                {
                    SettingsStruct read = Get<SettingsStruct>(s_app.MainApp, "Settings");
                    // Quality HIGH and empty audio device names are what the restarted program
                    // read back from the registry at login.
                    Assert.Equal(new object[] { quality_t.HIGH, "", "" }, new object[] { read.videoquality, read.inputaudiodevice, read.outputaudiodevice });
                    Menu("preferencesToolStripMenuItem");
                    PreferrencesForm prefs = Open<PreferrencesForm>();
                    Assert.Equal("Stand-in Second Camera", Get<ComboBox>(prefs, "comboVideoDevice").Text);
                    Assert.Equal("conference.talkserver.example", Get<TextBox>(prefs, "txtConfServer").Text);
                    Assert.Equal("sip2@voip-switch.example", Get<TextBox>(prefs, "txtSip").Text);
                    Assert.True(Get<CheckBox>(prefs, "checkBoxIncoming").Checked);
                    Assert.True(Get<CheckBox>(prefs, "chkBxAcChatting").Checked && Get<CheckBox>(prefs, "chkBxAcChatting").Enabled);
                    Assert.True(Get<CheckBox>(prefs, "checkBoxDFT").Checked);

                    // Cancel saves nothing.
                    Get<TextBox>(prefs, "txtConfServer").Text = "elsewhere.example";
                    // Cancel closes the dialog; the saved conference server must still be the
                    // value from the first run.
                    Click(Get<Button>(prefs, "buttonCancel"));
                    Assert.True(prefs.IsDisposed);
                    Assert.Equal("conference.talkserver.example", Get<SettingsStruct>(s_app.MainApp, "Settings").conferenceServer);
                });
            }
            finally
            {
                // The whole key is removed first, so values that this test added do not survive;
                // passing false means a key that is already absent raises no error.
                Registry.CurrentUser.DeleteSubKeyTree(PreferencesKey, false);
                if (before != null)
                    using (RegistryKey restored = Registry.CurrentUser.CreateSubKey(PreferencesKey))
                        foreach (var value in before) restored.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
            }
        }

        [Fact]
        public void About_box_shows_the_version_and_closes_with_OK()
        {
            s_app.Run(() =>
            {
                Menu("aboutToolStripMenuItem");
                AboutBoxForm about = Open<AboutBoxForm>();
                Assert.True(about.Visible);
                // The three labels are compared in this order: version, vendor line, link.
                Assert.Equal(new[] { "CalreFen v3.00.03", "by Melvizo.Inc.", "http://www.vendor.example" },
                    new[] { "lblVersion", "lblMelvizo", "lblLink" }.Select(l => Get<Label>(about, l).Text));
                // Asked again, the open box comes to the front.
                Menu("aboutToolStripMenuItem");
                // Assert.Same shows that the second menu click reused the open box instead of
                // making a new one.
                Assert.Same(about, Open<AboutBoxForm>());

                Click(Get<Button>(about, "buttonOK"));
                Assert.True(about.IsDisposed);
            });
        }

        [Fact]
        public void Licence_information_from_the_Options_menu_shows_the_details_MainApp_holds()
        {
            s_app.Run(() =>
            {
                // The licence stand-in refuses, so no details arrive: the test fills what MainApp holds.
                LicenseInfo.Add("TYPE", "Trial");
                // DATE is left out on purpose, and the form shows it as an empty label.
                LicenseInfo.Add("VERSION", "3.00.03");
                try
                {
                    Menu("licenseInfoToolStripMenuItem");
                    LicenseInfoForm form = LicenseInfoForm.LicenseForm;
                    Assert.True(form.Visible);
                    // A detail not reported yet shows empty.
                    Assert.Equal(new[] { "Trial", "", "3.00.03" },
                        new[] { "lblType", "lblDate", "lblVersion" }.Select(l => Get<Label>(form, l).Text));
                    Click(Get<Button>(form, "buttonOK"));
                    // Closing clears the static LicenseForm reference, so the next menu click
                    // builds a new form.
                    Assert.Null(LicenseInfoForm.LicenseForm);
                    Assert.True(form.IsDisposed);
                }
                finally { LicenseInfo.Clear(); }
            });
        }

        /// <summary>
        /// A local update server (127.0.0.1, a free port) that serves setup in two halves: the
        /// second goes once firstHalfShown is set. Returns the setup's address.
        /// </summary>
        static string ServeSetup(byte[] setup, ManualResetEventSlim firstHalfShown, out HttpListener http)
        {
            // Binding to port 0 makes the OS choose a free port; the socket is then stopped so the
            // HttpListener can take that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            var listener = http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // The thread serves exactly one request; any path other than /client.msi gets a 404
            // and the thread ends.
            new Thread(() =>
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    if (context.Request.RawUrl != "/client.msi") { context.Response.StatusCode = 404; context.Response.Close(); return; }
                    // The full length is announced up front, so the client knows the total while
                    // only half has arrived. Example: 128 Kb sent, first write 65536 bytes,
                    // progress 50.
                    context.Response.ContentLength64 = setup.Length;
                    context.Response.OutputStream.Write(setup, 0, setup.Length / 2);
                    context.Response.OutputStream.Flush();
                    // Waits up to 20 s for the test's signal; the second write starts at the
                    // midpoint, which covers the whole array for the even sizes used here.
                    firstHalfShown.Wait(20000);
                    context.Response.OutputStream.Write(setup, setup.Length / 2, setup.Length / 2);
                    context.Response.Close();
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return "http://127.0.0.1:" + port + "/client.msi";
        }

        /// <summary>
        /// What HandleLicenseInfoSetUpdate keeps from licence data that offers version 3.10.00 at
        /// url (it is not called: it would also mark the licence as checked).
        /// </summary>
        static void OfferUpdate(string url, bool mandatory)
        {
            LicenseInfo["TYPE"] = "Trial";
            LicenseInfo["DATE"] = "2027-01-31";
            LicenseInfo["VERSION"] = "3.10.00";
            LicenseInfo["UNIQUEID"] = "uid-7";
            LicenseInfo["URL"] = url;
            // m_upgrade marks the update as mandatory, which changes the question box and what a
            // cancel does.
            Set(s_app.MainApp, "m_upgrade", mandatory);
        }

        /// <summary>Answers the next message box with the given button and notes its caption.</summary>
        static void AnswerBox(string button, List<string> captions)
        {
            // The handler is registered before the box appears, because the box is modal and
            // blocks the call that shows it.
            JobsUi.WhenShown(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                captions.Add(box.Text);
                box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            });
        }

        static ApplicationUpdateForm HalfDownloaded()
        {
            ApplicationUpdateForm progress = null;
            // The server's pause makes 50 a value the bar reaches and then holds, so this wait
            // ends with the first half shown and the second not yet sent.
            PumpUntil(() => (progress = Open<ApplicationUpdateForm>()) != null && Get<ProgressBar>(progress, "progressBar").Value == 50);
            return progress;
        }

        [Fact]
        public void A_newer_version_offered_by_the_licence_is_downloaded_with_its_progress_shown()
        {
            // A repeating byte pattern rather than zeros, so the file comparison would catch
            // halves written out of order.
            byte[] setup = Enumerable.Range(0, 128 * 1024).Select(i => (byte)(i * 7)).ToArray();
            var firstHalfShown = new ManualResetEventSlim();
            HttpListener http;
            string url = ServeSetup(setup, firstHalfShown, out http);
            try
            {
                s_app.Run(() =>
                {
                    OfferUpdate(url, false);
                    var captions = new List<string>();
                    AnswerBox("Yes", captions);
                    // The offer comes up as a Yes/No box, which the handler registered just above
                    // answers with Yes.
                    Call(s_app.MainApp, "UpgradeToNewVersion");
                    Assert.Equal(new[] { "CalreFen new version available" }, captions);

                    ApplicationUpdateForm progress = HalfDownloaded();
                    Assert.Equal("Downloading new version(3.10.00)", Get<Label>(progress, "lblVersion").Text);
                    Assert.Equal("64 Kb / 128 Kb", Get<Label>(progress, "lblDownload").Text);
                    // Releases the server's second half; the progress window closes itself once
                    // the download completes.
                    firstHalfShown.Set();

                    PumpUntil(() => progress.IsDisposed);
                    // The saved file's name is built from the offered version, 3.10.00, inside the
                    // app's temp folder.
                    string saved = Path.Combine(Get<string>(s_app.MainApp, "m_tempDir"), "CalreFenSetup3.10.00.msi");
                    Assert.Equal(setup, File.ReadAllBytes(saved));
                });
            }
            finally
            {
                // Set again here so the server thread does not sit in its 20 s wait if the test
                // failed before reaching the Set; LicenseInfo is cleared inside a Run because it
                // belongs to the app.
                firstHalfShown.Set();
                http.Close();
                s_app.Run(() => LicenseInfo.Clear());
            }
        }

        [Fact]
        public void A_mandatory_update_cancelled_while_downloading_reports_the_error_and_ends_the_program()
        {
            var firstHalfShown = new ManualResetEventSlim();
            HttpListener http;
            // 64 Kb of zeros: the first half is 32 Kb, so the bar again stops at 50.
            string url = ServeSetup(new byte[64 * 1024], firstHalfShown, out http);
            try
            {
                s_app.Run(() =>
                {
                    OfferUpdate(url, true);
                    var captions = new List<string>();
                    AnswerBox("OK", captions);
                    Call(s_app.MainApp, "UpgradeToNewVersion");
                    ApplicationUpdateForm progress = HalfDownloaded();
                    // A second handler for the error box that the cancel brings up; the first
                    // handler was used on the mandatory offer.
                    AnswerBox("OK", captions);
                    Click(Get<Button>(progress, "btnCancel"));
                    // Cancelling a mandatory update ends the program, so the pump waits for the
                    // container to be disposed.
                    PumpUntil(() => s_app.Container.IsDisposed);
                    Assert.True(progress.IsDisposed);
                    Assert.Equal(new[] { "Download CalreFen new version", "update Error" }, captions);
                });
            }
            finally
            {
                firstHalfShown.Set();
                http.Close();
                s_app.Run(() => LicenseInfo.Clear());
            }
        }
    }
}
