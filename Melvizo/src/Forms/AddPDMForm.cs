/*
 * A single-instance dialog takes one line of text and, if the text holds anything other than
 * spaces, adds it to the main application's PDMs list and saves that list with SetPDMToRegistry.
 * GetAddPDMForm creates or reuses the static instance, places it relative to the main container
 * window and shows it. Pressing Enter in the text box takes the same path as clicking the OK
 * image, and Escape takes the close path. Both ways out remove the form from OpenFormsList, hide
 * it, clear the static field and dispose it. Refresh reloads a themed background image from disk.
 */
namespace Melvizo.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Melvizo.Core;
    using Melvizo.Properties;
    using Melvizo.UserControls;

    public class AddPDMForm : Form
    {
        private IContainer components;
        /// <summary>
        /// Holds the one instance that GetAddPDMForm hands out. Both closing paths set it back to
        /// null.
        /// </summary>
        private static AddPDMForm m_addPDMForm;
        private PictureBox pictureBox2;
        private TextBox textBox1;
        private Label lblNewPDM;
        private PicBox picOK;

        /// <summary>
        /// The constructor is private, so instances come only from GetAddPDMForm. The registration
        /// in OpenFormsList is undone by both closing paths.
        /// </summary>
        private AddPDMForm()
        {
            this.InitializeComponent();
            this.SetControlsAccordingToLanguage();
            this.Icon = Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        /// <summary>
        /// Escape passes its key event arguments on as plain EventArgs and tears the form down
        /// exactly as the close handler does.
        /// </summary>
        private void AddPDMForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.picClose_Click(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public static void GetAddPDMForm()
        {
            // Only one instance is kept; a new one is built only after the old one was cleared or
            // disposed.
            if ((m_addPDMForm == null) || m_addPDMForm.IsDisposed)
            {
                m_addPDMForm = new AddPDMForm();
            }
            // The dialog is centred only when the main window is both visible and not minimised.
            if ((MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized) && MainApp.m_mainApp.ContainerForm.Visible)
            {
                Point location = MainApp.m_mainApp.ContainerForm.Location;
                // Centres over the main window, then shifts 16 to the right. Example: main
                // window at X=100 and 600 wide, dialog 300 wide gives 100 + 16 + 150 = 266.
                int x = (location.X + 16) + ((MainApp.m_mainApp.ContainerForm.Width - m_addPDMForm.Width) / 2);
                // The vertical position has no offset. Example: main window at Y=50 and 400 high,
                // dialog 200 high, gives 50 + 100 = 150.
                int y = MainApp.m_mainApp.ContainerForm.Location.Y + ((MainApp.m_mainApp.ContainerForm.Height - m_addPDMForm.Height) / 2);
                m_addPDMForm.Location = new Point(x, y);
            }
            else
            {
                // When the main window is minimised or hidden, the dialog goes to the bottom-right
                // corner of the working area on that window's screen.
                m_addPDMForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_addPDMForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_addPDMForm.Height);
            }
            // Show is modeless, so the call returns at once. A second call while the dialog is
            // still open reuses and repositions the same form.
            m_addPDMForm.Show();
            m_addPDMForm.BringToFront();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(AddPDMForm));
            this.pictureBox2 = new PictureBox();
            this.textBox1 = new TextBox();
            this.lblNewPDM = new Label();
            this.picOK = new PicBox();
            ((ISupportInitialize) this.pictureBox2).BeginInit();
            ((ISupportInitialize) this.picOK).BeginInit();
            base.SuspendLayout();
            this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.Image = Resources.textbox_login;
            manager.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            manager.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.KeyPress += new KeyPressEventHandler(this.textBox1_KeyPress);
            manager.ApplyResources(this.lblNewPDM, "lblNewPDM");
            this.lblNewPDM.BackColor = Color.Transparent;
            this.lblNewPDM.Name = "lblNewPDM";
            this.picOK.BackColor = Color.Transparent;
            manager.ApplyResources(this.picOK, "picOK");
            this.picOK.Image = Strings.PIC_OK;
            this.picOK.ImageClick = null;
            this.picOK.ImageHover = null;
            this.picOK.ImageLeave = null;
            this.picOK.Name = "picOK";
            this.picOK.TabStop = false;
            this.picOK.Click += new EventHandler(this.picOK_Click);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            base.Controls.Add(this.picOK);
            base.Controls.Add(this.lblNewPDM);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.pictureBox2);
            base.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.Name = "AddPDMForm";
            base.Load += new EventHandler(this.AddPDMForm_Load);
            base.KeyDown += new KeyEventHandler(this.AddPDMForm_KeyDown);
            ((ISupportInitialize) this.pictureBox2).EndInit();
            ((ISupportInitialize) this.picOK).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// picOK_Click uses this only as a test for space-only input. The text that gets stored is
        /// the unmodified text box content.
        /// </summary>
        private void Normalize(ref string anyString)
        {
            // Walks backwards so removing a space never shifts a character that is still to be
            // checked. Only ' ' is removed; tabs and other whitespace stay.
            for (int i = anyString.Length - 1; i >= 0; i--)
            {
                if (anyString[i] == ' ')
                {
                    anyString = anyString.Remove(i, 1);
                }
            }
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Clears the static field before disposing, so the next GetAddPDMForm call creates a
            // fresh form instead of reusing a disposed one.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            base.Hide();
            m_addPDMForm = null;
            base.Dispose();
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Empty input and input made only of spaces both lead to the same error box.
            if ((this.textBox1.Text == null) || (this.textBox1.Text.Length == 0))
            {
                ErrorBox1Form errorForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                errorForm.Show();
                // The error box is built with one resource string and is given a second one
                // through SetText after it is shown.
                errorForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
            }
            else
            {
                string anyString = this.textBox1.Text;
                this.Normalize(ref anyString);
                if ((anyString == null) || (anyString.Length == 0))
                {
                    ErrorBox1Form errorForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_ENTER_SOME_TEXT"));
                    errorForm.Show();
                    errorForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                }
                else
                {
                    // The original text is stored with any spaces it contains, so " a b " is added
                    // as typed. Duplicates are not checked here.
                    MainApp.m_mainApp.PDMs.Add(this.textBox1.Text);
                    // The list is saved straight after the add, and the form then goes through the
                    // same teardown steps as picClose_Click.
                    MainApp.m_mainApp.SetPDMToRegistry();
                    MainApp.m_mainApp.OpenFormsList.Remove(this);
                    base.Hide();
                    m_addPDMForm = null;
                    base.Dispose();
                }
            }
        }

        private void SetControlsAccordingToLanguage()
        {
            // These images replace the Strings.PIC_OK and null values set in InitializeComponent,
            // so this must run after it. Click and hover share the mouseover image.
            this.picOK.Image = (Bitmap) MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK");
            this.picOK.ImageClick = (Bitmap) MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK_MOUSEOVER");
            this.picOK.ImageHover = (Bitmap) MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK_MOUSEOVER");
            this.picOK.ImageLeave = (Bitmap) MainApp.m_mainApp.ResourceManager.GetObject("PIC_OK");
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Marks Enter as handled so the text box does not process it further, then submits
                // as the OK image does.
                e.Handled = true;
                this.picOK_Click(sender, e);
            }
        }

        private void AddPDMForm_Load(object sender, EventArgs e)
        {
        }

        private void SetBackground()
        {
            int background = MainApp.m_mainApp.GetBackGround();
            // Example: a background value of 3 gives the exe path followed by \themes\common3.png.
            string path = MainApp.m_mainApp.GetExePath() + @"\themes\common" + background + ".png";
            // If the theme file is missing, the current background is left unchanged.
            if (File.Exists(path))
            {
                // The previous bitmap is disposed before the new one is loaded, so repeated
                // Refresh calls do not pile up undisposed images.
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = new Bitmap(path);
            }
        }

        /// <summary>
        /// The theme background is reloaded on every Refresh.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            this.SetBackground();
        }
    }
}
