/*
 * Shows a download progress window for an application update, driven entirely through static
 * calls. UpdateProgress creates the single window on first use or after it was disposed, shows it,
 * and writes the byte counts and the percentage. DownloadCompleted closes the window if it is
 * still alive. The window adds itself to the main app's open-forms list when created and removes
 * itself when closed, and its Cancel button passes cancellation back to the main app.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    public class ApplicationUpdateForm : Form
    {
        private IContainer components;
        private ProgressBar progressBar;
        private Label lblDownload;
        private Button btnCancel;
        private Label lblVersion;
        private Panel pnlContainer;
        /// <summary>
        /// Single shared instance; when it is null or disposed, the next progress report builds a
        /// fresh window.
        /// </summary>
        private static ApplicationUpdateForm m_appUpdateForm;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            progressBar = new ProgressBar();
            lblDownload = new Label();
            btnCancel = new Button();
            lblVersion = new Label();
            pnlContainer = new Panel();
            pnlContainer.SuspendLayout();
            SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.ForeColor = Color.FromArgb(128, 255, 255);
            progressBar.Location = new Point(26, 73);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(309, 23);
            progressBar.TabIndex = 0;
            // 
            // lblDownload
            // 
            lblDownload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDownload.AutoSize = true;
            lblDownload.BackColor = Color.Transparent;
            lblDownload.Location = new Point(30, 43);
            lblDownload.Name = "lblDownload";
            lblDownload.Size = new Size(0, 13);
            lblDownload.TabIndex = 1;
            lblDownload.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top;
            btnCancel.Location = new Point(138, 122);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // lblVersion
            // 
            lblVersion.AutoSize = true;
            lblVersion.BackColor = Color.Transparent;
            lblVersion.Dock = DockStyle.Fill;
            lblVersion.Location = new Point(0, 0);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(28, 13);
            lblVersion.TabIndex = 3;
            lblVersion.Text = "gfgg";
            lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pnlContainer
            // 
            pnlContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlContainer.BackColor = Color.Transparent;
            pnlContainer.Controls.Add(lblVersion);
            pnlContainer.Location = new Point(26, 17);
            pnlContainer.Name = "pnlContainer";
            pnlContainer.Size = new Size(345, 23);
            pnlContainer.TabIndex = 4;
            pnlContainer.SizeChanged += new EventHandler(pnlContainer_SizeChanged);
            // 
            // ApplicationUpdateForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(370, 162);
            ControlBox = false;
            Controls.Add(pnlContainer);
            Controls.Add(btnCancel);
            Controls.Add(lblDownload);
            Controls.Add(progressBar);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "ApplicationUpdateForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Updating CalreFen";
            FormClosed += new FormClosedEventHandler(ApplicationUpdateForm_FormClosed);
            pnlContainer.ResumeLayout(false);
            pnlContainer.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private ApplicationUpdateForm()
        {
            InitializeComponent();
            Icon = Resources.melvizo_logo;
            // The form is registered before the VERSION check, so it is tracked even when no
            // version is known; without that key the label keeps its designer text.
            MainApp.m_mainApp.OpenFormsList.Add(this);
            Dictionary<string, string> list = MainApp.m_mainApp.LicenseInfo;
            string versionInfo = string.Empty;
            if (!list.Keys.Contains("VERSION"))
            {
                return;
            }
            versionInfo = list["VERSION"];
            lblVersion.Text = "Downloading new version(" + versionInfo + ")";
        }
      
        private void ApplicationUpdateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
        }

        public static void UpdateProgress(long bytesReceived,long totalbytesToBeReceived, int percentage)
        {
            if (m_appUpdateForm == null || m_appUpdateForm.IsDisposed)
            {
                m_appUpdateForm = new ApplicationUpdateForm();
            }
            // Show and BringToFront run on every report, so a window hidden behind others comes
            // back to the front with each update.
            m_appUpdateForm.Show();
            m_appUpdateForm.BringToFront();
            m_appUpdateForm.UpdateProgressBar(bytesReceived, totalbytesToBeReceived, percentage);
           
        }

        public static void DownloadCompleted()
        {
            if (m_appUpdateForm != null && !m_appUpdateForm.IsDisposed)
            {
                // Closing a modeless form also disposes it, so a later UpdateProgress call builds
                // a new window.
                m_appUpdateForm.OnDownLoadCompleted();
            }
        }

        private void OnDownLoadCompleted()
        {
            Close();
        }

        private void UpdateProgressBar(long bytesReceived, long totalbytesToBeReceived, int percentage)
        {
            // Integer division truncates, so 1,536,000 of 3,000,000 bytes reads "1500 Kb / 2929
            // Kb".
            lblDownload.Text = bytesReceived/1024 + " Kb / " + totalbytesToBeReceived/1024 + " Kb";
            // The bar keeps its default 0 to 100 range, so a percentage outside that range makes
            // this setter throw.
            progressBar.Value = percentage; 
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.CanceUpdate();
        }

        private void pnlContainer_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the docked, auto-sized version label at least as large as the panel, so its
            // centred text stays centred across the panel's full width.
            lblVersion.MinimumSize = new Size(pnlContainer.Width,pnlContainer.Height);
        }
    }
}
