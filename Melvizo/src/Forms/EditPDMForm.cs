/*
 * Lets the user edit one entry of the application's PDM list in a small non-modal window, and asks
 * through a modal Yes/No dialog whether a Facebook profile image should become the avatar. Each
 * form keeps one static instance, built by its public static method and reused until it is
 * disposed. Both forms register in MainApp's OpenFormsList when built and remove themselves when
 * closed. Both sit centred over the container form, or at the bottom-right corner of the screen's
 * working area when that form is minimized or hidden.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Melvizo.Core;
using Melvizo.UserControls;

namespace Melvizo.Forms
{
    public partial class EditPDMForm : Form
    {
        #region Member Variables

        /// <summary>
        /// Position in MainApp.PDMs that OK overwrites; GetEditForm sets it before showing the
        /// form, and it goes back to -1 after a save.
        /// </summary>
        private int m_index = -1;
        /// <summary>
        /// Shared instance reused by GetEditForm; picClose_Click sets it to null so the next call
        /// builds a fresh form.
        /// </summary>
        private static EditPDMForm m_editPDM = null;

        #endregion

        #region Public Functions

        /// <summary>
        /// Private, so forms are only built through GetEditForm; registering in OpenFormsList here
        /// is paired with the removal in picClose_Click.
        /// </summary>
        private EditPDMForm()
        {
            InitializeComponent();
            this.Icon = Melvizo.Properties.Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
            SetControlsAccordingToLanguage();
        }

        /// <summary>
        /// Loads the OK images through the application's ResourceManager; the click and hover
        /// states use the same mouse-over image.
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            picOK.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK");
            picOK.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK_MOUSEOVER");
            picOK.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK_MOUSEOVER");
            picOK.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK");
        }

        /// <summary>
        /// Reuses the live instance or makes a new one, loads the entry text and index, places the
        /// form and shows it without blocking the caller.
        /// </summary>
        public static void GetEditForm(String text, int index)
        {
            if (m_editPDM == null || m_editPDM.IsDisposed)
                m_editPDM = new EditPDMForm();
            m_editPDM.m_index = index;

            m_editPDM.textBox1.Text = text;
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point location = MainApp.m_mainApp.ContainerForm.Location;
                // Example: container at (100, 50), 800 by 600, with this form 300 by 200, gives x
                // = 100 + 16 + 250 = 366 and y = 50 + 200 = 250.
                x = location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_editPDM.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_editPDM.Height) / 2;

                m_editPDM.Location = new Point(x, y);
            }
            else
            {
                // Anchors the form's bottom-right corner to the working area of the screen holding
                // the container form.
                m_editPDM.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_editPDM.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_editPDM.Height);
            }
            m_editPDM.Show();
            m_editPDM.BringToFront();
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // An empty box shows an error box and leaves the stored list unchanged.
            if (String.IsNullOrEmpty(textBox1.Text))
            {
                ErrorBox1Form errForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                errForm.Show();
                errForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                return;
            }
            #region Normalize Text
            String myString = textBox1.Text;
            // Text made only of spaces becomes empty here and is rejected; the stripped copy is
            // used only for this check, and the text as typed is what gets saved.
            Normalize(ref myString);
            if (String.IsNullOrEmpty(myString))
            {
                ErrorBox1Form errForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                errForm.Show();
                errForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                return;
            }

            #endregion
            // Removing and then inserting at the same index replaces the entry and keeps list
            // order; m_index must be a valid position in PDMs.
            MainApp.m_mainApp.PDMs.RemoveAt(m_index);
            MainApp.m_mainApp.PDMs.Insert(m_index, textBox1.Text);
            // Persists the whole updated list before the form closes.
            MainApp.m_mainApp.SetPDMToRegistry();
            m_index = -1;


            picClose_Click(sender, e);
        }

        /// <summary>
        /// Unregisters, hides, clears the shared reference and then disposes, so a later
        /// GetEditForm never receives a disposed form.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Hide();
            m_editPDM = null;
            Dispose();
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking Enter as handled stops the text box from processing the key itself before OK
            // runs.
            if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = true;
                picOK_Click(sender, e);
            }
        }

        /// <summary>
        /// Deletes every space character; walking backwards keeps the indices still to be visited
        /// valid after each removal, e.g. "a b " becomes "ab".
        /// </summary>
        private void Normalize(ref String anyString)
        {
            for (int reverseCounter = anyString.Length - 1; reverseCounter >= 0; reverseCounter--)
            {
                if (anyString[reverseCounter] == ' ')
                {
                    anyString = anyString.Remove(reverseCounter, 1);
                }
            }
        }

        #endregion

        private void EditPDMForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape closes the form even when the text box has focus.
            if (e.KeyCode == Keys.Escape)
            {
                picClose_Click(sender, e);
            }
        }

        private void EditPDMForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a path such as "&lt;exe&gt;\themes\common2.png" for theme index 2; the old image
        /// is disposed before being replaced, and a missing file leaves the current background in
        /// place.
        /// </summary>
        private void SetBackground()
        {
            int myIndex = MainApp.m_mainApp.GetBackGround();
            String imgPath = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + myIndex.ToString() + ".png";
            if (System.IO.File.Exists(imgPath))
            {
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = new Bitmap(imgPath);
            }
        }

        /// <summary>
        /// Base painting runs first, then the theme background is reloaded.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            SetBackground();
        }

    }

    public partial class ConfirmAvatarImage : Form
    {
        #region Member Variables
        private static ConfirmAvatarImage m_confirmAvatarImage;
        /// <summary>
        /// Set only in the constructor, so a reused instance keeps the page it was built with.
        /// </summary>
        private static FacebookPage m_parent = null;
        #endregion

        #region Private Functions
        /// <summary>
        /// Uses the same placement formula as EditPDMForm, computed once at construction rather
        /// than on every display.
        /// </summary>
        private ConfirmAvatarImage(FacebookPage parent)
        {
            InitializeComponent();
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point location = MainApp.m_mainApp.ContainerForm.Location;
                x = location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - this.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - this.Height) / 2;
                this.Location = new Point(x, y);
            }
            else
            {
                this.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - this.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - this.Height);
            }
            m_parent = parent;
            SetControlsAcordingToLanguage();
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }
        #endregion
        #region Public Functions
        /// <summary>
        /// ShowDialog blocks the caller until the dialog closes.
        /// </summary>
        public static void GetConfirmAvatarImage(FacebookPage parent)
        {
            if (m_confirmAvatarImage == null || m_confirmAvatarImage.IsDisposed)
                m_confirmAvatarImage = new ConfirmAvatarImage(parent);
            m_confirmAvatarImage.ShowDialog();
        }

        #endregion
        #region Private Functions

        /// <summary>
        /// Loads Yes and No images through the application's ResourceManager; each button uses one
        /// mouse-over image for both the click and hover states.
        /// </summary>
        private void SetControlsAcordingToLanguage()
        {
            picYes.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");
            picYes.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES_MOUSE_OVER");
            picYes.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES_MOUSE_OVER");
            picYes.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_YES");

            picNo.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO");
            picNo.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO_MOUSEOVER");
            picNo.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO_MOUSEOVER");
            picNo.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_NO");
        }

        private void SetBackground()
        {
            int myIndex = MainApp.m_mainApp.GetBackGround();
            String imgPath = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + myIndex.ToString() + ".png";
            if (System.IO.File.Exists(imgPath))
            {
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = new Bitmap(imgPath);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            SetBackground();
        }

        private void ConfirmAvatarImage_Load(object sender, EventArgs e)
        {
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// The No button is also wired here. Disposes the shared instance and clears it, so the
        /// modal loop ends and the next call builds a new dialog.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_confirmAvatarImage.Dispose();
            m_confirmAvatarImage = null;
        }

        /// <summary>
        /// Applies the Facebook image only when a parent page was supplied, then closes the dialog
        /// the same way No does.
        /// </summary>
        private void picYes_Click(object sender, EventArgs e)
        {
            if (m_parent != null)
            {
                m_parent.SetFacebookImageAsAvatarImage();
            }
            picClose_Click(sender, e);
        }
        #endregion
    }
}
