using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;

namespace Melvizo.Forms
{
    /// <summary>
    /// Shows the licence details MainApp keeps in LicenseInfo. MainApp calls UpdateInfo on the open
    /// form when the engine reports new details.
    /// </summary>
    public partial class LicenseInfoForm : Form
    {
        #region Instance Variables
        private static LicenseInfoForm m_licenseInfoForm;
        #endregion

        #region Constructors, Getters
        private LicenseInfoForm()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.melvizo_logo;
            // Registered while open; FormClosing removes it again.
            MainApp.m_mainApp.OpenFormsList.Add(this);
            UpdateInfo();
        }

        /// <summary>
        /// The open form, or null when none is open.
        /// </summary>
        public static LicenseInfoForm LicenseForm
        {
            get { return m_licenseInfoForm; }
        }

        /// <summary>
        /// Reuses the open form, otherwise builds one, and places it like the other dialogs:
        /// centred plus 16 pixels right, or bottom-right when the main window is minimised or hidden.
        /// </summary>
        public static void GetLicenseInfoForm()
        {
            if (m_licenseInfoForm == null || m_licenseInfoForm.IsDisposed)
            {
                m_licenseInfoForm = new LicenseInfoForm();
            }
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
                x = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_licenseInfoForm.Width) / 2;
                y = containerFormLocation.Y + (MainApp.m_mainApp.ContainerForm.Height - m_licenseInfoForm.Height) / 2;
                m_licenseInfoForm.Location = new Point(x, y);
            }
            else
            {
                m_licenseInfoForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_licenseInfoForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_licenseInfoForm.Height);
            }
            m_licenseInfoForm.Show();
            m_licenseInfoForm.BringToFront();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Re-reads the details; a key the engine has not reported yet shows empty.
        /// </summary>
        public void UpdateInfo()
        {
            Dictionary<string, string> info = MainApp.m_mainApp.LicenseInfo;
            lblType.Text = GetInfo(info, "TYPE");
            lblDate.Text = GetInfo(info, "DATE");
            lblVersion.Text = GetInfo(info, "VERSION");
            lblUniqueId.Text = GetInfo(info, "UNIQUEID");
            lblUrl.Text = GetInfo(info, "URL");
        }
        #endregion

        #region Private Utility Functions
        private static string GetInfo(Dictionary<string, string> info, string key)
        {
            string value;
            return info.TryGetValue(key, out value) ? value : string.Empty;
        }
        #endregion

        #region Event Handlers
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void LicenseInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_licenseInfoForm = null;
        }
        #endregion
    }
}
