/*
 * Keeps at most one About window open through GetAboutBoxForm, which reuses the live instance held
 * in the static m_about or builds a new one. It then places the window over the main container
 * form, or in the bottom-right corner of that form's screen, and shows it. Closing the form clears
 * the static reference and removes the form from the application's open-forms list, so the next
 * call creates a fresh window.
 */
#region Using directives

using Melvizo.Core;
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

#endregion

namespace Melvizo.Forms
{
    public class AboutBoxForm : System.Windows.Forms.Form
    {
        #region Private Data Members

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblMelvizo;
        private System.Windows.Forms.Label lblLink;
        private System.Windows.Forms.Button buttonOK;
        #endregion

       

        #region Static Functions
        public static void GetAboutBoxForm()
        {
            // A disposed instance can't be shown again, so it is replaced just as a null one is.
            if (m_about == null || m_about.IsDisposed)
            {
                m_about = new AboutBoxForm();

            }

            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && (MainApp.m_mainApp.ContainerForm.Visible))
            {
                int x, y;
                Point parentLocation = MainApp.m_mainApp.ContainerForm.Location;
                // Centres the dialog horizontally over the container; for example, a container at
                // X 100 and width 800 with a dialog width of 285 gives 100 + 16 + 257 = 373.
                x = parentLocation.X + 16 + ((MainApp.m_mainApp.ContainerForm.Width - m_about.Width) / 2);// here 16 is the size of the icon in taskbar
                y = (MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_about.Height) / 2);
                m_about.Location = new Point(x, y);
            }
            else
            {
                
                // When the container is minimized or hidden, the dialog is pinned to the
                // bottom-right of the working area of the screen that holds the container.
                m_about.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_about.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_about.Height);
            }

            // Show is modeless, so the caller returns at once; BringToFront raises an instance
            // that was already open.
            m_about.Show();
            m_about.BringToFront();
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBoxForm));
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblMelvizo = new System.Windows.Forms.Label();
            this.lblLink = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(28, 22);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(99, 13);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "CalreFen v1.00.00";
            // 
            // lblMelvizo
            // 
            this.lblMelvizo.AutoSize = true;
            this.lblMelvizo.Location = new System.Drawing.Point(28, 35);
            this.lblMelvizo.Name = "lblMelvizo";
            this.lblMelvizo.Size = new System.Drawing.Size(68, 13);
            this.lblMelvizo.TabIndex = 1;
            this.lblMelvizo.Text = "by Melvizo.Inc.";
            // 
            // lblLink
            // 
            this.lblLink.AutoSize = true;
            this.lblLink.Location = new System.Drawing.Point(28, 58);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(112, 13);
            this.lblLink.TabIndex = 2;
            this.lblLink.Text = "http://www.vendor.example";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(105, 83);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // AboutBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 120);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.lblLink);
            this.Controls.Add(this.lblMelvizo);
            this.Controls.Add(this.lblVersion);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AboutBoxForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "About";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AboutBoxForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor which initializes the Form's Controls and sets the version label
        /// to the application's version.
        /// </summary>
        AboutBoxForm()
        {
            // Must run before the version text is set, because it creates lblVersion.
            InitializeComponent();

            //Extracting the Version of the CalreFen
            lblVersion.Text = "CalreFen v" + MainApp.m_mainApp.VersionString;
        }
        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void AboutBoxForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removes this form from the shared list and clears the static reference, so
            // GetAboutBoxForm builds a new instance next time.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_about = null;
        }

        #region Static Data Members
        /// <summary>
        /// The single shared instance, which is null while no About window is open.
        /// </summary>
        private static AboutBoxForm m_about = null;
        #endregion
    }
}
