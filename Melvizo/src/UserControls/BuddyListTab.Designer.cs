namespace Melvizo.UserControls
{
    partial class BuddyListTab
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuddyListTab));
            this.menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.audioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioMuteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioHangupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoMuteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoHangupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.streamToWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buddyInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.sendFoldersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.removeBuddyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBuddyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlTipChat = new System.Windows.Forms.Panel();
            this.lblChat = new System.Windows.Forms.Label();
            this.pnlTipAudio = new System.Windows.Forms.Panel();
            this.lblAudioCall = new System.Windows.Forms.Label();
            this.pnlTipVideo = new System.Windows.Forms.Panel();
            this.lblVideoCall = new System.Windows.Forms.Label();
            this.pnlToolTipMessage = new System.Windows.Forms.Panel();
            this.lblNewChatMessage = new System.Windows.Forms.Label();
            this.reinviteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.fileBrowserDialog = new System.Windows.Forms.OpenFileDialog();
            this.buddyList = new Melvizo.UserControls.MyListView();
            this.menu.SuspendLayout();
            this.pnlTipChat.SuspendLayout();
            this.pnlTipAudio.SuspendLayout();
            this.pnlTipVideo.SuspendLayout();
            this.pnlToolTipMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chatToolStripMenuItem,
            this.toolStripSeparator1,
            this.audioToolStripMenuItem,
            this.videoToolStripMenuItem,
            this.toolStripSeparator2,
            this.buddyInfoToolStripMenuItem,
            this.toolStripSeparator3,
            this.sendFoldersToolStripMenuItem,
            this.sendFilesToolStripMenuItem,
            this.toolStripSeparator4,
            this.removeBuddyToolStripMenuItem,
            this.addBuddyToolStripMenuItem});
            this.menu.Name = "Menu";
            resources.ApplyResources(this.menu, "menu");
            this.menu.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_Opening);
            // 
            // chatToolStripMenuItem
            // 
            this.chatToolStripMenuItem.Name = "chatToolStripMenuItem";
            resources.ApplyResources(this.chatToolStripMenuItem, "chatToolStripMenuItem");
            this.chatToolStripMenuItem.Click += new System.EventHandler(this.chatToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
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
            this.videoHangupToolStripMenuItem,
            this.streamToWebToolStripMenuItem});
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
            // streamToWebToolStripMenuItem
            // 
            this.streamToWebToolStripMenuItem.Name = "streamToWebToolStripMenuItem";
            resources.ApplyResources(this.streamToWebToolStripMenuItem, "streamToWebToolStripMenuItem");
            this.streamToWebToolStripMenuItem.Click += new System.EventHandler(this.streamToWebToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buddyInfoToolStripMenuItem
            // 
            this.buddyInfoToolStripMenuItem.Name = "buddyInfoToolStripMenuItem";
            resources.ApplyResources(this.buddyInfoToolStripMenuItem, "buddyInfoToolStripMenuItem");
            this.buddyInfoToolStripMenuItem.Click += new System.EventHandler(this.buddyInfoToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // sendFoldersToolStripMenuItem
            // 
            this.sendFoldersToolStripMenuItem.Name = "sendFoldersToolStripMenuItem";
            resources.ApplyResources(this.sendFoldersToolStripMenuItem, "sendFoldersToolStripMenuItem");
            this.sendFoldersToolStripMenuItem.Click += new System.EventHandler(this.sendFoldersToolStripMenuItem_Click);
            // 
            // sendFilesToolStripMenuItem
            // 
            this.sendFilesToolStripMenuItem.Name = "sendFilesToolStripMenuItem";
            resources.ApplyResources(this.sendFilesToolStripMenuItem, "sendFilesToolStripMenuItem");
            this.sendFilesToolStripMenuItem.Click += new System.EventHandler(this.sendFilesToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // removeBuddyToolStripMenuItem
            // 
            this.removeBuddyToolStripMenuItem.Name = "removeBuddyToolStripMenuItem";
            resources.ApplyResources(this.removeBuddyToolStripMenuItem, "removeBuddyToolStripMenuItem");
            this.removeBuddyToolStripMenuItem.Click += new System.EventHandler(this.removeBuddyToolStripMenuItem_Click);
            // 
            // addBuddyToolStripMenuItem
            // 
            this.addBuddyToolStripMenuItem.Name = "addBuddyToolStripMenuItem";
            resources.ApplyResources(this.addBuddyToolStripMenuItem, "addBuddyToolStripMenuItem");
            this.addBuddyToolStripMenuItem.Click += new System.EventHandler(this.addBuddyToolStripMenuItem_Click);
            // 
            // pnlTipChat
            // 
            this.pnlTipChat.BackgroundImage = global::Melvizo.Properties.Resources.trackbar1;
            this.pnlTipChat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTipChat.Controls.Add(this.lblChat);
            resources.ApplyResources(this.pnlTipChat, "pnlTipChat");
            this.pnlTipChat.Name = "pnlTipChat";
            // 
            // lblChat
            // 
            resources.ApplyResources(this.lblChat, "lblChat");
            this.lblChat.BackColor = System.Drawing.Color.Transparent;
            this.lblChat.ForeColor = System.Drawing.Color.Black;
            this.lblChat.Name = "lblChat";
            // 
            // pnlTipAudio
            // 
            this.pnlTipAudio.BackgroundImage = global::Melvizo.Properties.Resources.trackbar1;
            this.pnlTipAudio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTipAudio.Controls.Add(this.lblAudioCall);
            resources.ApplyResources(this.pnlTipAudio, "pnlTipAudio");
            this.pnlTipAudio.Name = "pnlTipAudio";
            // 
            // lblAudioCall
            // 
            resources.ApplyResources(this.lblAudioCall, "lblAudioCall");
            this.lblAudioCall.BackColor = System.Drawing.Color.Transparent;
            this.lblAudioCall.ForeColor = System.Drawing.Color.Black;
            this.lblAudioCall.Name = "lblAudioCall";
            // 
            // pnlTipVideo
            // 
            this.pnlTipVideo.BackgroundImage = global::Melvizo.Properties.Resources.trackbar1;
            this.pnlTipVideo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTipVideo.Controls.Add(this.lblVideoCall);
            resources.ApplyResources(this.pnlTipVideo, "pnlTipVideo");
            this.pnlTipVideo.Name = "pnlTipVideo";
            // 
            // lblVideoCall
            // 
            resources.ApplyResources(this.lblVideoCall, "lblVideoCall");
            this.lblVideoCall.BackColor = System.Drawing.Color.Transparent;
            this.lblVideoCall.ForeColor = System.Drawing.Color.Black;
            this.lblVideoCall.Name = "lblVideoCall";
            // 
            // pnlToolTipMessage
            // 
            this.pnlToolTipMessage.BackgroundImage = global::Melvizo.Properties.Resources.trackbar1;
            this.pnlToolTipMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlToolTipMessage.Controls.Add(this.lblNewChatMessage);
            resources.ApplyResources(this.pnlToolTipMessage, "pnlToolTipMessage");
            this.pnlToolTipMessage.Name = "pnlToolTipMessage";
            // 
            // lblNewChatMessage
            // 
            resources.ApplyResources(this.lblNewChatMessage, "lblNewChatMessage");
            this.lblNewChatMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblNewChatMessage.ForeColor = System.Drawing.Color.Black;
            this.lblNewChatMessage.Name = "lblNewChatMessage";
            // 
            // reinviteToolStripMenuItem
            // 
            this.reinviteToolStripMenuItem.Name = "reinviteToolStripMenuItem";
            resources.ApplyResources(this.reinviteToolStripMenuItem, "reinviteToolStripMenuItem");
            this.reinviteToolStripMenuItem.Click += new System.EventHandler(this.reinviteToolStripMenuItem_Click);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // fileBrowserDialog
            // 
            this.fileBrowserDialog.Multiselect = true;
            this.fileBrowserDialog.ReadOnlyChecked = true;
            resources.ApplyResources(this.fileBrowserDialog, "fileBrowserDialog");
            // 
            // buddyList
            // 
            this.buddyList.BackColor = System.Drawing.SystemColors.Control;
            this.buddyList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.buddyList.DoubleBufferingOn = true;
            resources.ApplyResources(this.buddyList, "buddyList");
            this.buddyList.MultiSelect = false;
            this.buddyList.Name = "buddyList";
            this.buddyList.OwnerDraw = true;
            this.buddyList.ShowItemToolTips = true;
            this.buddyList.TileSize = new System.Drawing.Size(290, 45);
            this.buddyList.UseCompatibleStateImageBehavior = false;
            this.buddyList.View = System.Windows.Forms.View.Tile;
            this.buddyList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.buddyList_MouseDoubleClick);
            this.buddyList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buddyList_MouseClick);
            this.buddyList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.buddyList_DrawItem);
            this.buddyList.SizeChanged += new System.EventHandler(this.buddyList_SizeChanged);
            this.buddyList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buddyList_MouseUp);
            this.buddyList.MouseEnter += new System.EventHandler(this.buddyList_MouseEnter);
            this.buddyList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.buddyList_MouseMove);
            this.buddyList.MouseLeave += new System.EventHandler(this.buddyList_MouseLeave);
            // 
            // BuddyListTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buddyList);
            this.Controls.Add(this.pnlTipVideo);
            this.Controls.Add(this.pnlToolTipMessage);
            this.Controls.Add(this.pnlTipChat);
            this.Controls.Add(this.pnlTipAudio);
            this.DoubleBuffered = true;
            this.Name = "BuddyListTab";
            this.SizeChanged += new System.EventHandler(this.BuddyListTab_SizeChanged);
            this.menu.ResumeLayout(false);
            this.pnlTipChat.ResumeLayout(false);
            this.pnlTipChat.PerformLayout();
            this.pnlTipAudio.ResumeLayout(false);
            this.pnlTipAudio.PerformLayout();
            this.pnlTipVideo.ResumeLayout(false);
            this.pnlTipVideo.PerformLayout();
            this.pnlToolTipMessage.ResumeLayout(false);
            this.pnlToolTipMessage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
       
        private System.Windows.Forms.ContextMenuStrip menu;
        private System.Windows.Forms.ToolStripMenuItem chatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buddyInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeBuddyToolStripMenuItem;
        private MyListView buddyList;
        private System.Windows.Forms.Panel pnlTipChat;
        private System.Windows.Forms.Label lblChat;
        private System.Windows.Forms.Panel pnlTipAudio;
        private System.Windows.Forms.Label lblAudioCall;
        private System.Windows.Forms.Panel pnlTipVideo;
        private System.Windows.Forms.Label lblVideoCall;
        private System.Windows.Forms.Panel pnlToolTipMessage;
        private System.Windows.Forms.Label lblNewChatMessage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem videoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem audioCallToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioMuteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem audioHangupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoCallToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoMuteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem videoHangupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addBuddyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem sendFoldersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem reinviteToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.OpenFileDialog fileBrowserDialog;
        private System.Windows.Forms.ToolStripMenuItem streamToWebToolStripMenuItem;
    }
}
