/*
 * Shows one shared preferences dialog that loads the app's settings into its controls and writes
 * them back when OK is clicked. GetPrefferenceForm creates the single static instance or reuses
 * it. It places the dialog centred on the main window, or in the screen's bottom-right corner when
 * that window is minimized or hidden, and then shows it modeless. The constructor builds the
 * controls, registers the form in the app's open-forms list and copies the current SettingsStruct
 * into them. OK builds a new struct from the controls, hands it to SetPreferences and closes.
 * Closing runs FormClosing, which unregisters the form and clears the static reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Melvizo.Core;
using System.Drawing;
using System.Drawing.Text;



namespace Melvizo.Forms
{
    public class PreferrencesForm : Form
    {
        /// <summary>
        /// InitializeComponent has to run first, because SetSettings writes to the controls it
        /// creates. It also wires the CheckedChanged handler that SetSettings depends on to enable
        /// the active-chat box.
        /// </summary>
        PreferrencesForm()
        {
            InitializeComponent();
            // Registered while open. The FormClosing handler removes it, and the two must stay
            // paired.
            MainApp.m_mainApp.OpenFormsList.Add(this);
            SetSettings();
        }
        /// <summary>
        /// Settings are loaded here and nowhere else, and only the constructor calls this. A dialog
        /// reused by GetPrefferenceForm keeps whatever its controls hold rather than rereading the
        /// app's settings.
        /// </summary>
        void SetSettings()
        {
            // The combo is cleared before filling so it lists only the devices reported now.
            // BeginUpdate and EndUpdate hold back repainting while the items are added.
            comboVideoDevice.BeginUpdate();
            comboVideoDevice.Items.Clear();
            string[] devices = MainApp.m_mainApp.GetVideoDevice();
            // A null or empty device list leaves the combo with no items.
            if ((devices != null) && (devices.Count() != 0))
            {
                foreach (string item in devices)
                {
                    comboVideoDevice.Items.Add(item);
                }
            }
            comboVideoDevice.EndUpdate();
            SettingsStruct settings = MainApp.m_mainApp.Settings;
            // This must follow filling the list, because a drop-down-list combo only selects text
            // that matches one of its items.
            comboVideoDevice.Text = settings.videoDevice;
            txtIncoming.Text = settings.fileSharePath;
            txtSip.Text = settings.sipServer;
            txtWEB.Text = settings.streamToWebBuddy;
            txtShared.Text = settings.sharedFolderPath;
            txtConfServer.Text = settings.conferenceServer;
            // TrackBar.Value throws if the stored value is outside 0 to 100, the range set on both
            // bars.
            trackBarSp.Value = settings.speakerVolume;
            trackBarMic.Value = settings.micVolume;
            checkBoxToWeb.Checked = settings.enableStreamToWeb;
            chkBxNAcChatting.Checked = settings.alertIncomingChat;
            chkBxAcChatting.Checked = settings.alertActiveChat;
            checkBoxDFT.Checked = settings.disableFileTransfer;
            chkBxTimestamp.Checked = settings.timestamp;
            chkBxSender.Checked = settings.senderTimeStamp;
            checkBoxCompactBuddyList.Checked = settings.compactBuddyList;
            checkBoxIncoming.Checked = settings.disableIncomingCall;
        }

        /// <summary>
        /// Returns the single shared dialog, building a new one when none exists or the last was
        /// disposed. The constructor is private, so every caller goes through here.
        /// </summary>
        public static void GetPrefferenceForm()
        {
            if (m_preferenceForm == null || m_preferenceForm.IsDisposed)
                m_preferenceForm = new PreferrencesForm();
            // The dialog is centred only on a visible, non-minimized main window. Otherwise that
            // window's location and size are no useful anchor.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x = 0;
                int y = 0;
                Point form_loc = MainApp.m_mainApp.ContainerForm.Location;
                // Centres on the main window, shifted 16 pixels right. For example, a window at X
                // = 100 and 800 wide with a dialog 304 wide gives 100 + 16 + 496 / 2 = 364.
                // Integer division drops any odd half pixel.
                x = form_loc.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_preferenceForm.Width) / 2;
                // There is no vertical offset. For example, a window at Y = 50 and 600 high with a
                // dialog 350 high gives 50 + 250 / 2 = 175.
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_preferenceForm.Height) / 2;
                m_preferenceForm.Location = new Point(x, y);
            }
            else
                m_preferenceForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_preferenceForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_preferenceForm.Height);
            m_preferenceForm.Show();
            
            // Show is modeless and does nothing visible for a form already shown, so this raises a
            // reused dialog above other windows.
            m_preferenceForm.BringToFront();
        }

        /// <summary>
        /// Holds the one open instance. It is null before the first request and again after
        /// FormClosing runs.
        /// </summary>
        private static PreferrencesForm m_preferenceForm;

        private void rectMyMsg_Click(object sender, EventArgs e)
        {
            colorDialog1.ShowDialog();
        }

        private void rectBuddyMsg_Click(object sender, EventArgs e)
        {
            colorDialog1.ShowDialog();
        }

        private void rectMyBack_Click(object sender, EventArgs e)
        {
            colorDialog1.ShowDialog();
        }

        private void rectBuddyBack_Click(object sender, EventArgs e)
        {
            colorDialog1.ShowDialog();
        }

        private void browseIncoming_Click(object sender, EventArgs e)
        {
            // Cancel leaves the current path unchanged.
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                txtIncoming.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Uses the same folder dialog as the incoming-files button, and only an OK result replaces
        /// the text.
        /// </summary>
        private void browseShared_Click(object sender, EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                txtShared.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving. FormClosing still unregisters the form.
            Close();
        }

        /// <summary>
        /// Reads every control into a fresh struct, passes it to SetPreferences and then closes. If
        /// SetPreferences throws, Close is never reached and the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Declared without new, so every field must be assigned before the call below. A field
            // added to SettingsStruct must be set here or this will not compile.
            SettingsStruct settings;
            settings.videoDevice = comboVideoDevice.Text;
            settings.sipServer = txtSip.Text;
            settings.streamToWebBuddy = txtWEB.Text;
            settings.fileSharePath = txtIncoming.Text;
            settings.sharedFolderPath = txtShared.Text;
            settings.conferenceServer = txtConfServer.Text;
            // Both bars run from 0 to 100, so these values stay in that range and load back into
            // SetSettings without throwing.
            settings.speakerVolume = trackBarSp.Value;
            settings.micVolume = trackBarMic.Value;
            settings.alertIncomingChat = chkBxNAcChatting.Checked;
            settings.alertActiveChat = chkBxAcChatting.Checked;
            settings.disableFileTransfer = checkBoxDFT.Checked;
            settings.timestamp = chkBxTimestamp.Checked;
            settings.senderTimeStamp = chkBxSender.Checked;
            settings.compactBuddyList = checkBoxCompactBuddyList.Checked;
            settings.disableIncomingCall = checkBoxIncoming.Checked;
            settings.disableFileTransfer = true;
            // Stream-to-web, both audio devices and video quality are always saved with these
            // fixed values, whatever the form shows.
            settings.enableStreamToWeb = false;
            settings.inputaudiodevice = string.Empty;
            settings.outputaudiodevice = string.Empty;
            settings.videoquality = quality_t.HIGH;

            // Everything is read before Close, while the controls are still alive.
            MainApp.m_mainApp.SetPreferences(settings);
            Close();
        }

        private void PreferrencesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removes the same instance that the constructor added. This runs for Cancel, for OK
            // and for the window's own close box, because each of them goes through Close.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Cleared so that the next request builds a fresh dialog.
            m_preferenceForm = null;
        }

        /// <summary>
        /// The active-chat alert is enabled only while the incoming alert is checked. It starts
        /// disabled in the designer. Because the handler is wired before SetSettings runs, a loaded
        /// checked value enables it.
        /// </summary>
        private void chkBxNAcChatting_CheckedChanged(object sender, EventArgs e)
        {
            // Sets Enabled to match Checked. The box is turned off again whenever the incoming
            // alert is cleared, but its own Checked value is left as it is.
            if (chkBxNAcChatting.Checked)
                chkBxAcChatting.Enabled = true;
            else
                chkBxAcChatting.Enabled = false;
        }
        #region Auto-Generated Code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is true only for an explicit Dispose call. In that case the
            // components container is disposed before the base class releases the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Several of these controls are created with Visible set to false. SetSettings and
        /// buttonOK still read and write them, so their values are saved even though the user
        /// cannot see them.
        /// </summary>
        private TabControl tab;
        private TabPage tabPageVid;
        private TabPage tabPageMis;
        private TabPage tabPageDef;
        private TabPage tabPageAle;
        private TabPage tabPageFil;
        private TabPage tabPageCha;
        private Button buttonOK;
        private Button buttonCancel;
        private ComboBox comboVideoDevice;
        private Label lblSelDev;
        private Label lbtRecBit;
        private Label lblRecfps;
        private Label lblBit;
        private Label lblfps;
        private Label lblSelSize;
        private ComboBox comboSize;
        private TextBox textRBit;
        private TextBox textRfps;
        private TextBox textSBit;
        private TextBox textSfps;
        private CheckBox checkBoxIncoming;
        private CheckBox checkBoxCompactBuddyList;
        private CheckBox checkBoxSound;
        private CheckBox checkBoxToWeb;
        private Label lblStream;
        private TextBox txtWEB;
        private TextBox txtSip;
        private Label lblSip;
        private Label lblMicVol;
        private Label lblSpVol;
        private TrackBar trackBarMic;
        private TrackBar trackBarSp;
        private CheckBox chkBxAcChatting;
        private CheckBox chkBxNAcChatting;
        private Button browseShared;
        private Button browseIncoming;
        private TextBox txtShared;
        private TextBox txtIncoming;
        private Label lblShared;
        private Label lblIncoming;
        private CheckBox checkBoxDFT;
        private Label lblBuddyBack;
        private Label lblMyBack;
        private Label lblBuddyMsg;
        private Label lblMyMsg;
        private Label lblFont;
        private ComboBox comboBoxFont;
        private CheckBox chkBxSender;
        private CheckBox chkBxTimestamp;
        private ColorDialog colorDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        private TextBox txtConfServer;
        private Label lblConfServer;

        /// <summary>
        /// Builds every control inside SuspendLayout and ResumeLayout, so layout is worked out once
        /// at the end. The track bars are wrapped in BeginInit and EndInit so that Maximum is
        /// applied before the bars start up. The method wires the Click, CheckedChanged and
        /// FormClosing handlers. StartPosition is Manual so that the Location set in
        /// GetPrefferenceForm is used. Any text typed into the text boxes here is overwritten by
        /// SetSettings.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreferrencesForm));
            this.tab = new System.Windows.Forms.TabControl();
            this.tabPageVid = new System.Windows.Forms.TabPage();
            this.comboSize = new System.Windows.Forms.ComboBox();
            this.textRBit = new System.Windows.Forms.TextBox();
            this.textRfps = new System.Windows.Forms.TextBox();
            this.textSBit = new System.Windows.Forms.TextBox();
            this.textSfps = new System.Windows.Forms.TextBox();
            this.lbtRecBit = new System.Windows.Forms.Label();
            this.lblRecfps = new System.Windows.Forms.Label();
            this.lblBit = new System.Windows.Forms.Label();
            this.lblfps = new System.Windows.Forms.Label();
            this.lblSelSize = new System.Windows.Forms.Label();
            this.lblSelDev = new System.Windows.Forms.Label();
            this.comboVideoDevice = new System.Windows.Forms.ComboBox();
            this.tabPageMis = new System.Windows.Forms.TabPage();
            this.txtConfServer = new System.Windows.Forms.TextBox();
            this.lblConfServer = new System.Windows.Forms.Label();
            this.checkBoxIncoming = new System.Windows.Forms.CheckBox();
            this.checkBoxCompactBuddyList = new System.Windows.Forms.CheckBox();
            this.checkBoxSound = new System.Windows.Forms.CheckBox();
            this.tabPageDef = new System.Windows.Forms.TabPage();
            this.checkBoxToWeb = new System.Windows.Forms.CheckBox();
            this.lblStream = new System.Windows.Forms.Label();
            this.txtWEB = new System.Windows.Forms.TextBox();
            this.txtSip = new System.Windows.Forms.TextBox();
            this.lblSip = new System.Windows.Forms.Label();
            this.lblMicVol = new System.Windows.Forms.Label();
            this.lblSpVol = new System.Windows.Forms.Label();
            this.trackBarMic = new System.Windows.Forms.TrackBar();
            this.trackBarSp = new System.Windows.Forms.TrackBar();
            this.tabPageAle = new System.Windows.Forms.TabPage();
            this.chkBxAcChatting = new System.Windows.Forms.CheckBox();
            this.chkBxNAcChatting = new System.Windows.Forms.CheckBox();
            this.tabPageFil = new System.Windows.Forms.TabPage();
            this.browseShared = new System.Windows.Forms.Button();
            this.browseIncoming = new System.Windows.Forms.Button();
            this.txtShared = new System.Windows.Forms.TextBox();
            this.txtIncoming = new System.Windows.Forms.TextBox();
            this.lblShared = new System.Windows.Forms.Label();
            this.lblIncoming = new System.Windows.Forms.Label();
            this.checkBoxDFT = new System.Windows.Forms.CheckBox();
            this.tabPageCha = new System.Windows.Forms.TabPage();
            this.lblBuddyBack = new System.Windows.Forms.Label();
            this.lblMyBack = new System.Windows.Forms.Label();
            this.lblBuddyMsg = new System.Windows.Forms.Label();
            this.lblMyMsg = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.comboBoxFont = new System.Windows.Forms.ComboBox();
            this.chkBxSender = new System.Windows.Forms.CheckBox();
            this.chkBxTimestamp = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tab.SuspendLayout();
            this.tabPageVid.SuspendLayout();
            this.tabPageMis.SuspendLayout();
            this.tabPageDef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSp)).BeginInit();
            this.tabPageAle.SuspendLayout();
            this.tabPageFil.SuspendLayout();
            this.tabPageCha.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab
            // 
            this.tab.Controls.Add(this.tabPageVid);
            this.tab.Controls.Add(this.tabPageMis);
            this.tab.Controls.Add(this.tabPageDef);
            this.tab.Controls.Add(this.tabPageAle);
            this.tab.Location = new System.Drawing.Point(-1, 2);
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(297, 284);
            this.tab.TabIndex = 0;
            // 
            // tabPageVid
            // 
            this.tabPageVid.Controls.Add(this.comboSize);
            this.tabPageVid.Controls.Add(this.textRBit);
            this.tabPageVid.Controls.Add(this.textRfps);
            this.tabPageVid.Controls.Add(this.textSBit);
            this.tabPageVid.Controls.Add(this.textSfps);
            this.tabPageVid.Controls.Add(this.lbtRecBit);
            this.tabPageVid.Controls.Add(this.lblRecfps);
            this.tabPageVid.Controls.Add(this.lblBit);
            this.tabPageVid.Controls.Add(this.lblfps);
            this.tabPageVid.Controls.Add(this.lblSelSize);
            this.tabPageVid.Controls.Add(this.lblSelDev);
            this.tabPageVid.Controls.Add(this.comboVideoDevice);
            this.tabPageVid.Location = new System.Drawing.Point(4, 22);
            this.tabPageVid.Name = "tabPageVid";
            this.tabPageVid.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageVid.Size = new System.Drawing.Size(289, 258);
            this.tabPageVid.TabIndex = 0;
            this.tabPageVid.Text = "Video";
            this.tabPageVid.UseVisualStyleBackColor = true;
            // 
            // comboSize
            // 
            this.comboSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSize.FormattingEnabled = true;
            this.comboSize.Location = new System.Drawing.Point(161, 63);
            this.comboSize.Name = "comboSize";
            this.comboSize.Size = new System.Drawing.Size(121, 21);
            this.comboSize.TabIndex = 11;
            this.comboSize.Visible = false;
            // 
            // textRBit
            // 
            this.textRBit.Location = new System.Drawing.Point(182, 205);
            this.textRBit.Name = "textRBit";
            this.textRBit.Size = new System.Drawing.Size(100, 20);
            this.textRBit.TabIndex = 10;
            this.textRBit.Text = "256";
            this.textRBit.Visible = false;
			// 
            // textRfps
            // 
            this.textRfps.Location = new System.Drawing.Point(182, 171);
            this.textRfps.Name = "textRfps";
            this.textRfps.Size = new System.Drawing.Size(100, 20);
            this.textRfps.TabIndex = 9;
            this.textRfps.Text = "25";
            this.textRfps.Visible = false;
            // 
            // textSBit
            // 
            this.textSBit.Location = new System.Drawing.Point(182, 135);
            this.textSBit.Name = "textSBit";
            this.textSBit.Size = new System.Drawing.Size(100, 20);
            this.textSBit.TabIndex = 8;
            this.textSBit.Text = "256";
            this.textSBit.Visible = false;
            // 
            // textSfps
            // 
            this.textSfps.Location = new System.Drawing.Point(182, 97);
            this.textSfps.Name = "textSfps";
            this.textSfps.Size = new System.Drawing.Size(100, 20);
            this.textSfps.TabIndex = 7;
            this.textSfps.Text = "25";
            this.textSfps.Visible = false;
            // 
            // lbtRecBit
            // 
            this.lbtRecBit.AutoSize = true;
            this.lbtRecBit.Location = new System.Drawing.Point(20, 212);
            this.lbtRecBit.Name = "lbtRecBit";
            this.lbtRecBit.Size = new System.Drawing.Size(149, 13);
            this.lbtRecBit.TabIndex = 6;
            this.lbtRecBit.Text = "Set rec bitrate in kbps(30-300)";
            this.lbtRecBit.Visible = false;
            // 
            // lblRecfps
            // 
            this.lblRecfps.AutoSize = true;
            this.lblRecfps.Location = new System.Drawing.Point(20, 178);
            this.lblRecfps.Name = "lblRecfps";
            this.lblRecfps.Size = new System.Drawing.Size(85, 13);
            this.lblRecfps.TabIndex = 5;
            this.lblRecfps.Text = "Set rec fps(1-25)";
            this.lblRecfps.Visible =false;
            // 
            // lblBit
            // 
            this.lblBit.AutoSize = true;
            this.lblBit.Location = new System.Drawing.Point(20, 142);
            this.lblBit.Name = "lblBit";
            this.lblBit.Size = new System.Drawing.Size(157, 13);
            this.lblBit.TabIndex = 4;
            this.lblBit.Text = "Set send bitrate in kbps(30-300)";
            this.lblBit.Visible = false;
            // 
            // lblfps
            // 
            this.lblfps.AutoSize = true;
            this.lblfps.Location = new System.Drawing.Point(20, 104);
            this.lblfps.Name = "lblfps";
            this.lblfps.Size = new System.Drawing.Size(93, 13);
            this.lblfps.TabIndex = 3;
            this.lblfps.Text = "Set send fps(1-25)";
            this.lblfps.Visible = false;
            // 
            // lblSelSize
            // 
            this.lblSelSize.AutoSize = true;
            this.lblSelSize.Location = new System.Drawing.Point(20, 71);
            this.lblSelSize.Name = "lblSelSize";
            this.lblSelSize.Size = new System.Drawing.Size(92, 13);
            this.lblSelSize.TabIndex = 2;
            this.lblSelSize.Text = "Select Image Size";
            this.lblSelSize.Visible = false;
            // 
            // lblSelDev
            // 
            this.lblSelDev.AutoSize = true;
            this.lblSelDev.Location = new System.Drawing.Point(6, 15);
            this.lblSelDev.Name = "lblSelDev";
            this.lblSelDev.Size = new System.Drawing.Size(114, 13);
            this.lblSelDev.TabIndex = 1;
            this.lblSelDev.Text = "Select Capture Device";
            // 
            // comboVideoDevice
            // 
            this.comboVideoDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVideoDevice.FormattingEnabled = true;
            this.comboVideoDevice.Location = new System.Drawing.Point(6, 31);
            this.comboVideoDevice.Name = "comboVideoDevice";
            this.comboVideoDevice.Size = new System.Drawing.Size(276, 21);
            this.comboVideoDevice.TabIndex = 0;
            // 
            // tabPageMis
            // 
            this.tabPageMis.Controls.Add(this.txtConfServer);
            this.tabPageMis.Controls.Add(this.lblConfServer);
            this.tabPageMis.Controls.Add(this.checkBoxIncoming);
            this.tabPageMis.Controls.Add(this.checkBoxCompactBuddyList);
            this.tabPageMis.Controls.Add(this.checkBoxSound);
            this.tabPageMis.Location = new System.Drawing.Point(4, 22);
            this.tabPageMis.Name = "tabPageMis";
            this.tabPageMis.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMis.Size = new System.Drawing.Size(289, 258);
            this.tabPageMis.TabIndex = 1;
            this.tabPageMis.Text = "Miscellaneous";
            this.tabPageMis.UseVisualStyleBackColor = true;
            // 
            // txtConfServer
            // 
            this.txtConfServer.Location = new System.Drawing.Point(30, 145);
            this.txtConfServer.Name = "txtConfServer";
            this.txtConfServer.Size = new System.Drawing.Size(237, 20);
            this.txtConfServer.TabIndex = 4;
            this.txtConfServer.Text = "groupchat.google.com";
            // 
            // lblConfServer
            // 
            this.lblConfServer.AutoSize = true;
            this.lblConfServer.Location = new System.Drawing.Point(33, 128);
            this.lblConfServer.Name = "lblConfServer";
            this.lblConfServer.Size = new System.Drawing.Size(96, 13);
            this.lblConfServer.TabIndex = 3;
            this.lblConfServer.Text = "Conference Server";
            // 
            // checkBoxIncoming
            // 
            this.checkBoxIncoming.AutoSize = true;
            this.checkBoxIncoming.Location = new System.Drawing.Point(10, 83);
            this.checkBoxIncoming.Name = "checkBoxIncoming";
            this.checkBoxIncoming.Size = new System.Drawing.Size(125, 17);
            this.checkBoxIncoming.TabIndex = 2;
            this.checkBoxIncoming.Text = "Disable incoming call";
            this.checkBoxIncoming.UseVisualStyleBackColor = true;
            // 
            // checkBoxCompactBuddyList
            // 
            this.checkBoxCompactBuddyList.AutoSize = true;
            this.checkBoxCompactBuddyList.Location = new System.Drawing.Point(10, 48);
            this.checkBoxCompactBuddyList.Name = "checkBoxCompactBuddyList";
            this.checkBoxCompactBuddyList.Size = new System.Drawing.Size(144, 17);
            this.checkBoxCompactBuddyList.TabIndex = 1;
            this.checkBoxCompactBuddyList.Text = "Show compact buddy list";
            this.checkBoxCompactBuddyList.UseVisualStyleBackColor = true;
            this.checkBoxCompactBuddyList.Visible = false;
            // 
            // checkBoxSound
            // 
            this.checkBoxSound.AutoSize = true;
            this.checkBoxSound.Location = new System.Drawing.Point(10, 16);
            this.checkBoxSound.Name = "checkBoxSound";
            this.checkBoxSound.Size = new System.Drawing.Size(202, 17);
            this.checkBoxSound.TabIndex = 0;
            this.checkBoxSound.Text = "High Quality Sound(64 kbps required)";
            this.checkBoxSound.UseVisualStyleBackColor = true;
            this.checkBoxSound.Visible = false;
            // 
            // tabPageDef
            // 
            this.tabPageDef.Controls.Add(this.checkBoxToWeb);
            this.tabPageDef.Controls.Add(this.lblStream);
            this.tabPageDef.Controls.Add(this.txtWEB);
            this.tabPageDef.Controls.Add(this.txtSip);
            this.tabPageDef.Controls.Add(this.lblSip);
            this.tabPageDef.Controls.Add(this.lblMicVol);
            this.tabPageDef.Controls.Add(this.lblSpVol);
            this.tabPageDef.Controls.Add(this.trackBarMic);
            this.tabPageDef.Controls.Add(this.trackBarSp);
            this.tabPageDef.Location = new System.Drawing.Point(4, 22);
            this.tabPageDef.Name = "tabPageDef";
            this.tabPageDef.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDef.Size = new System.Drawing.Size(289, 258);
            this.tabPageDef.TabIndex = 2;
            this.tabPageDef.Text = "Defaults";
            this.tabPageDef.UseVisualStyleBackColor = true;
            // 
            // checkBoxToWeb
            // 
            this.checkBoxToWeb.AutoSize = true;
            this.checkBoxToWeb.Location = new System.Drawing.Point(23, 229);
            this.checkBoxToWeb.Name = "checkBoxToWeb";
            this.checkBoxToWeb.Size = new System.Drawing.Size(97, 17);
            this.checkBoxToWeb.TabIndex = 8;
            this.checkBoxToWeb.Text = "Stream to Web";
            this.checkBoxToWeb.UseVisualStyleBackColor = true;
            this.checkBoxToWeb.Visible = false;
            // 
            // lblStream
            // 
            this.lblStream.AutoSize = true;
            this.lblStream.Location = new System.Drawing.Point(20, 187);
            this.lblStream.Name = "lblStream";
            this.lblStream.Size = new System.Drawing.Size(117, 13);
            this.lblStream.TabIndex = 7;
            this.lblStream.Text = "Stream To WEB Buddy";
            this.lblStream.Visible = false;
            // 
            // txtWEB
            // 
            this.txtWEB.Location = new System.Drawing.Point(23, 203);
            this.txtWEB.Name = "txtWEB";
            this.txtWEB.Size = new System.Drawing.Size(237, 20);
            this.txtWEB.TabIndex = 6;
            this.txtWEB.Text = "3001@switch.voice.example";
            this.txtWEB.Visible = false;
            // 
            // txtSip
            // 
            this.txtSip.Location = new System.Drawing.Point(23, 156);
            this.txtSip.Name = "txtSip";
            this.txtSip.Size = new System.Drawing.Size(237, 20);
            this.txtSip.TabIndex = 5;
            this.txtSip.Text = "sip@switch.voice.example";
            // 
            // lblSip
            // 
            this.lblSip.AutoSize = true;
            this.lblSip.Location = new System.Drawing.Point(20, 140);
            this.lblSip.Name = "lblSip";
            this.lblSip.Size = new System.Drawing.Size(56, 13);
            this.lblSip.TabIndex = 4;
            this.lblSip.Text = "Sip Server";
            // 
            // lblMicVol
            // 
            this.lblMicVol.AutoSize = true;
            this.lblMicVol.Location = new System.Drawing.Point(20, 86);
            this.lblMicVol.Name = "lblMicVol";
            this.lblMicVol.Size = new System.Drawing.Size(63, 26);
            this.lblMicVol.TabIndex = 3;
            this.lblMicVol.Text = "Microphone\r\nVolume";
            this.lblMicVol.Visible = false;
            // 
            // lblSpVol
            // 
            this.lblSpVol.AutoSize = true;
            this.lblSpVol.Location = new System.Drawing.Point(20, 31);
            this.lblSpVol.Name = "lblSpVol";
            this.lblSpVol.Size = new System.Drawing.Size(47, 26);
            this.lblSpVol.TabIndex = 2;
            this.lblSpVol.Text = "Speaker\r\nVolume";
            this.lblSpVol.Visible = false;
            // 
            // trackBarMic
            // 
            this.trackBarMic.Location = new System.Drawing.Point(111, 77);
            this.trackBarMic.Maximum = 100;
            this.trackBarMic.Name = "trackBarMic";
            this.trackBarMic.Size = new System.Drawing.Size(149, 45);
            this.trackBarMic.TabIndex = 1;
            this.trackBarMic.Visible = false;
            // 
            // trackBarSp
            // 
            this.trackBarSp.Location = new System.Drawing.Point(111, 20);
            this.trackBarSp.Maximum = 100;
            this.trackBarSp.Name = "trackBarSp";
            this.trackBarSp.Size = new System.Drawing.Size(149, 45);
            this.trackBarSp.TabIndex = 0;
            this.trackBarSp.Visible = false;
            // 
            // tabPageAle
            // 
            this.tabPageAle.Controls.Add(this.chkBxAcChatting);
            this.tabPageAle.Controls.Add(this.chkBxNAcChatting);
            this.tabPageAle.Location = new System.Drawing.Point(4, 22);
            this.tabPageAle.Name = "tabPageAle";
            this.tabPageAle.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAle.Size = new System.Drawing.Size(289, 258);
            this.tabPageAle.TabIndex = 3;
            this.tabPageAle.Text = "Alerts";
            this.tabPageAle.UseVisualStyleBackColor = true;
            // 
            // chkBxAcChatting
            // 
            this.chkBxAcChatting.AutoSize = true;
            this.chkBxAcChatting.Enabled = false;
            this.chkBxAcChatting.Location = new System.Drawing.Point(37, 80);
            this.chkBxAcChatting.Name = "chkBxAcChatting";
            this.chkBxAcChatting.Size = new System.Drawing.Size(156, 17);
            this.chkBxAcChatting.TabIndex = 1;
            this.chkBxAcChatting.Text = "Alert when actively chatting";
            this.chkBxAcChatting.UseVisualStyleBackColor = true;
            // 
            // chkBxNAcChatting
            // 
            this.chkBxNAcChatting.AutoSize = true;
            this.chkBxNAcChatting.Location = new System.Drawing.Point(37, 33);
            this.chkBxNAcChatting.Name = "chkBxNAcChatting";
            this.chkBxNAcChatting.Size = new System.Drawing.Size(175, 30);
            this.chkBxNAcChatting.TabIndex = 0;
            this.chkBxNAcChatting.Text = "Alert when message is received\r\n(but not actively chatting)";
            this.chkBxNAcChatting.UseVisualStyleBackColor = true;
            this.chkBxNAcChatting.CheckedChanged += new System.EventHandler(this.chkBxNAcChatting_CheckedChanged);
            // 
            // tabPageFil
            // 
            this.tabPageFil.Controls.Add(this.browseShared);
            this.tabPageFil.Controls.Add(this.browseIncoming);
            this.tabPageFil.Controls.Add(this.txtShared);
            this.tabPageFil.Controls.Add(this.txtIncoming);
            this.tabPageFil.Controls.Add(this.lblShared);
            this.tabPageFil.Controls.Add(this.lblIncoming);
            this.tabPageFil.Controls.Add(this.checkBoxDFT);
            this.tabPageFil.Location = new System.Drawing.Point(4, 22);
            this.tabPageFil.Name = "tabPageFil";
            this.tabPageFil.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFil.Size = new System.Drawing.Size(289, 258);
            this.tabPageFil.TabIndex = 4;
            this.tabPageFil.Text = "File Transfer";
            this.tabPageFil.UseVisualStyleBackColor = true;
            // 
            // browseShared
            // 
            this.browseShared.Location = new System.Drawing.Point(192, 203);
            this.browseShared.Name = "browseShared";
            this.browseShared.Size = new System.Drawing.Size(75, 23);
            this.browseShared.TabIndex = 6;
            this.browseShared.Text = "Browse";
            this.browseShared.UseVisualStyleBackColor = true;
            this.browseShared.Visible = false;
            this.browseShared.Click += new System.EventHandler(this.browseShared_Click);
            // 
            // browseIncoming
            // 
            this.browseIncoming.Location = new System.Drawing.Point(192, 128);
            this.browseIncoming.Name = "browseIncoming";
            this.browseIncoming.Size = new System.Drawing.Size(75, 23);
            this.browseIncoming.TabIndex = 5;
            this.browseIncoming.Text = "Browse";
            this.browseIncoming.UseVisualStyleBackColor = true;
            this.browseIncoming.Click += new System.EventHandler(this.browseIncoming_Click);
            // 
            // txtShared
            // 
            this.txtShared.Location = new System.Drawing.Point(20, 177);
            this.txtShared.Name = "txtShared";
            this.txtShared.Size = new System.Drawing.Size(247, 20);
            this.txtShared.TabIndex = 4;
            this.txtShared.Visible = false;
            // 
            // txtIncoming
            // 
            this.txtIncoming.Location = new System.Drawing.Point(20, 102);
            this.txtIncoming.Name = "txtIncoming";
            this.txtIncoming.Size = new System.Drawing.Size(247, 20);
            this.txtIncoming.TabIndex = 3;
            this.txtIncoming.Text = "C:\\Users\\user\\AppData\\Local\\Temp\\";
            // 
            // lblShared
            // 
            this.lblShared.AutoSize = true;
            this.lblShared.Location = new System.Drawing.Point(17, 161);
            this.lblShared.Name = "lblShared";
            this.lblShared.Size = new System.Drawing.Size(76, 13);
            this.lblShared.TabIndex = 2;
            this.lblShared.Text = "Shared Folder:";
            this.lblShared.Visible = false;
            // 
            // lblIncoming
            // 
            this.lblIncoming.AutoSize = true;
            this.lblIncoming.Location = new System.Drawing.Point(17, 86);
            this.lblIncoming.Name = "lblIncoming";
            this.lblIncoming.Size = new System.Drawing.Size(142, 13);
            this.lblIncoming.TabIndex = 1;
            this.lblIncoming.Text = "Incoming Files are saved at: ";
            // 
            // checkBoxDFT
            // 
            this.checkBoxDFT.AutoSize = true;
            this.checkBoxDFT.Location = new System.Drawing.Point(33, 34);
            this.checkBoxDFT.Name = "checkBoxDFT";
            this.checkBoxDFT.Size = new System.Drawing.Size(119, 17);
            this.checkBoxDFT.TabIndex = 0;
            this.checkBoxDFT.Text = "Disable file Transfer";
            this.checkBoxDFT.UseVisualStyleBackColor = true;
            // 
            // tabPageCha
            // 
            this.tabPageCha.Controls.Add(this.lblBuddyBack);
            this.tabPageCha.Controls.Add(this.lblMyBack);
            this.tabPageCha.Controls.Add(this.lblBuddyMsg);
            this.tabPageCha.Controls.Add(this.lblMyMsg);
            this.tabPageCha.Controls.Add(this.lblFont);
            this.tabPageCha.Controls.Add(this.comboBoxFont);
            this.tabPageCha.Controls.Add(this.chkBxSender);
            this.tabPageCha.Controls.Add(this.chkBxTimestamp);
            this.tabPageCha.Location = new System.Drawing.Point(4, 22);
            this.tabPageCha.Name = "tabPageCha";
            this.tabPageCha.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCha.Size = new System.Drawing.Size(289, 258);
            this.tabPageCha.TabIndex = 5;
            this.tabPageCha.Text = "Chat View";
            this.tabPageCha.UseVisualStyleBackColor = true;
            // 
            // lblBuddyBack
            // 
            this.lblBuddyBack.AutoSize = true;
            this.lblBuddyBack.Location = new System.Drawing.Point(18, 227);
            this.lblBuddyBack.Name = "lblBuddyBack";
            this.lblBuddyBack.Size = new System.Drawing.Size(97, 13);
            this.lblBuddyBack.TabIndex = 7;
            this.lblBuddyBack.Text = "Buddy background";
            // 
            // lblMyBack
            // 
            this.lblMyBack.AutoSize = true;
            this.lblMyBack.Location = new System.Drawing.Point(18, 198);
            this.lblMyBack.Name = "lblMyBack";
            this.lblMyBack.Size = new System.Drawing.Size(82, 13);
            this.lblMyBack.TabIndex = 6;
            this.lblMyBack.Text = "My Background";
			// 
            // lblBuddyMsg
            // 
            this.lblBuddyMsg.AutoSize = true;
            this.lblBuddyMsg.Location = new System.Drawing.Point(18, 166);
            this.lblBuddyMsg.Name = "lblBuddyMsg";
            this.lblBuddyMsg.Size = new System.Drawing.Size(88, 13);
            this.lblBuddyMsg.TabIndex = 5;
            this.lblBuddyMsg.Text = "Buddy Messages";
            // 
            // lblMyMsg
            // 
            this.lblMyMsg.AutoSize = true;
            this.lblMyMsg.Location = new System.Drawing.Point(18, 135);
            this.lblMyMsg.Name = "lblMyMsg";
            this.lblMyMsg.Size = new System.Drawing.Size(72, 13);
            this.lblMyMsg.TabIndex = 4;
            this.lblMyMsg.Text = "My Messages";
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(18, 92);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(51, 13);
            this.lblFont.TabIndex = 3;
            this.lblFont.Text = "Font Size";
            // 
            // comboBoxFont
            // 
            this.comboBoxFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFont.FormattingEnabled = true;
            this.comboBoxFont.Items.AddRange(new object[] {
            "Large",
            "Medium",
            "Small"});
            this.comboBoxFont.Location = new System.Drawing.Point(106, 89);
            this.comboBoxFont.Name = "comboBoxFont";
            this.comboBoxFont.Size = new System.Drawing.Size(150, 21);
            this.comboBoxFont.TabIndex = 2;
            // 
            // chkBxSender
            // 
            this.chkBxSender.AutoSize = true;
            this.chkBxSender.Location = new System.Drawing.Point(21, 50);
            this.chkBxSender.Name = "chkBxSender";
            this.chkBxSender.Size = new System.Drawing.Size(184, 17);
            this.chkBxSender.TabIndex = 1;
            this.chkBxSender.Text = "Show sender with every message";
            this.chkBxSender.UseVisualStyleBackColor = true;
            // 
            // chkBxTimestamp
            // 
            this.chkBxTimestamp.AutoSize = true;
            this.chkBxTimestamp.Location = new System.Drawing.Point(21, 17);
            this.chkBxTimestamp.Name = "chkBxTimestamp";
            this.chkBxTimestamp.Size = new System.Drawing.Size(201, 17);
            this.chkBxTimestamp.TabIndex = 0;
            this.chkBxTimestamp.Text = "Show timestamp after every message";
            this.chkBxTimestamp.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(52, 292);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(171, 292);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // PreferrencesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(298, 318);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tab);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "PreferrencesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Preferences";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreferrencesForm_FormClosing);
            this.tab.ResumeLayout(false);
            this.tabPageVid.ResumeLayout(false);
            this.tabPageVid.PerformLayout();
            this.tabPageMis.ResumeLayout(false);
            this.tabPageMis.PerformLayout();
            this.tabPageDef.ResumeLayout(false);
            this.tabPageDef.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSp)).EndInit();
            this.tabPageAle.ResumeLayout(false);
            this.tabPageAle.PerformLayout();
            this.tabPageFil.ResumeLayout(false);
            this.tabPageFil.PerformLayout();
            this.tabPageCha.ResumeLayout(false);
            this.tabPageCha.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
