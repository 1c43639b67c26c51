namespace Melvizo.UserControls
{
    partial class MainAudioVideoChatContrl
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
            this.dataGridSmileys = new System.Windows.Forms.DataGridView();
            this.colSmiley1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSmiley2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSmiley3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSmiley4 = new System.Windows.Forms.DataGridViewImageColumn();
            this.webBrowserHistory = new System.Windows.Forms.WebBrowser();
            this.pnlFileShare = new System.Windows.Forms.Panel();
            this.lblFileDescription = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.progressFileShare = new System.Windows.Forms.ProgressBar();
            this.btnAcceptFile = new System.Windows.Forms.Button();
            this.btnDenyFile = new System.Windows.Forms.Button();
            this.btnCancelFile = new System.Windows.Forms.Button();
            this.pnlCall = new Melvizo.UserControls.MyPanel();
            this.picBuddyVideo = new System.Windows.Forms.PictureBox();
            this.picMyVideo = new System.Windows.Forms.PictureBox();
            this.picAnimation = new System.Windows.Forms.PictureBox();
            this.pnlCallControls = new System.Windows.Forms.Panel();
            this.picMute = new Melvizo.UserControls.PicBox();
            this.picVideoMute = new Melvizo.UserControls.PicBox();
            this.picHold = new Melvizo.UserControls.PicBox();
            this.picHangUp = new Melvizo.UserControls.PicBox();
            this.picFullScreen = new Melvizo.UserControls.PicBox();
            this.myMediaSlider = new MediaSlider.MediaSlider();
            this.networkQualityControl = new System.Windows.Forms.PictureBox();
            this.rtbTimer = new System.Windows.Forms.RichTextBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.lblBuddyName = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picAudioCall = new Melvizo.UserControls.PicBox();
            this.picVideoCall = new Melvizo.UserControls.PicBox();
            this.picInvite = new Melvizo.UserControls.PicBox();
            this.pnlTools = new System.Windows.Forms.Panel();
            this.picSmiley = new Melvizo.UserControls.PicBox();
            this.btnQuickMessages = new System.Windows.Forms.Button();
            this.btnSendFile = new System.Windows.Forms.Button();
            this.btnSendFolder = new System.Windows.Forms.Button();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.cmsQuickMessages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsInvite = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.callTimer = new System.Windows.Forms.Timer(this.components);
            this.animationTimer = new System.Windows.Forms.Timer(this.components);
            this.messageTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSmileys)).BeginInit();
            this.pnlFileShare.SuspendLayout();
            this.pnlCall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBuddyVideo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMyVideo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnimation)).BeginInit();
            this.pnlCallControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVideoMute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHangUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFullScreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkQualityControl)).BeginInit();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAudioCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVideoCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInvite)).BeginInit();
            this.pnlTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSmiley)).BeginInit();
            this.pnlInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridSmileys
            // 
            this.dataGridSmileys.AllowUserToAddRows = false;
            this.dataGridSmileys.AllowUserToDeleteRows = false;
            this.dataGridSmileys.AllowUserToResizeColumns = false;
            this.dataGridSmileys.AllowUserToResizeRows = false;
            this.dataGridSmileys.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dataGridSmileys.BackgroundColor = System.Drawing.Color.White;
            this.dataGridSmileys.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dataGridSmileys.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridSmileys.ColumnHeadersVisible = false;
            this.dataGridSmileys.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSmiley1,
            this.colSmiley2,
            this.colSmiley3,
            this.colSmiley4});
            this.dataGridSmileys.Location = new System.Drawing.Point(2, 240);
            this.dataGridSmileys.MultiSelect = false;
            this.dataGridSmileys.Name = "dataGridSmileys";
            this.dataGridSmileys.ReadOnly = true;
            this.dataGridSmileys.RowHeadersVisible = false;
            this.dataGridSmileys.RowTemplate.Height = 26;
            this.dataGridSmileys.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridSmileys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridSmileys.Size = new System.Drawing.Size(106, 80);
            this.dataGridSmileys.TabIndex = 0;
            this.dataGridSmileys.TabStop = false;
            this.dataGridSmileys.Visible = false;
            this.dataGridSmileys.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridSmileys_CellClick);
            // 
            // colSmiley1
            // 
            this.colSmiley1.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colSmiley1.Name = "colSmiley1";
            this.colSmiley1.ReadOnly = true;
            this.colSmiley1.Width = 26;
            // 
            // colSmiley2
            // 
            this.colSmiley2.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colSmiley2.Name = "colSmiley2";
            this.colSmiley2.ReadOnly = true;
            this.colSmiley2.Width = 26;
            // 
            // colSmiley3
            // 
            this.colSmiley3.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colSmiley3.Name = "colSmiley3";
            this.colSmiley3.ReadOnly = true;
            this.colSmiley3.Width = 26;
            // 
            // colSmiley4
            // 
            this.colSmiley4.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colSmiley4.Name = "colSmiley4";
            this.colSmiley4.ReadOnly = true;
            this.colSmiley4.Width = 26;
            // 
            // webBrowserHistory
            // 
            this.webBrowserHistory.AllowWebBrowserDrop = false;
            this.webBrowserHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserHistory.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserHistory.Location = new System.Drawing.Point(0, 116);
            this.webBrowserHistory.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserHistory.Name = "webBrowserHistory";
            this.webBrowserHistory.ScriptErrorsSuppressed = true;
            this.webBrowserHistory.Size = new System.Drawing.Size(304, 158);
            this.webBrowserHistory.TabIndex = 1;
            this.webBrowserHistory.TabStop = false;
            this.webBrowserHistory.WebBrowserShortcutsEnabled = false;
            // 
            // pnlFileShare
            // 
            this.pnlFileShare.BackColor = System.Drawing.Color.Honeydew;
            this.pnlFileShare.Controls.Add(this.lblFileDescription);
            this.pnlFileShare.Controls.Add(this.lblFileName);
            this.pnlFileShare.Controls.Add(this.progressFileShare);
            this.pnlFileShare.Controls.Add(this.btnAcceptFile);
            this.pnlFileShare.Controls.Add(this.btnDenyFile);
            this.pnlFileShare.Controls.Add(this.btnCancelFile);
            this.pnlFileShare.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFileShare.Location = new System.Drawing.Point(0, 44);
            this.pnlFileShare.Name = "pnlFileShare";
            this.pnlFileShare.Size = new System.Drawing.Size(304, 72);
            this.pnlFileShare.TabIndex = 2;
            this.pnlFileShare.Visible = false;
            // 
            // lblFileDescription
            // 
            this.lblFileDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFileDescription.ForeColor = System.Drawing.Color.Black;
            this.lblFileDescription.Location = new System.Drawing.Point(4, 2);
            this.lblFileDescription.Name = "lblFileDescription";
            this.lblFileDescription.Size = new System.Drawing.Size(296, 28);
            this.lblFileDescription.TabIndex = 0;
            // 
            // lblFileName
            // 
            this.lblFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.ForeColor = System.Drawing.Color.DimGray;
            this.lblFileName.Location = new System.Drawing.Point(4, 30);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(296, 14);
            this.lblFileName.TabIndex = 1;
            // 
            // progressFileShare
            // 
            this.progressFileShare.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressFileShare.Location = new System.Drawing.Point(4, 48);
            this.progressFileShare.Name = "progressFileShare";
            this.progressFileShare.Size = new System.Drawing.Size(170, 16);
            this.progressFileShare.TabIndex = 2;
            this.progressFileShare.Visible = false;
            // 
            // btnAcceptFile
            // 
            this.btnAcceptFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAcceptFile.ForeColor = System.Drawing.Color.Black;
            this.btnAcceptFile.Location = new System.Drawing.Point(180, 44);
            this.btnAcceptFile.Name = "btnAcceptFile";
            this.btnAcceptFile.Size = new System.Drawing.Size(58, 24);
            this.btnAcceptFile.TabIndex = 3;
            this.btnAcceptFile.Text = "Accept";
            this.btnAcceptFile.UseVisualStyleBackColor = true;
            this.btnAcceptFile.Visible = false;
            this.btnAcceptFile.Click += new System.EventHandler(this.btnAcceptFile_Click);
            // 
            // btnDenyFile
            // 
            this.btnDenyFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDenyFile.ForeColor = System.Drawing.Color.Black;
            this.btnDenyFile.Location = new System.Drawing.Point(242, 44);
            this.btnDenyFile.Name = "btnDenyFile";
            this.btnDenyFile.Size = new System.Drawing.Size(58, 24);
            this.btnDenyFile.TabIndex = 4;
            this.btnDenyFile.Text = "Deny";
            this.btnDenyFile.UseVisualStyleBackColor = true;
            this.btnDenyFile.Visible = false;
            this.btnDenyFile.Click += new System.EventHandler(this.btnDenyFile_Click);
            // 
            // btnCancelFile
            // 
            this.btnCancelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelFile.ForeColor = System.Drawing.Color.Black;
            this.btnCancelFile.Location = new System.Drawing.Point(242, 44);
            this.btnCancelFile.Name = "btnCancelFile";
            this.btnCancelFile.Size = new System.Drawing.Size(58, 24);
            this.btnCancelFile.TabIndex = 5;
            this.btnCancelFile.Text = "Cancel";
            this.btnCancelFile.UseVisualStyleBackColor = true;
            this.btnCancelFile.Visible = false;
            this.btnCancelFile.Click += new System.EventHandler(this.btnCancelFile_Click);
            // 
            // pnlCall
            // 
            this.pnlCall.BackColor = System.Drawing.Color.White;
            this.pnlCall.Controls.Add(this.picMyVideo);
            this.pnlCall.Controls.Add(this.picBuddyVideo);
            this.pnlCall.Controls.Add(this.picAnimation);
            this.pnlCall.Controls.Add(this.pnlCallControls);
            this.pnlCall.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCall.DoubleBufferingOn = true;
            this.pnlCall.Location = new System.Drawing.Point(0, 44);
            this.pnlCall.Name = "pnlCall";
            this.pnlCall.Size = new System.Drawing.Size(304, 160);
            this.pnlCall.TabIndex = 3;
            this.pnlCall.Visible = false;
            // 
            // picBuddyVideo
            // 
            this.picBuddyVideo.BackColor = System.Drawing.Color.Black;
            this.picBuddyVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBuddyVideo.Location = new System.Drawing.Point(0, 0);
            this.picBuddyVideo.Name = "picBuddyVideo";
            this.picBuddyVideo.Size = new System.Drawing.Size(304, 96);
            this.picBuddyVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picBuddyVideo.TabIndex = 0;
            this.picBuddyVideo.TabStop = false;
            this.picBuddyVideo.Visible = false;
            // 
            // picMyVideo
            // 
            this.picMyVideo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picMyVideo.BackColor = System.Drawing.Color.DimGray;
            this.picMyVideo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picMyVideo.Location = new System.Drawing.Point(182, 0);
            this.picMyVideo.Name = "picMyVideo";
            this.picMyVideo.Size = new System.Drawing.Size(120, 94);
            this.picMyVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picMyVideo.TabIndex = 1;
            this.picMyVideo.TabStop = false;
            this.picMyVideo.Visible = false;
            // 
            // picAnimation
            // 
            this.picAnimation.BackColor = System.Drawing.Color.Transparent;
            this.picAnimation.Location = new System.Drawing.Point(8, 6);
            this.picAnimation.Name = "picAnimation";
            this.picAnimation.Size = new System.Drawing.Size(84, 84);
            this.picAnimation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAnimation.TabIndex = 2;
            this.picAnimation.TabStop = false;
            // 
            // pnlCallControls
            // 
            this.pnlCallControls.BackColor = System.Drawing.Color.White;
            this.pnlCallControls.Controls.Add(this.picMute);
            this.pnlCallControls.Controls.Add(this.picVideoMute);
            this.pnlCallControls.Controls.Add(this.picHold);
            this.pnlCallControls.Controls.Add(this.picHangUp);
            this.pnlCallControls.Controls.Add(this.picFullScreen);
            this.pnlCallControls.Controls.Add(this.myMediaSlider);
            this.pnlCallControls.Controls.Add(this.networkQualityControl);
            this.pnlCallControls.Controls.Add(this.rtbTimer);
            this.pnlCallControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCallControls.Location = new System.Drawing.Point(0, 96);
            this.pnlCallControls.Name = "pnlCallControls";
            this.pnlCallControls.Size = new System.Drawing.Size(304, 64);
            this.pnlCallControls.TabIndex = 3;
            // 
            // picMute
            // 
            this.picMute.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMute.Image = global::Melvizo.Properties.Resources.phone_mute1;
            this.picMute.ImageClick = null;
            this.picMute.ImageHover = global::Melvizo.Properties.Resources.phone_mute_mouseover;
            this.picMute.ImageLeave = null;
            this.picMute.Location = new System.Drawing.Point(4, 2);
            this.picMute.Name = "picMute";
            this.picMute.Size = new System.Drawing.Size(32, 32);
            this.picMute.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picMute.TabIndex = 0;
            this.picMute.TabStop = false;
            this.picMute.Click += new System.EventHandler(this.picMute_Click);
            this.picMute.MouseLeave += new System.EventHandler(this.picMute_MouseLeave);
            // 
            // picVideoMute
            // 
            this.picVideoMute.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picVideoMute.Image = global::Melvizo.Properties.Resources.videocall1;
            this.picVideoMute.ImageClick = null;
            this.picVideoMute.ImageHover = global::Melvizo.Properties.Resources.videocall_mouseover;
            this.picVideoMute.ImageLeave = null;
            this.picVideoMute.Location = new System.Drawing.Point(38, 2);
            this.picVideoMute.Name = "picVideoMute";
            this.picVideoMute.Size = new System.Drawing.Size(32, 32);
            this.picVideoMute.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picVideoMute.TabIndex = 1;
            this.picVideoMute.TabStop = false;
            this.picVideoMute.Visible = false;
            this.picVideoMute.Click += new System.EventHandler(this.picVideoMute_Click);
            this.picVideoMute.MouseLeave += new System.EventHandler(this.picVideoMute_MouseLeave);
            // 
            // picHold
            // 
            this.picHold.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picHold.Image = global::Melvizo.Properties.Resources.hold1;
            this.picHold.ImageClick = null;
            this.picHold.ImageHover = global::Melvizo.Properties.Resources.hold_mouseover;
            this.picHold.ImageLeave = null;
            this.picHold.Location = new System.Drawing.Point(72, 2);
            this.picHold.Name = "picHold";
            this.picHold.Size = new System.Drawing.Size(32, 32);
            this.picHold.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picHold.TabIndex = 2;
            this.picHold.TabStop = false;
            this.picHold.Click += new System.EventHandler(this.picHold_Click);
            this.picHold.MouseLeave += new System.EventHandler(this.picHold_MouseLeave);
            // 
            // picHangUp
            // 
            this.picHangUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picHangUp.Image = Strings.PIC_END_CALL;
            this.picHangUp.ImageClick = Strings.PIC_END_CALL_MOUSEOVER;
            this.picHangUp.ImageHover = Strings.PIC_END_CALL_MOUSEOVER;
            this.picHangUp.ImageLeave = Strings.PIC_END_CALL;
            this.picHangUp.Location = new System.Drawing.Point(106, 2);
            this.picHangUp.Name = "picHangUp";
            this.picHangUp.Size = new System.Drawing.Size(32, 32);
            this.picHangUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picHangUp.TabIndex = 3;
            this.picHangUp.TabStop = false;
            this.picHangUp.Click += new System.EventHandler(this.picHangUp_Click);
            // 
            // picFullScreen
            // 
            this.picFullScreen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picFullScreen.Image = global::Melvizo.Properties.Resources.small_normal_screen_1;
            this.picFullScreen.ImageClick = global::Melvizo.Properties.Resources.small_normal_fullscreen_1_rollover;
            this.picFullScreen.ImageHover = global::Melvizo.Properties.Resources.small_normal_fullscreen_1_rollover;
            this.picFullScreen.ImageLeave = global::Melvizo.Properties.Resources.small_normal_screen_1;
            this.picFullScreen.Location = new System.Drawing.Point(140, 2);
            this.picFullScreen.Name = "picFullScreen";
            this.picFullScreen.Size = new System.Drawing.Size(32, 32);
            this.picFullScreen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picFullScreen.TabIndex = 4;
            this.picFullScreen.TabStop = false;
            this.picFullScreen.Visible = false;
            this.picFullScreen.Click += new System.EventHandler(this.picFullScreen_Click);
            // 
            // myMediaSlider
            // 
            this.myMediaSlider.Animated = false;
            this.myMediaSlider.AnimationSize = 0.2F;
            this.myMediaSlider.AnimationSpeed = MediaSlider.MediaSlider.AnimateSpeed.Normal;
            this.myMediaSlider.BackColor = System.Drawing.Color.White;
            this.myMediaSlider.BackGroundImage = null;
            this.myMediaSlider.ButtonAccentColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.myMediaSlider.ButtonBorderColor = System.Drawing.Color.Black;
            this.myMediaSlider.ButtonColor = System.Drawing.Color.Black;
            this.myMediaSlider.ButtonCornerRadius = ((uint)(6u));
            this.myMediaSlider.ButtonSize = new System.Drawing.Size(14, 14);
            this.myMediaSlider.ButtonStyle = MediaSlider.MediaSlider.ButtonType.Round;
            this.myMediaSlider.ContextMenuStrip = null;
            this.myMediaSlider.LargeChange = 2;
            this.myMediaSlider.Location = new System.Drawing.Point(176, 8);
            this.myMediaSlider.Maximum = 100;
            this.myMediaSlider.Minimum = 0;
            this.myMediaSlider.Name = "myMediaSlider";
            this.myMediaSlider.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.myMediaSlider.ShowButtonOnHover = false;
            this.myMediaSlider.Size = new System.Drawing.Size(96, 22);
            this.myMediaSlider.SliderFlyOut = MediaSlider.MediaSlider.FlyOutStyle.None;
            this.myMediaSlider.SmallChange = 1;
            this.myMediaSlider.SmoothScrolling = true;
            this.myMediaSlider.TabIndex = 5;
            this.myMediaSlider.TickColor = System.Drawing.Color.Black;
            this.myMediaSlider.TickStyle = System.Windows.Forms.TickStyle.None;
            this.myMediaSlider.TickType = MediaSlider.MediaSlider.TickMode.Composite;
            this.myMediaSlider.TrackBorderColor = System.Drawing.Color.DarkGray;
            this.myMediaSlider.TrackDepth = 6;
            this.myMediaSlider.TrackFillColor = System.Drawing.Color.Transparent;
            this.myMediaSlider.TrackProgressColor = System.Drawing.Color.Crimson;
            this.myMediaSlider.TrackShadow = true;
            this.myMediaSlider.TrackShadowColor = System.Drawing.Color.LightGray;
            this.myMediaSlider.TrackStyle = MediaSlider.MediaSlider.TrackType.Progress;
            this.myMediaSlider.Value = 0;
            this.myMediaSlider.ValueChanged += new MediaSlider.MediaSlider.ValueChangedDelegate(this.myMediaSlider_ValueChanged);
            // 
            // networkQualityControl
            // 
            this.networkQualityControl.BackColor = System.Drawing.Color.White;
            this.networkQualityControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.networkQualityControl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.networkQualityControl.Location = new System.Drawing.Point(276, 6);
            this.networkQualityControl.Name = "networkQualityControl";
            this.networkQualityControl.Size = new System.Drawing.Size(24, 24);
            this.networkQualityControl.TabIndex = 6;
            this.networkQualityControl.TabStop = false;
            this.toolTip.SetToolTip(this.networkQualityControl, "Network quality");
            this.networkQualityControl.Click += new System.EventHandler(this.networkQualityControl_Click);
            // 
            // rtbTimer
            // 
            this.rtbTimer.BackColor = System.Drawing.Color.White;
            this.rtbTimer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbTimer.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtbTimer.ForeColor = System.Drawing.Color.Black;
            this.rtbTimer.Location = new System.Drawing.Point(6, 40);
            this.rtbTimer.Multiline = false;
            this.rtbTimer.Name = "rtbTimer";
            this.rtbTimer.ReadOnly = true;
            this.rtbTimer.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbTimer.Size = new System.Drawing.Size(260, 20);
            this.rtbTimer.TabIndex = 7;
            this.rtbTimer.TabStop = false;
            this.rtbTimer.Text = "";
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.Controls.Add(this.picStatus);
            this.pnlTop.Controls.Add(this.lblBuddyName);
            this.pnlTop.Controls.Add(this.lblStatus);
            this.pnlTop.Controls.Add(this.picAudioCall);
            this.pnlTop.Controls.Add(this.picVideoCall);
            this.pnlTop.Controls.Add(this.picInvite);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(304, 44);
            this.pnlTop.TabIndex = 4;
            // 
            // picStatus
            // 
            this.picStatus.BackColor = System.Drawing.Color.Transparent;
            this.picStatus.Location = new System.Drawing.Point(4, 6);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(16, 16);
            this.picStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picStatus.TabIndex = 0;
            this.picStatus.TabStop = false;
            // 
            // lblBuddyName
            // 
            this.lblBuddyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBuddyName.AutoEllipsis = true;
            this.lblBuddyName.BackColor = System.Drawing.Color.Transparent;
            this.lblBuddyName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblBuddyName.ForeColor = System.Drawing.Color.Black;
            this.lblBuddyName.Location = new System.Drawing.Point(24, 5);
            this.lblBuddyName.Name = "lblBuddyName";
            this.lblBuddyName.Size = new System.Drawing.Size(170, 17);
            this.lblBuddyName.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.ForeColor = System.Drawing.Color.DimGray;
            this.lblStatus.Location = new System.Drawing.Point(24, 24);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(170, 16);
            this.lblStatus.TabIndex = 2;
            // 
            // picAudioCall
            // 
            this.picAudioCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picAudioCall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAudioCall.Image = global::Melvizo.Properties.Resources.vcall1;
            this.picAudioCall.ImageClick = global::Melvizo.Properties.Resources.vcall_mouseover;
            this.picAudioCall.ImageHover = global::Melvizo.Properties.Resources.vcall_mouseover;
            this.picAudioCall.ImageLeave = global::Melvizo.Properties.Resources.vcall1;
            this.picAudioCall.Location = new System.Drawing.Point(200, 6);
            this.picAudioCall.Name = "picAudioCall";
            this.picAudioCall.Size = new System.Drawing.Size(32, 32);
            this.picAudioCall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAudioCall.TabIndex = 3;
            this.picAudioCall.TabStop = false;
            this.toolTip.SetToolTip(this.picAudioCall, "Audio call");
            this.picAudioCall.Click += new System.EventHandler(this.picAudioCall_Click);
            // 
            // picVideoCall
            // 
            this.picVideoCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picVideoCall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picVideoCall.Image = global::Melvizo.Properties.Resources.videocall1;
            this.picVideoCall.ImageClick = global::Melvizo.Properties.Resources.videocall_mouseover;
            this.picVideoCall.ImageHover = global::Melvizo.Properties.Resources.videocall_mouseover;
            this.picVideoCall.ImageLeave = global::Melvizo.Properties.Resources.videocall1;
            this.picVideoCall.Location = new System.Drawing.Point(234, 6);
            this.picVideoCall.Name = "picVideoCall";
            this.picVideoCall.Size = new System.Drawing.Size(32, 32);
            this.picVideoCall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picVideoCall.TabIndex = 4;
            this.picVideoCall.TabStop = false;
            this.toolTip.SetToolTip(this.picVideoCall, "Video call");
            this.picVideoCall.Click += new System.EventHandler(this.picVideoCall_Click);
            // 
            // picInvite
            // 
            this.picInvite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picInvite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picInvite.Image = global::Melvizo.Properties.Resources.addcontact1;
            this.picInvite.ImageClick = global::Melvizo.Properties.Resources.addcontact_onclick;
            this.picInvite.ImageHover = global::Melvizo.Properties.Resources.addcontact_onclick;
            this.picInvite.ImageLeave = global::Melvizo.Properties.Resources.addcontact1;
            this.picInvite.Location = new System.Drawing.Point(268, 6);
            this.picInvite.Name = "picInvite";
            this.picInvite.Size = new System.Drawing.Size(32, 32);
            this.picInvite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picInvite.TabIndex = 5;
            this.picInvite.TabStop = false;
            this.toolTip.SetToolTip(this.picInvite, "Invite to group chat");
            this.picInvite.Click += new System.EventHandler(this.picInvite_Click);
            // 
            // pnlTools
            // 
            this.pnlTools.BackColor = System.Drawing.Color.Transparent;
            this.pnlTools.Controls.Add(this.picSmiley);
            this.pnlTools.Controls.Add(this.btnQuickMessages);
            this.pnlTools.Controls.Add(this.btnSendFile);
            this.pnlTools.Controls.Add(this.btnSendFolder);
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTools.Location = new System.Drawing.Point(0, 322);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(304, 26);
            this.pnlTools.TabIndex = 5;
            // 
            // picSmiley
            // 
            this.picSmiley.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSmiley.Image = global::Melvizo.Properties.Resources.smiley;
            this.picSmiley.ImageClick = null;
            this.picSmiley.ImageHover = null;
            this.picSmiley.ImageLeave = null;
            this.picSmiley.Location = new System.Drawing.Point(4, 3);
            this.picSmiley.Name = "picSmiley";
            this.picSmiley.Size = new System.Drawing.Size(20, 20);
            this.picSmiley.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSmiley.TabIndex = 0;
            this.picSmiley.TabStop = false;
            this.toolTip.SetToolTip(this.picSmiley, "Smileys");
            this.picSmiley.Click += new System.EventHandler(this.picSmiley_Click);
            // 
            // btnQuickMessages
            // 
            this.btnQuickMessages.ForeColor = System.Drawing.Color.Black;
            this.btnQuickMessages.Location = new System.Drawing.Point(28, 1);
            this.btnQuickMessages.Name = "btnQuickMessages";
            this.btnQuickMessages.Size = new System.Drawing.Size(96, 24);
            this.btnQuickMessages.TabIndex = 1;
            this.btnQuickMessages.TabStop = false;
            this.btnQuickMessages.Text = "Quick messages";
            this.btnQuickMessages.UseVisualStyleBackColor = true;
            this.btnQuickMessages.Click += new System.EventHandler(this.btnQuickMessages_Click);
            // 
            // btnSendFile
            // 
            this.btnSendFile.ForeColor = System.Drawing.Color.Black;
            this.btnSendFile.Location = new System.Drawing.Point(126, 1);
            this.btnSendFile.Name = "btnSendFile";
            this.btnSendFile.Size = new System.Drawing.Size(80, 24);
            this.btnSendFile.TabIndex = 2;
            this.btnSendFile.TabStop = false;
            this.btnSendFile.Text = "Send files";
            this.btnSendFile.UseVisualStyleBackColor = true;
            this.btnSendFile.Click += new System.EventHandler(this.btnSendFile_Click);
            // 
            // btnSendFolder
            // 
            this.btnSendFolder.ForeColor = System.Drawing.Color.Black;
            this.btnSendFolder.Location = new System.Drawing.Point(208, 1);
            this.btnSendFolder.Name = "btnSendFolder";
            this.btnSendFolder.Size = new System.Drawing.Size(86, 24);
            this.btnSendFolder.TabIndex = 3;
            this.btnSendFolder.TabStop = false;
            this.btnSendFolder.Text = "Send folder";
            this.btnSendFolder.UseVisualStyleBackColor = true;
            this.btnSendFolder.Click += new System.EventHandler(this.btnSendFolder_Click);
            // 
            // pnlInput
            // 
            this.pnlInput.BackColor = System.Drawing.Color.Transparent;
            this.pnlInput.Controls.Add(this.txtMessage);
            this.pnlInput.Controls.Add(this.btnSend);
            this.pnlInput.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlInput.Location = new System.Drawing.Point(0, 348);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(304, 42);
            this.pnlInput.TabIndex = 6;
            // 
            // txtMessage
            // 
            this.txtMessage.AcceptsReturn = true;
            this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessage.Location = new System.Drawing.Point(2, 2);
            this.txtMessage.MaxLength = 1024;
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(238, 38);
            this.txtMessage.TabIndex = 0;
            this.txtMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMessage_KeyDown);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.ForeColor = System.Drawing.Color.Black;
            this.btnSend.Location = new System.Drawing.Point(244, 2);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(58, 38);
            this.btnSend.TabIndex = 1;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // cmsQuickMessages
            // 
            this.cmsQuickMessages.Name = "cmsQuickMessages";
            this.cmsQuickMessages.Size = new System.Drawing.Size(61, 4);
            // 
            // cmsInvite
            // 
            this.cmsInvite.Name = "cmsInvite";
            this.cmsInvite.Size = new System.Drawing.Size(61, 4);
            // 
            // callTimer
            // 
            this.callTimer.Interval = 1000;
            this.callTimer.Tick += new System.EventHandler(this.callTimer_Tick);
            // 
            // animationTimer
            // 
            this.animationTimer.Interval = 500;
            this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
            // 
            // messageTimer
            // 
            this.messageTimer.Interval = 60000;
            this.messageTimer.Tick += new System.EventHandler(this.messageTimer_Tick);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            // 
            // MainAudioVideoChatContrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dataGridSmileys);
            this.Controls.Add(this.webBrowserHistory);
            this.Controls.Add(this.pnlFileShare);
            this.Controls.Add(this.pnlCall);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlTools);
            this.Controls.Add(this.pnlInput);
            this.DoubleBuffered = true;
            this.Name = "MainAudioVideoChatContrl";
            this.Size = new System.Drawing.Size(304, 390);
            this.Load += new System.EventHandler(this.MainAudioVideoChatContrl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSmileys)).EndInit();
            this.pnlFileShare.ResumeLayout(false);
            this.pnlCall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBuddyVideo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMyVideo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnimation)).EndInit();
            this.pnlCallControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVideoMute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHangUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFullScreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkQualityControl)).EndInit();
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAudioCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVideoCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInvite)).EndInit();
            this.pnlTools.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSmiley)).EndInit();
            this.pnlInput.ResumeLayout(false);
            this.pnlInput.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridSmileys;
        private System.Windows.Forms.DataGridViewImageColumn colSmiley1;
        private System.Windows.Forms.DataGridViewImageColumn colSmiley2;
        private System.Windows.Forms.DataGridViewImageColumn colSmiley3;
        private System.Windows.Forms.DataGridViewImageColumn colSmiley4;
        private System.Windows.Forms.WebBrowser webBrowserHistory;
        private System.Windows.Forms.Panel pnlFileShare;
        private System.Windows.Forms.Label lblFileDescription;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.ProgressBar progressFileShare;
        private System.Windows.Forms.Button btnAcceptFile;
        private System.Windows.Forms.Button btnDenyFile;
        private System.Windows.Forms.Button btnCancelFile;
        private Melvizo.UserControls.MyPanel pnlCall;
        private System.Windows.Forms.PictureBox picBuddyVideo;
        private System.Windows.Forms.PictureBox picMyVideo;
        private System.Windows.Forms.PictureBox picAnimation;
        private System.Windows.Forms.Panel pnlCallControls;
        private Melvizo.UserControls.PicBox picMute;
        private Melvizo.UserControls.PicBox picVideoMute;
        private Melvizo.UserControls.PicBox picHold;
        private Melvizo.UserControls.PicBox picHangUp;
        private Melvizo.UserControls.PicBox picFullScreen;
        private MediaSlider.MediaSlider myMediaSlider;
        private System.Windows.Forms.PictureBox networkQualityControl;
        private System.Windows.Forms.RichTextBox rtbTimer;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.PictureBox picStatus;
        private System.Windows.Forms.Label lblBuddyName;
        private System.Windows.Forms.Label lblStatus;
        private Melvizo.UserControls.PicBox picAudioCall;
        private Melvizo.UserControls.PicBox picVideoCall;
        private Melvizo.UserControls.PicBox picInvite;
        private System.Windows.Forms.Panel pnlTools;
        private Melvizo.UserControls.PicBox picSmiley;
        private System.Windows.Forms.Button btnQuickMessages;
        private System.Windows.Forms.Button btnSendFile;
        private System.Windows.Forms.Button btnSendFolder;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.ContextMenuStrip cmsQuickMessages;
        private System.Windows.Forms.ContextMenuStrip cmsInvite;
        private System.Windows.Forms.Timer callTimer;
        private System.Windows.Forms.Timer animationTimer;
        private System.Windows.Forms.Timer messageTimer;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    }
}
