/*
 * Shows a single shared dialog that posts the typed text to the user's Facebook wall through the
 * API object MainApp supplies. GetFacebookForm builds the form when none exists or the previous
 * one was disposed, places it relative to the main container window and shows it. The constructor
 * adds the form to MainApp's open-forms list, and picCancel_Click removes it, clears the shared
 * field and disposes the form. A successful post ends through that same path, while a rejected
 * post leaves the form open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Facebook;
using Melvizo.Core;

namespace Melvizo.Forms
{
    public partial class PostOnFacebookWallForm : Form
    {
        /// <summary>
        /// Single shared instance, cleared on close so the next open builds a fresh one.
        /// </summary>
        private static PostOnFacebookWallForm m_postOnWallForm;

        private PostOnFacebookWallForm()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        /// <summary>
        /// Shows the singleton instance.
        /// </summary>
        public static void GetFacebookForm()
        {
            if (m_postOnWallForm == null || m_postOnWallForm.IsDisposed)
            {
                m_postOnWallForm = new PostOnFacebookWallForm();
            }
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                // Centred, then shifted 16 pixels right; e.g. a container at X 100 and 500 wide
                // with a 300-wide form gives 100 + 16 + 100 = 216.
                int x = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_postOnWallForm.Width) / 2;
                int y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_postOnWallForm.Height) / 2;
                m_postOnWallForm.Location = new Point(x, y);
            }
            else
            {
                // A minimised or hidden main window gives no useful centre, so the form goes to
                // the bottom-right of that screen's working area.
                m_postOnWallForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_postOnWallForm.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_postOnWallForm.Height);
            }
            m_postOnWallForm.Show();
            m_postOnWallForm.BringToFront();
        }

        /// <summary>
        /// Posts the text on the user's own wall. A refusal from Facebook is shown and the form
        /// stays open with the text.
        /// </summary>
        private void buttonPost_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["message"] = txtMessage.Text;
            try
            {
                MainApp.m_mainApp.GetFacebookApi().Post("/me/feed", param);
            }
            catch (FacebookAPIException ex)
            {
                ErrorBox1Form errorForm = new ErrorBox1Form(ex.Message);
                errorForm.SetText(this.Text);
                errorForm.ShowDialog();
                // Returning here keeps the form and its text so the user can try again.
                return;
            }
            // Success reuses the cancel path so that unregistering and disposal happen only once.
            picCancel_Click(sender, e);
        }

        private void picCancel_Click(object sender, EventArgs e)
        {
            m_postOnWallForm = null;
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Dispose();
        }
    }
}
