/*
 * Lists the application's PDM strings and offers add, edit and delete on them, through one shared
 * form. GetShowPDMForm builds the form when there is none or the last one was disposed, positions
 * it and shows it. The constructor fills the list and selects the first row. Each action first
 * hands off or changes the data and then runs picClose_Click. That handler removes the form from
 * the open-forms list, hides it, clears the static field and disposes it, so the list is rebuilt
 * the next time the form opens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.UserControls;
using System.IO;

namespace Melvizo.Forms
{
    public partial class ShowPDMForm : System.Windows.Forms.Form
    {
        #region Instance Variables
        /// <summary>
        /// Shared instance. It is null after a close, so the next GetShowPDMForm call rebuilds the
        /// form and reloads the list.
        /// </summary>
        private static ShowPDMForm m_showPDMForm;
        #endregion

        #region Constructors, Load, Getters
        private ShowPDMForm()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.melvizo_logo;
            // Clear removes columns as well as items. The single 220-pixel column added below is
            // then the only one, and the designer hides its header.
            listView1.Clear();
            MainApp.m_mainApp.OpenFormsList.Add(this);
            // Also removes the form from the open-forms list whenever it raises FormClosed.
            FormClosed += (sender, e) => MainApp.m_mainApp.OpenFormsList.Remove(this);
            SetControlsAccordingToLanguage();
            listView1.Columns.Add("", 220, HorizontalAlignment.Center);
            // A null PDM collection leaves an empty list. An empty list returns before selection,
            // since Items[0] would throw.
            if (MainApp.m_mainApp.PDMs == null)
                return;
            foreach (string pdm in MainApp.m_mainApp.PDMs)
                listView1.Items.Add(pdm);
            if (listView1.Items.Count == 0)
                return;
            // Selecting and focusing the first row lets Edit and Delete act at once. Both check
            // SelectedItems but read FocusedItem.
            listView1.Items[0].Selected = true;
            listView1.FocusedItem = listView1.Items[0];
        }
        private void SetControlsAccordingToLanguage()
        {
            this.AddpicBox.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD");
            this.AddpicBox.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD_CLICK");
            this.AddpicBox.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD_MOUSEOVER");
            this.AddpicBox.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ADD");

            this.deletepicBox.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL");
            this.deletepicBox.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL_MOUSEOVER");
            this.deletepicBox.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL_MOUSEOVER");
            this.deletepicBox.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_SMALL");

            this.EditpicBox.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT");
            this.EditpicBox.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT_CLICK");
            this.EditpicBox.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT_MOUSEOVER");
            this.EditpicBox.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_EDIT");
        }
        public static void GetShowPDMForm()
        {
            if (m_showPDMForm == null || m_showPDMForm.IsDisposed)
            {
                m_showPDMForm = new ShowPDMForm();    
            }
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized
                && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
                // For a container at (0, 0) sized 500x400 and a 240x300 form, x = 0 + 16 + 130 =
                // 146 and y = 0 + 50 = 50.
                x = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_showPDMForm.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_showPDMForm.Height) / 2;
                m_showPDMForm.Location = new Point(x, y); 
            }
            else
            {
                m_showPDMForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_showPDMForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_showPDMForm.Height);
                
            }
            m_showPDMForm.Show();
            m_showPDMForm.BringToFront();
        }
        private void ShowPDMForm_Load(object sender, EventArgs e)
        {
            
        }
        #endregion

        #region Private Utility Functions
        private void SetBackground()
        {
            int backGroundNumber = MainApp.m_mainApp.GetBackGround();
            string backGroundImage = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + backGroundNumber.ToString() + ".png";
            if (File.Exists(backGroundImage))
            {
                Bitmap tempImage = new Bitmap(backGroundImage);
                this.BackgroundImage = tempImage;
            }
            // Crops the form background to the list's rectangle and uses the result as the list's
            // background, so the theme appears behind the rows. This runs even when the theme file
            // is missing, using the background the form already has. A null crop leaves the list's
            // image unchanged.
            Image croppedImage = HelperFunctions.CropImage(this.BackgroundImage, new Rectangle(listView1.Location, listView1.Size));
            if (croppedImage != null)
                listView1.BackgroundImage = croppedImage;
        }
        //This method is overridden to set the background image of the form each time its refreshed
        public override void Refresh()
        {
            base.Refresh();
            SetBackground();
        }
        #endregion

        #region Event Handlers
        #region ClickEventHandlers
        private void picClose_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Hide();
            m_showPDMForm = null;
            this.Dispose();
        }
        private void AddpicBox_Click(object sender, EventArgs e)
        {
            // Opens the add form, then closes this one. Reopening builds a new list, so no refresh
            // happens here.
            AddPDMForm.GetAddPDMForm();
            picClose_Click(sender, e);
        }
        private void EditpicBox_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0) return;
            // Passes the focused row's text and its index to the edit form.
            EditPDMForm.GetEditForm(listView1.FocusedItem.Text, listView1.FocusedItem.Index);
            picClose_Click(sender, e);
        }
        private void deletepicBox_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0) return;
            // Removes the entry by its text, not its index, then calls SetPDMToRegistry before
            // closing.
            MainApp.m_mainApp.PDMs.Remove(listView1.FocusedItem.Text);
            MainApp.m_mainApp.SetPDMToRegistry();
            picClose_Click(sender, e);
        }
        #endregion
        #region KeyEventHandlers
        private void ShowPDMForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape works from any control because the designer sets KeyPreview.
            if (e.KeyCode == Keys.Escape)
                picClose_Click(sender, e);
        }
        #endregion
        #endregion
    }
}
