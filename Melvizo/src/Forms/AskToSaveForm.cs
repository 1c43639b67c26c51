/*
 * Offers to save an unknown number to contacts through a single small dialog with Yes and No
 * images. GetAskToSaveForm creates the dialog when none is alive and places it over the main
 * container form, or in the bottom-right corner of that screen when the container is minimized or
 * hidden. It then writes the number into the localized labels and shows the dialog. Yes opens the
 * add-contact form for the stored number, and Yes, No and Escape all end in one path that
 * unregisters the dialog, clears the shared instance and disposes it. Refresh also reloads the
 * themed background image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Properties;
using Melvizo.UserControls;
namespace Melvizo.Forms
{
    public class AskToSaveForm : Form
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Number that Yes passes to the add-contact form; it is overwritten each time the dialog
        /// is reused.
        /// </summary>
        private string m_contactNumber;
        private PicBox picYes;
        private PicBox picNo;
        private static AskToSaveForm m_askToSaveForm;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AskToSaveForm));
            label1 = new Label();
            label2 = new Label();
            picYes = new PicBox();
            picNo = new PicBox();
            ((ISupportInitialize)picYes).BeginInit();
            ((ISupportInitialize)picNo).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.BackColor = Color.Transparent;
            label1.ForeColor = SystemColors.ControlText;
            label1.MaximumSize = new Size(239, 40);
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.BackColor = Color.Transparent;
            label2.ForeColor = SystemColors.ControlText;
            label2.Name = "label2";
            // 
            // picYes
            // 
            picYes.BackColor = Color.Transparent;
            picYes.Image = Strings.PIC_YES;
            picYes.ImageClick = null;
            picYes.ImageHover = null;
            picYes.ImageLeave = null;
            resources.ApplyResources(picYes, "picYes");
            picYes.Name = "picYes";
            picYes.TabStop = false;
            picYes.Click += new EventHandler(picYes_Click);
            // 
            // picNo
            // 
            picNo.BackColor = Color.Transparent;
            picNo.Image = Strings.PIC_NO;
            picNo.ImageClick = null;
            picNo.ImageHover = null;
            picNo.ImageLeave = null;
            resources.ApplyResources(picNo, "picNo");
            picNo.Name = "picNo";
            picNo.TabStop = false;
            picNo.Click += new EventHandler(picNo_Click);
            // 
            // AskToSaveForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(picNo);
            Controls.Add(picYes);
            Controls.Add(label2);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MinimizeBox = false;
            Name = "AskToSaveForm";
            Load += new EventHandler(AskToSaveForm_Load);
            KeyDown += new KeyEventHandler(AskToSaveForm_KeyDown);
            FormClosed += new FormClosedEventHandler(AskToSaveForm_FormClosed);
            ((ISupportInitialize)picYes).EndInit();
            ((ISupportInitialize)picNo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private AskToSaveForm(string contact)
        {
            InitializeComponent();
            m_contactNumber = contact;
            Icon = Resources.melvizo_logo;
            SetControlsAccordingToLanguage();
            // Registered here and removed again in picClose_Click, or in FormClosed when the
            // title bar's close button closes the dialog.
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }
        private void SetControlsAccordingToLanguage()
        {
            // Images come from the main app's resource manager, so they follow the current
            // language; click and hover share the mouse-over bitmap, and leave restores the normal
            // one.
            picYes.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");
            picYes.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES_MOUSE_OVER");
            picYes.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES_MOUSE_OVER");
            picYes.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");

            picNo.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO");
            picNo.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO_MOUSEOVER");
            picNo.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO_MOUSEOVER");
            picNo.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO");
        }
        /// <summary>
        /// Only one dialog exists at a time. A null or disposed instance is replaced, otherwise the
        /// open one is reused for the new number.
        /// </summary>
        public static void GetAskToSaveForm(string contact)
        {
            if (m_askToSaveForm == null || m_askToSaveForm.IsDisposed)
            {
                m_askToSaveForm = new AskToSaveForm(contact);
            }
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int left, top;
                Point containerLocation = MainApp.m_mainApp.ContainerForm.Location;
                // Centres the dialog over the container, shifted 16 pixels right; a container at
                // (100, 50) sized 800x600 and a 300x150 dialog give left 100+16+250 = 366 and top
                // 50+225 = 275.
                left = containerLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_askToSaveForm.Width) / 2;
                top = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_askToSaveForm.Height) / 2;
                m_askToSaveForm.Location = new Point(left, top);
            }
            else
            {
                // Anchors the dialog to the bottom-right corner of the working area of the screen
                // holding the container, which keeps it clear of the taskbar.
                m_askToSaveForm.Location = new Point(
                Screen.FromControl((MainApp.m_mainApp.ContainerForm)).WorkingArea.Right - m_askToSaveForm.Width,
                Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_askToSaveForm.Height);
            }
            m_askToSaveForm.Setlabels(contact);
            m_askToSaveForm.Show();
            m_askToSaveForm.BringToFront();
        }
        //This functions sets the value in labels and the number that Yes saves
        private void Setlabels(string contactNum)
        {
            m_contactNumber = contactNum;
            // The localized text is a format string whose placeholder receives the number.
            label1.Text = string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_NOT_IN_CONTACT_LIST"),contactNum);
            label2.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_SAVE_IN_CONTACT_LIST");
        }
        private void picClose_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Clearing the static field makes the next GetAskToSaveForm call build a new dialog
            // instead of reusing the disposed one.
            m_askToSaveForm = null;
            Dispose();
        }

        /// <summary>
        /// Clicking Yes will show up the contact info pop up,
        /// so that the user can add the contact. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picYes_Click(object sender, EventArgs e)
        {
            // A null or empty number skips the add-contact form, but the dialog still closes.
            if (!string.IsNullOrEmpty(m_contactNumber))
            {
                AddContactForm.GetAddContactForm(m_contactNumber, Melvizo.Core.Action.add, null, null);
            }
            picClose_Click(sender, e);
        }
        private void picNo_Click(object sender, EventArgs e)
        {
            picClose_Click(sender, e);
        }
        private void AskToSaveForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape acts like No: the dialog closes without offering to save.
            if (e.KeyCode == Keys.Escape)
            {
                picClose_Click(sender, e);
            }
        }
        private void AskToSaveForm_Load(object sender, EventArgs e)
        {  
        }
        private void AskToSaveForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
        }
        private void SetBackground()
        {
            int backgroundNum = MainApp.m_mainApp.GetBackGround();
            // Background number 3 gives "<exe path>\themes\common3.png"; if that file is missing,
            // the current background stays as it is.
            string file = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + backgroundNum + ".png";
            if (File.Exists(file))
            {
                // The image loaded by the previous refresh is released once the new one is set.
                Image oldImage = BackgroundImage;
                BackgroundImage = new Bitmap(file);
                if (oldImage != null)
                    oldImage.Dispose();
            }
        }
        public override void Refresh()
        {
            // The base repaint runs first, then the background is reloaded so that a changed theme
            // number takes effect.
            base.Refresh();
            SetBackground();            
        }
    }
}
