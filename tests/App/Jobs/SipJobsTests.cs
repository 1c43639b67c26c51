/*
 * Exercises the SIP phone workflow of the client end to end, against one shared application signed
 * in as alice. The workflow covers adding, registering, cancelling, deleting and disconnecting
 * gateway accounts, then dialing, DTMF, hold, mute, volume, hang-up and the post-call contact
 * prompt. Each UI test runs inside s_app.Run and begins with Phone.Prepare or Phone.Registered,
 * which reset the session, settings, saved accounts and cancel flag that earlier tests may have
 * changed. Controls are looked up by their private field names and driven through Control's
 * protected OnClick and OnKeyPress. Results are read from the controls, the registry, the gateway
 * buddy and EnginePeer.ActivityLog. Tests that start a call end it in a finally block through
 * Phone.EndCall, so a failed assertion does not leave a call running for the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.UserControls;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// The phone jobs from the phone tab, signed in as alice, with the engine
    /// stand-in playing the SIP gateway sip@voip-switch.example (registration as its presence, call
    /// progress and credit as its chat messages).
    /// </summary>
    public class SipJobsTests
    {
        /// <summary>
        /// One application instance serves every test in the class, so anything a test leaves
        /// behind, such as saved accounts, a registration or changed settings, is still there for
        /// the next one. Prepare clears that state first.
        /// </summary>
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", "bob@talkserver.example", "carol@talkserver.example");

        /// <summary>
        /// Re-read on every access rather than cached, so it always reflects the form's current
        /// tabs.
        /// </summary>
        static MainForm Main { get { return s_app.Container.MainForm; } }

        /// <summary>
        /// Looked up afresh on each use, so it becomes null once the dialer has replaced the
        /// account list. Several tests use that null to detect the switch.
        /// </summary>
        static SIPTab SipTab { get { return Get<SIPTab>(Main, "SipTab"); } }

        [Fact]
        public void Add_account_lists_the_gateway_providers_and_saves_the_filled_form()
        {
            s_app.Run(() =>
            {
                Phone.Prepare(s_app);
                SIPTab tab = SipTab;
                // No dialer tab yet, which confirms the app is not registered at the start.
                Assert.Null(Main.DialerTab);
                Assert.Equal(0, Get<ListView>(tab, "listViewPreviousConfiguredSipAccounts").Items.Count);

                Phone.Click(Get<object>(tab, "btnAddNewSip"));
                ComboBox providers = Get<ComboBox>(tab, "cmbSIPGateway");
                // The provider list fills asynchronously after the click, so the test pumps
                // messages until both entries are present instead of asserting at once.
                PumpUntil(() => providers.Items.Count == 2);
                Assert.Equal(new[] { "VoIP One", "CallFar" }, providers.Items.Cast<string>());
                // Text is assigned only when it differs, so the provider is selected without a
                // redundant assignment when it is already chosen.
                if (providers.Text != "VoIP One") providers.Text = "VoIP One";
                Panel form = Get<Panel>(tab, "pnlItems");
                // The input fields are built into pnlItems after a provider is chosen and are
                // found by their Tag key. Once "password" exists, the whole form is in place.
                PumpUntil(() => Phone.Field(form, "password") != null);
                Assert.True(Phone.Field(form, "password").UseSystemPasswordChar);
                Assert.False(Phone.Field(form, "username").UseSystemPasswordChar);

                using (var boxes = new MessageBoxes())
                {
                    // Nothing filled, then the password left out: both refused.
                    Phone.Click(Get<object>(tab, "btnSave"));
                    // Username filled but password still empty, so this second Save should be
                    // refused just like the empty one.
                    Phone.Field(form, "username").Text = "4471001";
                    Phone.Click(Get<object>(tab, "btnSave"));
                    // Both refusals are collected before comparing, since each message box is
                    // captured and closed by the MessageBoxes timer rather than synchronously.
                    PumpUntil(() => boxes.Texts.Count == 2);
                    Assert.Equal(new[] { "Please provide the details", "Please provide the details" }, boxes.Texts);
                }
                // Neither refused Save may have added a row to the account list.
                Assert.Equal(0, Get<ListView>(tab, "listViewPreviousConfiguredSipAccounts").Items.Count);

                Phone.Field(form, "password").Text = "sip-secret";
                Phone.Click(Get<object>(tab, "btnSave"));
                // A successful Save hides the field panel again.
                Assert.False(form.Visible);
                ListViewItem row = Get<ListView>(tab, "listViewPreviousConfiguredSipAccounts").Items.Cast<ListViewItem>().Single();
                // The row shows the provider as its first column and the username as its second,
                // with no password column.
                Assert.Equal(new[] { "voipone@voip-switch.example", "4471001" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // The account is also persisted in the registry, exactly once.
                Assert.Single(Phone.SavedAccounts(s_app));
            });
        }

        [Fact]
        public void Register_signs_in_with_a_saved_account_and_the_dialer_replaces_the_account_list()
        {
            s_app.Run(() =>
            {
                Phone.Prepare(s_app);
                // The account is written straight to the registry, bypassing the add form.
                // ShowPhoneTab then makes the list show it.
                Phone.Save(s_app, Phone.Account("voipone@voip-switch.example", "4471001", "sip-secret"));
                Phone.ShowPhoneTab(s_app);
                SIPTab tab = SipTab;

                Phone.Click(Get<object>(tab, "btnRegister"));
                // The state label changes synchronously on the click, before the gateway has
                // answered.
                Assert.Equal("Logging in", Get<Label>(tab, "lblSIPState").Text);
                PumpUntil(() => Main.DialerTab != null);
                // Once registered, the account list tab is gone, so SipTab reads null.
                Assert.Null(SipTab);
                // The logged register command names the gateway, the provider and the username, as
                // one exact entry of the activity log.
                Assert.Contains("sip register sip@voip-switch.example voipone@voip-switch.example 4471001", EnginePeer.ActivityLog());
                // The saved copy of the account is flagged as registered.
                Assert.True(Phone.SavedAccounts(s_app).Single().m_registered);
                // The sign-in is tried again in a minute unless the gateway answers by then.
                Assert.True(Get<Timer>(s_app.MainApp, "m_sipRetryTimer").Enabled);

                // The gateway, last heard a minute ago, drops soon after the sign-in: it is tried
                // again when the minute is up.
                Buddy gateway = Phone.GatewayBuddy(s_app);
                Set(gateway, "m_lastMessageTime", DateTime.Now.AddMinutes(-1));
                // Only log entries added after this point are checked below, so the earlier
                // register command does not count.
                int logged = EnginePeer.ActivityLog().Length;
                EnginePeer.ChangesPresence(Phone.Gateway, 1, "");
                // The drop brings the account list back in place of the dialer.
                PumpUntil(() => SipTab != null);
                // The retry timer stays on, and no register is sent yet, because the last sign-in
                // is less than a minute old.
                Assert.True(Get<Timer>(s_app.MainApp, "m_sipRetryTimer").Enabled);
                Assert.DoesNotContain(EnginePeer.ActivityLog().Skip(logged), l => l.StartsWith("sip register"));
                // The timer's OnTick is invoked directly instead of waiting out the minute. The
                // tick sends the delayed register and the dialer returns.
                Call(Get<Timer>(s_app.MainApp, "m_sipRetryTimer"), "OnTick", EventArgs.Empty);
                PumpUntil(() => Main.DialerTab != null);
                Assert.Contains(EnginePeer.ActivityLog().Skip(logged), l => l.StartsWith("sip register"));

                // A drop more than a minute after the last sign-in is signed in again at once.
                Get<TransportInfo>(s_app.MainApp, "m_sipOp").m_lastTransportLoginRetry = DateTime.Now.AddMinutes(-2);
                Set(gateway, "m_lastMessageTime", DateTime.Now.AddMinutes(-1));
                logged = EnginePeer.ActivityLog().Length;
                EnginePeer.ChangesPresence(Phone.Gateway, 1, "");
                // No timer tick here: the register entry must appear on its own after the drop.
                PumpUntil(() => EnginePeer.ActivityLog().Skip(logged).Any(l => l.StartsWith("sip register")));
            });
        }

        [Fact]
        public void Cancel_stops_a_sign_in_under_way_and_the_account_list_stays()
        {
            s_app.Run(() =>
            {
                Phone.Prepare(s_app);
                Phone.Save(s_app, Phone.Account("voipone@voip-switch.example", "4471001", "sip-secret"));
                Phone.ShowPhoneTab(s_app);
                SIPTab tab = SipTab;
                int logged = EnginePeer.ActivityLog().Length;

                // Cancel follows Register immediately, before the gateway has had a chance to
                // answer.
                Phone.Click(Get<object>(tab, "btnRegister"));
                Phone.Click(Get<object>(tab, "btnCancel"));
                // The state label is cleared at once, replacing the "Logging in" text.
                Assert.Equal("", Get<Label>(tab, "lblSIPState").Text);
                PumpUntil(() => EnginePeer.ActivityLog().Skip(logged).Any(l => l.StartsWith("sip unregister")));
                // The 300 ms pump gives a late registration answer time to swap tabs. The same
                // SIPTab instance must still be present afterwards.
                Phone.Pump(300);
                Assert.Same(tab, SipTab);
                Assert.Null(Main.DialerTab);
                // The saved account is left unregistered.
                Assert.False(Phone.SavedAccounts(s_app).Single().m_registered);
            });
        }

        [Fact]
        public void Delete_removes_an_account_and_cancels_it_first_when_it_is_the_one_in_use()
        {
            s_app.Run(() =>
            {
                Phone.Prepare(s_app);
                SIPInfo voipOne = Phone.Account("voipone@voip-switch.example", "4471001", "sip-secret");
                Phone.Save(s_app, voipOne);
                Phone.Save(s_app, Phone.Account("callfar@voip-switch.example", "alice", "far-secret"));
                // m_sipInfo gets an equal but separate SIPInfo object. Delete still treats that
                // account as the one in use, so the match is by content, not by reference.
                Set(s_app.MainApp, "m_sipInfo", Phone.Account("voipone@voip-switch.example", "4471001", "sip-secret"));
                Phone.ShowPhoneTab(s_app);
                SIPTab tab = SipTab;
                ListView list = Get<ListView>(tab, "listViewPreviousConfiguredSipAccounts");
                int logged = EnginePeer.ActivityLog().Length;

                ListViewItem inUse = list.Items.Cast<ListViewItem>().Single(i => i.Text == "voipone@voip-switch.example");
                // Any prior selection is cleared and only the in-use row is selected and focused,
                // so Delete acts on that row alone.
                list.SelectedItems.Clear();
                inUse.Selected = inUse.Focused = true;
                Phone.Click(Get<object>(tab, "btnDelete"));
                // Deleting the account in use sets MainForm's CancelSipRegistration flag and sends
                // an unregister to the gateway.
                Assert.True(Get<bool>(Main, "CancelSipRegistration"));
                Assert.Contains("sip unregister sip@voip-switch.example", EnginePeer.ActivityLog().Skip(logged));
                Assert.Equal(new[] { "callfar@voip-switch.example" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                // Not the account in use: removed without a sign-out.
                logged = EnginePeer.ActivityLog().Length;
                // No row is selected by hand this time; the remaining account is still removed,
                // from both the list and the registry.
                Phone.Click(Get<object>(tab, "btnDelete"));
                Assert.Empty(list.Items);
                Assert.Empty(Phone.SavedAccounts(s_app));
                Assert.DoesNotContain(EnginePeer.ActivityLog().Skip(logged), l => l.StartsWith("sip unregister"));
            });
        }

        [Fact]
        public void Disconnect_signs_out_and_brings_the_account_list_back()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                // Disconnect is pressed on the dialer while registered through the VoIP One
                // account.
                Phone.Click(Get<object>(Main.DialerTab, "btnDisconnectSIP"));
                PumpUntil(() => SipTab != null);
                Assert.Null(Main.DialerTab);
                // The app's current SIPInfo and the registry copy both lose their registered flag.
                Assert.False(Get<SIPInfo>(s_app.MainApp, "SIPInfo").m_registered);
                Assert.False(Phone.SavedAccounts(s_app).Single().m_registered);
            });
        }

        [Fact]
        public void Dial_from_the_keypad_shows_the_gateway_progress_and_its_credit_message()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                DialerTab dialer = Main.DialerTab;
                TextBox number = Get<TextBox>(dialer, "txtcallnumber");
                List<string> states = Phone.States(dialer);
                try
                {
                    // The keypad enters 00442079; the following C key removes the last digit,
                    // leaving 0044207.
                    foreach (string key in new[] { "0", "0", "4", "4", "2", "0", "7", "9" })
                        Phone.Click(Get<object>(dialer, "PicBox" + key));
                    Phone.Click(Get<object>(dialer, "picC"));
                    Assert.Equal("0044207", number.Text);

                    // Enter in the number box dials, as the Call button does.
                    Phone.KeyPress(number, '\r');
                    // The number box is disabled while the call is being set up or running.
                    Assert.False(number.Enabled);
                    PumpUntil(() => states.Contains(Phone.Text(s_app, "IDS_CALL_ACTIVE")));
                    // The first three state texts, in order, are the resource strings for calling,
                    // ringing and active, looked up by id in the app's resources.
                    Assert.Equal(new[] { "IDS_CALLING", "IDS_RINGING", "IDS_CALL_ACTIVE" }.Select(id => Phone.Text(s_app, id)), states.Take(3));
                    Assert.Contains("sip call 0044207", EnginePeer.ActivityLog());

                    // A second Call while the call runs is ignored.
                    Phone.Click(Get<object>(dialer, "PicBoxMakeCall"));
                    // Exactly one call command exists in the log, so the second Call press sent
                    // nothing.
                    Assert.Single(EnginePeer.ActivityLog(), l => l == "sip call 0044207");

                    using (var boxes = new MessageBoxes())
                    {
                        // The gateway sends a balance message, and the app shows the amount in a
                        // message box. The text has two spaces, consistent with everything after
                        // "=" being appended, leading space included: "sip_balance = 4.20 EUR"
                        // gives " 4.20 EUR".
                        EnginePeer.Writes(Phone.Gateway, "sip_balance = 4.20 EUR");
                        PumpUntil(() => boxes.Texts.Count == 1);
                        Assert.Equal("Your Call Credit is  4.20 EUR", boxes.Texts[0]);
                    }
                }
                finally { Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void Keypad_sends_dtmf_to_the_gateway_during_a_call_and_leaves_the_number()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                DialerTab dialer = Main.DialerTab;
                try
                {
                    // Dial returns only after the gateway reports the call answered, so DTMF goes
                    // to a live call.
                    Phone.Dial(s_app, "0044207946");
                    int logged = EnginePeer.ActivityLog().Length;
                    Phone.Click(Get<object>(dialer, "PicBox5"));
                    Phone.Click(Get<object>(dialer, "PicBoxHash"));
                    // Keys typed on the keyboard send nothing during a call.
                    Phone.KeyPress(Get<TextBox>(dialer, "txtcallnumber"), '7');
                    // Exactly two entries follow: one per keypad press, each a dtmf command
                    // prefixed with '+'. The typed '7' added none.
                    Assert.Equal(new[] { "dtmf sip@voip-switch.example +5", "dtmf sip@voip-switch.example +#" }, EnginePeer.ActivityLog().Skip(logged));
                    // Neither the keypad keys nor the typed key changed the dialed number.
                    Assert.Equal("0044207946", Get<TextBox>(dialer, "txtcallnumber").Text);
                }
                finally { Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void Hold_resume_mute_volume_and_hang_up_a_sip_call()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                DialerTab dialer = Main.DialerTab;
                Buddy gateway = Phone.GatewayBuddy(s_app);
                List<string> states = Phone.States(dialer);
                try
                {
                    Phone.Dial(s_app, "+442079460000");

                    // PicHold toggles: the first press puts the call on hold, the second resumes
                    // it. Each press is awaited through the gateway buddy's state.
                    Phone.Click(Get<object>(dialer, "PicHold"));
                    PumpUntil(() => gateway.IsCallOnhold);
                    // While on hold, the hold label offers Resume; after resuming, it reads Hold
                    // again.
                    Assert.Equal(Phone.Text(s_app, "IDS_RESUME"), Get<Label>(dialer, "lblHold").Text);
                    Phone.Click(Get<object>(dialer, "PicHold"));
                    PumpUntil(() => gateway.IsCallActive);
                    Assert.Equal(Phone.Text(s_app, "IDS_HOLD"), Get<Label>(dialer, "lblHold").Text);
                    Assert.Contains("hold sip@voip-switch.example", EnginePeer.ActivityLog());
                    Assert.Contains("resume sip@voip-switch.example", EnginePeer.ActivityLog());

                    var slider = Get<MediaSlider.MediaSlider>(dialer, "myMediaSlider");
                    Phone.Click(Get<object>(dialer, "PicMute"));
                    Assert.Contains("mute audio sip@voip-switch.example", EnginePeer.ActivityLog());
                    // Muting disables the volume slider and unmuting enables it again.
                    Assert.False(slider.Enabled);
                    Assert.Equal(Phone.Text(s_app, "IDS_UNMUTE"), Get<Label>(dialer, "lblMute").Text);
                    Phone.Click(Get<object>(dialer, "PicMute"));
                    Assert.Contains("unmute audio sip@voip-switch.example", EnginePeer.ActivityLog());
                    Assert.True(slider.Enabled);

                    // The new value is 30 away from the current volume so the assignment is a real
                    // change. For example, 40 becomes 70 and 80 becomes 50.
                    int volume = (int)Call(s_app.MainApp, "GetAudioVideoVolume");
                    slider.Value = volume > 50 ? volume - 30 : volume + 30;
                    // Setting the slider passes the value straight through to the app's audio
                    // volume.
                    Assert.Equal(slider.Value, (int)Call(s_app.MainApp, "GetAudioVideoVolume"));
                    // A click three quarters along the slider sets about three quarters of the volume.
                    slider.Value = 0;
                    // The simulated press is three quarters across the slider's width, at half its
                    // height.
                    var press = new MouseEventArgs(MouseButtons.Left, 1, slider.Width * 3 / 4, slider.Height / 2, 0);
                    // The protected mouse handlers are invoked in the order a real click raises
                    // them.
                    foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                        typeof(Control).GetMethod(step, Any).Invoke(slider, new object[] { press });
                    // The range 70 to 80 allows for the slider's own edges, so the value need not
                    // be exactly 75.
                    Assert.InRange(slider.Value, 70, 80);
                    Assert.Equal(slider.Value, (int)Call(s_app.MainApp, "GetAudioVideoVolume"));

                    Phone.Click(Get<object>(dialer, "PicBoxEndCall"));
                    // Ending the call is awaited through the buddy's state, not the dialer's.
                    PumpUntil(() => gateway.IsCallInactive);
                    Assert.Contains("hang up sip@voip-switch.example", EnginePeer.ActivityLog());
                }
                finally { Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void After_a_call_to_a_number_not_in_the_contacts_yes_opens_the_contact_form_with_it()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                // All contacts are removed so the dialed number is certainly unknown.
                Call(s_app.MainApp, "DeleteContact", "ALL");
                Phone.Dial(s_app, "00353861234567");
                Phone.EndCall(s_app);
                // The save prompt opens asynchronously after the call ends and names the number.
                PumpUntil(() => Application.OpenForms.OfType<AskToSaveForm>().Any());
                Assert.Contains("00353861234567", Get<Label>(Application.OpenForms.OfType<AskToSaveForm>().Single(), "label1").Text);
                // Yes closes the prompt and opens AddContactForm with the number filled in.
                Phone.Click(Get<object>(Application.OpenForms.OfType<AskToSaveForm>().Single(), "picYes"));
                Assert.Empty(Application.OpenForms.OfType<AskToSaveForm>());
                AddContactForm contact = Application.OpenForms.OfType<AddContactForm>().Single();
                Assert.Equal("00353861234567", Get<TextBox>(contact, "txtNumber").Text);
                contact.Close();

                // A number that is a contact is not asked about.
                Call(s_app.MainApp, "AddContactToDatabase", "00353861234567", "Siobhan", "Kelly");
                Phone.Dial(s_app, "00353861234567");
                Phone.EndCall(s_app);
                Phone.Pump(300);
                Assert.Empty(Application.OpenForms.OfType<AskToSaveForm>());
            });
        }

        [Fact]
        public void Network_quality_opens_from_the_dialer_during_a_call_and_follows_the_reports()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                DialerTab dialer = Main.DialerTab;
                try
                {
                    Phone.Dial(s_app, "0044207946");
                    PictureBox signal = Get<PictureBox>(dialer, "networkQualityControl");
                    // The signal icon is shown during the call, and clicking it opens the network
                    // quality details.
                    Assert.True(signal.Visible);
                    Phone.Click(signal);
                    DataGridView received = Get<DataGridView>(Application.OpenForms.OfType<NetworkQualityDetailsForm>().Single(), "dgvAudioRecieved");
                    // The stand-in reports the audio channel every two seconds; the form shows its bitrate.
                    PumpUntil(() => "64.00 kbps".Equals(received.Rows[2].Cells[1].Value));
                    // The bars the reports set are drawn behind no other picture.
                    Assert.NotNull(signal.BackgroundImage);
                    // The quality bars are the background image, with no foreground image over
                    // them.
                    Assert.Null(signal.Image);
                }
                finally { Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void Numbers_must_start_with_00_or_plus()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                DialerTab dialer = Main.DialerTab;
                TextBox number = Get<TextBox>(dialer, "txtcallnumber");
                try
                {
                    using (var boxes = new MessageBoxes())
                    {
                        // A number with neither 00 nor + is refused with a message box before any
                        // call command is sent.
                        number.Text = "02079460000";
                        Phone.Click(Get<object>(dialer, "PicBoxMakeCall"));
                        Assert.Equal(new[] { "Please add 00 before the number if you want to make the call" }, boxes.Texts);
                    }
                    // No call started, so the number box stays enabled for correction.
                    Assert.True(number.Enabled);
                    Assert.DoesNotContain(EnginePeer.ActivityLog(), l => l == "sip call 02079460000");

                    // A leading + is accepted as well as 00.
                    Phone.Dial(s_app, "+442079460000");
                    Assert.Contains("sip call +442079460000", EnginePeer.ActivityLog());
                }
                finally { Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void Gateway_call_states_other_than_the_known_three_are_shown_as_sent_without_their_prefix()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                List<string> states = Phone.States(Main.DialerTab);
                try
                {
                    Phone.Dial(s_app, "0044207946");
                    // An unknown state loses its "callstate_" prefix, so it shows as
                    // "remote_hold". Text with no prefix, such as "Number busy", is shown
                    // unchanged.
                    EnginePeer.Writes(Phone.Gateway, "callstate_remote_hold");
                    EnginePeer.Writes(Phone.Gateway, "Number busy");
                    PumpUntil(() => states.Contains("Number busy"));
                    Assert.Contains("remote_hold", states);
                }
                finally { Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void Sip_accounts_match_on_server_gateway_and_every_setting_in_any_order()
        {
            // No UI or s_app.Run is needed: only the comparison helper is exercised.
            SIPInfo account = Phone.Account("voipone@voip-switch.example", "4471001", "sip-secret");
            var reordered = new SIPInfo { m_server = Phone.Gateway, m_sipGateway = "voipone@voip-switch.example", m_settingsMap = new MelvizoMap() };
            reordered.m_settingsMap.push_back("password", "sip-secret");
            reordered.m_settingsMap.push_back("username", "4471001");
            // The settings are the same pairs in the opposite order, so the accounts compare
            // equal.
            Assert.True(Phone.Same(account, reordered));
            Assert.False(Phone.Same(account, Phone.Account("voipone@voip-switch.example", "4471001", "other")));
            Assert.False(Phone.Same(account, Phone.Account("callfar@voip-switch.example", "4471001", "sip-secret")));
            // An extra setting the other account lacks makes the two accounts differ.
            reordered.m_settingsMap.push_back("domain", "voip-switch.example");
            Assert.False(Phone.Same(account, reordered));
        }
    }

    /// <summary>Steps the phone jobs share: the phone tab, SIP accounts, a registered dialer, a call.</summary>
    internal static class Phone
    {
        /// <summary>
        /// The gateway's JID, used as the server of every test account and to look up the gateway
        /// buddy.
        /// </summary>
        internal const string Gateway = "sip@voip-switch.example";

        static MainForm Main(CoreApp app) { return app.Container.MainForm; }

        /// <summary>
        /// Invokes Control's protected OnClick, raising Click without any mouse input. It takes
        /// object because controls are read as object.
        /// </summary>
        internal static void Click(object control) { typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty }); }

        /// <summary>
        /// Raises KeyPress with the given character, as typing into the control would.
        /// </summary>
        internal static void KeyPress(Control control, char key) { typeof(Control).GetMethod("OnKeyPress", Any).Invoke(control, new object[] { new KeyPressEventArgs(key) }); }

        /// <summary>
        /// Resolves a resource id through the app's ResourceManager, so assertions match whatever
        /// text is localized.
        /// </summary>
        internal static string Text(CoreApp app, string id) { return Get<ResourceManager>(app.MainApp, "ResourceManager").GetString(id); }

        /// <summary>
        /// Keeps the message loop running for a fixed time, calling DoEvents and sleeping 10 ms per
        /// pass. Timers and posted callbacks fire during it.
        /// </summary>
        internal static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>
        /// Returns the first TextBox whose Tag equals the key, or null while the form has not been
        /// built.
        /// </summary>
        internal static TextBox Field(Panel form, string key) { return form.Controls.OfType<TextBox>().FirstOrDefault(t => (t.Tag as string) == key); }

        /// <summary>
        /// Settings are pushed as username then password; the comparison test relies on the same
        /// pairs in reverse.
        /// </summary>
        internal static SIPInfo Account(string provider, string user, string password)
        {
            var info = new SIPInfo { m_server = Gateway, m_sipGateway = provider, m_settingsMap = new MelvizoMap() };
            info.m_settingsMap.push_back("username", user);
            info.m_settingsMap.push_back("password", password);
            return info;
        }

        static object Registry(CoreApp app) { return Get<object>(app.MainApp, "Registry"); }

        static Jid MyJid(CoreApp app) { return Get<Jid>(app.MainApp, "MyJid"); }

        /// <summary>
        /// The registry call returns the accounts through the second slot of the argument array,
        /// read back after the call. A null result becomes an empty array.
        /// </summary>
        internal static SIPInfo[] SavedAccounts(CoreApp app)
        {
            object[] args = { MyJid(app), null };
            Call(Registry(app), "GetAllSipInfoFromRegistry", args);
            return (SIPInfo[])args[1] ?? new SIPInfo[0];
        }

        internal static void Save(CoreApp app, SIPInfo account) { Call(Registry(app), "SetSipInfoToRegistry", MyJid(app), account); }

        /// <summary>
        /// Clicking chat first makes the phone click an actual switch back to the phone tab, so it
        /// is shown afresh.
        /// </summary>
        internal static void ShowPhoneTab(CoreApp app)
        {
            Click(Get<object>(Main(app), "picchat"));
            Click(Get<object>(Main(app), "picphone"));
        }

        /// <summary>
        /// Signed out of SIP with no saved account and the phone tab showing the account list. The
        /// sign-in's lost callbacks are made good as HandleLoggedIn and the state change would:
        /// the Jabber session is open and the SIP account is read from the registry.
        /// </summary>
        internal static void Prepare(CoreApp app)
        {
            // The session is marked open directly, as it would be after a completed login.
            Set(app.MainApp, "m_jabberState", JabberState.STATE_OPEN);
            // The gateway the Preferences name, incoming calls taken (a test elsewhere may have
            // saved other Preferences).
            SettingsStruct settings = Get<SettingsStruct>(app.MainApp, "Settings");
            // The settings are changed on the value read out and then stored back through
            // m_settings.
            settings.sipServer = Gateway;
            settings.disableIncomingCall = false;
            Set(app.MainApp, "m_settings", settings);
            Click(Get<object>(Main(app), "picphone"));
            // A registration left by an earlier test is undone, and the method waits until the
            // account list has returned.
            if (Main(app).DialerTab != null)
            {
                Call(app.MainApp, "UnregisterSip");
                PumpUntil(() => Get<SIPTab>(Main(app), "SipTab") != null);
            }
            // Every saved account for the user is deleted, giving each test an empty list to start
            // from.
            foreach (SIPInfo saved in SavedAccounts(app))
                Call(Registry(app), "DeleteSipInfo", MyJid(app), saved);
            // m_sipInfo is reloaded from the now-empty registry, as sign-in would load it.
            object[] args = { MyJid(app), null };
            Call(Registry(app), "GetSipInfoFromRegistry", args);
            Set(app.MainApp, "m_sipInfo", args[1]);
            // The cancel flag, which the Delete test leaves set, is reset so later registrations
            // are not cancelled.
            typeof(MainForm).GetProperty("CancelSipRegistration", Any).SetValue(Main(app), false);
            ShowPhoneTab(app);
        }

        /// <summary>Signed in to the gateway with the VoIP One account: the phone tab shows the dialer.</summary>
        internal static void Registered(CoreApp app)
        {
            Prepare(app);
            Set(app.MainApp, "m_sipInfo", Account("voipone@voip-switch.example", "4471001", "sip-secret"));
            // Registration starts directly from the app rather than from the tab's Register
            // button; the wait ends when the dialer appears.
            Call(app.MainApp, "RegisterSip");
            PumpUntil(() => Main(app).DialerTab != null);
        }

        /// <summary>
        /// Calls the app's CompareSipAccounts helper.
        /// </summary>
        internal static bool Same(SIPInfo a, SIPInfo b) { return (bool)Call(typeof(HelperFunctions), "CompareSipAccounts", a, b); }

        /// <summary>
        /// Can return null before the gateway is known to the buddy store, which EndCall checks
        /// for.
        /// </summary>
        internal static Buddy GatewayBuddy(CoreApp app) { return Get<BuddyStore>(app.MainApp, "BuddyStore").GetBuddy(new Jid(Gateway)); }

        /// <summary>Every text the dialer's call-state line shows from now on.</summary>
        internal static List<string> States(DialerTab dialer)
        {
            var states = new List<string>();
            Label label = Get<Label>(dialer, "lblCallState");
            // Each text change appends the new label text, so only states after this call are
            // recorded.
            label.TextChanged += (s, e) => states.Add(label.Text);
            return states;
        }

        /// <summary>Types the number and presses Call; returns once the gateway reports the call answered.</summary>
        internal static void Dial(CoreApp app, string number)
        {
            DialerTab dialer = Main(app).DialerTab;
            // A previous call may still be clearing, so the method waits until the number box
            // accepts input again.
            PumpUntil(() => Get<TextBox>(dialer, "txtcallnumber").Enabled);
            Get<TextBox>(dialer, "txtcallnumber").Text = number;
            Click(Get<object>(dialer, "PicBoxMakeCall"));
            // The wait needs both an active call and a set start time, which marks the call as
            // answered.
            PumpUntil(() => GatewayBuddy(app) != null && GatewayBuddy(app).IsCallActive && GatewayBuddy(app).CallStartTime != DateTime.MinValue);
        }

        /// <summary>Presses End if a call is running and waits until it is over and the dialer cleared.</summary>
        internal static void EndCall(CoreApp app)
        {
            Buddy gateway = GatewayBuddy(app);
            // Nothing is done when there is no gateway buddy or no call.
            if (gateway == null || gateway.IsCallInactive) return;
            Click(Get<object>(Main(app).DialerTab, "PicBoxEndCall"));
            PumpUntil(() => gateway.IsCallInactive);
            // Besides the call ending, the method waits for the dialer to re-enable the number
            // box, so the next Dial can type at once.
            PumpUntil(() => Get<TextBox>(Main(app).DialerTab, "txtcallnumber").Enabled);
        }

        /// <summary>The numbers of the local call log in one direction, as the history reads them.</summary>
        internal static string[] CallLog(CoreApp app, int direction)
        {
            // The direction is passed through unchanged. The log comes back in the second slot,
            // and each entry's iNumber is read; null yields an empty array.
            object[] args = { direction, null };
            Call(app.MainApp, "GetCallLogFromDB", args);
            return args[1] == null ? new string[0] : ((Array)args[1]).Cast<object>().Select(c => Get<string>(c, "iNumber")).ToArray();
        }
    }

    /// <summary>Closes each message box as it comes up, keeping its text.</summary>
    internal sealed class MessageBoxes : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread. It fires while messages are pumped,
        /// including inside a message box's own modal loop.
        /// </summary>
        readonly Timer m_timer = new Timer { Interval = 50 };
        internal readonly List<string> Texts = new List<string>();

        internal MessageBoxes()
        {
            m_timer.Tick += (s, e) =>
            {
                // Boxes are found by type name, and the list is copied before closing so the
                // open-forms collection is not changed while being enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    Texts.Add(Get<string>(box, "msgbox_text"));
                    box.Close();
                }
            };
            m_timer.Start();
        }

        /// <summary>
        /// Disposing stops the timer; the collected Texts stay readable afterwards.
        /// </summary>
        public void Dispose() { m_timer.Dispose(); }
    }
}
