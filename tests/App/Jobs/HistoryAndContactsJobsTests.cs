/*
 * Tests of the call history and address book, driven through CoreApp's reflection helpers (Get,
 * Call, PumpUntil) against one shared application instance. Every test runs inside s_app.Run and
 * first resets the shared state, either with Start or with Phone.Registered plus SeedContacts,
 * because calls and contacts left by earlier tests would change the exact row lists being
 * asserted. Each test then works the forms by clicking their controls, reads the rows back with
 * Rows, and closes its form in a finally block so the next test starts with none open.
 */
using System;
using System.Linq;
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
    /// Call history and address book, opened from the dialer of alice's registered
    /// SIP account; the calls are made through the engine stand-in and logged by the application's
    /// own AddCallToDb (SIP calls by the gateway), the contacts kept in the stand-in's store.
    /// </summary>
    public class HistoryAndContactsJobsTests
    {
        const string Bob = "bob@talkserver.example", Carol = "carol@talkserver.example";
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", Bob, Carol);

        static DialerTab Dialer { get { return s_app.Container.MainForm.DialerTab; } }

        /// <summary>
        /// SingleOrDefault gives null when no history form is open, which the tests use to check
        /// that it closed; it throws if two are open, so every test closes its form in finally.
        /// </summary>
        static CallHistoryForm History { get { return Application.OpenForms.OfType<CallHistoryForm>().SingleOrDefault(); } }

        static AddressBookForm Book { get { return Application.OpenForms.OfType<AddressBookForm>().SingleOrDefault(); } }

        /// <summary>
        /// Returns the text of one column for every row. Column 0 is the name or number shown, so a
        /// contact saved for a number replaces that number here.
        /// </summary>
        static string[] Rows(ListView list, int column = 0)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        /// <summary>Registered to the gateway with an empty call log.</summary>
        static void Start()
        {
            // The gateway registration comes first, then the contacts and all three call-log
            // directions are cleared, so only calls made by the test itself are listed.
            Phone.Registered(s_app);
            Call(s_app.MainApp, "DeleteContact", "ALL");
            foreach (int direction in new[] { Buddy.CALL_DIRECTION_MISSED, Buddy.CALL_DIRECTION_IN, Buddy.CALL_DIRECTION_OUT })
                Call(s_app.MainApp, "DeleteRecords", "CALL_LOG", "ALL", direction, -1);
        }

        /// <summary>The buddy calls and hangs up before the call is answered.</summary>
        static void MissedCallFrom(string jid)
        {
            // The buddy hangs up only after the incoming-call form is up, so the call is logged as
            // missed rather than never arriving.
            EnginePeer.Calls(jid, false);
            PumpUntil(() => Application.OpenForms.OfType<InComingCall>().Any());
            EnginePeer.HangsUp(jid);
            // EndsWith is used because an unseen missed call is logged with a leading "*", as in
            // "*bob".
            PumpUntil(() => !Application.OpenForms.OfType<InComingCall>().Any() && Phone.CallLog(s_app, Buddy.CALL_DIRECTION_MISSED).Any(n => n.EndsWith(new Jid(jid).node())));
        }

        /// <summary>Alice calls the buddy and hangs up before the answer.</summary>
        static void DialledCallTo(string jid)
        {
            Buddy buddy = Get<BuddyStore>(s_app.MainApp, "BuddyStore").GetBuddy(new Jid(jid));
            Call(s_app.MainApp, "MakeCall", buddy, AudioVideoSessionType.EAudio);
            // The hang-up waits until the call has left the inactive state; before that there is
            // no call to end.
            PumpUntil(() => !buddy.IsCallInactive);
            Call(s_app.MainApp, "HangUp", buddy.GetBuddyId());
            // Outgoing entries carry no "*" mark, so an exact Contains on the bare node is enough.
            PumpUntil(() => Phone.CallLog(s_app, Buddy.CALL_DIRECTION_OUT).Contains(new Jid(jid).node()));
        }

        static void OpenHistory()
        {
            Phone.Click(Get<object>(Dialer, "lblHistory"));
            Assert.NotNull(History);
        }

        static void CloseHistory()
        {
            if (History != null) History.Close();
        }

        static void CloseBook()
        {
            // The close picture's click handler is called rather than Form.Close, so the form goes
            // through its own close path.
            if (Book != null) Call(Book, "picClose_Click", null, EventArgs.Empty);
        }

        /// <summary>Right-clicks the focused row and picks the item with that text from its menu.</summary>
        static void ContextMenu(Form form, ListView list, string item)
        {
            // The row is right-clicked first because the menu's items depend on that row: "Save
            // contact" is left out once the number is a contact.
            RightClick(list);
            ContextMenuStrip menu = Get<ContextMenuStrip>(form, "menuCall");
            // Single throws when no item, or more than one, has that text, so a missing menu entry
            // fails the test at this point.
            typeof(ToolStrip).GetMethod("OnItemClicked", Any).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(menu.Items.Cast<ToolStripItem>().Single(i => i.Text == item)) });
        }

        static void RightClick(ListView list)
        {
            // FocusedItem must be set. The click lands 2 pixels inside the row's bounds so that
            // hit-testing picks that row.
            System.Drawing.Rectangle r = list.FocusedItem.Bounds;
            typeof(Control).GetMethod("OnMouseClick", Any).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + 2, 0) });
        }

        static string[] MenuItems(Form form)
        {
            return Get<ContextMenuStrip>(form, "menuCall").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void History_opens_from_the_dialer_with_dialled_received_missed_and_sip_calls_each_in_its_tab()
        {
            s_app.Run(() =>
            {
                Start();
                try
                {
                    // SIP calls are listed from the gateway's own log in the SIP tab only.
                    Phone.Dial(s_app, "+442079460000");
                    Phone.EndCall(s_app);
                    // The returned action waits for the incoming-call form, accepts it, and lets
                    // the caller hang up once the call is active. It returns only when the call is
                    // inactive again, so the next call starts from a clean state.
                    Func<string, System.Action> answerAndHangUp = caller => () =>
                    {
                        PumpUntil(() => Application.OpenForms.OfType<InComingCall>().Any());
                        Phone.Click(Get<object>(Application.OpenForms.OfType<InComingCall>().Single(), "picAccept"));
                        Buddy buddy = Get<BuddyStore>(s_app.MainApp, "BuddyStore").GetBuddy(new Jid(caller));
                        PumpUntil(() => buddy.IsCallActive);
                        EnginePeer.HangsUp(caller);
                        PumpUntil(() => buddy.IsCallInactive);
                    };
                    EnginePeer.SipCalls("+35318889999");
                    // An incoming SIP call arrives from the gateway buddy, so the gateway is the
                    // caller whose call is answered.
                    answerAndHangUp(Phone.Gateway)();

                    // One dialled, one received and one missed buddy call, one for each history
                    // tab.
                    DialledCallTo(Carol);
                    EnginePeer.Calls(Bob, false);
                    answerAndHangUp(Bob)();
                    MissedCallFrom(Bob);
                    Assert.Equal(new[] { "*bob" }, Phone.CallLog(s_app, Buddy.CALL_DIRECTION_MISSED));

                    OpenHistory();
                    ListView list = Get<ListView>(History, "listViewLogs");
                    // The dialled tab opens first and lists only carol; neither SIP call appears
                    // there.
                    Assert.Equal(new[] { "carol" }, Rows(list));
                    // Column 3 of a dialled row holds the localised name of the call type, here
                    // audio.
                    Assert.Equal(Phone.Text(s_app, "IDS_AUDIO"), list.Items[0].SubItems[3].Text);

                    Phone.Click(Get<object>(History, "picReceived"));
                    Assert.Equal(new[] { "bob" }, Rows(list));

                    // An unseen missed call is marked "*"; selecting its row marks it seen.
                    Phone.Click(Get<object>(History, "picMissed"));
                    Assert.Equal(new[] { "bob" }, Rows(list));
                    Assert.Equal(new[] { "bob" }, Phone.CallLog(s_app, Buddy.CALL_DIRECTION_MISSED));

                    // The SIP tab shows the gateway's own log, incoming or not.
                    Phone.Click(Get<object>(History, "picSip"));
                    PumpUntil(() => Rows(list).Contains("+35318889999"));
                    // Only the last two rows are compared, because Start clears the application's
                    // call log but not the gateway's own. The outgoing call was made first, so it
                    // comes first.
                    Assert.Equal(new[] { "+442079460000", "+35318889999" }, Rows(list).Skip(list.Items.Count - 2));
                    // Column 3 in the SIP tab reads "False" for the outgoing call and "True" for
                    // the incoming one.
                    Assert.Equal(new[] { "False", "True" }, Rows(list, 3).Skip(list.Items.Count - 2));
                }
                finally { CloseHistory(); Phone.EndCall(s_app); }
            });
        }

        [Fact]
        public void Activating_a_history_row_puts_its_number_in_the_dialer_and_closes_the_history()
        {
            s_app.Run(() =>
            {
                Start();
                try
                {
                    DialledCallTo(Carol);
                    OpenHistory();
                    ListView list = Get<ListView>(History, "listViewLogs");
                    // OnItemActivate is raised directly, with carol's row the only one in the list
                    // after Start.
                    typeof(ListView).GetMethod("OnItemActivate", Any).Invoke(list, new object[] { EventArgs.Empty });
                    Assert.Null(History);
                    Assert.Equal("carol", Get<TextBox>(Dialer, "txtcallnumber").Text);
                }
                finally { CloseHistory(); }
            });
        }

        [Fact]
        public void Delete_removes_the_selected_entry_and_with_select_all_every_entry_of_the_tab()
        {
            s_app.Run(() =>
            {
                Start();
                try
                {
                    // An entry with no number gets no row; the rows after it still find their own.
                    Get<MainAppWrapper>(s_app.MainApp, "m_mainAppWrapper").AddCallToDb("alice", "", 0, Buddy.CALL_DIRECTION_MISSED, "01/01/2020 00:00:00", "00:00:00", false, true);
                    MissedCallFrom(Bob);
                    MissedCallFrom(Carol);
                    DialledCallTo(Bob);
                    OpenHistory();
                    Phone.Click(Get<object>(History, "picMissed"));
                    ListView list = Get<ListView>(History, "listViewLogs");
                    // Only carol keeps the unseen mark at this point.
                    Assert.Equal(new[] { "bob", "*carol" }, Rows(list));

                    // Selecting carol's row removes her "*", and picDelete then removes only that
                    // selected row.
                    list.Items[1].Selected = list.Items[1].Focused = true;
                    Assert.Equal(new[] { "bob", "carol" }, Rows(list));
                    Phone.Click(Get<object>(History, "picDelete"));
                    Assert.Equal(new[] { "bob" }, Rows(list));

                    // Nothing selected and the box not ticked: nothing is deleted.
                    list.SelectedItems.Clear();
                    Phone.Click(Get<object>(History, "picDelete"));
                    Assert.Equal(new[] { "bob" }, Rows(list));

                    // With select-all ticked, every row of the current tab is deleted, whatever is
                    // selected, and the box is unticked again afterwards.
                    Get<CheckBox>(History, "checkBoxSelectAll").Checked = true;
                    Phone.Click(Get<object>(History, "picDelete"));
                    Assert.Empty(list.Items);
                    Assert.False(Get<CheckBox>(History, "checkBoxSelectAll").Checked);
                    // Only the missed calls went.
                    Assert.Equal(new[] { "bob" }, Phone.CallLog(s_app, Buddy.CALL_DIRECTION_OUT));
                }
                finally { CloseHistory(); }
            });
        }

        [Fact]
        public void Save_contact_from_the_history_menu_saves_the_number_and_is_then_no_longer_offered()
        {
            s_app.Run(() =>
            {
                Start();
                try
                {
                    MissedCallFrom(Bob);
                    OpenHistory();
                    Phone.Click(Get<object>(History, "picMissed"));
                    ListView list = Get<ListView>(History, "listViewLogs");
                    ContextMenu(History, list, Phone.Text(s_app, "IDS_SAVE_CONTACT"));
                    AddContactForm form = Application.OpenForms.OfType<AddContactForm>().Single();
                    Assert.Equal("bob", Get<TextBox>(form, "txtNumber").Text);
                    Get<TextBox>(form, "txtFirstName").Text = "Bob";
                    Get<TextBox>(form, "txtLastName").Text = "Builder";
                    Phone.Click(Get<object>(form, "picOK"));

                    // IsContact looks the contact up by number and returns a bool.
                    Assert.True((bool)Call(s_app.MainApp, "IsContact", "bob"));
                    // Once saved, the row shows the contact's first and last name instead of the
                    // number.
                    Assert.Equal(new[] { "Bob Builder" }, Rows(list));
                    RightClick(list);
                    Assert.DoesNotContain(Phone.Text(s_app, "IDS_SAVE_CONTACT"), MenuItems(History));
                    Assert.Contains(Phone.Text(s_app, "IDS_CALL"), MenuItems(History));

                    // A contact with no name shows its number.
                    Call(s_app.MainApp, "AddContactToDatabase", "bob", "", "");
                    CallHistoryForm.UpdateForm();
                    Assert.Equal(new[] { "bob" }, Rows(list));
                }
                finally { CloseHistory(); }
            });
        }

        /// <summary>
        /// The data is picked for the search test. "Ann" matches "an" by first name, "Annan" by
        /// last name, and "andy" only when case is ignored. "nn" occurs inside names but starts
        /// none, and 4455500 holds 555 only in its middle.
        /// </summary>
        static void SeedContacts()
        {
            Call(s_app.MainApp, "DeleteContact", "ALL");
            Call(s_app.MainApp, "AddContactToDatabase", "5551234", "Ann", "Lee");
            Call(s_app.MainApp, "AddContactToDatabase", "4455500", "Joe", "Annan");
            Call(s_app.MainApp, "AddContactToDatabase", "5559999", "andy", "Smith");
        }

        /// <summary>Call with an empty number opens the address book.</summary>
        static ListView OpenBook()
        {
            // The number is emptied so that the call button opens the address book instead of
            // dialling.
            Get<TextBox>(Dialer, "txtcallnumber").Text = "";
            Phone.Click(Get<object>(Dialer, "PicBoxMakeCall"));
            Assert.NotNull(Book);
            return Get<ListView>(Book, "listView1");
        }

        [Fact]
        public void Address_book_opens_from_call_with_no_number_and_lists_the_contacts()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                SeedContacts();
                try
                {
                    ListView list = OpenBook();
                    // Each row is first name, last name and number, listed in the order the
                    // contacts were added.
                    Assert.Equal(new[] { "Ann|Lee|5551234", "Joe|Annan|4455500", "andy|Smith|5559999" },
                        list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
                    // Opening the book does not start a call on the gateway.
                    Assert.True(Phone.GatewayBuddy(s_app).IsCallInactive);
                }
                finally { CloseBook(); }
            });
        }

        [Fact]
        public void Address_book_search_matches_the_start_of_a_name_in_any_case_or_of_a_number()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                SeedContacts();
                try
                {
                    ListView list = OpenBook();
                    TextBox find = Get<TextBox>(Book, "txtFind");
                    find.Text = "an";
                    Assert.Equal(new[] { "Ann", "Joe", "andy" }, Rows(list));
                    find.Text = "AN";
                    Assert.Equal(new[] { "Ann", "Joe", "andy" }, Rows(list));
                    find.Text = "lee";
                    Assert.Equal(new[] { "Ann" }, Rows(list));
                    // Numbers match from their start only: 4455500 holds 555 further in.
                    find.Text = "555";
                    Assert.Equal(new[] { "Ann", "andy" }, Rows(list));
                    find.Text = "nn";
                    Assert.Empty(list.Items);
                    find.Text = "";
                    Assert.Equal(3, list.Items.Count);
                }
                finally { CloseBook(); }
            });
        }

        [Fact]
        public void Call_on_a_contact_puts_its_number_in_the_dialer_and_closes_the_address_book()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                SeedContacts();
                try
                {
                    ListView list = OpenBook();
                    // No row selected: nothing happens.
                    list.SelectedItems.Clear();
                    // With no row selected the call button does nothing, and the book stays open.
                    Phone.Click(Get<object>(Book, "CallpicBox"));
                    Assert.NotNull(Book);

                    // Selects andy's row, so 5559999 is the number moved into the dialer.
                    list.Items[2].Selected = list.Items[2].Focused = true;
                    Phone.Click(Get<object>(Book, "CallpicBox"));
                    Assert.Null(Book);
                    Assert.Equal("5559999", Get<TextBox>(Dialer, "txtcallnumber").Text);
                }
                finally { CloseBook(); }
            });
        }

        [Fact]
        public void Delete_removes_the_selected_contact_or_with_delete_all_ticked_every_contact()
        {
            s_app.Run(() =>
            {
                Phone.Registered(s_app);
                SeedContacts();
                try
                {
                    ListView list = OpenBook();
                    list.Items[1].Selected = list.Items[1].Focused = true;
                    Phone.Click(Get<object>(Book, "picDelete"));
                    // Joe's row is deleted, and column 2 shows that the numbers of the other two
                    // rows remain.
                    Assert.Equal(new[] { "5551234", "5559999" }, Rows(list, 2));
                    Assert.False((bool)Call(s_app.MainApp, "IsContact", "4455500"));

                    Get<CheckBox>(Book, "checkBoxDeleteAll").Checked = true;
                    Phone.Click(Get<object>(Book, "picDelete"));
                    Assert.Empty(list.Items);
                    Assert.False(Get<CheckBox>(Book, "checkBoxDeleteAll").Checked);
                    // The array is passed as the whole argument list, so the method's output
                    // parameter is read back from args[0]. It is null once every contact has been
                    // deleted.
                    object[] args = { null };
                    Call(s_app.MainApp, "GetContactsList", args);
                    Assert.Null(args[0]);
                }
                finally { CloseBook(); }
            });
        }
    }
}
