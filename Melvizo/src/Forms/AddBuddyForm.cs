/*
 * Shows one reusable dialog where the user enters a contact ID and a display name and asks the
 * main application to add that contact. GetAddBuddyForm builds the form when there is none or the
 * last one was disposed, positions it relative to the main container window and shows it. The
 * constructor adds the form to the application's open-forms list. The add and close paths each
 * hide the form, remove it from that list, clear the static field and dispose it, so the next call
 * builds a fresh form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.UserControls;
using System.IO;
using System.Resources;

namespace Melvizo.Forms
{
    public partial class AddBuddyForm : Form
    {
        #region Instance Variables
        /// <summary>
        /// The one shared instance. When it is null or disposed, the next GetAddBuddyForm call
        /// constructs a new form.
        /// </summary>
        private static AddBuddyForm m_addContact;
        #endregion

        #region Constructors, Getters
        private AddBuddyForm()
        {
            InitializeComponent();
            // Takes the button images from the application's resource manager, replacing the
            // designer's images. It must run after InitializeComponent has created picAdd.
            SetControlsAccordingToLanguage();
            this.Icon = Properties.Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }
        public static void GetAddBuddyForm()
        {
            if (m_addContact == null || m_addContact.IsDisposed)
            {
                m_addContact = new AddBuddyForm();
            }
            // While the container is on screen, the form is centred over it, shifted 16 pixels
            // right. For a container at (100, 50) sized 400x300 and a 200x100 form, x = 100 + 16 +
            // 100 = 216 and y = 50 + 100 = 150. Otherwise the form goes to the bottom-right corner
            // of the working area of the container's screen.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized
                && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
                x = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_addContact.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_addContact.Height) / 2;
                m_addContact.Location = new Point(x, y); 
            }
            else
            {
                m_addContact.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_addContact.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_addContact.Height);
                
            }
            m_addContact.Show();
            m_addContact.BringToFront();
        }
        private void SetControlsAccordingToLanguage()
        {
            this.picAdd.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD");
            this.picAdd.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD_CLICK");
            this.picAdd.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD_MOUSEOVER");
            this.picAdd.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD");
        }
        public void Form_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region Private Utility Functions
        private void SetBackground()
        {
            int backGroundNumber = MainApp.m_mainApp.GetBackGround();
            // Background number 3 gives the exe path plus "\themes\addbuddy3.png". If the file is
            // missing, the current background stays. The old bitmap is disposed only after the new
            // one has loaded.
            string backGroundImage = MainApp.m_mainApp.GetExePath() + "\\themes\\addbuddy" + backGroundNumber.ToString() + ".png";
            if (File.Exists(backGroundImage))
            {
                Bitmap tempImage = new Bitmap(backGroundImage);
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = tempImage;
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
        #region ClickEventHandlers
        private void picclose_Click(object sender, EventArgs e)
        {
            this.Hide();
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Clearing the field makes GetAddBuddyForm build a new form instead of reusing this
            // disposed one.
            m_addContact = null;
            this.Dispose();
        }
        private void picAdd_Click(object sender, EventArgs e)
        {
            string finalId = textBox2.Text;
            // An empty ID shows an error box and returns, so this form stays open for the user to
            // correct it.
            if (string.IsNullOrEmpty(finalId))
            {
                ErrorBox1Form ErrorForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_FRIENDID_CANNOT_BE_EMPTY"));
                ErrorForm.Show();
                ErrorForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_ID_EMPTY"));
                return;
            }
            
            // An ID without "@" is completed with the application's host, so "user42" becomes
            // "user42@" followed by Host.
            if (!finalId.Contains("@"))
            {
                finalId = finalId + "@" + MainApp.m_mainApp.Host;
            }
            Buddy friend = MainApp.m_mainApp.BuddyStore.GetBuddy(new Jid(finalId));
            // The add request is sent only when no buddy with this ID is stored, or the stored one
            // is not subscribed. In every case the form then closes.
            if (friend == null || !(friend.IsSubscribed))
            {
                MainApp.m_mainApp.AddNewBuddy(finalId, textBox1.Text);
            }
            this.Hide();
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_addContact = null;
            this.Dispose();
        }
        #endregion
        #region KeyEventHandlers
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                picAdd_Click(sender, e);
        }
        private void AddBuddyForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                picclose_Click(sender, e);
        }
        #endregion
        #endregion
    }
}
