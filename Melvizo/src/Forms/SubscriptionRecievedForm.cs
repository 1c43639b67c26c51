/*
 * Keeps one shared dialog that lists incoming contact requests with checkboxes and lets the user
 * accept or deny the ticked ones. Callers first use GetSubscriptionDialogue to create the shared
 * instance and append a request, then ShowSubscriptionDialogue to position and display it; both
 * work through the static field. Accept and deny pass each ticked row's full request string to the
 * main application object and drop the row. Once the list is empty, the cancel path unregisters
 * the form, clears the shared field and disposes the form. Escape takes the same cancel path, and
 * Refresh rebuilds the themed background.
 */
#region USING DIRECTIVES

using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Melvizo.Core;
using ImageHandle = System.IntPtr;
using Melvizo.UserControls;
using Melvizo.Properties;

#endregion
namespace Melvizo.Forms
{
    /// <summary>
    /// Single dialog collecting all pending contact requests; the constructor has no access
    /// modifier, so instances come only from GetSubscriptionDialogue.
    /// </summary>
    public class SubscriptionRecievedForm : Form
    {
	#region ATTRIBUTES
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Checkbox list of pending requests, read by the accept, deny and check-all handlers and
        /// handed out by GetSubscriptionList.
        /// </summary>
        private System.Windows.Forms.ListView subscriptionList;
        /// <summary>
        /// Image buttons whose Click handlers are wired in InitializeComponent; their state
        /// pictures are replaced after construction in SetControlsAccordingToLanguage.
        /// </summary>
        private Melvizo.UserControls.PicBox picAllow;
        private Melvizo.UserControls.PicBox picDeny;
        private Melvizo.UserControls.PicBox picCheckAll;
        private Melvizo.UserControls.PicBox picCancel;
        /// <summary>
        /// Shared instance; cleared in picCancel_Click so the next request builds a fresh dialog.
        /// </summary>
        private static SubscriptionRecievedForm m_subscriptionForm = null;
        #endregion
	#region METHODS

