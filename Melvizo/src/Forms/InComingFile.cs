/*
 * Popup for an incoming file offer: it holds the offer's id, takes its accept and deny images from
 * MainApp's resources, and on either click passes the choice to MainApp with that id, then leaves
 * MainApp's file map and open-forms list and closes and disposes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;

namespace Melvizo.Forms
{
    /// <summary>
    /// The incoming-file popup. MainApp builds it and keeps it in its file map; a remote cancel
    /// closes it through MainApp.HideIncomingFileDialog.
    /// </summary>
    public partial class InComingFile : Form
    {
        #region Instance Variables
        /// <summary>
        /// The offer id MainApp gave this popup; every call back to MainApp passes it.
        /// </summary>
        private readonly int m_fileId;
        #endregion

        #region Constructors
        public InComingFile(int id)
        {
            InitializeComponent();
            m_fileId = id;
            this.Icon = Properties.Resources.melvizo_logo;
            SetControlsAccordingToLanguage();
        }
        private void SetControlsAccordingToLanguage()
        {
            picAccept.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");
            // Click and hover share the mouse-over image, and leave restores the plain one, so the
            // button lights up only while the pointer is over it.
            picAccept.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES_MOUSE_OVER");
            picAccept.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES_MOUSE_OVER");
            picAccept.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");

            picDeny.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO");
            picDeny.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO_MOUSEOVER");
            picDeny.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO_MOUSEOVER");
            picDeny.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO");
        }
        #endregion

        /// <summary>
        /// line1 says what the buddy is sharing, line2 asks whether to accept it.
        /// </summary>
        public void SetLabels(string line1, string line2)
        {
            lblSharing.Text = line1;
            lblQuestion.Text = line2;
        }

        #region Event Handlers
        private void picAccept_Click(object sender, EventArgs e)
        {
            // MainApp gets the choice before CloseDialog removes this popup from the file map.
            MainApp.m_mainApp.AcceptIncomingFile(m_fileId);
            CloseDialog();
        }
        private void picDeny_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.DenyFile(m_fileId);
            CloseDialog();
        }
        /// <summary>
        /// Leaving the file map stops the tone.
        /// </summary>
        private void CloseDialog()
        {
            MainApp.m_mainApp.EraseFormFileShareMap(m_fileId);
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // After Dispose this popup cannot be shown again; each new offer needs a new
            // InComingFile.
            Close();
            Dispose();
        }
        #endregion
    }
}
