using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;

namespace Melvizo.Forms
{
    /// <summary>
    /// The incoming-call popup. MainApp builds it, keeps it in its call map and open-forms list,
    /// and closes it itself when the caller hangs up first.
    /// </summary>
    public partial class InComingCall : Form
    {
        #region Instance Variables
        private readonly Jid m_callerJid;
        #endregion

        #region Constructors
        public InComingCall(Jid caller)
        {
            InitializeComponent();
            m_callerJid = caller;
            this.Icon = Properties.Resources.melvizo_logo;
            SetControlsAccordingToLanguage();
        }
        private void SetControlsAccordingToLanguage()
        {
            picAccept.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");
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
        /// line1 says who is calling, line2 asks whether to accept.
        /// </summary>
        public void SetCallingText(string line1, string line2)
        {
            lblCalling.Text = line1;
            lblQuestion.Text = line2;
        }

        #region Event Handlers
        private void picAccept_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.SendCallAccepted(m_callerJid);
            CloseDialog();
        }
        /// <summary>
        /// DenyCall runs while this dialog is still in the call map: it restores the saved
        /// presence only when this is the last ringing call.
        /// </summary>
        private void picDeny_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.DenyCall(m_callerJid);
            CloseDialog();
        }
        /// <summary>
        /// Leaving the call map stops the ring and keeps the terminate handler from logging the
        /// call as missed.
        /// </summary>
        private void CloseDialog()
        {
            MainApp.m_mainApp.EraseFormAudioVideoMap(m_callerJid, this);
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            Close();
            Dispose();
        }
        #endregion
    }
}