        /// <summary>
        /// Called with disposing true through base.Dispose() in picCancel_Click, so the container
        /// is released before the form and its child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null ) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the list and the four buttons, applies layout values from the form's resource
        /// file and wires the click, load and key handlers. KeyPreview lets the form see Escape
        /// even while the list has focus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubscriptionRecievedForm));
            this.subscriptionList = new System.Windows.Forms.ListView();
            this.picAllow = new Melvizo.UserControls.PicBox();
            this.picDeny = new Melvizo.UserControls.PicBox();
            this.picCheckAll = new Melvizo.UserControls.PicBox();
            this.picCancel = new Melvizo.UserControls.PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.picAllow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeny)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCheckAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // subscriptionList
            // 
            this.subscriptionList.BackColor = System.Drawing.SystemColors.Control;
            this.subscriptionList.BackgroundImageTiled = true;
            this.subscriptionList.CheckBoxes = true;
            resources.ApplyResources(this.subscriptionList, "subscriptionList");
            this.subscriptionList.FullRowSelect = true;
            this.subscriptionList.MultiSelect = false;
            this.subscriptionList.Name = "subscriptionList";
            this.subscriptionList.UseCompatibleStateImageBehavior = false;
            this.subscriptionList.View = System.Windows.Forms.View.SmallIcon;
            // 
            // picAllow
            // 
            this.picAllow.BackColor = System.Drawing.Color.Transparent;
            this.picAllow.Image = ((System.Drawing.Image)(Strings.PIC_ALLOW));
            this.picAllow.ImageClick = null;
            this.picAllow.ImageHover = null;
            this.picAllow.ImageLeave = null;
            resources.ApplyResources(this.picAllow, "picAllow");
            this.picAllow.Name = "picAllow";
            this.picAllow.TabStop = false;
            this.picAllow.Click += new System.EventHandler(this.picAllow_Click);
            // 
            // picDeny
            // 
            this.picDeny.BackColor = System.Drawing.Color.Transparent;
            this.picDeny.Image = ((System.Drawing.Image)(Strings.PIC_DENY));
            this.picDeny.ImageClick = null;
            this.picDeny.ImageHover = null;
            this.picDeny.ImageLeave = null;
            resources.ApplyResources(this.picDeny, "picDeny");
            this.picDeny.Name = "picDeny";
            this.picDeny.TabStop = false;
            this.picDeny.Click += new System.EventHandler(this.picDeny_Click);
            // 
            // picCheckAll
            // 
            this.picCheckAll.BackColor = System.Drawing.Color.Transparent;
            this.picCheckAll.Image = ((System.Drawing.Image)(Strings.PIC_CHECK_ALL));
            this.picCheckAll.ImageClick = null;
            this.picCheckAll.ImageHover = null;
            this.picCheckAll.ImageLeave = null;
            resources.ApplyResources(this.picCheckAll, "picCheckAll");
            this.picCheckAll.Name = "picCheckAll";
            this.picCheckAll.TabStop = false;
            this.picCheckAll.Click += new System.EventHandler(this.picCheckAll_Click);
            // 
            // picCancel
            // 
            this.picCancel.BackColor = System.Drawing.Color.Transparent;
            this.picCancel.Image = ((System.Drawing.Image)(Strings.PIC_CANCEL_LARGE));
            this.picCancel.ImageClick = null;
            this.picCancel.ImageHover = null;
            this.picCancel.ImageLeave = null;
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.TabStop = false;
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // SubscriptionRecievedForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picCheckAll);
            this.Controls.Add(this.picDeny);
            this.Controls.Add(this.picAllow);
            this.Controls.Add(this.subscriptionList);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "SubscriptionRecievedForm";
            this.Load += new EventHandler(this.SubscriptionRecievedForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SubscriptionRecievedForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picAllow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeny)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCheckAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).EndInit();
            this.ResumeLayout(false);
        }

        SubscriptionRecievedForm()
        {
            // Must run before SetControlsAccordingToLanguage, which writes to the button controls
            // created here.
            InitializeComponent();
            SetControlsAccordingToLanguage();
            this.Icon = Properties.Resources.melvizo_logo;
            // Registered here and removed in picCancel_Click or when the form is closed.
            MainApp.m_mainApp.OpenFormsList.Add(this);
            FormClosed += (sender, e) => MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Clear on a fresh list also removes any columns, not just items.
            subscriptionList.Clear();
        }

        /// <summary>
        /// Replaces the designer images with ones from the application's resource manager. Normal
        /// and leave states share one picture, and click and hover share another.
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            // GetObject returns null for a missing key, and casting null to Bitmap leaves that
            // state without an image rather than throwing.
            picAllow.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ALLOW");
            picAllow.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ALLOW_MOUSEOVER");
            picAllow.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ALLOW_MOUSEOVER");
            picAllow.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_ALLOW");

            picDeny.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DENY");
            picDeny.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DENY_CLICK");
            picDeny.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DENY_CLICK");
            picDeny.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DENY");

            picCheckAll.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CHECK_ALL");
            picCheckAll.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CHECK_ALL_MOUSEOVER");
            picCheckAll.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CHECK_ALL_MOUSEOVER");
            picCheckAll.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CHECK_ALL");

            picCancel.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_LARGE");
            picCancel.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_LARGE_MOUSEOVER");
            picCancel.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_LARGE_MOUSEOVER");
            picCancel.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_LARGE");
        }

        /// <summary>
        /// Creates the dialog if needed but never shows it. Passing null only ensures it exists
        /// without adding an entry.
        /// </summary>
        public static void GetSubscriptionDialogue(string mySubScriptionString)
        {
            // The IsDisposed check also covers a form closed by the window's close box, since a
            // form shown with Show is disposed on close.
            if (m_subscriptionForm == null || m_subscriptionForm.IsDisposed)
            {
                m_subscriptionForm = new SubscriptionRecievedForm();
            }
            // Every non-null string adds a row, so the same request arriving twice appears twice.
            if (mySubScriptionString != null)
            {
                m_subscriptionForm.AddToSubscriptionList(mySubScriptionString);
                m_subscriptionForm.NotifyList();
            }
        }

        public static void ShowSubscriptionDialogue()
        {
            // Does nothing if GetSubscriptionDialogue has not created the dialog yet.
            if (m_subscriptionForm != null)
            {
                // Centres on the main window with a 16 px right shift. Example: X=100, Width=800,
                // dialog 400 wide gives x = 100 + 16 + 200 = 316.
                if (MainApp.m_mainApp.ContainerForm.WindowState != System.Windows.Forms.FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
                {
                    int x;
                    int y;
                    x = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_subscriptionForm.Width) / 2;
                    // Vertical centring has no shift. Example: Y=50, Height=600, dialog 300 high
                    // gives y = 50 + 150 = 200.
                    y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_subscriptionForm.Height) / 2;
                    m_subscriptionForm.Location = new Point(x, y);
                }
                else
                {
                    // When the main window is minimized or hidden, the dialog goes to the
                    // bottom-right corner of the working area on that window's screen.
                    m_subscriptionForm.Location = new System.Drawing.Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_subscriptionForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_subscriptionForm.Height);
                }
                // Non-modal; calling again while the dialog is open only moves it and brings it to
                // the front.
                m_subscriptionForm.Show();
                m_subscriptionForm.BringToFront();
            }
        }

        /// <summary>
        /// Empty, so the themed background first appears on the first Refresh call.
        /// </summary>
        private void SubscriptionRecievedForm_Load(object sender, EventArgs e)
        {
        }

        private void SetBackground()
        {
            // The returned number becomes part of the theme file name below.
            int nTheme = MainApp.m_mainApp.GetBackGround();
            // Theme number selects the file, e.g. theme 3 reads themes\common3.png. If the file is
            // missing, the current background image is kept.
            string backGroundPath = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + nTheme.ToString() + ".png";
            if (File.Exists(backGroundPath))
            {
                // A Bitmap loaded from a file keeps that file locked until disposed, so the
                // previous image is released before the new one is assigned.
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = new Bitmap(backGroundPath);
            }
            // Cropped to the list's bounds so the list's background lines up with the form's
            // background behind it.
            Image cropedImage = HelperFunctions.CropImage(this.BackgroundImage, new Rectangle(subscriptionList.Location, subscriptionList.Size));
            // When the crop returns null, the list keeps its previous background.
            if (cropedImage != null)
            {
                if (subscriptionList.BackgroundImage != null) subscriptionList.BackgroundImage.Dispose();
                subscriptionList.BackgroundImage = cropedImage;
            }
        }

	#region public
        public override void Refresh()
        {
            // Background is rebuilt after every refresh.
            base.Refresh();
            SetBackground();
        }

        /// <summary>
        /// Exposes the live control, so callers can change items without going through
        /// AddToSubscriptionList.
        /// </summary>
        public ListView GetSubscriptionList()
        {
            return subscriptionList;
        }

        public void AddToSubscriptionList(string insubscriptionString)
        {
            ListViewItem item = new ListViewItem();
            // Name holds the full string and is what accept and deny send. Text shows only the
            // part before the first '@'. Without an '@', Text is left unset.
            item.Name = insubscriptionString;
            // Example: "abc@xyz" gives index 3 and Text "abc"; a string starting with '@' gives
            // index 0 and an empty Text.
            int index = insubscriptionString.IndexOf("@", 0);
            if (index != -1)
            {
                item.Text = insubscriptionString.Substring(0, index);
            }
            subscriptionList.Items.Add(item);
        }

        public void NotifyList()
        {
            // Only repaints; the item itself was already added by AddToSubscriptionList.
            if (subscriptionList != null)
            {
                subscriptionList.Invalidate();
            }
        }
        #endregion

        #endregion
        #region EVENTS

        private void SubscriptionRecievedForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape discards the whole dialog, including requests that were not answered.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                picCancel_Click(sender, e);
            }
        }

        private void picAllow_Click(object sender, EventArgs e)
        {
            // Records whether any row was ticked, so the notice below appears only when the user
            // pressed accept with nothing ticked.
            bool itemSelected = false;
            // Ticked items are removed inside the loop, so it walks a copy of the list (walking
            // the list itself skips the item after each one removed).
            foreach (ListViewItem item in new System.Collections.ArrayList(subscriptionList.Items))
            {
                if (item.Checked)
                {
                    // Accepting also adds the requester as a contact.
                    MainApp.m_mainApp.SendSubScription(item.Name, true);
                    // Called only on accept; the deny handler sends the refusal without adding a
                    // contact.
                    MainApp.m_mainApp.AddNewBuddy(item.Name,"");
                    subscriptionList.Items.Remove(item);
                    subscriptionList.Invalidate();
                    itemSelected = true;
                }
            }
            // Once the list is empty the dialog closes, and the return skips the notice below.
            if( subscriptionList.Items.Count == 0 ) { picCancel_Click( sender, e ); return; }

            // Shown only when entries remain but none were ticked.
            if(!itemSelected) { ErrorBox1Form validationForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_SELECT_ATLEAST_ONE_ITEM"));validationForm.Show();validationForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_ITEM_NOT_SELECTED"));}
        }

        private void picDeny_Click(object sender, EventArgs e)
        {
            // Same flow as picAllow_Click, but it sends a refusal and adds no contact.
            bool itemSelected = false;
            // Ticked items are removed inside the loop, so it walks a copy of the list (walking
            // the list itself skips the item after each one removed).
            foreach (ListViewItem item in new System.Collections.ArrayList(subscriptionList.Items))
            {
                if (item.Checked)
                {
                    MainApp.m_mainApp.SendSubScription(item.Name, false);
                    subscriptionList.Items.Remove(item);
                    subscriptionList.Invalidate();
                    itemSelected = true;
                }
            }
            // As in accept, an emptied list closes the dialog and skips the notice.
            if( subscriptionList.Items.Count == 0 ) { picCancel_Click( sender, e ); return; }

            if( !itemSelected ) { ErrorBox1Form validationForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_SELECT_ATLEAST_ONE_ITEM"));validationForm.Show();validationForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_ITEM_NOT_SELECTED"));}
        }

        private void picCancel_Click(object sender, EventArgs e)
        {
            // Unregisters directly, because this path disposes the form instead of closing it.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Clear drops every remaining row, so unanswered requests are discarded along with the
            // dialog.
            subscriptionList.Clear();
            subscriptionList.Invalidate();
            // Cleared before disposing so GetSubscriptionDialogue creates a new instance next
            // time.
            m_subscriptionForm = null;
            // Disposing makes IsDisposed true, so stale references to this instance are recognised
            // by GetSubscriptionDialogue as well.
            base.Dispose();
        }

        private void picCheckAll_Click(object sender, EventArgs e)
        {
            // No items are removed here, so walking the live collection is fine; the user still
            // has to press accept or deny.
            foreach (ListViewItem item in subscriptionList.Items)
            {
                item.Checked = true;
            }
            subscriptionList.Invalidate();
        }
        #endregion
    }
}
