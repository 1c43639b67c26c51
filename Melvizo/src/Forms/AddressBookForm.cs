/*
 * Shows the contact list in a single reusable window and lets the user filter, edit, delete or
 * pick a contact. GetAdressBookForm creates or reuses the one instance, and addressBookForm_Load
 * fills the list from MainApp into three columns. The number column, at sub-item index 2, is the
 * key that selection, delete, edit and UpdateForm all read back. Picking a contact sends its
 * number to the main form and closes the window. The search box filters the cached m_contactsArray
 * and shows a localized placeholder whenever it is empty and unfocused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.UserControls;
using System.Linq;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    public partial class AddressBookForm : Form
    {
        /// <summary>
        /// Contacts from the last load; the search filter reads only this array and does not fetch
        /// again, so it reflects the state at the last load.
        /// </summary>
        contacts[] m_contactsArray;
        /// <summary>
        /// The single shared instance; it is set to null on close so the next GetAdressBookForm
        /// builds a fresh form.
        /// </summary>
        private static AddressBookForm m_addressBookForm;
        
        /// <summary>
        /// Only GetAdressBookForm creates the form. It registers in OpenFormsList, and
        /// picClose_Click removes it again.
        /// </summary>
        private AddressBookForm()
        {
            InitializeComponent();
            Icon = Resources.melvizo_logo;
            m_contactsArray = null;

            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        public override void Refresh()
        {
            base.Refresh();
            // Reloads the theme background after the base repaint so a theme change takes effect
            // on Refresh.
            SetBackground();
        }

        void SetBackground()
        {
            // The theme index picks the file, e.g. index 2 gives "<exe path>\themes\common2.png".
            int index = MainApp.m_mainApp.GetBackGround();
            string path = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + index.ToString() + ".png";

            if (System.IO.File.Exists(path))
            {
                // The old bitmap is disposed before replacement so repeated refreshes do not keep
                // file-backed images alive.
                if (BackgroundImage != null) BackgroundImage.Dispose();
                BackgroundImage = new Bitmap(path);
            }

            // Cuts the part of the form background under the list view and uses it as the list's
            // own background, so the list blends with the form; if the theme file is missing, the
            // current background is cropped instead.
            Image bgImage = HelperFunctions.CropImage(this.BackgroundImage, new Rectangle(listView1.Location, this.listView1.Size));
            if (bgImage != null)
            {
                if (this.listView1.BackgroundImage != null) this.listView1.BackgroundImage.Dispose();
                this.listView1.BackgroundImage = bgImage;
            }
        }

        void SetControlsAccordingToLanguage()
        {
            // Images and the tooltip come from the current language's resource manager, so this
            // runs on every show, not only at construction.
            picDelete.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL");
            picDelete.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL_MOUSEOVER");
            picDelete.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL_MOUSEOVER");
            picDelete.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL");

            picEdit.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT");
            picEdit.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT_CLICK");
            picEdit.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT_MOUSEOVER");
            picEdit.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT");

            CallpicBox.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CALL");
            CallpicBox.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CALL_MOUSEOVER");
            CallpicBox.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CALL_MOUSEOVER");
            CallpicBox.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CALL");

            toolTip1.SetToolTip(CallpicBox, MainApp.m_mainApp.ResourceManager.GetString("IDS_ADD_TO_DIALER"));
        }

        public static void GetAdressBookForm()
        {
            // A disposed instance cannot be shown again, so it is replaced as well as a null one.
            if (m_addressBookForm == null || m_addressBookForm.IsDisposed)
            {
                m_addressBookForm = new AddressBookForm();
            }
            m_addressBookForm.SetControlsAccordingToLanguage();

            // When the main window is visible and not minimized, the form is centred over it,
            // shifted 16 pixels right: a container at (100,50) sized 400x600 and a form 300x400
            // give x = 100+16+50 = 166 and y = 50+100 = 150. Otherwise the form goes to the
            // bottom-right corner of the working area on the container's screen.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point location = MainApp.m_mainApp.ContainerForm.Location;
                x = location.X + 16 +
                    (MainApp.m_mainApp.ContainerForm.Width - m_addressBookForm.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height -
                    m_addressBookForm.Height) / 2;
                m_addressBookForm.Location = new Point(x, y);
            }
            else
            {
                m_addressBookForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_addressBookForm.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_addressBookForm.Height);
            }

            m_addressBookForm.Show();
            m_addressBookForm.BringToFront();
        }

        /// <summary>
        /// Reloads the list and selects the row whose number equals itemToBeSelected; it does
        /// nothing if the form has never been opened, and if no number matches, the first row stays
        /// selected by the reload.
        /// </summary>
        public static void UpdateForm(string itemToBeSelected)
        {
            if (m_addressBookForm == null)
            {
                return;
            }
            // The load handler ignores its arguments, so it is called directly to refresh the
            // list.
            m_addressBookForm.addressBookForm_Load(null, null);

            int itemsCount = m_addressBookForm.listView1.Items.Count;
            if (itemsCount != 0)
            {
                for (int index = 0; index < itemsCount; index++)
                {
                    if (m_addressBookForm.listView1.Items[index].SubItems[2].Text.Equals(itemToBeSelected))
                    {
                        m_addressBookForm.listView1.Items[index].Selected = true;
                        m_addressBookForm.listView1.Items[index].Focused = true;
                        break;
                    }
                }
            }
        }

        private void CallpicBox_Click(object sender, EventArgs e)
        {
            // Without a selection nothing is called, unlike a double-click, which goes straight to
            // ItemActivate.
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }
            listView1_ItemActivate(sender, e);
        }

        private void addressBookForm_Load(object sender, EventArgs e)
        {
            m_contactsArray = null;
            MainApp.m_mainApp.GetContactsList(ref m_contactsArray);
            
            // Clear also removes the columns, so the three columns are added again on every load.
            listView1.Clear();
            listView1.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_FIRST_NAME"), 90, HorizontalAlignment.Left);
            listView1.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_LAST_NAME"), 90, HorizontalAlignment.Left);
            listView1.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER"), 90, HorizontalAlignment.Left);
             
             // A null array leaves the list with headers only; when rows exist, the first is
             // selected and focused so the call, edit and delete buttons work at once.
             if(m_contactsArray != null)
             {
                 foreach (contacts contactInfo in m_contactsArray)
                {
                    // Column order is first name, last name, number; other handlers read the
                    // number from sub-item 2.
                    listView1.Items.Add(contactInfo.firstName);
                    listView1.Items[listView1.Items.Count - 1].SubItems.Add(contactInfo.lastname);
                    listView1.Items[listView1.Items.Count - 1].SubItems.Add(contactInfo.number);
                }

                if (listView1.Items.Count > 0)
                {
                    listView1.Items[0].Selected = true;
                    listView1.FocusedItem = listView1.Items[0];
                }
             }
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Taking the form out of OpenFormsList and clearing the static instance before Dispose
            // makes the next GetAdressBookForm create a new window.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_addressBookForm = null;
            Dispose();
        }

        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            if (listView1.FocusedItem != null)
            {
                // The focused row's number is handed to the main form's dialer, then the address
                // book closes.
                MainApp.m_mainApp.ContainerForm.MainForm.UpdateNumber(listView1.FocusedItem.SubItems[2].Text);
                picClose_Click(sender, e);
            }
        }

        private void picDelete_Click(object sender, EventArgs e)
        {
            // With "delete all" ticked, the literal "ALL" is passed to DeleteContact and the box
            // is unticked, so the next click deletes only one row.
            if (checkBoxDeleteAll.Checked)
            {
                MainApp.m_mainApp.DeleteContact("ALL");
                addressBookForm_Load(sender, e);
                checkBoxDeleteAll.Checked = false;
                return;
            }
            if (listView1.SelectedItems.Count != 0)
            {
                // A single delete is keyed by the focused row's number, and the list is reloaded
                // afterwards to match the store.
                MainApp.m_mainApp.DeleteContact(listView1.FocusedItem.SubItems[2].Text);
                addressBookForm_Load(sender, e);
            }
        }

        private void AddressBookForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                picClose_Click(sender, e);
            }
        }

        private void txtFind_Leave(object sender, EventArgs e)
        {
            // An emptied search box restores the full list and then puts back the placeholder;
            // setting the placeholder fires TextChanged again, which the placeholder check there
            // ignores.
            if (txtFind.Text.Equals(""))
            {
                addressBookForm_Load(sender, e);
                txtFind.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_FIND_CONTACT");
            }
        }

        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            // Emptying the box, including when Enter clears the placeholder, reloads the full list
            // from MainApp.
            if (txtFind.Text.Equals(""))
            {
                addressBookForm_Load(sender, e);
                return;
            }
            // Filtering is skipped while the box holds the placeholder text or when there are no
            // cached contacts.
            if (m_contactsArray != null && m_contactsArray.Count() != 0 && !txtFind.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_FIND_CONTACT")))
            {
                listView1.Clear();
                listView1.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_FIRST_NAME"), 90, HorizontalAlignment.Left);
                listView1.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_LAST_NAME"), 90, HorizontalAlignment.Left);
                listView1.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER"), 90, HorizontalAlignment.Left);

                foreach (contacts contactInfo in m_contactsArray)
                {
                    // A row is kept if its first or last name starts with the typed text, ignoring
                    // case, or its number starts with it exactly; typing "jo" matches first name
                    // "John" and last name "Jones", and "05" matches number "0512". No row is
                    // selected after filtering, so the buttons need a click first.
                    if (
                        ((contactInfo.firstName.Length >= txtFind.Text.Length && contactInfo.firstName.Substring(0, txtFind.Text.Length).ToLower().Equals(txtFind.Text.ToLower())) ||
                        (contactInfo.lastname.Length >= txtFind.Text.Length && contactInfo.lastname.Substring(0, txtFind.Text.Length).ToLower().Equals(txtFind.Text.ToLower()))) ||
                        (contactInfo.number.Length >= txtFind.Text.Length && contactInfo.number.Substring(0, txtFind.Text.Length).Equals(txtFind.Text))
                    )
                    {
                        listView1.Items.Add(contactInfo.firstName);
                        listView1.Items[listView1.Items.Count - 1].SubItems.Add(contactInfo.lastname);
                        listView1.Items[listView1.Items.Count - 1].SubItems.Add(contactInfo.number);
                    }
                }
            }
        }

        private void txtFind_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder on focus so typing starts from an empty box; MouseDown reuses
            // this too.
            if (txtFind.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_FIND_CONTACT")))
            {
                txtFind.Text = "";
            }
        }

        private void txtFind_MouseDown(object sender, MouseEventArgs e)
        {
            txtFind_Enter(sender, e);
        }

        private void txtFind_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape empties the box and then runs the leave logic, which reloads the list and
                // shows the placeholder again.
                txtFind.Clear();
                txtFind_Leave(sender, e);
            }
        }

        private void picEdit_Click(object sender, EventArgs e)
        {
            if (listView1.FocusedItem == null || listView1.SelectedItems.Count == 0)
            {
                return;
            }
            // Opens the edit form seeded with the focused row's number, first name and last name,
            // in that order of arguments.
            AddContactForm.GetAddContactForm(listView1.FocusedItem.SubItems[2].Text, Core.Action.edit, listView1.FocusedItem.SubItems[0].Text, listView1.FocusedItem.SubItems[1].Text);
        }

        void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is rebuilt on each right-click so its texts follow the current
                // language.
                menuCall.Items.Clear();
                //context menu
                ToolStripMenuItem menuItem = null;
                menuItem = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL"));
                if (menuItem != null)
                {
                    menuCall.Items.Add(menuItem);
                }
                menuCall.Items.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_EDIT"));
                menuCall.Items.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_DELETE"));
                menuCall.Show(listView1, e.X, e.Y);
            }
        }

        void Menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Menu items are matched by their display text against the same resource strings used
            // to build them; a call or add-to-recipients entry acts like the call button.
            if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL")) || e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_ADD_TO_RECIEPIENTS_LIST")))
            {
                CallpicBox_Click(sender, e);
            }
            else if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_EDIT")))
            {
                picEdit_Click(sender, e);
            }
            else if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_DELETE")))
            {
                picDelete_Click(sender, e);
            }
        }
    }

}
