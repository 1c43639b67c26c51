/*
 * Hosts the signed-in user's main window as a UserControl. It has a header with name, avatar,
 * presence status and blinking missed-call and hold-call indicators, a chat tab that shows the
 * buddy list with a search box, and a phone tab. The phone tab shows a DialerTab once SIP is
 * configured and a SIPTab otherwise. The tab pictures drive picchat_Click and ShowPhoneDialer,
 * which record the active tab in m_selectedtab and show, create or dispose the child controls
 * inside pnlContainer. Presence choices live in m_toolStripMenuItems, which is copied into the
 * MenuStatus menu each time it opens and mapped back to a presence by position when an item is
 * clicked. That order must therefore stay in step with the custom-status counts kept in MainApp,
 * and most actions go through the MainApp.m_mainApp singleton.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Melvizo.UserControls
{
    using System.Collections.Generic;
    using System.Drawing;
    using Melvizo.Core;
    using Melvizo.Forms;
    using Melvizo.Properties;
    using System.IO;

    /// <summary>
    /// MainForm : Mainform conatins the left and right user controls 
    /// ie: dialer and buddylists
    /// </summary>
    public class MainForm : UserControl
    {
        /// <summary>
        /// Member variable of Dialer
        /// </summary>
        private DialerTab m_dialerTab;

        /// <summary>
        /// Member variable of BuddyListTab
        /// </summary>
        private BuddyListTab m_buddyListTab;

        /// <summary>
        /// Phone-tab view shown while SIP is not configured; ShowPhoneDialer creates it on demand
        /// and disposes it once SIP is configured, so it is null whenever the dialer tab is in use.
        /// </summary>
        private SIPTab m_sipTab;

        /// <summary>
        /// List for toolstripmenuitems to be displayed in menu 
        /// status and context strip.
        /// </summary>
        private List<ToolStripMenuItem> m_toolStripMenuItems;

        /// <summary>
        /// Status message String
        /// </summary>
        private string m_statusString =  string.Empty;

        /// <summary>
        /// My current status
        /// </summary>
        private ShowStatus m_myStatus;

        /// <summary>
        /// Currently selected tab in main form.
        /// </summary>
        private SelectedTab m_selectedtab;

        /// <summary>
        /// True after OnSIPRegistered and false after OnSIPUnregistered; it decides whether the
        /// phone tab holds a DialerTab or a SIPTab.
        /// </summary>
        private bool m_sipConfigured;

        /// <summary>
        /// When true, OnSIPRegistered returns early, so a registration that completes after the
        /// user cancelled does not switch the phone tab to the dialer.
        /// </summary>
        private bool m_sipRegistrationCancelled;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            // Must run first, because every step below touches controls that InitializeComponent
            // creates.
            InitializeComponent();
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Starting from None makes the guard in picchat_Click pass, so the call below really
            // builds and shows the buddy list as the opening tab.
            this.m_selectedtab = SelectedTab.None;
            // Runs before m_toolStripMenuItems exists; this is harmless only because picchat_Click
            // reaches SetStatusString, which reads m_statusString (still empty here) and not the
            // menu list.
            picchat_Click(null, null);
            // Created before SetMyInitialStatus, which reads its Count; while it is still empty,
            // SetMyInitialStatus skips adding the saved status as a custom menu entry.
            m_toolStripMenuItems = new List<ToolStripMenuItem>();
            m_myStatus = ShowStatus.SHOW_ONLINE;
            SetMyInitialStatus();
            this.lblName.ForeColor = Color.Black;
            // Shows only the node part of the user's Jid, such as the name before the server part.
            this.lblName.Text     =  MainApp.m_mainApp.MyJid.node();
            this.m_sipConfigured  = false;
            this.mainMenuStrip.BackgroundImage = Resources.MenuStrip;
            // Resets tabs, avatar and SIP state whenever MainApp raises its logout event.
            MainApp.m_mainApp.OnLoggedOut += new LoogedOut( this.OnUserLoggedOut );
            // Runs after SetMyInitialStatus, so the presence sent and shown at start-up ends as
            // online with this text, whatever status was restored just before.
            this.SetMyStatus(ShowStatus.SHOW_ONLINE, "On CalreFen");

            m_sipRegistrationCancelled = false;
        }
        

        /// <summary>
        /// Read and written by outside callers to stop a pending SIP registration from taking
        /// effect; see OnSIPRegistered.
        /// </summary>
        internal bool CancelSipRegistration
        {
            get
            {
                return m_sipRegistrationCancelled;
            }

            set
            {
                m_sipRegistrationCancelled = value;
            }
        }

        /// <summary>
        /// Getter of BuddyList
        /// </summary>
        public BuddyListTab BuddyListTab
        {
            get { return m_buddyListTab; }
        }

        /// <summary>
        /// When mouse leaves the chat tab buddy list
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void picchat_MouseLeave(object sender, EventArgs e)
        {
            
            // Puts back the highlighted icon when the chat tab is the one showing, so leaving the
            // icon with the pointer does not make the active tab look unselected.
            if (m_selectedtab == SelectedTab.ChatTab)
            {
                picchat.Image = Resources.chat_onclick;
            }
            else
            {
                picchat.Image = Resources.chatIcon;
            }

    
        }

        /// <summary>
        /// When chat tab is clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void picchat_Click(object sender, EventArgs e)
        {
            // Clicking the tab that is already showing does nothing, which also stops the buddy
            // list from being re-focused and the status label from being redrawn.
            if (m_selectedtab == SelectedTab.ChatTab)
            {
                return;
            }

            picchat.Image = Resources.chat_onclick;
            picphone.Image = Resources.phone1;          
           
            // The search box only filters the buddy list, so it is shown on this tab and hidden by
            // ShowPhoneDialer.
            this.pnlSearch.Visible = true;
            // The buddy list is built once and then only hidden and shown, so its contents and
            // selection survive tab switches, unlike the dialer and SIP views, which are disposed.
            if (m_buddyListTab == null)
            {
                m_buddyListTab = new BuddyListTab();
                m_buddyListTab.Dock = DockStyle.Fill;
                this.pnlContainer.Controls.Add(m_buddyListTab);
            }
            m_buddyListTab.Show();
            m_buddyListTab.Focus();
            m_selectedtab = SelectedTab.ChatTab;
            // Redraws the status label and moves the arrow next to it.
            SetStatusString();

            // The phone-tab views are hidden here rather than disposed, so ShowPhoneDialer can
            // reuse them.
            if (m_dialerTab != null)
            {
                m_dialerTab.Hide();
            }

            if (m_sipTab != null)
            {
                m_sipTab.Hide();
            }
        }

        /// <summary>
        /// This function is called from the contact click event
        /// and it shows the buddy tab
        /// </summary>
        public void ShowBuddyTab()
        {
            // Goes through the click handler so that the guard and all icon and panel updates stay
            // in one place.
            picchat_Click(null, null);
        }

        public DialerTab DialerTab
        {
            get
            {
                return m_dialerTab;
            }
        }

        internal SIPTab SipTab
        {
            get
            {
                return m_sipTab;
            }
        }

        /// <summary>
        /// Mouse leaves the phone tab button
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void picphone_MouseLeave(object sender, EventArgs e)
        {
            

            // Same idea as picchat_MouseLeave: the selected phone tab keeps its highlighted icon.
            if (m_selectedtab == SelectedTab.DialTab)
            {
                picphone.Image = Resources.phone_onclick;
            }
            else
            {
                picphone.Image = Resources.phone1;
            }

            
        }

        /// <summary>
        /// Phone tab clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void picphone_Click(object sender, EventArgs e)
        {
            // Clicks and SIP state changes both use ShowPhoneDialer, so the view always follows
            // m_sipConfigured.
            this.ShowPhoneDialer();
        }

        /// <summary>
        /// This function is called from the picphone click event handler
        /// </summary>
        private void ShowPhoneDialer()
        {
            // Returns early only when the dial tab is already showing the view that fits the
            // current SIP state. After a state change the matching view is missing or disposed, so
            // the code below swaps it in even though the tab does not change.
            if (m_selectedtab == SelectedTab.DialTab)
            {
                // For example, on the dial tab with m_sipConfigured true and m_dialerTab still
                // null (just after registration), the test fails and the SIP view is replaced by a
                // new dialer.
                if ((m_sipConfigured && m_dialerTab != null && !m_dialerTab.IsDisposed) || (!m_sipConfigured && m_sipTab != null && !m_sipTab.IsDisposed))
                {
                    return;
                }
            }

            picchat.Image = Resources.chatIcon;
            picphone.Image = Resources.phone_onclick;
            

            this.pnlSearch.Visible = false;
            // SIP configured: dispose the SIP view and show the dialer. Not configured: dispose
            // the dialer and show the SIP view. At most one of the two exists after this block.
            if (m_sipConfigured)
            {
                if (m_sipTab != null && !m_sipTab.IsDisposed)
                {
                    // Clears the SIP view's state text before it is disposed.
                    m_sipTab.SetSipState(string.Empty);
                    this.Controls.Remove(m_sipTab);
                    m_sipTab.Dispose();
                    m_sipTab = null;
                }

                // A dialer that was disposed elsewhere is treated like a missing one and rebuilt.
                if (m_dialerTab == null || m_dialerTab.IsDisposed)
                {
                    m_dialerTab = new DialerTab();
                    m_dialerTab.Dock = DockStyle.Fill;
                    this.pnlContainer.Controls.Add(m_dialerTab);
                }
                m_dialerTab.Show();
                m_dialerTab.Focus();
            }
            else
            {
                if (m_dialerTab != null && !m_dialerTab.IsDisposed)
                {
                    this.Controls.Remove(m_dialerTab);
                    m_dialerTab.Dispose();
                    m_dialerTab  = null;
                }

                if (m_sipTab == null || m_sipTab.IsDisposed)
                {
                    m_sipTab = new SIPTab();
                    m_sipTab.Dock = DockStyle.Fill;
                    this.pnlContainer.Controls.Add(m_sipTab);
                }

                // Resets the state text and calls OnShown each time the view is shown, so a reused
                // SIPTab starts from a fresh display.
                m_sipTab.SetSipState(string.Empty);
                m_sipTab.Show();
                m_sipTab.OnShown();
                m_sipTab.Focus();
            }

            // Set only after the views are swapped, so the guard at the top sees the old tab
            // during the swap.
            m_selectedtab = SelectedTab.DialTab;

            SetStatusString();

            if (m_buddyListTab != null)
            {
                m_buddyListTab.Hide();
            }
        }

        /// <summary>
        /// Switches to the phone tab first; the number is passed on only when a live dialer exists,
        /// so it is dropped while SIP is not configured.
        /// </summary>
        public void UpdateNumber(string numStr)
        {
            ShowPhoneDialer();

            if (m_dialerTab != null && !m_dialerTab.IsDisposed)
            {
                m_dialerTab.UpdateDialNumberTextbox(numStr);
            }
        }

        /// <summary>
        /// Expects SIP to be configured, because only then does ShowPhoneDialer leave a dialer in
        /// m_dialerTab for the two calls below.
        /// </summary>
        public void ShowDialerVisible(Jid buddyId)
        {
            ShowPhoneDialer();
            m_dialerTab.SetTextboxNumber(buddyId);
            m_dialerTab.SetHoldImage();
        }

        /// <summary>
        /// Add the avatar 
        /// </summary>
        public void SetAvatar()
        {
            // With no avatar loaded the current picture and tooltip stay as they are.
            Bitmap myavatar = MainApp.m_mainApp.MyAvatar;
            if (null == myavatar)
            {
                return;
            }

            picMyAvatar.BackgroundImageLayout = ImageLayout.Stretch;
            picMyAvatar.BackgroundImage = myavatar;
            myToolTip.SetToolTip(picMyAvatar, MainApp.m_mainApp.ResourceManager.GetString("IDS_CHANGE_AVATAR_IMAGE"));
        }

        /// <summary>
        /// Click on Myavatar Event of header bar
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Argument</param>
        private void picMyAvatar_Click(object sender, EventArgs e)
        {
            // Lets the user pick a picture, makes it a 96 by 96 JPEG in the avatar cache folder,
            // then stores the path in the registry and publishes it through the vCard.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "All Picture Files(PNG, JPEG, BMP,GIF)|*.JPG;*.JPEG;*.BMP;*.PNG;*.GIF";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                // A dialog that reports OK with an empty name is treated as a cancel.
                if (dialog.FileName == null || dialog.FileName.Length == 0)
                {
                    return;
                }

                FileInfo fileData = new FileInfo(dialog.FileName);
                string strName = fileData.Name;
                string extension = fileData.Extension;
                // TrimEnd removes any trailing characters that appear in the extension string, not
                // the extension as a whole.
                strName = strName.TrimEnd(extension.ToCharArray());

                // The cache file is named after the user's own bare Jid (the full Jid's
                // "/resource" would name a folder that does not exist); see GetUniqueFileName for
                // clashes.
                string strFullName = GetUniqueFileName(MainApp.m_mainApp.GetAvatarCacheFolder(), MainApp.m_mainApp.MyJid.BareJid().Str());

                // The chosen path is checked only after the cache name is worked out; a file that
                // vanished in between ends the handler quietly.
                if (!fileData.Exists)
                {
                    return;
                }

                try
                {
                    fileData = null;
                    Bitmap newImage;
                    // The Bitmap constructor throws ArgumentException for files that are not valid
                    // images; that is what the catch below reports as a corrupted file.
                    Bitmap orgImage = new Bitmap(dialog.FileName);
                    newImage = orgImage;
                    // Either side under 96 pixels rejects the image. For example, 95 by 300 fails
                    // here even though it is tall enough.
                    if (orgImage.Height < 96 || orgImage.Width < 96)
                    {
                        ErrorBox1Form tooSmallBox = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_SELECTED_IMAGE_TOO_SMALL"));
                        tooSmallBox.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_AVATAR_ERROR"));
                        tooSmallBox.Show();
                        newImage.Dispose();
                        newImage = null;
                        return;
                    }

                    // Any side over 96 pixels sends the image through the area picker and then
                    // scales the result to 96 by 96. For example, 200 by 150 is cropped and then
                    // scaled, while exactly 96 by 96 skips both steps and is saved as loaded.
                    if (orgImage.Height > 96 || orgImage.Width > 96)
                    {
                        SelectImageArea selectArea = new SelectImageArea();                        
                        selectArea.SetImage(dialog.FileName);
                        // Cancelling the picker drops the image and saves nothing.
                        if (selectArea.ShowDialog() == DialogResult.OK)
                        {
                            // If the picker returns OK with no FinalImage, the whole original
                            // image is scaled instead.
                            if (null != selectArea.FinalImage)
                            {
                                orgImage.Dispose();
                                orgImage = null;
                                orgImage = selectArea.FinalImage;
                            }
                        }
                        else
                        {
                            orgImage.Dispose();
                            return;
                        }

                        newImage = new Bitmap(orgImage, 96, 96);
                    }

                    // Saves as JPEG with the quality value 60 to the path from GetUniqueFileName.
                    ImageProcessor.CompressAndSaveImage(newImage, strFullName, System.Drawing.Imaging.ImageFormat.Jpeg, 60);

                    newImage.Dispose();
                    newImage = null;

                    // The registry entry is written before the vCard update, and both use the same
                    // cache path.
                    MainApp.m_mainApp.Registry.SetFileAvtaar(MainApp.m_mainApp.MyJid, strFullName);
                    MainApp.m_mainApp.SetVCard(strFullName, MainApp.m_mainApp.MyJid.Str(), "", "", true);
                    orgImage.Dispose();
                    orgImage = null;
                }
                catch (ArgumentException ae)
                {
                    ErrorBox1Form errorBox = new ErrorBox1Form("Corrupted File", ae.Message);
                    errorBox.SetText("File Error");
                    errorBox.ShowDialog();
                }
            }

            
                
        }

        /// <summary>
        /// Gets a jpg file path in the given folder that does not clash with an existing file,
        /// falling back to the plain name after a few attempts.
        /// </summary>
        /// <param name="path">Folder path</param>
        /// <param name="fileName">File name without extension</param>
        /// <returns>Full path of the file</returns>
        private string GetUniqueFileName(string path, string fileName)
        {
            // Only the name and ".jpg" are joined to path, so path must already end with a
            // directory separator.
            string uniqueName = fileName;
            int attempts = 0;
            // Appends "_1" each time the file exists. For a name "me", the candidates checked are
            // "me", "me_1", up to "me_1_1_1_1_1". If all of these exist, the sixth append raises
            // attempts to 6 and the plain "me.jpg" is returned even though it exists.
            while (File.Exists(path + uniqueName + ".jpg"))
            {
                uniqueName += "_1";
                attempts++;
                if (attempts > 5)
                {
                    uniqueName = fileName;
                    break;
                }
            }

            return path + uniqueName + ".jpg";
        }

        /// <summary>
        /// When picArrow is clicked show status 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguments</param>
        private void picArrow_MouseClick(object sender, MouseEventArgs e)
        {

            // The menu is rebuilt from the shared list every time it opens, so items added or
            // removed since the last opening show up.
            this.MenuStatus.Items.Clear();

            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                this.MenuStatus.Items.Add(mi);
            }

            // Opens just under the left edge of the status text.
            this.MenuStatus.Show(this, new Point(this.lblStatusText.Left, this.lblStatusText.Bottom));
        }

        /// <summary>
        /// Sets the username label.
        /// </summary>
        /// <param name="uname">Username string</param>
        public void SetMyUsernameLabel(string uname)
        {
            this.lblName.Text = uname;
            // Resets the avatar tooltip to the "set avatar" text; SetAvatar switches it to the
            // "change avatar" text once a picture exists.
            myToolTip.SetToolTip(picMyAvatar, MainApp.m_mainApp.ResourceManager.GetString("IDS_SET_AVATAR_IMAGE"));
            // Enables password change only when the account is on one specific server name.
            this.changePasswordToolStripMenuItem.Enabled = MainApp.m_mainApp.Server.Equals("talkserver.example");
        }

        /// <summary>
        /// Setting the avatar image on error
        /// </summary>
        internal void SetEmptyAvatar()
        {
            this.picMyAvatar.BackgroundImage = Resources.Melvizo_Logo1;
            myToolTip.SetToolTip(picMyAvatar, MainApp.m_mainApp.ResourceManager.GetString("IDS_SET_AVATAR_IMAGE"));
        }

        /// <summary>
        /// Sends the presence to MainApp first, then updates the icon, text colour and m_myStatus.
        /// A status other than online, busy or away leaves the icon and m_myStatus unchanged but
        /// still replaces the status text.
        /// </summary>
        public void SetMyStatus(ShowStatus status, string statusString)
        {
            MainApp.m_mainApp.SetMyPresence(status, statusString);
            if (status == ShowStatus.SHOW_ONLINE)
            {
                this.picStatusIamge.Image = Resources.online;
                this.lblStatusText.ForeColor = Color.Green;
                this.m_myStatus = ShowStatus.SHOW_ONLINE;
            }
            else if (status == ShowStatus.SHOW_DND)
            {
                this.picStatusIamge.Image = Resources.busy;
                this.lblStatusText.ForeColor = Color.Red;
                this.m_myStatus = ShowStatus.SHOW_DND;
            }
            else if (status == ShowStatus.SHOW_AWAY)
            {
                this.picStatusIamge.Image = Resources.away;
                this.lblStatusText.ForeColor = Color.Yellow;
                this.m_myStatus = ShowStatus.SHOW_AWAY;
            }

            // Stored before SetStatusString, which reads the field and not the argument.
            m_statusString = statusString;

            SetStatusString();

        }

        /// <summary>
        /// To Populate the status dropdown with available status messages for Online.
        /// </summary>
        /// <param name="statusString">Available messages</param>
        public void AddOnlineItemsToMenuStatus(ToolStripMenuItem statusString)
        {
            // Looks up the Busy entry so the new online message goes in just before it. Repeated
            // calls therefore stack online customs, in the order added, between the default online
            // entries and Busy.
            int index = -1;

            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                if (mi.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUSY")))
                {
                    index = m_toolStripMenuItems.IndexOf(mi);
                    break;
                }
            }

            // Works only when a Busy entry exists, as AddDefaultToolStripMenuItems provides; a
            // list without it leaves index at -1, which Insert rejects.
            m_toolStripMenuItems.Insert(index, statusString);

            // Adds the clear-custom-status entry only once, at the end of the list, whatever the
            // number of customs added.
            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                if (mi.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_CLEAR_CUSTOM_STATUS")))
                {
                    return;
                }
            }

            ToolStripMenuItem smi = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_CLEAR_CUSTOM_STATUS"), Resources.online);
            m_toolStripMenuItems.Add(smi);
        }

        /// <summary>
        /// To Populate the status dropdown with available status messages for Busy.
        /// </summary>
        /// <param name="statusString">Available messages</param>
        public void AddBusyItemsToMenuStatus(ToolStripMenuItem statusString)
        {
            // Same as AddOnlineItemsToMenuStatus, but busy messages go just before Away, so they
            // sit between Busy and Away.
            int index = -1;

            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                if (mi.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_AWAY")))
                {
                    index = m_toolStripMenuItems.IndexOf(mi);
                    break;
                }
            }

            // Needs an Away entry to exist; with none, index stays -1, which Insert rejects.
            m_toolStripMenuItems.Insert(index, statusString);

            // The clear entry is shared with the online customs and added only if neither method
            // has added it yet.
            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                if (mi.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_CLEAR_CUSTOM_STATUS")))
                {
                    return;
                }
            }

            ToolStripMenuItem smi = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_CLEAR_CUSTOM_STATUS"), Resources.online);
            m_toolStripMenuItems.Add(smi);
        }

        /// <summary>
        /// when tool strip menu item is selected.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event argumentss</param>
        private void MenuStatus_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Custom Status and the clear entry are matched by their localized text before the
            // position check, so they never reach the index mapping below.
            if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_CUSTOM_STATUS")))
            {
                CustomStatusForm.GetCustomStatusForm();
                return;
            }

            if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_CLEAR_CUSTOM_STATUS")))
            {
                // Clearing empties both the menu list and MainApp's custom lists, so the counts
                // used in the index mapping drop back to zero together. The rebuilt defaults have
                // no clear entry until another custom is added.
                this.m_toolStripMenuItems.Clear();
                MainApp.m_mainApp.ClearCustomMessages();
                AddDefaultToolStripMenuItems();
                SetMyStatus(ShowStatus.SHOW_ONLINE, MainApp.m_mainApp.ResourceManager.GetString("IDS_ONCALREFEN"));
                return;
            }

            // Finds the clicked item by text, so with two items of the same text the first one's
            // position decides the presence.
            int index = -1;

            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                if (mi.Text.Equals(e.ClickedItem.Text))
                {
                    index = m_toolStripMenuItems.IndexOf(mi);
                    break;
                }
            }

            // An item whose text is not in the list, for example from a menu built before a clear,
            // is ignored.
            if (index == -1)
            {
                return;
            }

            // Relies on the order set by AddDefaultToolStripMenuItems plus the inserts: Available,
            // On CalreFen, online customs, Busy, busy customs, Away, Custom Status, then the clear
            // entry. With N online and M busy customs, indices 0 to 1+N are online, 2+N to 2+N+M
            // are busy and 3+N+M is Away. For example, N=1 and M=2 give online 0-2, busy 3-5 and
            // Away 6. The counts in MainApp must match the items actually inserted, or a click
            // maps to the wrong status.
            if (index < 2 + MainApp.m_mainApp.CustomStatusOnlineList.Count)
            {
                this.SetMyStatus(ShowStatus.SHOW_ONLINE, e.ClickedItem.Text);
            }
            else if (index < 3 + MainApp.m_mainApp.CustomStatusOnlineList.Count + MainApp.m_mainApp.CustomStatusBusyList.Count)
            {
                this.SetMyStatus(ShowStatus.SHOW_DND, e.ClickedItem.Text);
            }
            else if (index == 3 + MainApp.m_mainApp.CustomStatusOnlineList.Count + MainApp.m_mainApp.CustomStatusBusyList.Count)
            {
                this.SetMyStatus(ShowStatus.SHOW_AWAY, e.ClickedItem.Text);
            }
            
        }

        /// <summary>
        /// Adding the default toolstripmenu items
        /// </summary>
        public void AddDefaultToolStripMenuItems()
        {
            // Fixed order: Available, the default online message, Busy, Away, Custom Status. The
            // insert methods and MenuStatus_ItemClicked all depend on this order.
            this.m_toolStripMenuItems.Clear();
            ToolStripMenuItem _statusAvailable = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_AVAILABLE"), Resources.online);
            m_toolStripMenuItems.Add (_statusAvailable);

            ToolStripMenuItem _statusOnline = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_ONCALREFEN"), Resources.online);
            m_toolStripMenuItems.Add(_statusOnline);

            ToolStripMenuItem _statusBusy = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUSY"), Resources.busy);
            m_toolStripMenuItems.Add (_statusBusy);

            ToolStripMenuItem _statusAway = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_AWAY"), Resources.away);
            m_toolStripMenuItems.Add (_statusAway);

            ToolStripMenuItem _customStatus = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_CUSTOM_STATUS"), Resources.online);
            m_toolStripMenuItems.Add(_customStatus);
        }
        
        /// <summary>
        /// Function that sets the user's current status
        /// </summary>
        /// <param name="myprevStatus">User's previous image/status index</param>
        /// <param name="myprevStatusString">User's previous image/status string</param>
        public void GetStatus(ref int myprevStatus, ref string myprevStatusString)
        {
            // Returns the enum as an int together with the label text, which may be the shortened
            // form ending in "..." set by SetStatusString and not the full message.
            myprevStatus = (int)this.m_myStatus;
           
            myprevStatusString = this.lblStatusText.Text;
        }

        /// <summary>
        /// Restores the saved presence from MainApp, then makes sure the restored message has a
        /// menu entry, and finally applies the stored avatar.
        /// </summary>
        public void SetMyInitialStatus()
        {
            string outString = string.Empty;
            int savedStatus = -1;
            // Both values are filled by MainApp; an empty string means no saved status, and
            // savedStatus is then left unused.
            MainApp.m_mainApp.GetStatus(ref outString, ref savedStatus);

            if (!string.IsNullOrEmpty(outString))
            {
                this.m_statusString = outString;
                this.m_myStatus = (ShowStatus)savedStatus;

                this.SetMyStatus(this.m_myStatus, outString);
            }

            bool existsStatus = false;
            // Skipped while the list is empty, as during the constructor, so no custom entry is
            // added then.
            if (m_toolStripMenuItems.Count != 0)
            {
                foreach (ToolStripMenuItem tsmi in m_toolStripMenuItems)
                {
                    if (tsmi.Text.Equals(this.m_statusString))
                    {
                        existsStatus = true;
                    }
                }

                // A saved message not yet in the menu is added as a custom. It goes to MainApp's
                // list as well as the menu, so the counts used by MenuStatus_ItemClicked stay
                // equal to the items inserted. An away message is not added.
                if (!existsStatus)
                {
                    if (this.m_myStatus == ShowStatus.SHOW_DND)
                    {
                        ToolStripMenuItem smi = new ToolStripMenuItem(this.m_statusString, Resources.busy);
                        MainApp.m_mainApp.CustomStatusBusyList.Add(smi);
                        AddBusyItemsToMenuStatus(smi);
                    }

                    else if (this.m_myStatus == ShowStatus.SHOW_ONLINE)
                    {
                        ToolStripMenuItem smi = new ToolStripMenuItem(this.m_statusString, Resources.online);
                        MainApp.m_mainApp.CustomStatusOnlineList.Add(smi);
                        AddOnlineItemsToMenuStatus(smi);
                    }

                }
            }

            this.SetAvatar();
        }

        /// <summary>
        /// Status text clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event argument</param>
        private void lblStatusText_MouseClick(object sender, MouseEventArgs e)
        {
            // The status label, status icon and arrow all open the same menu at the same place.
            picArrow_MouseClick(sender, e);
        }


        /// <summary>
        /// Status image clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event argument</param>
        private void picStatusIamge_MouseClick(object sender, MouseEventArgs e)
        {
            picArrow_MouseClick(sender, e);
        }

        /// <summary>
        /// to display the status string in the display on hitting enter in the menu status
        /// </summary>
        private void SetStatusString()
        {
            // Widest label text in pixels before it is cut. Wider messages are shown in part with
            // "..." and the full text moves to a tooltip.
            int maxDisplayAllowed = 255;
            string strToDisplay = string.Empty;
            int actualWidth = 0;

            Size actualRenderStringsize;
            // A bold 9-point Tahoma font is used for the measuring; it is disposed at the end of
            // each call.
            Font statusFont = new Font("Tahoma", 9f, FontStyle.Bold);
            actualRenderStringsize = TextRenderer.MeasureText(this.m_statusString, statusFont);
            actualWidth = actualRenderStringsize.Width;

            if (actualWidth > maxDisplayAllowed)
            {
                int tempDisplay = 0;
                string bigStr = null;
                this.myToolTip.SetToolTip(this.lblStatusText, this.m_statusString);
                // Adds up character widths one by one and stops once the running total reaches
                // 252. For example, with 7-pixel characters the 36th character brings the total to
                // 252, so 35 characters plus "..." are shown and the 36th is dropped.
                foreach (char ch in this.m_statusString)
                {
                    tempDisplay += TextRenderer.MeasureText(ch.ToString(), statusFont).Width;
                    if (tempDisplay >= maxDisplayAllowed - 3)
                    {
                        bigStr += @"...";
                        break;
                    }
                    else
                    {
                        bigStr += ch;
                    }
                }

                this.lblStatusText.Text = bigStr;
            }
            else
            {
                this.lblStatusText.Text = this.m_statusString;
                // Clears any tooltip left from an earlier long message.
                this.myToolTip.SetToolTip(this.lblStatusText, string.Empty);
            }
            statusFont.Dispose();

            // Keeps the drop-down arrow 2 pixels to the right of the label, which changes width
            // with its text.
            this.picArrow.Location = new Point(this.lblStatusText.Right + 2, this.picArrow.Location.Y);
        }

        /// <summary>
        /// To set my status on error
        /// </summary>
        public void SetMyStatusOnError()
        {
            // Falls back to online with the default message through the normal SetMyStatus path,
            // so the presence is also sent to MainApp.
            this.m_statusString = MainApp.m_mainApp.ResourceManager.GetString("IDS_ONCALREFEN");
            this.m_myStatus = ShowStatus.SHOW_ONLINE;
            this.SetMyStatus(this.m_myStatus, this.m_statusString);
        }

        #region OnMissedCall
        /// <summary>
        /// On Missed Call
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void picMissedCall_Click(object sender, EventArgs e)
        {
            // Opens the call history form with true passed in; the indicator itself keeps blinking
            // until StopAnimationMissed is called.
            CallHistoryForm.GetCallHistoryForm(true);
        }

        /// <summary>
        /// Show animation start
        /// </summary>
        private void ShowAnimationMissed()
        {
            // Each tick of this 800 ms timer flips the indicator, so it blinks until stopped.
            this.missedTtimer.Start();
        }

        /// <summary>
        /// Called by the timer while there are unseen missed calls.
        /// The missed call indicator blinks by toggling the image visibility
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void missedTtimer_Tick(object sender, EventArgs e)
        {
            // The visibility is toggled, so each full blink takes two ticks, 1.6 seconds.
            if (this.picMissedCall.Visible)
            {
                this.picMissedCall.Visible = false;
            }
            else
            {
                this.picMissedCall.Visible = true;
            }
        }

        /// <summary>
        /// On new Missed Call startAnimation
        /// </summary>
        public void PaintMissedCall()
        {
            // Starts the blinking only when MainApp reports unseen missed calls; a call with
            // nothing unseen leaves the indicator as it is.
            if (MainApp.m_mainApp.HasUnseenMissedCalls())
            {
                this.ShowAnimationMissed();
            }
        }

        /// <summary>
        /// No Missed calls stopAnimation
        /// </summary>
        public void StopAnimationMissed()
        {
            // Hidden before the timer stops, so the indicator never stays visible after a tick
            // left it shown.
            this.picMissedCall.Visible = false;
            this.missedTtimer.Stop();
        }
        #endregion

        #region PaintHoldCall
        /// <summary>
        /// On Hold Call call from Sip AudioCall
        /// </summary>
        public void ShowAnimationHold()
        {
            // A null or empty hold list leaves the timer off, so the hold indicator only blinks
            // while at least one call is on hold.
            if (null == MainApp.m_mainApp.HoldCallList)
            {
                return;
            }

            if (MainApp.m_mainApp.HoldCallList.Count == 0)
            {
                return;
            }

            this.holdTimer.Start();
        }
        /// <summary>
        /// On  Hold Call
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void picHoldCall_Click(object sender, EventArgs e)
        {
            // Opens the hold call form; the blinking is stopped separately through StopHoldTimer.
            HoldCallForm.GetHoldCallForm();
            return;
        }

        /// <summary>
        /// Timer started to show that hold call are present
        /// showing of visible and not using visible provides for the Animation showing existance
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void holdTimer_Tick(object sender, EventArgs e)
        {
            // Toggles on each 800 ms tick, the same way missedTtimer_Tick does.
            if (this.picHoldCall.Visible)
            {
                this.picHoldCall.Visible = false;
            }
            else
            {
                this.picHoldCall.Visible = true;
            }
        }
        /// <summary>
        /// All hold Calls are Terminated
        /// </summary>
        public void StopHoldTimer()
        {
            // Hides the indicator before stopping the timer so it does not stay shown.
            this.picHoldCall.Visible = false;
            this.holdTimer.Stop();
        }
        #endregion

        #region Search buddy
        /// <summary>
        /// Preview key down.... to catch escape key
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void txtSearchContact_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape empties the box, which refreshes the buddy list with no filter, then puts the
            // "Search" placeholder back through the Leave handler.
            if (e.KeyCode == Keys.Escape)
            {
                txtSearchContact.Clear();
                txtSearchContact_Leave(sender, e);
            }
        }

        /// <summary>
        /// To search the buddy based on what has been typed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void txtSearchContact_TextChanged(object sender, EventArgs e)
        {
            // The box shows the placeholder "Search" when idle, and that text, in any case, is
            // never used as a filter; typing the word itself therefore does not filter either.
            string searchString = this.txtSearchContact.Text;
            if (!searchString.ToLower().Equals("search"))
            {
                // The buddy list exists after the constructor's first picchat_Click, but text can
                // change before that, for example while the placeholder is first set.
                if (m_buddyListTab != null)
                {
                    m_buddyListTab.RefreshBuddyList(searchString);
                }
            }
        }

        /// <summary>
        /// When focus is shifted to the search textbox
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void txtSearchContact_Enter(object sender, EventArgs e)
        {
            // Removes the placeholder when the box gets focus so the user types into an empty box;
            // the resulting TextChanged refreshes the list with an empty filter.
            if (txtSearchContact.Text.ToLower().Equals("search"))
            {
                txtSearchContact.Text = string.Empty;
            }
        }

        /// <summary>
        /// Leaving the serach textbox
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void txtSearchContact_Leave(object sender, EventArgs e)
        {
            // Puts the placeholder back only when the box was left empty, so a typed filter stays
            // in place after focus moves away.
            if (string.IsNullOrEmpty(this.txtSearchContact.Text))
            {
                txtSearchContact.Text = "Search";
            }

            // Puts the caret at the end of the text.
            this.txtSearchContact.SelectionStart = this.txtSearchContact.Text.Length;
        }

        #endregion

        /// <summary>
        /// Event handler for mouse click on picFacebook
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        private void picFacebook_MouseClick(object sender, MouseEventArgs e)
        {
            // A signed-in user gets the Facebook action menu at a fixed point near the icon;
            // anyone else is sent to the Facebook sign-in page.
            if (MainApp.m_mainApp.IsLoggedInOnFacebook())
            {
                facebookMenu.Show(this, new Point(168, 72));
                return;
            }
            Forms.FacebookPage.GetFacebookPage();
        }

        /// <summary>
        /// Called when postonfacebook clicked
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void postOnFacebook_Click(object sender, EventArgs e)
        {
            Forms.PostOnFacebookWallForm.GetFacebookForm();
        }

        /// <summary>
        /// Util function to handle InviteFriendstoFacebookObject
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void inviteFriends_Click(object sender, EventArgs e)
        {
            Forms.InviteFriendsToFacebook.InviteYourFriendsToFacebook();
        }

        /// <summary>
        /// Util function to handle logoutfromfacebook object
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void logoutFromFacebook_Click(object sender, EventArgs e)
        {
            Forms.FacebookPage.LogoutFromFacebook();
        }

        /// <summary>
        /// Clikced on likeus button
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void likeUs_Click(object sender, EventArgs e)
        {
            // Does nothing unless the user is signed in to Facebook.
            if (MainApp.m_mainApp.IsLoggedInOnFacebook())
            {
                Forms.FacebookLikePage.GetFacebookLikePage();
            }
        }

        private void LogoutFromFacebook_Click_1(object sender, EventArgs e)
        {
            // Menu entry wired to the same logout action as logoutFromFacebook_Click.
            logoutFromFacebook_Click(sender, e);
        }

        /// <summary>
        /// Preferences clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PreferrencesForm.GetPrefferenceForm();
        }

        /// <summary>
        /// About clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBoxForm.GetAboutBoxForm();
            
        }

        /// <summary>
        /// License information clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void licenseInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseInfoForm.GetLicenseInfoForm();
            
        }

        /// <summary>
        /// Change password clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void changePasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangepasswordForm.GetChangePasswordForm();
        }

        /// <summary>
        /// Edit vcard clicked. Shows the vcard form
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void editVCardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditVcardForm.GetEditVCardForm();
        }

        /// <summary>
        /// Opens the info form for the selected buddy; with no buddy list or no selection nothing
        /// happens.
        /// </summary>
        private void buddyInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;

            if (m_buddyListTab == null || (buddy = m_buddyListTab.SelectedBuddy) == null)
            {
                return;
            }

            m_buddyListTab.GetBuddyInfoForm(buddy);
        }

        private void logoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.DoLogOut();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tray icon is removed before the application exits.
            MainApp.m_mainApp.ContainerForm.DisposeNotifyIcon();
            MainApp.m_mainApp.ExitApplication();
        }

        /// <summary>
        /// Opens the same presence menu as the header arrow, but at a fixed point (30, 100) on the
        /// control.
        /// </summary>
        private void statusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MenuStatus.Items.Clear();

            foreach (ToolStripMenuItem mi in m_toolStripMenuItems)
            {
                this.MenuStatus.Items.Add(mi);
            }

            this.MenuStatus.Show(this, new Point(30, 100));
        }

        /// <summary>
        /// the main menu drop down opens
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void menuToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {

            // Sets the enabled state and text of each buddy and call item from the selected buddy
            // each time the menu opens, so items always match the current call state.
            Buddy selectedBuddy = null;

            // The check mark is the opposite of DisplayAllBuddies: checked means only online
            // buddies are listed.
            bool showAllBuddies = MainApp.m_mainApp.DisplayAllBuddies;
            if (showAllBuddies)
            {
                this.showOnlineBuddiesToolStripMenuItem.CheckState = CheckState.Unchecked;
            }
            else
            {
                this.showOnlineBuddiesToolStripMenuItem.CheckState = CheckState.Checked;
            }

            // Buddy actions need a selected buddy and the chat tab showing; otherwise the else
            // branch at the end disables them.
            if (m_buddyListTab != null && (selectedBuddy = m_buddyListTab.SelectedBuddy) != null && m_selectedtab == SelectedTab.ChatTab)
            {
                this.audioToolStripMenuItem.Enabled = this.videoToolStripMenuItem.Enabled = this.buddyInfoToolStripMenuItem.Enabled = removeBuddyToolStripMenuItem.Enabled = true;

                // The Unmute label goes on the item for the muted call's kind. For example, a
                // muted video call shows "Unmute" under Video and "Mute" under Audio.
                if (selectedBuddy.IsCallMute)
                {
                    if (selectedBuddy.IsVideoCall)
                    {
                        videoMuteToolStripMenuItem.Text = "Unmute";
                        audioMuteToolStripMenuItem.Text = "Mute";
                    }
                    else if (selectedBuddy.IsAudioCall)
                    {
                        videoMuteToolStripMenuItem.Text = "Mute";
                        audioMuteToolStripMenuItem.Text = "Unmute";
                    }
                }
                else
                {
                    videoMuteToolStripMenuItem.Text = "Mute";
                    audioMuteToolStripMenuItem.Text = "Mute";
                }

                // A buddy without a subscription gets every call item disabled; the file-share
                // item is left as it was.
                if (!selectedBuddy.IsSubscribed)
                {
                    this.audioToolStripMenuItem.Enabled = this.videoToolStripMenuItem.Enabled = 
                        this.audioCallToolStripMenuItem.Enabled = this.audioHangupToolStripMenuItem.Enabled = 
                        this.audioMuteToolStripMenuItem.Enabled = this.videoCallToolStripMenuItem.Enabled =
                        this.videoHangupToolStripMenuItem.Enabled = this.videoMuteToolStripMenuItem.Enabled = false;
                }
                else
                {

                    // With voice support the enabled items follow the call state. Active allows
                    // hang-up and mute, on hold allows call and hang-up, calling allows none of
                    // the three, and idle allows only call.
                    if (selectedBuddy.VoiceCapability)
                    {
                        this.audioToolStripMenuItem.Enabled = this.audioCallToolStripMenuItem.Enabled = true;
                        if (selectedBuddy.IsCallActive)
                        {
                            this.audioCallToolStripMenuItem.Enabled = false;
                            this.audioHangupToolStripMenuItem.Enabled = this.audioMuteToolStripMenuItem.Enabled = true;
                        }
                        else if (selectedBuddy.IsCallOnhold)
                        {
                            this.audioMuteToolStripMenuItem.Enabled = false;
                            this.audioCallToolStripMenuItem.Enabled = this.audioHangupToolStripMenuItem.Enabled = true;
                        }
                        else if (selectedBuddy.IsCallCalling)
                        {
                            this.audioCallToolStripMenuItem.Enabled = this.audioHangupToolStripMenuItem.Enabled = this.audioMuteToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            this.audioCallToolStripMenuItem.Enabled = true;
                            this.audioHangupToolStripMenuItem.Enabled = this.audioMuteToolStripMenuItem.Enabled = false;
                        }
                    }
                    else
                    {
                        this.audioToolStripMenuItem.Enabled = this.audioCallToolStripMenuItem.Enabled = this.audioHangupToolStripMenuItem.Enabled = this.audioMuteToolStripMenuItem.Enabled = false;
                    }

                    // The same state rules as for audio, applied to the video items.
                    if (selectedBuddy.VideoCapability)
                    {
                        this.videoToolStripMenuItem.Enabled = this.videoCallToolStripMenuItem.Enabled = this.videoCallToolStripMenuItem.Enabled = true;
                        if (selectedBuddy.IsCallActive)
                        {
                            this.videoCallToolStripMenuItem.Enabled = false;
                            this.videoHangupToolStripMenuItem.Enabled = this.videoMuteToolStripMenuItem.Enabled = true;
                        }
                        else if (selectedBuddy.IsCallOnhold)
                        {
                            this.videoMuteToolStripMenuItem.Enabled = false;
                            this.videoCallToolStripMenuItem.Enabled = this.videoHangupToolStripMenuItem.Enabled = true;
                        }
                        else if (selectedBuddy.IsCallCalling)
                        {
                            this.videoCallToolStripMenuItem.Enabled = this.videoHangupToolStripMenuItem.Enabled = this.videoMuteToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            this.videoCallToolStripMenuItem.Enabled = true;
                            this.videoHangupToolStripMenuItem.Enabled = this.videoMuteToolStripMenuItem.Enabled = false;
                        }
                    }
                    else
                    {
                        this.videoToolStripMenuItem.Enabled = this.videoCallToolStripMenuItem.Enabled = 
                            this.videoMuteToolStripMenuItem.Enabled = this.videoHangupToolStripMenuItem.Enabled = false;
                    }


                    // While any call is in progress, the menu for the other kind of call is turned
                    // off. An audio call disables every video item and a video call disables every
                    // audio item, overriding the capability checks above.
                    if (!selectedBuddy.IsCallInactive)
                    {
                        if (selectedBuddy.IsAudioCall)
                        {
                            this.videoMuteToolStripMenuItem.Enabled = this.videoToolStripMenuItem.Enabled = 
                                this.videoHangupToolStripMenuItem.Enabled = this.videoCallToolStripMenuItem.Enabled = false;
                        }
                        else if (selectedBuddy.IsVideoCall)
                        {
                            this.audioMuteToolStripMenuItem.Enabled = this.audioToolStripMenuItem.Enabled = 
                                this.audioHangupToolStripMenuItem.Enabled = this.audioCallToolStripMenuItem.Enabled = false;
                        }
                    }

                    if (selectedBuddy.FileShareCapability)
                    {
                        this.enableFileShareToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        this.enableFileShareToolStripMenuItem.Enabled = false;
                    }
                }
            }
            else
            {
                this.audioToolStripMenuItem.Enabled = this.videoToolStripMenuItem.Enabled = this.buddyInfoToolStripMenuItem.Enabled = this.removeBuddyToolStripMenuItem.Enabled = this.enableFileShareToolStripMenuItem.Enabled = false;
            }

            // File share and new-version checking are hidden every time the menu opens, whatever
            // state was set above.
            this.enableFileShareToolStripMenuItem.Visible = this.checkForNewVersionsToolStripMenuItem.Visible = false;

        }

        /// <summary>
        /// Audio call clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void audioCallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts an audio call only for a voice-capable buddy with no call or an audio call in
            // progress; a video call in progress makes this do nothing.
            Buddy selectedBuddy = null;

            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null) || !(selectedBuddy.VoiceCapability))
            {
                return;
            }

            if (selectedBuddy.IsCallInactive || selectedBuddy.IsAudioCall)
            {
                MainApp.m_mainApp.MakeCall(selectedBuddy, AudioVideoSessionType.EAudio);
            }
        }

        /// <summary>
        /// Audio mute clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void audioMuteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy selectedBuddy = null;

            // Acts only on an active audio call; any other state or kind of call is ignored.
            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null) || !selectedBuddy.IsCallActive || !selectedBuddy.IsAudioCall)
            {
                return;
            }


            // Toggles the mute in MainApp and records the new state on the buddy, which the next
            // menu opening reads to label the item Mute or Unmute.
            if (selectedBuddy.IsCallMute)
            {
                MainApp.m_mainApp.UnMuteAudio(selectedBuddy.GetBuddyId());
                selectedBuddy.SetCallUnmute = true;
            }
            else
            {
                MainApp.m_mainApp.MuteAudio(selectedBuddy.GetBuddyId());
                selectedBuddy.SetCallMute = true;
            }
        }

        /// <summary>
        /// Audio hangup clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void audioHangupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy selectedBuddy = null;

            // Hangs up only an audio call that is not inactive; a video call is ended through the
            // video menu.
            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null) || selectedBuddy.IsCallInactive || !selectedBuddy.IsAudioCall)
            {
                return;
            }

            MainApp.m_mainApp.HangUp(selectedBuddy.GetBuddyId());
        }

        /// <summary>
        /// Video call clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void videoCallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy selectedBuddy = null;

            // Starts a video call only for a video-capable buddy with no call or a video call in
            // progress.
            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null) || !selectedBuddy.VideoCapability)
            {
                return;
            }

            if (selectedBuddy.IsCallInactive || selectedBuddy.IsVideoCall)
            {
                MainApp.m_mainApp.MakeCall(selectedBuddy, AudioVideoSessionType.EAudioVideo);
            }
        }

        /// <summary>
        /// Video mute clikced
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void videoMuteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy selectedBuddy = null;
            Status selectedBuddyStatus = null;

            // Needs the buddy's status object to report voice support and a video call to be in
            // progress. The toggle then uses the same audio mute calls as the audio menu, so it
            // mutes the call's sound.
            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null) || (selectedBuddyStatus = selectedBuddy.BuddyStatus) == null || !selectedBuddyStatus.VoiceCapability || !selectedBuddy.IsVideoCall)
            {
                return;
            }

            if (selectedBuddy.IsCallMute)
            {
                MainApp.m_mainApp.UnMuteAudio(selectedBuddy.GetBuddyId());
                selectedBuddy.SetCallUnmute = true;
            }
            else
            {
                MainApp.m_mainApp.MuteAudio(selectedBuddy.GetBuddyId());
                selectedBuddy.SetCallMute = true;
            }
        }

        /// <summary>
        /// vidoe hangup clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void videoHangupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy selectedBuddy = null;

            // Hangs up only a video call that is not inactive.
            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null) || selectedBuddy.IsCallInactive || !selectedBuddy.IsVideoCall)
            {
                return;
            }

            MainApp.m_mainApp.HangUp(selectedBuddy.GetBuddyId());
        }

        /// <summary>
        /// Add buddy clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void addBuddyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddBuddyForm.GetAddBuddyForm();
        }

        /// <summary>
        /// Remove buddy clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void removeBuddyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy selectedBuddy = null;

            // Passes the selected buddy to MainApp for deletion; with no selection nothing
            // happens.
            if (m_buddyListTab == null || ((selectedBuddy = m_buddyListTab.SelectedBuddy) == null))
            {
                return;
            }

            MainApp.m_mainApp.DeleteBuddy(selectedBuddy);

        }

        /// <summary>
        /// Shoq online buddies cklicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void showOnlineBuddiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a buddy list there is nothing to refresh, so the setting is left as it is.
            if (m_buddyListTab == null)
            {
                return;
            }

            // Flips DisplayAllBuddies and asks MainApp to rebuild its display list before the view
            // is redrawn.
            if (MainApp.m_mainApp.DisplayAllBuddies)
            {
                MainApp.m_mainApp.DisplayAllBuddies = false;
                MainApp.m_mainApp.SetDisplayList();
            }
            else
            {
                MainApp.m_mainApp.DisplayAllBuddies = true;
                MainApp.m_mainApp.SetDisplayList();
            }

            // Redraws with an empty filter, so the list is no longer filtered by any text still in
            // the search box.
            m_buddyListTab.RefreshBuddyList(string.Empty);

        }

        /// <summary>
        /// Enable file share clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void enableFileShareToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Getter of menu strip
        /// </summary>
        internal MenuStrip MenuStrip
        {
            // Gives outside code access to the main menu strip.
            get
            {
                return this.mainMenuStrip;
            }
        }

        /// <summary>
        /// Add buddy clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void picAddBuddy_Click(object sender, EventArgs e)
        {
            AddBuddyForm.GetAddBuddyForm();
        }

        /// <summary>
        /// To reset the Main form to initial state when a user has logged out
        /// </summary>
        private void OnUserLoggedOut()
        {
            // Each step checks for null, since either tab may never have been created in this
            // session.
            if (m_buddyListTab != null)
            {
                m_buddyListTab.ClearBuddyListControl();
            }

            if (m_dialerTab != null)
            {
                m_dialerTab.LoggedOut();
            }

            picMyAvatar.BackgroundImage = Resources.Melvizo_Logo1;
            // Clears the cached avatar so the next user does not see the previous one.
            MainApp.m_mainApp.MyAvatar = null;

            // Marks SIP as unconfigured and, if the phone tab is showing, swaps the dialer for the
            // SIP view.
            OnSIPUnregistered();
        }

        /// <summary>
        /// On Sip registered
        /// </summary>
        internal void OnSIPRegistered()
        {
            // A registration result that arrives after cancellation is ignored, and
            // m_sipConfigured stays false.
            if (m_sipRegistrationCancelled)
            {
                return;
            }
            
            m_sipConfigured = true;

            // If the phone tab is open, ShowPhoneDialer now finds no dialer, passes its guard and
            // replaces the SIP view with a new dialer; on the chat tab the swap waits for the next
            // phone-tab click.
            if (this.m_selectedtab == SelectedTab.DialTab)
            {
                this.ShowPhoneDialer();
            }
        }

        /// <summary>
        /// On Sip un registered
        /// </summary>
        internal void OnSIPUnregistered()
        {
            // Cleared before the view is rebuilt, because ShowPhoneDialer reads it to pick the SIP
            // view.
            m_sipConfigured = false;
            if (m_selectedtab == SelectedTab.DialTab)
            {
                // Goes through the phone click handler, which calls ShowPhoneDialer; the disposed
                // dialer fails the guard, so the SIP view is put back.
                this.picphone_Click(null, null);
            }
        }

        /// <summary>
        /// To draw the lower shadow
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Paint event arguments</param>
        private void pnlBottomShadow_Paint(object sender, PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Click handler with an empty body.
        /// </summary>
        private void pnlBottomShadow_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, which holds the timers, tooltip and context menus
            // created with it in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds and lays out every child control, loads texts and positions from the resource
        /// file, sets both blink timers to 800 ms and wires all click, key, focus and menu events
        /// to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MenuStatus = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.holdTimer = new System.Windows.Forms.Timer(this.components);
            this.missedTtimer = new System.Windows.Forms.Timer(this.components);
            this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.picArrow = new PicBox();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.picMissedCall = new System.Windows.Forms.PictureBox();
            this.picHoldCall = new System.Windows.Forms.PictureBox();
            this.picStatusIamge = new PicBox();
            this.picAddBuddy = new PicBox();
            this.facebookMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.postOnFacebook = new System.Windows.Forms.ToolStripMenuItem();
            this.inviteFriends = new System.Windows.Forms.ToolStripMenuItem();
            this.likeUs = new System.Windows.Forms.ToolStripMenuItem();
            this.LogoutFromFacebook = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioMuteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioHangupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoMuteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoHangupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buddyOptionstoolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.buddyOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buddyInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buddyInfoToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.addBuddyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeBuddyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showOnlineBuddiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableFileShareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePasswordToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.changePasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editVCardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForNewVersionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlBottomShadow = new MyPanel();
            this.pnlUserControls = new MyPanel();
            this.pnlContainer = new MyPanel();
            this.myPanel2 = new MyPanel();
            this.myPanel3 = new MyPanel();
            this.pnlRight = new MyPanel();
            this.pnlLeft = new MyPanel();
            this.pnlTopShadow = new MyPanel();
            this.pnlSearch = new MyPanel();
            this.txtSearchContact = new System.Windows.Forms.TextBox();
            this.picsearchbox = new PicBox();
            this.pnlMainControls = new MyPanel();
            this.lblName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.picphone = new PicBox();
            this.picchat = new PicBox();
            this.picMyAvatar = new PicBox();
            this.picSearch = new PicBox();
            this.picFacebook = new PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.picArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMissedCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHoldCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStatusIamge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAddBuddy)).BeginInit();
            this.facebookMenu.SuspendLayout();
            this.mainMenuStrip.SuspendLayout();
            this.pnlUserControls.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picsearchbox)).BeginInit();
            this.pnlMainControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picphone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picchat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMyAvatar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // MenuStatus
            // 
            this.MenuStatus.AllowMerge = false;
            this.MenuStatus.ImageScalingSize = new System.Drawing.Size(14, 14);
            this.MenuStatus.Name = "trayMenu";
            resources.ApplyResources(this.MenuStatus, "MenuStatus");
            this.MenuStatus.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.MenuStatus_ItemClicked);
            // 
            // holdTimer
            // 
            this.holdTimer.Interval = 800;
            this.holdTimer.Tick += new System.EventHandler(this.holdTimer_Tick);
            // 
            // missedTtimer
            // 
            this.missedTtimer.Interval = 800;
            this.missedTtimer.Tick += new System.EventHandler(this.missedTtimer_Tick);
            // 
            // myToolTip
            // 
            this.myToolTip.ShowAlways = true;
            // 
            // picArrow
            // 
            resources.ApplyResources(this.picArrow, "picArrow");
            this.picArrow.BackColor = System.Drawing.Color.Transparent;
            this.picArrow.ImageClick = null;
            this.picArrow.ImageHover = ((System.Drawing.Bitmap)(resources.GetObject("picArrow.ImageHover")));
            this.picArrow.ImageLeave = ((System.Drawing.Bitmap)(resources.GetObject("picArrow.ImageLeave")));
            this.picArrow.Name = "picArrow";
            this.picArrow.TabStop = false;
            this.myToolTip.SetToolTip(this.picArrow, resources.GetString("picArrow.ToolTip"));
            this.picArrow.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picArrow_MouseClick);
            // 
            // lblStatusText
            // 
            resources.ApplyResources(this.lblStatusText, "lblStatusText");
            this.lblStatusText.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblStatusText.Name = "lblStatusText";
            this.myToolTip.SetToolTip(this.lblStatusText, resources.GetString("lblStatusText.ToolTip"));
            this.lblStatusText.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblStatusText_MouseClick);
            // 
            // picMissedCall
            // 
            resources.ApplyResources(this.picMissedCall, "picMissedCall");
            this.picMissedCall.Name = "picMissedCall";
            this.picMissedCall.TabStop = false;
            this.myToolTip.SetToolTip(this.picMissedCall, resources.GetString("picMissedCall.ToolTip"));
            this.picMissedCall.Click += new System.EventHandler(this.picMissedCall_Click);
            // 
            // picHoldCall
            // 
            resources.ApplyResources(this.picHoldCall, "picHoldCall");
            this.picHoldCall.Name = "picHoldCall";
            this.picHoldCall.TabStop = false;
            this.myToolTip.SetToolTip(this.picHoldCall, resources.GetString("picHoldCall.ToolTip"));
            this.picHoldCall.Click += new System.EventHandler(this.picHoldCall_Click);
            // 
            // picStatusIamge
            // 
            resources.ApplyResources(this.picStatusIamge, "picStatusIamge");
            this.picStatusIamge.BackColor = System.Drawing.Color.Transparent;
            this.picStatusIamge.ImageClick = null;
            this.picStatusIamge.ImageHover = null;
            this.picStatusIamge.ImageLeave = null;
            this.picStatusIamge.Name = "picStatusIamge";
            this.picStatusIamge.TabStop = false;
            this.myToolTip.SetToolTip(this.picStatusIamge, resources.GetString("picStatusIamge.ToolTip"));
            this.picStatusIamge.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStatusIamge_MouseClick);
            // 
            // picAddBuddy
            // 
            resources.ApplyResources(this.picAddBuddy, "picAddBuddy");
            this.picAddBuddy.BackColor = System.Drawing.Color.Transparent;
            this.picAddBuddy.Image = Resources.addcontact1;
            this.picAddBuddy.ImageClick = Resources.addcontact_onclick;
            this.picAddBuddy.ImageHover = Resources.addcontact_onclick;
            this.picAddBuddy.ImageLeave = Resources.addcontact1;
            this.picAddBuddy.Name = "picAddBuddy";
            this.picAddBuddy.TabStop = false;
            this.myToolTip.SetToolTip(this.picAddBuddy, resources.GetString("picAddBuddy.ToolTip"));
            this.picAddBuddy.Click += new System.EventHandler(this.picAddBuddy_Click);
            // 
            // facebookMenu
            // 
            this.facebookMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.postOnFacebook,
            this.inviteFriends,
            this.likeUs,
            this.LogoutFromFacebook});
            this.facebookMenu.Name = "facebookMenu";
            resources.ApplyResources(this.facebookMenu, "facebookMenu");
            // 
            // postOnFacebook
            // 
            this.postOnFacebook.Name = "postOnFacebook";
            resources.ApplyResources(this.postOnFacebook, "postOnFacebook");
            this.postOnFacebook.Click += new System.EventHandler(this.postOnFacebook_Click);
            // 
            // inviteFriends
            // 
            this.inviteFriends.Name = "inviteFriends";
            resources.ApplyResources(this.inviteFriends, "inviteFriends");
            this.inviteFriends.Click += new System.EventHandler(this.inviteFriends_Click);
            // 
            // likeUs
            // 
            this.likeUs.Name = "likeUs";
            resources.ApplyResources(this.likeUs, "likeUs");
            this.likeUs.Click += new System.EventHandler(this.likeUs_Click);
            // 
            // LogoutFromFacebook
            // 
            this.LogoutFromFacebook.Name = "LogoutFromFacebook";
            resources.ApplyResources(this.LogoutFromFacebook, "LogoutFromFacebook");
            this.LogoutFromFacebook.Click += new System.EventHandler(this.LogoutFromFacebook_Click_1);
            // 
            // mainMenuStrip
            // 
            resources.ApplyResources(this.mainMenuStrip, "mainMenuStrip");
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.audioToolStripMenuItem,
            this.videoToolStripMenuItem,
            this.buddyOptionstoolStripSeparator,
            this.buddyOptionsToolStripMenuItem,
            this.changePasswordToolStripSeparator,
            this.changePasswordToolStripMenuItem,
            this.editVCardToolStripMenuItem,
            this.statusToolStripMenuItem,
            this.logoutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.menuToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            resources.ApplyResources(this.menuToolStripMenuItem, "menuToolStripMenuItem");
            this.menuToolStripMenuItem.DropDownOpening += new System.EventHandler(this.menuToolStripMenuItem_DropDownOpening);
            // 
            // audioToolStripMenuItem
            // 
            this.audioToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.audioCallToolStripMenuItem,
            this.audioMuteToolStripMenuItem,
            this.audioHangupToolStripMenuItem});
            this.audioToolStripMenuItem.Name = "audioToolStripMenuItem";
            resources.ApplyResources(this.audioToolStripMenuItem, "audioToolStripMenuItem");
            // 
            // audioCallToolStripMenuItem
            // 
            this.audioCallToolStripMenuItem.Name = "audioCallToolStripMenuItem";
            resources.ApplyResources(this.audioCallToolStripMenuItem, "audioCallToolStripMenuItem");
            this.audioCallToolStripMenuItem.Click += new System.EventHandler(this.audioCallToolStripMenuItem_Click);
            // 
            // audioMuteToolStripMenuItem
            // 
            this.audioMuteToolStripMenuItem.Name = "audioMuteToolStripMenuItem";
            resources.ApplyResources(this.audioMuteToolStripMenuItem, "audioMuteToolStripMenuItem");
            this.audioMuteToolStripMenuItem.Click += new System.EventHandler(this.audioMuteToolStripMenuItem_Click);
            // 
            // audioHangupToolStripMenuItem
            // 
            this.audioHangupToolStripMenuItem.Name = "audioHangupToolStripMenuItem";
            resources.ApplyResources(this.audioHangupToolStripMenuItem, "audioHangupToolStripMenuItem");
            this.audioHangupToolStripMenuItem.Click += new System.EventHandler(this.audioHangupToolStripMenuItem_Click);
            // 
            // videoToolStripMenuItem
            // 
            this.videoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.videoCallToolStripMenuItem,
            this.videoMuteToolStripMenuItem,
            this.videoHangupToolStripMenuItem});
            this.videoToolStripMenuItem.Name = "videoToolStripMenuItem";
            resources.ApplyResources(this.videoToolStripMenuItem, "videoToolStripMenuItem");
            // 
            // videoCallToolStripMenuItem
            // 
            this.videoCallToolStripMenuItem.Name = "videoCallToolStripMenuItem";
            resources.ApplyResources(this.videoCallToolStripMenuItem, "videoCallToolStripMenuItem");
            this.videoCallToolStripMenuItem.Click += new System.EventHandler(this.videoCallToolStripMenuItem_Click);
            // 
            // videoMuteToolStripMenuItem
            // 
            this.videoMuteToolStripMenuItem.Name = "videoMuteToolStripMenuItem";
            resources.ApplyResources(this.videoMuteToolStripMenuItem, "videoMuteToolStripMenuItem");
            this.videoMuteToolStripMenuItem.Click += new System.EventHandler(this.videoMuteToolStripMenuItem_Click);
            // 
            // videoHangupToolStripMenuItem
            // 
            this.videoHangupToolStripMenuItem.Name = "videoHangupToolStripMenuItem";
            resources.ApplyResources(this.videoHangupToolStripMenuItem, "videoHangupToolStripMenuItem");
            this.videoHangupToolStripMenuItem.Click += new System.EventHandler(this.videoHangupToolStripMenuItem_Click);
            // 
            // buddyOptionstoolStripSeparator
            // 
            this.buddyOptionstoolStripSeparator.Name = "buddyOptionstoolStripSeparator";
            resources.ApplyResources(this.buddyOptionstoolStripSeparator, "buddyOptionstoolStripSeparator");
            // 
            // buddyOptionsToolStripMenuItem
            // 
            this.buddyOptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buddyInfoToolStripMenuItem,
            this.buddyInfoToolStripSeparator,
            this.addBuddyToolStripMenuItem,
            this.removeBuddyToolStripMenuItem,
            this.showOnlineBuddiesToolStripMenuItem,
            this.enableFileShareToolStripMenuItem});
            this.buddyOptionsToolStripMenuItem.Name = "buddyOptionsToolStripMenuItem";
            resources.ApplyResources(this.buddyOptionsToolStripMenuItem, "buddyOptionsToolStripMenuItem");
            // 
            // buddyInfoToolStripMenuItem
            // 
            this.buddyInfoToolStripMenuItem.Name = "buddyInfoToolStripMenuItem";
            resources.ApplyResources(this.buddyInfoToolStripMenuItem, "buddyInfoToolStripMenuItem");
            this.buddyInfoToolStripMenuItem.Click += new System.EventHandler(this.buddyInfoToolStripMenuItem_Click);
            // 
            // buddyInfoToolStripSeparator
            // 
            this.buddyInfoToolStripSeparator.Name = "buddyInfoToolStripSeparator";
            resources.ApplyResources(this.buddyInfoToolStripSeparator, "buddyInfoToolStripSeparator");
            // 
            // addBuddyToolStripMenuItem
            // 
            this.addBuddyToolStripMenuItem.Name = "addBuddyToolStripMenuItem";
            resources.ApplyResources(this.addBuddyToolStripMenuItem, "addBuddyToolStripMenuItem");
            this.addBuddyToolStripMenuItem.Click += new System.EventHandler(this.addBuddyToolStripMenuItem_Click);
            // 
            // removeBuddyToolStripMenuItem
            // 
            this.removeBuddyToolStripMenuItem.Name = "removeBuddyToolStripMenuItem";
            resources.ApplyResources(this.removeBuddyToolStripMenuItem, "removeBuddyToolStripMenuItem");
            this.removeBuddyToolStripMenuItem.Click += new System.EventHandler(this.removeBuddyToolStripMenuItem_Click);
            // 
            // showOnlineBuddiesToolStripMenuItem
            // 
            this.showOnlineBuddiesToolStripMenuItem.Name = "showOnlineBuddiesToolStripMenuItem";
            resources.ApplyResources(this.showOnlineBuddiesToolStripMenuItem, "showOnlineBuddiesToolStripMenuItem");
            this.showOnlineBuddiesToolStripMenuItem.Click += new System.EventHandler(this.showOnlineBuddiesToolStripMenuItem_Click);
            // 
            // enableFileShareToolStripMenuItem
            // 
            this.enableFileShareToolStripMenuItem.Name = "enableFileShareToolStripMenuItem";
            resources.ApplyResources(this.enableFileShareToolStripMenuItem, "enableFileShareToolStripMenuItem");
            this.enableFileShareToolStripMenuItem.Click += new System.EventHandler(this.enableFileShareToolStripMenuItem_Click);
            // 
            // changePasswordToolStripSeparator
            // 
            this.changePasswordToolStripSeparator.Name = "changePasswordToolStripSeparator";
            resources.ApplyResources(this.changePasswordToolStripSeparator, "changePasswordToolStripSeparator");
            // 
            // changePasswordToolStripMenuItem
            // 
            this.changePasswordToolStripMenuItem.Name = "changePasswordToolStripMenuItem";
            resources.ApplyResources(this.changePasswordToolStripMenuItem, "changePasswordToolStripMenuItem");
            this.changePasswordToolStripMenuItem.Click += new System.EventHandler(this.changePasswordToolStripMenuItem_Click);
            // 
            // editVCardToolStripMenuItem
            // 
            this.editVCardToolStripMenuItem.Name = "editVCardToolStripMenuItem";
            resources.ApplyResources(this.editVCardToolStripMenuItem, "editVCardToolStripMenuItem");
            this.editVCardToolStripMenuItem.Click += new System.EventHandler(this.editVCardToolStripMenuItem_Click);
            // 
            // statusToolStripMenuItem
            // 
            this.statusToolStripMenuItem.Name = "statusToolStripMenuItem";
            resources.ApplyResources(this.statusToolStripMenuItem, "statusToolStripMenuItem");
            this.statusToolStripMenuItem.Click += new System.EventHandler(this.statusToolStripMenuItem_Click);
            // 
            // logoutToolStripMenuItem
            // 
            this.logoutToolStripMenuItem.Name = "logoutToolStripMenuItem";
            resources.ApplyResources(this.logoutToolStripMenuItem, "logoutToolStripMenuItem");
            this.logoutToolStripMenuItem.Click += new System.EventHandler(this.logoutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.preferencesToolStripMenuItem,
            this.licenseInfoToolStripMenuItem,
            this.checkForNewVersionsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.optionsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            resources.ApplyResources(this.preferencesToolStripMenuItem, "preferencesToolStripMenuItem");
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // licenseInfoToolStripMenuItem
            // 
            this.licenseInfoToolStripMenuItem.Name = "licenseInfoToolStripMenuItem";
            resources.ApplyResources(this.licenseInfoToolStripMenuItem, "licenseInfoToolStripMenuItem");
            this.licenseInfoToolStripMenuItem.Click += new System.EventHandler(this.licenseInfoToolStripMenuItem_Click);
            // 
            // checkForNewVersionsToolStripMenuItem
            // 
            this.checkForNewVersionsToolStripMenuItem.Name = "checkForNewVersionsToolStripMenuItem";
            resources.ApplyResources(this.checkForNewVersionsToolStripMenuItem, "checkForNewVersionsToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // pnlBottomShadow
            // 
            this.pnlBottomShadow.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottomShadow.BackgroundImage = Resources.shadow2;
            resources.ApplyResources(this.pnlBottomShadow, "pnlBottomShadow");
            this.pnlBottomShadow.DoubleBufferingOn = true;
            this.pnlBottomShadow.MinimumSize = new System.Drawing.Size(316, 7);
            this.pnlBottomShadow.Name = "pnlBottomShadow";
            // 
            // pnlUserControls
            // 
            resources.ApplyResources(this.pnlUserControls, "pnlUserControls");
            this.pnlUserControls.BackColor = System.Drawing.Color.Transparent;
            this.pnlUserControls.Controls.Add(this.pnlContainer);
            this.pnlUserControls.Controls.Add(this.pnlRight);
            this.pnlUserControls.Controls.Add(this.pnlLeft);
            this.pnlUserControls.DoubleBufferingOn = true;
            this.pnlUserControls.MinimumSize = new System.Drawing.Size(344, 218);
            this.pnlUserControls.Name = "pnlUserControls";
            // 
            // pnlContainer
            // 
            resources.ApplyResources(this.pnlContainer, "pnlContainer");
            this.pnlContainer.BackColor = System.Drawing.Color.Transparent;
            this.pnlContainer.Controls.Add(this.myPanel2);
            this.pnlContainer.Controls.Add(this.myPanel3);
            this.pnlContainer.DoubleBufferingOn = true;
            this.pnlContainer.Name = "pnlContainer";
            // 
            // myPanel2
            // 
            this.myPanel2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.myPanel2, "myPanel2");
            this.myPanel2.DoubleBufferingOn = true;
            this.myPanel2.Name = "myPanel2";
            // 
            // myPanel3
            // 
            this.myPanel3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.myPanel3, "myPanel3");
            this.myPanel3.DoubleBufferingOn = true;
            this.myPanel3.Name = "myPanel3";
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.DoubleBufferingOn = true;
            this.pnlRight.Name = "pnlRight";
            // 
            // pnlLeft
            // 
            this.pnlLeft.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.DoubleBufferingOn = true;
            this.pnlLeft.Name = "pnlLeft";
            // 
            // pnlTopShadow
            // 
            this.pnlTopShadow.BackColor = System.Drawing.Color.Transparent;
            this.pnlTopShadow.BackgroundImage = Resources.shadow1;
            resources.ApplyResources(this.pnlTopShadow, "pnlTopShadow");
            this.pnlTopShadow.DoubleBufferingOn = true;
            this.pnlTopShadow.MinimumSize = new System.Drawing.Size(316, 7);
            this.pnlTopShadow.Name = "pnlTopShadow";
            // 
            // pnlSearch
            // 
            this.pnlSearch.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlSearch, "pnlSearch");
            this.pnlSearch.Controls.Add(this.picSearch);
            this.pnlSearch.Controls.Add(this.txtSearchContact);
            this.pnlSearch.Controls.Add(this.picsearchbox);
            this.pnlSearch.DoubleBufferingOn = true;
            this.pnlSearch.MinimumSize = new System.Drawing.Size(316, 30);
            this.pnlSearch.Name = "pnlSearch";
            // 
            // txtSearchContact
            // 
            resources.ApplyResources(this.txtSearchContact, "txtSearchContact");
            this.txtSearchContact.ForeColor = System.Drawing.Color.Gray;
            this.txtSearchContact.MinimumSize = new System.Drawing.Size(265, 20);
            this.txtSearchContact.Name = "txtSearchContact";
            this.txtSearchContact.TextChanged += new System.EventHandler(this.txtSearchContact_TextChanged);
            this.txtSearchContact.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtSearchContact_PreviewKeyDown);
            this.txtSearchContact.Leave += new System.EventHandler(this.txtSearchContact_Leave);
            this.txtSearchContact.Enter += new System.EventHandler(this.txtSearchContact_Enter);
            // 
            // picsearchbox
            // 
            resources.ApplyResources(this.picsearchbox, "picsearchbox");
            this.picsearchbox.BackColor = System.Drawing.Color.Transparent;
            this.picsearchbox.BackgroundImage = Resources.searchbox;
            this.picsearchbox.ImageClick = null;
            this.picsearchbox.ImageHover = null;
            this.picsearchbox.ImageLeave = null;
            this.picsearchbox.Name = "picsearchbox";
            this.picsearchbox.TabStop = false;
            // 
            // picFacebook
            // 
            this.picFacebook.BackColor = System.Drawing.Color.Transparent;
            this.picFacebook.Image = Resources.facebookIcon;
            this.picFacebook.Location = new System.Drawing.Point(170, 48);
            this.picFacebook.Name = "picFacebook";
            this.picFacebook.Size = new System.Drawing.Size(24, 24);
            this.picFacebook.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picFacebook.TabStop = false;
            this.picFacebook.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picFacebook_MouseClick);
            // 
            // pnlMainControls
            // 
            this.pnlMainControls.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlMainControls, "pnlMainControls");
            this.pnlMainControls.Controls.Add(this.lblName);
            this.pnlMainControls.Controls.Add(this.picArrow);
            this.pnlMainControls.Controls.Add(this.label1);
            this.pnlMainControls.Controls.Add(this.picAddBuddy);
            this.pnlMainControls.Controls.Add(this.picStatusIamge);
            this.pnlMainControls.Controls.Add(this.lblStatusText);
            this.pnlMainControls.Controls.Add(this.picphone);
            this.pnlMainControls.Controls.Add(this.picchat);
            this.pnlMainControls.Controls.Add(this.picMyAvatar);
            this.pnlMainControls.Controls.Add(this.picMissedCall);
            this.pnlMainControls.Controls.Add(this.picHoldCall);
            this.pnlMainControls.Controls.Add(this.picFacebook);
            this.pnlMainControls.DoubleBufferingOn = true;
            this.pnlMainControls.MinimumSize = new System.Drawing.Size(316, 7);
            this.pnlMainControls.Name = "pnlMainControls";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.ForeColor = System.Drawing.Color.Black;
            this.lblName.MaximumSize = new System.Drawing.Size(143, 17);
            this.lblName.MinimumSize = new System.Drawing.Size(143, 17);
            this.lblName.Name = "lblName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // picphone
            // 
            resources.ApplyResources(this.picphone, "picphone");
            this.picphone.Image = Resources.phone1;
            this.picphone.ImageClick = Resources.phone_onclick;
            this.picphone.ImageHover = Resources.phone_onclick;
            this.picphone.ImageLeave = Resources.phone1;
            this.picphone.Name = "picphone";
            this.picphone.TabStop = false;
            this.picphone.MouseLeave += new System.EventHandler(this.picphone_MouseLeave);
            this.picphone.Click += new System.EventHandler(this.picphone_Click);
            // 
            // picchat
            // 
            resources.ApplyResources(this.picchat, "picchat");
            this.picchat.Image = Resources.chatIcon;
            this.picchat.ImageClick = Resources.chat_onclick;
            this.picchat.ImageHover = Resources.chat_onclick;
            this.picchat.ImageLeave = Resources.chatIcon;
            this.picchat.Name = "picchat";
            this.picchat.TabStop = false;
            this.picchat.MouseLeave += new System.EventHandler(this.picchat_MouseLeave);
            this.picchat.Click += new System.EventHandler(this.picchat_Click);
            // 
            // picMyAvatar
            // 
            this.picMyAvatar.BackColor = System.Drawing.Color.Transparent;
            this.picMyAvatar.BackgroundImage = Resources.Melvizo_Logo1;
            resources.ApplyResources(this.picMyAvatar, "picMyAvatar");
            this.picMyAvatar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picMyAvatar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMyAvatar.ErrorImage = null;
            this.picMyAvatar.ImageClick = null;
            this.picMyAvatar.ImageHover = null;
            this.picMyAvatar.ImageLeave = null;
            this.picMyAvatar.Name = "picMyAvatar";
            this.picMyAvatar.TabStop = false;
            this.picMyAvatar.Click += new System.EventHandler(this.picMyAvatar_Click);
            // 
            // picSearch
            // 
            resources.ApplyResources(this.picSearch, "picSearch");
            this.picSearch.BackColor = System.Drawing.Color.Transparent;
            this.picSearch.Image = Resources.search;
            this.picSearch.ImageClick = null;
            this.picSearch.ImageHover = null;
            this.picSearch.ImageLeave = null;
            this.picSearch.Name = "picSearch";
            this.picSearch.TabStop = false;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = Resources.background_login;
            this.Controls.Add(this.pnlBottomShadow);
            this.Controls.Add(this.pnlUserControls);
            this.Controls.Add(this.pnlTopShadow);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.pnlMainControls);
            this.Controls.Add(this.mainMenuStrip);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(316, 620);
            this.Name = "MainForm";
            ((System.ComponentModel.ISupportInitialize)(this.picArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMissedCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHoldCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStatusIamge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAddBuddy)).EndInit();
            this.facebookMenu.ResumeLayout(false);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.pnlUserControls.ResumeLayout(false);
            this.pnlUserControls.PerformLayout();
            this.pnlContainer.ResumeLayout(false);
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picsearchbox)).EndInit();
            this.pnlMainControls.ResumeLayout(false);
            this.pnlMainControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picphone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picchat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMyAvatar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSearch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Container that owns the timers, tooltip and context menus so Dispose can release them
        /// together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Chat tab button; its Click and MouseLeave handlers keep its icon in step with
        /// m_selectedtab.
        /// </summary>
        private PicBox picchat;
        /// <summary>
        /// Phone tab button; clicking it runs ShowPhoneDialer.
        /// </summary>
        private PicBox picphone;
        private PicBox picAddBuddy;
        /// <summary>
        /// Shows the user's avatar as its background image; clicking it starts the avatar picker.
        /// </summary>
        private PicBox picMyAvatar;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label label1;
        private PicBox picStatusIamge;
        /// <summary>
        /// Shows the status text, shortened by SetStatusString when it is wider than 255 pixels.
        /// </summary>
        private System.Windows.Forms.Label lblStatusText;
        /// <summary>
        /// Presence menu whose items are copied from m_toolStripMenuItems each time it is opened.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip MenuStatus;
        /// <summary>
        /// Missed-call indicator that missedTtimer makes blink.
        /// </summary>
        private System.Windows.Forms.PictureBox picMissedCall;
        /// <summary>
        /// Hold-call indicator that holdTimer makes blink.
        /// </summary>
        private System.Windows.Forms.PictureBox picHoldCall;
        /// <summary>
        /// Runs while calls are on hold; started by ShowAnimationHold and stopped by StopHoldTimer.
        /// </summary>
        private System.Windows.Forms.Timer holdTimer;
        /// <summary>
        /// Runs while there are unseen missed calls; started by PaintMissedCall and stopped by
        /// StopAnimationMissed.
        /// </summary>
        private System.Windows.Forms.Timer missedTtimer;
        /// <summary>
        /// Shared tooltip for the avatar, the status label's full text and the header icons.
        /// </summary>
        private System.Windows.Forms.ToolTip myToolTip;
        /// <summary>
        /// Drop-down arrow that SetStatusString keeps just to the right of the status label.
        /// </summary>
        private PicBox picArrow;
        private PicBox picsearchbox;
        /// <summary>
        /// Menu shown from the Facebook icon only while the user is signed in there.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip facebookMenu;
        private System.Windows.Forms.ToolStripMenuItem postOnFacebook;
        private System.Windows.Forms.ToolStripMenuItem inviteFriends;
        private System.Windows.Forms.ToolStripMenuItem likeUs;
        private System.Windows.Forms.ToolStripMenuItem LogoutFromFacebook;
        /// <summary>
        /// Main menu strip; its background image is set in the constructor and it is exposed
        /// through the MenuStrip property.
        /// </summary>
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioCallToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioMuteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioHangupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoCallToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoMuteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoHangupToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator buddyOptionstoolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem buddyOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buddyInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator buddyInfoToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem addBuddyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeBuddyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showOnlineBuddiesToolStripMenuItem;
        /// <summary>
        /// Hidden every time the main menu opens, and its click handler is empty.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem enableFileShareToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator changePasswordToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem changePasswordToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editVCardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem licenseInfoToolStripMenuItem;
        /// <summary>
        /// Hidden every time the main menu opens and has no click handler.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem checkForNewVersionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        /// <summary>
        /// Search box for the buddy list; it holds the placeholder "Search" when empty and not
        /// focused.
        /// </summary>
        private System.Windows.Forms.TextBox txtSearchContact;
        private MyPanel pnlUserControls;
        private MyPanel pnlBottomShadow;
        private MyPanel pnlTopShadow;
        /// <summary>
        /// Holds the search box; visible only while the chat tab is showing.
        /// </summary>
        private MyPanel pnlSearch;
        private MyPanel pnlMainControls;
        private MyPanel pnlRight;
        private MyPanel pnlLeft;
        /// <summary>
        /// Parent of the buddy list, dialer and SIP views; each fills it when shown.
        /// </summary>
        private MyPanel pnlContainer;
        private MyPanel myPanel2;
        private MyPanel myPanel3;
        private PicBox picSearch;
        private PicBox picFacebook;
    }
}
