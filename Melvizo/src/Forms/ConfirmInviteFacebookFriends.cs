/*
 * Asks the user to confirm a friend invitation and lets them edit the message before accepting.
 * The constructor places the form over the main container window, or in the bottom-right corner of
 * its screen, and adds it to the open-forms list. Invite with non-empty text sets DialogResult to
 * OK, stores the text for the Message getter and closes. Cancel removes the form from the list,
 * hides and disposes it without setting a result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Melvizo.Core;
using System.IO;

namespace Melvizo.Forms
{
    public partial class ConfirmInviteFacebookFriends : Form
    {
        private string m_message;
        /// <summary>
        /// The setter copies the value into the text box, so it needs the controls that
        /// InitializeComponent creates. The getter returns the stored value, which changes only
        /// through the setter or a successful invite, not while the user types.
        /// </summary>
        public string Message
        {
            get { return m_message; }
            set
            {
                m_message = value;
                txtMessage.Text = m_message;
            }
        }

        #region Constructor
        public ConfirmInviteFacebookFriends()
        {
            InitializeComponent();
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized
                && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
                // The container's position and size are read once, at construction. Later moves of
                // the container do not move this form.
                x = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - this.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - this.Height) / 2;
                this.Location = new Point(x, y); 
            }
            else
            {
                this.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - this.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - this.Height);
                
            }
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }
        #endregion

        private void picCancel_Click(object sender, EventArgs e)
        {
            picClose_Click(sender, e);
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Hide();
            this.Dispose();
        }
        private void picInvite_Click(object sender, EventArgs e)
        {
            // Empty text shows a modal error and keeps this form open. ShowDialog blocks until the
            // error is dismissed.
            if(txtMessage.Text == null|| txtMessage.Text.Length == 0)
            {
                ErrorBox1Form errorForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                errorForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                errorForm.ShowDialog();
            }
            else
            {
                // DialogResult is set and the typed text is stored before Close. A caller using
                // ShowDialog then sees OK and can read the text through Message.
                this.DialogResult = DialogResult.OK;
                m_message = txtMessage.Text;
                MainApp.m_mainApp.OpenFormsList.Remove(this);
                this.Close();
            }

        }
        private void ConfirmInviteFacebookFriends_Load(object sender, EventArgs e)
        {
        }

        //This method is overridden to set the background image of the form each time its refreshed
        public override void Refresh()
        {
            base.Refresh();
            SetBackground();
        }
        //Method that gets the current background number and sets the background image
        private void SetBackground()
        {
            int backGroundNumber = MainApp.m_mainApp.GetBackGround();
            // Background number 2 loads the exe path plus "\themes\common2.png". A missing file
            // leaves the current background unchanged.
            string backGroundImage = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + backGroundNumber.ToString() + ".png";
            if (File.Exists(backGroundImage))
            {
                Bitmap tempImage = new Bitmap(backGroundImage);
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = tempImage;
            }
        }
    }
}
