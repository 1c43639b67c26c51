/*
 * Shows one reusable dialog where the user types a custom status message and marks it busy or
 * online. GetCustomStatusForm creates the form on demand, places it over the main container window
 * or in a screen corner, and shows it. Apply validates the text, sets the status on the main form,
 * adds a menu entry and then closes the dialog. Apply, cancel and Escape all close through
 * picClose_Click, which clears the shared static instance and removes the form from the app's
 * open-forms list before disposing it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using Melvizo.Core;

namespace Melvizo.Forms
{
    public partial class CustomStatusForm : Form
    {
        /// <summary>
        /// Shared instance; when it is null or disposed, the next GetCustomStatusForm call builds a
        /// new form.
        /// </summary>
        private static CustomStatusForm m_customStatusForm;

        /// <summary>
        /// Constructors
        /// </summary>
        private CustomStatusForm()
        {
            InitializeComponent();
            // The constructor is private, so only GetCustomStatusForm creates the form;
            // picClose_Click removes this entry again.
            MainApp.m_mainApp.OpenFormsList.Add(this);
            this.Icon = Properties.Resources.melvizo_logo;
            SetControlsAccordingToLanguage();
        }
        #region Methods

        /// <summary>
        /// Replaces the button images set by the designer with images from the app's resource
        /// manager, so the active resource set decides the pictures. ImageLeave repeats the normal
        /// image, which brings the button back to it after hover.
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            picApply.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_APPLY");
            picApply.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_APPLY_CLICK");
            picApply.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_APPLY_MOUSEOVER");
            picApply.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_APPLY");
            picCancel.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE");
            picCancel.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE_CLICK");
            picCancel.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE_MOUSEOVER");
            picCancel.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE");
        }
        /// <summary>
        /// Shows the Singleton Instance of the CustomStatusForm
        /// </summary>
        public static void GetCustomStatusForm()
        {
            // The IsDisposed check also covers a form that was closed without passing through
            // picClose_Click.
            if (m_customStatusForm == null || m_customStatusForm.IsDisposed)
            {
                m_customStatusForm = new CustomStatusForm();
            }
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int left, top;
                // Centres the form over the container with an extra 16-pixel shift to the right.
                // For example, container X=100 and width 800 with form width 300 gives
                // 100+16+250=366.
                left = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_customStatusForm.Width) / 2;
                top = MainApp.m_mainApp.ContainerForm.Location.Y + ((MainApp.m_mainApp.ContainerForm.Height - m_customStatusForm.Height) / 2);
                m_customStatusForm.Location = new Point(left, top);
            }
            else
            {
                // When the container is minimized or hidden, pins the form to the bottom-right
                // corner of the working area of the container's screen.
                m_customStatusForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_customStatusForm.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_customStatusForm.Height);
            }
            m_customStatusForm.Show();
            m_customStatusForm.BringToFront();

        }       
        private void picClose_Click(object sender, EventArgs e)
        {
            // The static is cleared before disposing, so the next GetCustomStatusForm call builds
            // a fresh form.
            m_customStatusForm = null;
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Dispose();
        }
        private void picApply_Click(object sender, EventArgs e)
        {
            // Blank text or text over 256 characters shows an error box and returns with the
            // dialog still open; exactly 256 characters passes.
            if (string.IsNullOrEmpty(textBox1.Text))
            {
                // Must not leave the text box blank
                ErrorBox1Form errBox = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                errBox.Show();
                errBox.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK")); ;
                return;
            }
            else if (textBox1.Text.Length > 256)
            {
                // Must not exceed 256 characters
                ErrorBox1Form errBox = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_MAX_256_CHARACTERS"));
                errBox.Show();
                errBox.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_CHARACTERS_EXCEEDED")); 
                return;
            }
            else if (checkBoxShowBusy.Checked)
            {
                // A checked busy box maps to the do-not-disturb status, and the text goes to the
                // busy menu list with the busy icon.
                MainApp.m_mainApp.ContainerForm.MainForm.SetMyStatus(ShowStatus.SHOW_DND,textBox1.Text);
                MainApp.m_mainApp.AddToCustomStatusListBusy(new ToolStripMenuItem(textBox1.Text, Melvizo.Properties.Resources.busy));
            }
            else
            {
                MainApp.m_mainApp.ContainerForm.MainForm.SetMyStatus(ShowStatus.SHOW_ONLINE,textBox1.Text);
                MainApp.m_mainApp.AddToCustomStatusListOnline(new ToolStripMenuItem(textBox1.Text, Melvizo.Properties.Resources.online ));
            }
            // The dialog closes only after validation has passed and the status has been set.
            picClose_Click(sender, e);
        }
        private void picCancel_Click(object sender, EventArgs e)
        {
            picClose_Click(sender, e);
        }

        private void textBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the text box runs the same validation and apply path as the apply
                // button.
                picApply_Click(sender, e);
            }
        }
        private void CustomStatusForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape closes the dialog without applying anything.
                picClose_Click(sender, e);
            }
        }

        private void CustomStatusForm_Load(object sender, EventArgs e)
        {
        }
        private void SetBackground()
        {
            int nBackgroundID = MainApp.m_mainApp.GetBackGround();
            // For example, background ID 3 gives "<exe path>\themes\common3.png"; if that file is
            // missing, the current background stays.
            String sBackgroundPath = MainApp.m_mainApp.GetExePath() + @"\themes\common" + nBackgroundID.ToString() + ".png";
            if (File.Exists(sBackgroundPath))
            {
                // The previous bitmap is disposed before it is replaced, so every refresh releases
                // the old image.
                if (BackgroundImage != null) BackgroundImage.Dispose();
                BackgroundImage = new Bitmap(sBackgroundPath);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            // The background is reloaded after the base refresh, so a changed theme ID shows on
            // each Refresh call.
            SetBackground();
        }


        #endregion

       
    }
}
