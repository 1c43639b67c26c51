namespace Melvizo.Forms
{
    partial class FullscreenChat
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullscreenChat));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.picStretchScreen = new Melvizo.UserControls.PicBox();
            this.picNormalScreen = new Melvizo.UserControls.PicBox();
            this.networkQualityControl = new Melvizo.UserControls.PicBox();
            this.picHangUp = new Melvizo.UserControls.PicBox();
            this.picHold = new Melvizo.UserControls.PicBox();
            this.picMute = new Melvizo.UserControls.PicBox();
            this.picBuddyRequest = new Melvizo.UserControls.PicBox();
            this.hideCursorTimer = new System.Windows.Forms.Timer(this.components);
            this.buddyRequestTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlControls = new Melvizo.UserControls.MyPanel();
            this.pnlScreenOptions = new Melvizo.UserControls.MyPanel();
            this.pnlMediaSlider = new Melvizo.UserControls.MyPanel();
            this.picSound = new Melvizo.UserControls.PicBox();
            this.myMediaSlider = new MediaSlider.MediaSlider();
            this.pnlMuteHold = new Melvizo.UserControls.MyPanel();
            this.pnlBuddyVideo = new Melvizo.UserControls.MyPanel();
            this.pnlMyVideo = new Melvizo.UserControls.MyPanel();
            ((System.ComponentModel.ISupportInitialize)(this.picStretchScreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNormalScreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkQualityControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHangUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBuddyRequest)).BeginInit();
            this.pnlControls.SuspendLayout();
            this.pnlScreenOptions.SuspendLayout();
            this.pnlMediaSlider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSound)).BeginInit();
            this.pnlMuteHold.SuspendLayout();
            this.pnlBuddyVideo.SuspendLayout();
            this.SuspendLayout();
            // 
            // picStretchScreen
            // 
            resources.ApplyResources(this.picStretchScreen, "picStretchScreen");
            this.picStretchScreen.BackColor = System.Drawing.Color.Transparent;
            this.picStretchScreen.Image = global::Melvizo.Properties.Resources.small_normal_screen_1;
            this.picStretchScreen.ImageClick = null;
            this.picStretchScreen.ImageHover = null;
            this.picStretchScreen.ImageLeave = null;
            this.picStretchScreen.Name = "picStretchScreen";
            this.picStretchScreen.TabStop = false;
            this.toolTip.SetToolTip(this.picStretchScreen, resources.GetString("picStretchScreen.ToolTip"));
            this.picStretchScreen.MouseLeave += new System.EventHandler(this.picStretchScreen_MouseLeave);
            this.picStretchScreen.Click += new System.EventHandler(this.picStretchScreen_Click);
            this.picStretchScreen.MouseHover += new System.EventHandler(this.picStretchScreen_MouseHover);
            // 
            // picNormalScreen
            // 
            this.picNormalScreen.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picNormalScreen, "picNormalScreen");
            this.picNormalScreen.Image = global::Melvizo.Properties.Resources.small_normal_screen_1;
            this.picNormalScreen.ImageClick = global::Melvizo.Properties.Resources.small_normal_fullscreen_1_rollover;
            this.picNormalScreen.ImageHover = global::Melvizo.Properties.Resources.small_normal_fullscreen_1_rollover;
            this.picNormalScreen.ImageLeave = global::Melvizo.Properties.Resources.small_normal_screen_1;
            this.picNormalScreen.Name = "picNormalScreen";
            this.picNormalScreen.TabStop = false;
            this.toolTip.SetToolTip(this.picNormalScreen, resources.GetString("picNormalScreen.ToolTip"));
            this.picNormalScreen.Click += new System.EventHandler(this.picNormalScreen_Click);
            // 
            // networkQualityControl
            // 
            resources.ApplyResources(this.networkQualityControl, "networkQualityControl");
            this.networkQualityControl.BackColor = System.Drawing.Color.Transparent;
            this.networkQualityControl.ImageClick = null;
            this.networkQualityControl.ImageHover = null;
            this.networkQualityControl.ImageLeave = null;
            this.networkQualityControl.Name = "networkQualityControl";
            this.networkQualityControl.TabStop = false;
            this.toolTip.SetToolTip(this.networkQualityControl, resources.GetString("networkQualityControl.ToolTip"));
            this.networkQualityControl.Click += new System.EventHandler(this.networkQualityControl_Click);
            // 
            // picHangUp
            // 
            resources.ApplyResources(this.picHangUp, "picHangUp");
            this.picHangUp.BackColor = System.Drawing.Color.Transparent;
            this.picHangUp.Image = Strings.PIC_END_CALL;
            this.picHangUp.ImageClick = Strings.PIC_END_CALL_MOUSEOVER;
            this.picHangUp.ImageHover = Strings.PIC_END_CALL_MOUSEOVER;
            this.picHangUp.ImageLeave = Strings.PIC_END_CALL;
            this.picHangUp.Name = "picHangUp";
            this.picHangUp.TabStop = false;
            this.toolTip.SetToolTip(this.picHangUp, resources.GetString("picHangUp.ToolTip"));
            this.picHangUp.Click += new System.EventHandler(this.picHangUp_Click);
            // 
            // picHold
            // 
            resources.ApplyResources(this.picHold, "picHold");
            this.picHold.BackColor = System.Drawing.Color.Transparent;
            this.picHold.Image = global::Melvizo.Properties.Resources.small_hold;
            this.picHold.ImageClick = global::Melvizo.Properties.Resources.small_hold_rollover;
            this.picHold.ImageHover = global::Melvizo.Properties.Resources.small_hold_rollover;
            this.picHold.ImageLeave = global::Melvizo.Properties.Resources.small_hold;
            this.picHold.Name = "picHold";
            this.picHold.TabStop = false;
            this.toolTip.SetToolTip(this.picHold, resources.GetString("picHold.ToolTip"));
            this.picHold.Click += new System.EventHandler(this.picHold_Click);
            // 
            // picMute
            // 
            resources.ApplyResources(this.picMute, "picMute");
            this.picMute.BackColor = System.Drawing.Color.Transparent;
            this.picMute.BackgroundImage = global::Melvizo.Properties.Resources.mute;
            this.picMute.ImageClick = null;
            this.picMute.ImageHover = null;
            this.picMute.ImageLeave = null;
            this.picMute.Name = "picMute";
            this.picMute.TabStop = false;
            this.toolTip.SetToolTip(this.picMute, resources.GetString("picMute.ToolTip"));
            this.picMute.MouseLeave += new System.EventHandler(this.picMute_MouseLeave);
            this.picMute.Click += new System.EventHandler(this.picMute_Click);
            this.picMute.MouseHover += new System.EventHandler(this.picMute_MouseHover);
            // 
            // picBuddyRequest
            // 
            resources.ApplyResources(this.picBuddyRequest, "picBuddyRequest");
            this.picBuddyRequest.BackColor = System.Drawing.Color.Transparent;
            this.picBuddyRequest.BackgroundImage = global::Melvizo.Properties.Resources.addcontact1;
            this.picBuddyRequest.Image = global::Melvizo.Properties.Resources.addcontact1;
            this.picBuddyRequest.ImageClick = global::Melvizo.Properties.Resources.addcontact_onclick;
            this.picBuddyRequest.ImageHover = global::Melvizo.Properties.Resources.addcontact_onclick;
            this.picBuddyRequest.ImageLeave = global::Melvizo.Properties.Resources.addcontact1;
            this.picBuddyRequest.Name = "picBuddyRequest";
            this.picBuddyRequest.TabStop = false;
            this.toolTip.SetToolTip(this.picBuddyRequest, resources.GetString("picBuddyRequest.ToolTip"));
            this.picBuddyRequest.Click += new System.EventHandler(this.picBuddyRequest_Click);
            // 
            // hideCursorTimer
            // 
            this.hideCursorTimer.Interval = 5000;
            this.hideCursorTimer.Tick += new System.EventHandler(this.hideCirsorTimer_Tick);
            // 
            // buddyRequestTimer
            // 
            this.buddyRequestTimer.Interval = 500;
            this.buddyRequestTimer.Tick += new System.EventHandler(this.buddyRequestTimer_Tick);
            // 
            // pnlControls
            // 
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.BackColor = System.Drawing.SystemColors.Control;
            this.pnlControls.BackgroundImage = global::Melvizo.Properties.Resources.video_fullscreen_bg;
            this.pnlControls.Controls.Add(this.pnlScreenOptions);
            this.pnlControls.Controls.Add(this.pnlMediaSlider);
            this.pnlControls.Controls.Add(this.pnlMuteHold);
            this.pnlControls.Controls.Add(this.picBuddyRequest);
            this.pnlControls.DoubleBufferingOn = true;
            this.pnlControls.Name = "pnlControls";
            // 
            // pnlScreenOptions
            // 
            resources.ApplyResources(this.pnlScreenOptions, "pnlScreenOptions");
            this.pnlScreenOptions.BackColor = System.Drawing.Color.Transparent;
            this.pnlScreenOptions.Controls.Add(this.picStretchScreen);
            this.pnlScreenOptions.Controls.Add(this.picNormalScreen);
            this.pnlScreenOptions.DoubleBufferingOn = false;
            this.pnlScreenOptions.Name = "pnlScreenOptions";
            // 
            // pnlMediaSlider
            // 
            resources.ApplyResources(this.pnlMediaSlider, "pnlMediaSlider");
            this.pnlMediaSlider.BackColor = System.Drawing.Color.Transparent;
            this.pnlMediaSlider.Controls.Add(this.picSound);
            this.pnlMediaSlider.Controls.Add(this.myMediaSlider);
            this.pnlMediaSlider.Controls.Add(this.networkQualityControl);
            this.pnlMediaSlider.DoubleBufferingOn = false;
            this.pnlMediaSlider.Name = "pnlMediaSlider";
            // 
            // picSound
            // 
            resources.ApplyResources(this.picSound, "picSound");
            this.picSound.BackColor = System.Drawing.Color.Transparent;
            this.picSound.Image = global::Melvizo.Properties.Resources.sound1;
            this.picSound.ImageClick = null;
            this.picSound.ImageHover = null;
            this.picSound.ImageLeave = null;
            this.picSound.Name = "picSound";
            this.picSound.TabStop = false;
            // 
            // myMediaSlider
            // 
            this.myMediaSlider.Animated = false;
            this.myMediaSlider.AnimationSize = 0.2F;
            this.myMediaSlider.AnimationSpeed = MediaSlider.MediaSlider.AnimateSpeed.Normal;
            resources.ApplyResources(this.myMediaSlider, "myMediaSlider");
            this.myMediaSlider.BackColor = System.Drawing.SystemColors.GrayText;
            this.myMediaSlider.BackGroundImage = null;
            this.myMediaSlider.ButtonAccentColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.myMediaSlider.ButtonBorderColor = System.Drawing.Color.Black;
            this.myMediaSlider.ButtonColor = System.Drawing.Color.Black;
            this.myMediaSlider.ButtonCornerRadius = ((uint)(6u));
            this.myMediaSlider.ButtonSize = new System.Drawing.Size(12, 12);
            this.myMediaSlider.ButtonStyle = MediaSlider.MediaSlider.ButtonType.Round;
            this.myMediaSlider.ContextMenuStrip = null;
            this.myMediaSlider.LargeChange = 2;
            this.myMediaSlider.Maximum = 100;
            this.myMediaSlider.Minimum = 0;
            this.myMediaSlider.Name = "myMediaSlider";
            this.myMediaSlider.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.myMediaSlider.ShowButtonOnHover = false;
            this.myMediaSlider.SliderFlyOut = MediaSlider.MediaSlider.FlyOutStyle.None;
            this.myMediaSlider.SmallChange = 1;
            this.myMediaSlider.SmoothScrolling = false;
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
            this.myMediaSlider.MouseClick += new System.Windows.Forms.MouseEventHandler(this.myMediaSlider_MouseClick);
            // 
            // pnlMuteHold
            // 
            resources.ApplyResources(this.pnlMuteHold, "pnlMuteHold");
            this.pnlMuteHold.BackColor = System.Drawing.Color.Transparent;
            this.pnlMuteHold.Controls.Add(this.picHangUp);
            this.pnlMuteHold.Controls.Add(this.picHold);
            this.pnlMuteHold.Controls.Add(this.picMute);
            this.pnlMuteHold.DoubleBufferingOn = false;
            this.pnlMuteHold.Name = "pnlMuteHold";
            // 
            // pnlBuddyVideo
            // 
            resources.ApplyResources(this.pnlBuddyVideo, "pnlBuddyVideo");
            this.pnlBuddyVideo.BackColor = System.Drawing.Color.Black;
            this.pnlBuddyVideo.Controls.Add(this.pnlMyVideo);
            this.pnlBuddyVideo.DoubleBufferingOn = false;
            this.pnlBuddyVideo.Name = "pnlBuddyVideo";
            this.pnlBuddyVideo.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pnlBuddyVideo_PreviewKeyDown);
            this.pnlBuddyVideo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlBuddyVideo_MouseMove);
            this.pnlBuddyVideo.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlBuddyVideo_MouseDoubleClick);
            // 
            // pnlMyVideo
            // 
            resources.ApplyResources(this.pnlMyVideo, "pnlMyVideo");
            this.pnlMyVideo.BackColor = System.Drawing.Color.Black;
            this.pnlMyVideo.DoubleBufferingOn = false;
            this.pnlMyVideo.Name = "pnlMyVideo";
            // 
            // FullscreenChat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlControls);
            this.Controls.Add(this.pnlBuddyVideo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FullscreenChat";
            this.TransparencyKey = System.Drawing.Color.Pink;
            this.Load += new System.EventHandler(this.FullscreenChat_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picStretchScreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNormalScreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkQualityControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHangUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBuddyRequest)).EndInit();
            this.pnlControls.ResumeLayout(false);
            this.pnlScreenOptions.ResumeLayout(false);
            this.pnlMediaSlider.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSound)).EndInit();
            this.pnlMuteHold.ResumeLayout(false);
            this.pnlMuteHold.PerformLayout();
            this.pnlBuddyVideo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private UserControls.MyPanel pnlBuddyVideo;
        private UserControls.MyPanel pnlMyVideo;
        private UserControls.PicBox picHold;
        private UserControls.PicBox picMute;
        private UserControls.PicBox picNormalScreen;
        private UserControls.PicBox picBuddyRequest;
        private MediaSlider.MediaSlider myMediaSlider;
        private UserControls.MyPanel pnlControls;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Timer hideCursorTimer;
        private System.Windows.Forms.Timer buddyRequestTimer;
        private UserControls.PicBox picSound;
        private UserControls.PicBox networkQualityControl;
        private UserControls.MyPanel pnlMediaSlider;
        private UserControls.MyPanel pnlMuteHold;
        private UserControls.PicBox picHangUp;
        private UserControls.MyPanel pnlScreenOptions;
        private UserControls.PicBox picStretchScreen;
    }
}
