/*
 * Shows a modal window whose embedded WebBrowser loads a local HTML page from the application's
 * temporary directory. GetFacebookLikePage creates one shared instance on demand and positions it
 * relative to the main container form. It then shows the instance with ShowDialog. When the window
 * closes, it disposes that instance and clears the static field, so the next call builds a new
 * one.
 */
using Melvizo.Core;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvizo.Forms
{
    public class FacebookLikePage : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser likeBrowser;

        /// <summary>
        /// A null or disposed value here means GetFacebookLikePage must construct a new form before
        /// showing it.
        /// </summary>
        private static FacebookLikePage m_facebookLikePage = null;      //Just maintains an instance of this form in memory

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FacebookLikePage));
            this.likeBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // likeBrowser
            // 
            this.likeBrowser.AllowWebBrowserDrop = false;
            this.likeBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.likeBrowser.Location = new System.Drawing.Point(0, 0);
            this.likeBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.likeBrowser.Name = "likeBrowser";
            this.likeBrowser.ScriptErrorsSuppressed = true;
            this.likeBrowser.Size = new System.Drawing.Size(334, 462);
            this.likeBrowser.TabIndex = 0;
            this.likeBrowser.PreviewKeyDown += new PreviewKeyDownEventHandler(likeBrowser_PreviewKeyDown);
            // 
            // FacebookLikePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 462);
            this.Controls.Add(this.likeBrowser);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FacebookLikePage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Like us";
            this.Load += new System.EventHandler(this.FacebookLikePage_Load);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Private, so new windows come only through GetFacebookLikePage.
        /// </summary>
        private FacebookLikePage()
        {            
            InitializeComponent();            
        }

        public static void GetFacebookLikePage()
        {
            if (m_facebookLikePage == null || m_facebookLikePage.IsDisposed)
            {
              m_facebookLikePage = new FacebookLikePage();
                // Placement is set only when a new instance is created, not each time an existing
                // one is shown.
                if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible == true)
                {
                    int locationX, locationY;
                    // Example: container X=100, Width=800, this form Width=350 gives 100 + 16 +
                    // (800 - 350) / 2 = 341.
                    locationX = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_facebookLikePage.Width) / 2;
                    locationY = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_facebookLikePage.Height) / 2;
                    m_facebookLikePage.Location = new System.Drawing.Point(locationX, locationY);
                }
                else
                {
                    // When the main window is minimized or hidden, the form goes to the
                    // bottom-right corner of the working area on the main window's screen.
                    m_facebookLikePage.Location = new System.Drawing.Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_facebookLikePage.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_facebookLikePage.Height);
                }
              
            }
            // Blocks the caller until the window is closed.
            m_facebookLikePage.ShowDialog();
        }

        private void FacebookLikePage_Load(object sender, EventArgs e)
        {
            // Runs on Load, so each newly created instance loads the page again.
            likeBrowser.Navigate(MainApp.m_mainApp.TemporaryDirectory + @"\" + "facebookLikeButton.html");
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Disposing and clearing the shared field makes the next GetFacebookLikePage call
            // create and position a fresh form.
            m_facebookLikePage.Dispose();
            m_facebookLikePage = null;
        }

        private void likeBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
            }
        }
    }
}
