/*
 * Exercises the contact dialogs and the incoming call and file dialogs inside the running
 * application, starting each from the same static entry the application uses and then clicking its
 * buttons. Results are read back through the application's contact list, its open-forms list and
 * its call and file maps, which checks that each dialog removes itself from those on close. The
 * signed-in user's address set at start-up keys the contact storage.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Melvizo.Forms;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// AddContactForm, AskToSaveForm, InComingCall and InComingFile, each opened
    /// the way the application opens it, in an application started as the program starts it (see
    /// CoreApp), its user known.
    /// </summary>
    public class ContactAndIncomingFormsTests
    {
        // The contact calls are keyed by the signed-in user's node.
        static readonly CoreApp s_app = new CoreApp { Started = () => Set(MainApp, "m_myJid", new Melvizo.Core.Jid("formtester@127.0.0.1")) };

        static object MainApp { get { return s_app.MainApp; } }
        /// <summary>
        /// The application's own registry of dialogs, checked separately from
        /// Application.OpenForms.
        /// </summary>
        static System.Collections.IList OpenFormsList { get { return Get<System.Collections.IList>(MainApp, "OpenFormsList"); } }

        /// <summary>
        /// GetContactsList fills its out parameter, so the argument array is passed and read back
        /// at index 0, and a null list counts as no contacts. Each contact becomes
        /// number|first|last, for example 5551234|Ann|Lee.
        /// </summary>
        static string[] Contacts()
        {
            var args = new object[] { null };
            Call(MainApp, "GetContactsList", args);
            var list = (Array)args[0];
            if (list == null) return new string[0];
            return list.Cast<object>().Select(c => Get<string>(c, "number") + "|" + Get<string>(c, "firstName") + "|" + Get<string>(c, "lastname")).ToArray();
        }

        [Fact]
        public void AddContactForm_adds_then_edits_a_contact_and_refreshes_the_open_address_book()
        {
            s_app.Run(() =>
            {
                // Deleting ALL first makes the list start empty whatever earlier tests stored.
                Call(MainApp, "DeleteContact", "ALL");
                AddressBookForm.GetAdressBookForm();
                // The address book stays open so the test can see it refresh after each save.
                ListView book = Get<ListView>(Open<AddressBookForm>(), "listView1");

                // An empty number is refused with a message; the dialog stays for correction.
                AddContactForm.GetAddContactForm("", Melvizo.Core.Action.add, null, null);
                // With an empty number an error box opens, the dialog stays and nothing is stored.
                Click(Get<object>(Open<AddContactForm>(), "picOK"));
                Assert.NotNull(Open<ErrorBox1Form>());
                Assert.NotNull(Open<AddContactForm>());
                Assert.Empty(Contacts());
                Open<ErrorBox1Form>().Dispose();

                // Add: the number comes from the caller, the names are typed.
                AddContactForm.GetAddContactForm("5551234", Melvizo.Core.Action.add, null, null);
                AddContactForm form = Open<AddContactForm>();
                Assert.Equal("5551234", Get<TextBox>(form, "txtNumber").Text);
                Get<TextBox>(form, "txtFirstName").Text = "Ann";
                Get<TextBox>(form, "txtLastName").Text = "Lee";
                Click(Get<object>(form, "picOK"));
                Assert.True(form.IsDisposed);
                Assert.DoesNotContain(form, OpenFormsList.Cast<Form>());
                Assert.Equal(new[] { "5551234|Ann|Lee" }, Contacts());
                // SubItems[2] holds the number, and the saved contact is the one selected in the
                // book.
                Assert.Equal("5551234", book.SelectedItems.Cast<ListViewItem>().Single().SubItems[2].Text);

                // Edit from the address book's own Edit button: a new number replaces the old one.
                Click(Get<object>(Open<AddressBookForm>(), "picEdit"));
                form = Open<AddContactForm>();
                // Edit takes the selected row, so the form opens filled with Ann's details.
                Assert.Equal("Ann", Get<TextBox>(form, "txtFirstName").Text);
                Get<TextBox>(form, "txtNumber").Text = "5554321";
                Get<TextBox>(form, "txtLastName").Text = "Long";
                Click(Get<object>(form, "picOK"));
                // A single entry remains, showing the edit replaced the contact rather than adding
                // one.
                Assert.Equal(new[] { "5554321|Ann|Long" }, Contacts());
                Assert.Equal("5554321", book.SelectedItems.Cast<ListViewItem>().Single().SubItems[2].Text);
                // Closed through its own close path, which clears the instance UpdateForm refreshes.
                Call(Open<AddressBookForm>(), "picClose_Click", null, EventArgs.Empty);
            });
        }

        [Fact]
        public void AskToSaveForm_reused_for_a_second_number_saves_that_number()
        {
            s_app.Run(() =>
            {
                // The second call reuses the open question and gives it 5550002, so Yes opens the
                // add form with that number.
                AskToSaveForm.GetAskToSaveForm("5550001");
                AskToSaveForm.GetAskToSaveForm("5550002");
                Click(Get<object>(Open<AskToSaveForm>(), "picYes"));
                Assert.Null(Open<AskToSaveForm>());
                Assert.Equal("5550002", Get<TextBox>(Open<AddContactForm>(), "txtNumber").Text);
                Open<AddContactForm>().Close();

                // No number: Yes only closes the question.
                AskToSaveForm.GetAskToSaveForm("");
                // With an empty number, Yes closes the question and opens no add form.
                Click(Get<object>(Open<AskToSaveForm>(), "picYes"));
                Assert.Null(Open<AskToSaveForm>());
                Assert.Null(Open<AddContactForm>());
            });
        }

        [Fact]
        public void InComingCall_deny_clears_the_call_map_and_closes()
        {
            s_app.Run(() =>
            {
                object jid = new Melvizo.Core.Jid("caller@127.0.0.1/res");
                Call(MainApp, "ShowIncomingCallDialogue", "caller is calling", "Accept?", jid);
                InComingCall dialog = Open<InComingCall>();
                // The dialog is registered in the audio/video map under the caller's address.
                Assert.Same(dialog, Call(MainApp, "GetFormFromAudioVideoMap", jid));

                Click(Get<object>(dialog, "picDeny"));
                // Deny removes the map entry, disposes the dialog and takes it off the open-forms
                // list.
                Assert.Null(Call(MainApp, "GetFormFromAudioVideoMap", jid));
                Assert.True(dialog.IsDisposed);
                Assert.DoesNotContain(dialog, OpenFormsList.Cast<Form>());
            });
        }

        [Fact]
        public void InComingFile_deny_clears_the_file_map_and_a_remote_cancel_closes_the_dialog()
        {
            s_app.Run(() =>
            {
                var map = Get<System.Collections.IDictionary>(MainApp, "m_incomingFileMap");

                // The session ids 41 and 42 are the keys looked up in the file map.
                Call(MainApp, "ShowIncomingFileDialogue", 41, "bob is sharing a file", "Accept?");
                InComingFile dialog = Open<InComingFile>();
                Assert.Contains(dialog, OpenFormsList.Cast<Form>());
                Click(Get<object>(dialog, "picDeny"));
                Assert.False(map.Contains(41));
                Assert.True(dialog.IsDisposed);
                Assert.DoesNotContain(dialog, OpenFormsList.Cast<Form>());

                // The sender cancels while the question is still up.
                Call(MainApp, "ShowIncomingFileDialogue", 42, "bob is sharing a file", "Accept?");
                dialog = Open<InComingFile>();
                // The path taken when the sender cancels: it removes id 42 and disposes the dialog
                // still on screen.
                Call(MainApp, "HideIncomingFileDialog", 42);
                Assert.False(map.Contains(42));
                Assert.True(dialog.IsDisposed);
                Assert.DoesNotContain(dialog, OpenFormsList.Cast<Form>());
            });
        }
    }
}
