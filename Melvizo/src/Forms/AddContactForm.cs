using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.UserControls;
using System.IO;

namespace Melvizo.Forms
{
    public partial class AddContactForm : Form
    {
        #region Instance Variables
        /// <summary>
        /// Single shared dialog. It is cleared on close so the next open builds a fresh one.
        /// </summary>
        private static AddContactForm m_addContactForm;
        /// <summary>
        /// add saves a new contact; edit replaces the contact stored under m_oldNumber.
        /// </summary>
        private Melvizo.Core.Action m_action;
        private string m_oldNumber;
        #endregion

        #region Constructors, Getters
        private AddContactForm()
        {
            InitializeComponent();
            SetControlsAccordingToLanguage();
            this.Icon = Properties.Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }
        /// <summary>
        /// Opens the contact dialog for a number. For add the names are null and the boxes start
        /// empty; for edit they hold the stored names. A dialog already open is reused and refilled.
        /// </summary>
        public static void GetAddContactForm(string number, Melvizo.Core.Action action, string firstName, string lastName)
        {
            if (m_addContactForm == null || m_addContactForm.IsDisposed)
            {
                m_addContactForm = new AddContactForm();
            }
            m_addContactForm.m_action = action;
            m_addContactForm.m_oldNumber = number;
            m_addContactForm.txtNumber.Text = number;
            m_addContactForm.txtFirstName.Text = firstName;
            m_addContactForm.txtLastName.Text = lastName;
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized
                && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
                // Centred over the main window and shifted 16 pixels right. Otherwise it goes to
                // the bottom-right of the screen's working area.
                x = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_addContactForm.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_addContactForm.Height) / 2;
                m_addContactForm.Location = new Point(x, y);
            }
            else
            {
                m_addContactForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_addContactForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_addContactForm.Height);
            }
            m_addContactForm.Show();
            m_addContactForm.BringToFront();
        }
        /// <summary>
        /// Label texts and button images come from the language resource set.
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            lblFirstName.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_FIRST_NAME");
            lblLastName.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_LAST_NAME");
            lblNumber.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER");

            this.picOK.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK");
            this.picOK.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK_MOUSEOVER");
            this.picOK.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK_MOUSEOVER");
            this.picOK.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK");
        }
        #endregion

        #region Private Utility Functions
        private void SetBackground()
        {
            int backGroundNumber = MainApp.m_mainApp.GetBackGround();
            string backGroundImage = MainApp.m_mainApp.GetExePath() + "\\themes\\addbuddy" + backGroundNumber.ToString() + ".png";
            if (File.Exists(backGroundImage))
            {
                this.BackgroundImage = new Bitmap(backGroundImage);
            }
        }
        //This method is overridden to set the background image of the form each time its refreshed
        public override void Refresh()
        {
            base.Refresh();
            SetBackground();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// An empty number shows an error and leaves the dialog open. Otherwise the contact is
        /// saved, the address book and call history (if open) show it, and the dialog closes.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            string number = txtNumber.Text.Trim();
            if (number.Length == 0)
            {
                ErrorBox1Form errorForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                errorForm.Show();
                errorForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                return;
            }
            if (m_action == Melvizo.Core.Action.edit)
            {
                MainApp.m_mainApp.UpdateContactList(m_oldNumber, number, txtFirstName.Text, txtLastName.Text);
            }
            else
            {
                MainApp.m_mainApp.AddContactToDatabase(number, txtFirstName.Text, txtLastName.Text);
            }
            AddressBookForm.UpdateForm(number);
            CallHistoryForm.UpdateForm();
            Close();
        }
        private void txtNumber_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the number box saves the same as clicking OK.
            if (e.KeyCode == Keys.Return)
            {
                picOK_Click(sender, e);
            }
        }
        private void AddContactForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
        private void AddContactForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Cleared so that GetAddContactForm builds a new dialog.
            m_addContactForm = null;
        }
        #endregion
    }
}
