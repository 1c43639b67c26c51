using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;

namespace Melvizo.Forms
{
    /// <summary>
    /// Asks for the new password twice and hands it to MainApp.ChangePassword; MainApp shows the
    /// server's answer (MSG_CHANGEPASSWORD_SUCCESS / _ERROR).
    /// </summary>
    public partial class ChangepasswordForm : Form
    {
        #region Instance Variables
        private static ChangepasswordForm m_changePasswordForm;
        #endregion

        #region Constructors, Getters
        private ChangepasswordForm()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.melvizo_logo;
            // Registered while open; FormClosing removes it again.
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        /// <summary>
        /// Reuses the open dialog, otherwise builds one, and places it like the other dialogs:
        /// centred plus 16 pixels right, or bottom-right when the main window is minimised or hidden.
        /// </summary>
        public static void GetChangePasswordForm()
        {
            if (m_changePasswordForm == null || m_changePasswordForm.IsDisposed)
            {
                m_changePasswordForm = new ChangepasswordForm();
            }
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
                x = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_changePasswordForm.Width) / 2;
                y = containerFormLocation.Y + (MainApp.m_mainApp.ContainerForm.Height - m_changePasswordForm.Height) / 2;
                m_changePasswordForm.Location = new Point(x, y);
            }
            else
            {
                m_changePasswordForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_changePasswordForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_changePasswordForm.Height);
            }
            m_changePasswordForm.Show();
            m_changePasswordForm.BringToFront();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// An empty or mismatched password shows a box and leaves this dialog open for correction.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtNewPassword.Text))
            {
                ErrorBox1Form errForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                errForm.Show();
                errForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                return;
            }
            if (txtNewPassword.Text != txtConfirmPassword.Text)
            {
                ErrorBox1Form errForm = new ErrorBox1Form("The passwords do not match");
                errForm.Show();
                errForm.SetText("Password Change Error");
                return;
            }
            MainApp.m_mainApp.ChangePassword(txtNewPassword.Text);
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ChangepasswordForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_changePasswordForm = null;
        }
        #endregion
    }
}
