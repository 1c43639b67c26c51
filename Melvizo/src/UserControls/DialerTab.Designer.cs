namespace Melvizo.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Media;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Melvizo.Forms;
    using Melvizo.Core;
    using Melvizo.Properties;

    public class DialerTab : UserControl
    {
        IContainer components;

        PicBox PicHostory;

        PicBox PicHold;

        PicBox PicMute;

        MyPanel PnlMainContainer;

        PicBox PicBoxHash;

        PicBox PicBox0;

        PicBox PicBoxStar;

        PicBox PicBox9;

        PicBox PicBox8;

        PicBox PicBox7;

        PicBox PicBox6;

        PicBox PicBox5;

        PicBox PicBox4;

        PicBox PicBox3;

        PicBox PicBox2;

        PicBox PicBox1;

        PicBox PicBoxEndCall;

        PicBox PicBoxMakeCall;

        PictureBox picTextBoxContainer;

        PictureBox picC;

        PictureBox networkQualityControl;

        TextBox txtcallnumber;

        Label lblHold;

        Label lblMute;

        Label lblHistory;

        Label lblCallState;

        Timer CallTimer;

        Timer ClearDetailsTimer;

        MediaSlider.MediaSlider myMediaSlider;

        ToolTip toolTip;

        Buddy m_callBuddy;

        SoundPlayer m_DTMFTone;

        NetworkQualityDetailsForm m_networkQualityDetailsForm;

        ChannelInfo m_audioChannelInfo;

        ChannelInfo m_videoChannelInfo;
        
        double m_fractionLost;
        Button btnDisconnectSIP;
        [DllImport("user32.dll", EntryPoint = "HideCaret")]
        static extern bool HideCaret(IntPtr hWnd);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialerTab));
            this.CallTimer = new System.Windows.Forms.Timer(this.components);
            this.ClearDetailsTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblHistory = new System.Windows.Forms.Label();
            this.lblHold = new System.Windows.Forms.Label();
            this.lblMute = new System.Windows.Forms.Label();
            this.PnlMainContainer = new Melvizo.UserControls.MyPanel();
            this.btnDisconnectSIP = new System.Windows.Forms.Button();
            this.networkQualityControl = new System.Windows.Forms.PictureBox();
            this.picC = new System.Windows.Forms.PictureBox();
            this.myMediaSlider = new MediaSlider.MediaSlider();
            this.PicBoxHash = new Melvizo.UserControls.PicBox();
            this.txtcallnumber = new System.Windows.Forms.TextBox();
            this.picTextBoxContainer = new System.Windows.Forms.PictureBox();
            this.lblCallState = new System.Windows.Forms.Label();
            this.PicBoxEndCall = new Melvizo.UserControls.PicBox();
            this.PicBoxMakeCall = new Melvizo.UserControls.PicBox();
            this.PicBox0 = new Melvizo.UserControls.PicBox();
            this.PicBoxStar = new Melvizo.UserControls.PicBox();
            this.PicBox9 = new Melvizo.UserControls.PicBox();
            this.PicBox8 = new Melvizo.UserControls.PicBox();
            this.PicBox7 = new Melvizo.UserControls.PicBox();
            this.PicBox6 = new Melvizo.UserControls.PicBox();
            this.PicBox5 = new Melvizo.UserControls.PicBox();
            this.PicBox4 = new Melvizo.UserControls.PicBox();
            this.PicBox3 = new Melvizo.UserControls.PicBox();
            this.PicBox2 = new Melvizo.UserControls.PicBox();
            this.PicBox1 = new Melvizo.UserControls.PicBox();
            this.PicHostory = new Melvizo.UserControls.PicBox();
            this.PicHold = new Melvizo.UserControls.PicBox();
            this.PicMute = new Melvizo.UserControls.PicBox();
            this.PnlMainContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.networkQualityControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxHash)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTextBoxContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxEndCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxMakeCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxStar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicHostory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicHold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicMute)).BeginInit();
            this.SuspendLayout();
            // 
            // CallTimer
            // 
            this.CallTimer.Interval = 1000;
            this.CallTimer.Tick += new System.EventHandler(this.CallTimer_Tick);
            // 
            // ClearDetailsTimer
            // 
            this.ClearDetailsTimer.Interval = 300;
            this.ClearDetailsTimer.Tick += new System.EventHandler(this.ClearDetailsTimer_Tick);
            // 
            // lblHistory
            // 
            resources.ApplyResources(this.lblHistory, "lblHistory");
            this.lblHistory.ForeColor = System.Drawing.Color.DimGray;
            this.lblHistory.Name = "lblHistory";
            this.lblHistory.Click += new System.EventHandler(this.lblHistory_Click);
            // 
            // lblHold
            // 
            resources.ApplyResources(this.lblHold, "lblHold");
            this.lblHold.ForeColor = System.Drawing.Color.DimGray;
            this.lblHold.Name = "lblHold";
            this.lblHold.Click += new System.EventHandler(this.lblHold_Click);
            // 
            // lblMute
            // 
            resources.ApplyResources(this.lblMute, "lblMute");
            this.lblMute.ForeColor = System.Drawing.Color.DimGray;
            this.lblMute.Name = "lblMute";
            this.lblMute.Click += new System.EventHandler(this.lblMute_Click);
            // 
            // PnlMainContainer
            // 
            resources.ApplyResources(this.PnlMainContainer, "PnlMainContainer");
            this.PnlMainContainer.BackgroundImage = global::Melvizo.Properties.Resources.phonenumbers;
            this.PnlMainContainer.Controls.Add(this.btnDisconnectSIP);
            this.PnlMainContainer.Controls.Add(this.networkQualityControl);
            this.PnlMainContainer.Controls.Add(this.picC);
            this.PnlMainContainer.Controls.Add(this.myMediaSlider);
            this.PnlMainContainer.Controls.Add(this.PicBoxHash);
            this.PnlMainContainer.Controls.Add(this.txtcallnumber);
            this.PnlMainContainer.Controls.Add(this.picTextBoxContainer);
            this.PnlMainContainer.Controls.Add(this.lblCallState);
            this.PnlMainContainer.Controls.Add(this.PicBoxEndCall);
            this.PnlMainContainer.Controls.Add(this.PicBoxMakeCall);
            this.PnlMainContainer.Controls.Add(this.PicBox0);
            this.PnlMainContainer.Controls.Add(this.PicBoxStar);
            this.PnlMainContainer.Controls.Add(this.PicBox9);
            this.PnlMainContainer.Controls.Add(this.PicBox8);
            this.PnlMainContainer.Controls.Add(this.PicBox7);
            this.PnlMainContainer.Controls.Add(this.PicBox6);
            this.PnlMainContainer.Controls.Add(this.PicBox5);
            this.PnlMainContainer.Controls.Add(this.PicBox4);
            this.PnlMainContainer.Controls.Add(this.PicBox3);
            this.PnlMainContainer.Controls.Add(this.PicBox2);
            this.PnlMainContainer.Controls.Add(this.PicBox1);
            this.PnlMainContainer.DoubleBufferingOn = true;
            this.PnlMainContainer.Name = "PnlMainContainer";
            // 
            // btnDisconnectSIP
            // 
            resources.ApplyResources(this.btnDisconnectSIP, "btnDisconnectSIP");
            this.btnDisconnectSIP.ForeColor = System.Drawing.Color.Black;
            this.btnDisconnectSIP.Name = "btnDisconnectSIP";
            this.btnDisconnectSIP.UseVisualStyleBackColor = true;
            this.btnDisconnectSIP.Click += new System.EventHandler(this.btnDisconnectSIP_Click);
            // 
            // networkQualityControl
            // 
            resources.ApplyResources(this.networkQualityControl, "networkQualityControl");
            this.networkQualityControl.BackColor = System.Drawing.Color.White;
            this.networkQualityControl.Name = "networkQualityControl";
            this.networkQualityControl.TabStop = false;
            this.toolTip.SetToolTip(this.networkQualityControl, resources.GetString("networkQualityControl.ToolTip"));
            this.networkQualityControl.Click += new System.EventHandler(this.networkQualityControl_Click);
            // 
            // picC
            // 
            resources.ApplyResources(this.picC, "picC");
            this.picC.Image = global::Melvizo.Properties.Resources.c;
            this.picC.Name = "picC";
            this.picC.TabStop = false;
            this.picC.MouseLeave += new System.EventHandler(this.picC_MouseLeave);
            this.picC.Click += new System.EventHandler(this.picC_Click);
            this.picC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picC_MouseDown);
            this.picC.MouseHover += new System.EventHandler(this.picC_MouseHover);
            this.picC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picC_MouseUp);
            // 
            // myMediaSlider
            // 
            this.myMediaSlider.Animated = false;
            this.myMediaSlider.AnimationSize = 0.2F;
            this.myMediaSlider.AnimationSpeed = MediaSlider.MediaSlider.AnimateSpeed.Normal;
            resources.ApplyResources(this.myMediaSlider, "myMediaSlider");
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
            this.myMediaSlider.Maximum = 100;
            this.myMediaSlider.Minimum = 0;
            this.myMediaSlider.Name = "myMediaSlider";
            this.myMediaSlider.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.myMediaSlider.ShowButtonOnHover = false;
            this.myMediaSlider.SliderFlyOut = MediaSlider.MediaSlider.FlyOutStyle.None;
            this.myMediaSlider.SmallChange = 1;
            this.myMediaSlider.SmoothScrolling = true;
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
            // PicBoxHash
            // 
            resources.ApplyResources(this.PicBoxHash, "PicBoxHash");
            this.PicBoxHash.Image = global::Melvizo.Properties.Resources.n__;
            this.PicBoxHash.ImageClick = global::Melvizo.Properties.Resources.n___3;
            this.PicBoxHash.ImageHover = global::Melvizo.Properties.Resources.n___2;
            this.PicBoxHash.ImageLeave = global::Melvizo.Properties.Resources.n__;
            this.PicBoxHash.Name = "PicBoxHash";
            this.PicBoxHash.TabStop = false;
            this.PicBoxHash.Tag = "#";
            this.PicBoxHash.Click += new System.EventHandler(this.PicBoxHash_Click);
            // 
            // txtcallnumber
            // 
            resources.ApplyResources(this.txtcallnumber, "txtcallnumber");
            this.txtcallnumber.BackColor = System.Drawing.Color.Honeydew;
            this.txtcallnumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtcallnumber.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtcallnumber.Name = "txtcallnumber";
            this.txtcallnumber.TextChanged += new System.EventHandler(this.txtcallnumber_TextChanged);
            this.txtcallnumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtcallnumber_KeyPress);
            // 
            // picTextBoxContainer
            // 
            resources.ApplyResources(this.picTextBoxContainer, "picTextBoxContainer");
            this.picTextBoxContainer.BackColor = System.Drawing.Color.Honeydew;
            this.picTextBoxContainer.Image = global::Melvizo.Properties.Resources.phonenumper;
            this.picTextBoxContainer.Name = "picTextBoxContainer";
            this.picTextBoxContainer.TabStop = false;
            // 
            // lblCallState
            // 
            resources.ApplyResources(this.lblCallState, "lblCallState");
            this.lblCallState.BackColor = System.Drawing.Color.White;
            this.lblCallState.ForeColor = System.Drawing.Color.Black;
            this.lblCallState.MaximumSize = new System.Drawing.Size(800, 20);
            this.lblCallState.Name = "lblCallState";
            // 
            // PicBoxEndCall
            // 
            resources.ApplyResources(this.PicBoxEndCall, "PicBoxEndCall");
            this.PicBoxEndCall.BackColor = System.Drawing.Color.White;
            this.PicBoxEndCall.ImageClick = ((System.Drawing.Bitmap)(resources.GetObject("PicBoxEndCall.ImageClick")));
            this.PicBoxEndCall.ImageHover = ((System.Drawing.Bitmap)(resources.GetObject("PicBoxEndCall.ImageHover")));
            this.PicBoxEndCall.ImageLeave = ((System.Drawing.Bitmap)(resources.GetObject("PicBoxEndCall.ImageLeave")));
            this.PicBoxEndCall.Name = "PicBoxEndCall";
            this.PicBoxEndCall.TabStop = false;
            this.PicBoxEndCall.Click += new System.EventHandler(this.PicBoxEndCall_Click);
            // 
            // PicBoxMakeCall
            // 
            resources.ApplyResources(this.PicBoxMakeCall, "PicBoxMakeCall");
            this.PicBoxMakeCall.BackColor = System.Drawing.Color.White;
            this.PicBoxMakeCall.Image = global::Melvizo.Properties.Resources.call1;
            this.PicBoxMakeCall.ImageClick = global::Melvizo.Properties.Resources.call_mouseover;
            this.PicBoxMakeCall.ImageHover = global::Melvizo.Properties.Resources.call_mouseover;
            this.PicBoxMakeCall.ImageLeave = global::Melvizo.Properties.Resources.call1;
            this.PicBoxMakeCall.Name = "PicBoxMakeCall";
            this.PicBoxMakeCall.TabStop = false;
            this.PicBoxMakeCall.Click += new System.EventHandler(this.PicBoxMakeCall_Click);
            // 
            // PicBox0
            // 
            resources.ApplyResources(this.PicBox0, "PicBox0");
            this.PicBox0.Image = global::Melvizo.Properties.Resources.n0;
            this.PicBox0.ImageClick = global::Melvizo.Properties.Resources.n0_3;
            this.PicBox0.ImageHover = global::Melvizo.Properties.Resources.n0_2;
            this.PicBox0.ImageLeave = global::Melvizo.Properties.Resources.n0;
            this.PicBox0.Name = "PicBox0";
            this.PicBox0.TabStop = false;
            this.PicBox0.Tag = "0";
            this.PicBox0.Click += new System.EventHandler(this.PicBox0_Click);
            // 
            // PicBoxStar
            // 
            resources.ApplyResources(this.PicBoxStar, "PicBoxStar");
            this.PicBoxStar.Image = global::Melvizo.Properties.Resources.n_star;
            this.PicBoxStar.ImageClick = global::Melvizo.Properties.Resources.n_star_3;
            this.PicBoxStar.ImageHover = global::Melvizo.Properties.Resources.n_star_2;
            this.PicBoxStar.ImageLeave = global::Melvizo.Properties.Resources.n_star;
            this.PicBoxStar.Name = "PicBoxStar";
            this.PicBoxStar.TabStop = false;
            this.PicBoxStar.Tag = "*";
            this.PicBoxStar.Click += new System.EventHandler(this.PicBoxStar_Click);
            // 
            // PicBox9
            // 
            resources.ApplyResources(this.PicBox9, "PicBox9");
            this.PicBox9.Image = global::Melvizo.Properties.Resources.n9;
            this.PicBox9.ImageClick = global::Melvizo.Properties.Resources.n9_3;
            this.PicBox9.ImageHover = global::Melvizo.Properties.Resources.n9_2;
            this.PicBox9.ImageLeave = global::Melvizo.Properties.Resources.n9;
            this.PicBox9.Name = "PicBox9";
            this.PicBox9.TabStop = false;
            this.PicBox9.Tag = "9";
            this.PicBox9.Click += new System.EventHandler(this.PicBox9_Click);
            // 
            // PicBox8
            // 
            resources.ApplyResources(this.PicBox8, "PicBox8");
            this.PicBox8.Image = global::Melvizo.Properties.Resources.n8;
            this.PicBox8.ImageClick = global::Melvizo.Properties.Resources.n8_3;
            this.PicBox8.ImageHover = global::Melvizo.Properties.Resources.n8_2;
            this.PicBox8.ImageLeave = global::Melvizo.Properties.Resources.n8;
            this.PicBox8.Name = "PicBox8";
            this.PicBox8.TabStop = false;
            this.PicBox8.Tag = "8";
            this.PicBox8.Click += new System.EventHandler(this.PicBox8_Click);
            // 
            // PicBox7
            // 
            resources.ApplyResources(this.PicBox7, "PicBox7");
            this.PicBox7.Image = global::Melvizo.Properties.Resources.n7;
            this.PicBox7.ImageClick = global::Melvizo.Properties.Resources.n7_3;
            this.PicBox7.ImageHover = global::Melvizo.Properties.Resources.n7_2;
            this.PicBox7.ImageLeave = global::Melvizo.Properties.Resources.n7;
            this.PicBox7.Name = "PicBox7";
            this.PicBox7.TabStop = false;
            this.PicBox7.Tag = "7";
            this.PicBox7.Click += new System.EventHandler(this.PicBox7_Click);
            // 
            // PicBox6
            // 
            resources.ApplyResources(this.PicBox6, "PicBox6");
            this.PicBox6.Image = global::Melvizo.Properties.Resources.n6;
            this.PicBox6.ImageClick = global::Melvizo.Properties.Resources.n6_3;
            this.PicBox6.ImageHover = global::Melvizo.Properties.Resources.n6_2;
            this.PicBox6.ImageLeave = global::Melvizo.Properties.Resources.n6;
            this.PicBox6.Name = "PicBox6";
            this.PicBox6.TabStop = false;
            this.PicBox6.Tag = "6";
            this.PicBox6.Click += new System.EventHandler(this.PicBox6_Click);
            // 
            // PicBox5
            // 
            resources.ApplyResources(this.PicBox5, "PicBox5");
            this.PicBox5.Image = global::Melvizo.Properties.Resources.n5;
            this.PicBox5.ImageClick = global::Melvizo.Properties.Resources.n5_3;
            this.PicBox5.ImageHover = global::Melvizo.Properties.Resources.n5_2;
            this.PicBox5.ImageLeave = global::Melvizo.Properties.Resources.n5;
            this.PicBox5.Name = "PicBox5";
            this.PicBox5.TabStop = false;
            this.PicBox5.Tag = "5";
            this.PicBox5.Click += new System.EventHandler(this.PicBox5_Click);
            // 
            // PicBox4
            // 
            resources.ApplyResources(this.PicBox4, "PicBox4");
            this.PicBox4.Image = global::Melvizo.Properties.Resources.n4;
            this.PicBox4.ImageClick = global::Melvizo.Properties.Resources.n4_3;
            this.PicBox4.ImageHover = global::Melvizo.Properties.Resources.n4_2;
            this.PicBox4.ImageLeave = global::Melvizo.Properties.Resources.n4;
            this.PicBox4.Name = "PicBox4";
            this.PicBox4.TabStop = false;
            this.PicBox4.Tag = "4";
            this.PicBox4.Click += new System.EventHandler(this.PicBox4_Click);
            // 
            // PicBox3
            // 
            resources.ApplyResources(this.PicBox3, "PicBox3");
            this.PicBox3.Image = global::Melvizo.Properties.Resources.n3;
            this.PicBox3.ImageClick = global::Melvizo.Properties.Resources.n3_3;
            this.PicBox3.ImageHover = global::Melvizo.Properties.Resources.n3_2;
            this.PicBox3.ImageLeave = global::Melvizo.Properties.Resources.n3;
            this.PicBox3.Name = "PicBox3";
            this.PicBox3.TabStop = false;
            this.PicBox3.Tag = "3";
            this.PicBox3.Click += new System.EventHandler(this.PicBox3_Click);
            // 
            // PicBox2
            // 
            resources.ApplyResources(this.PicBox2, "PicBox2");
            this.PicBox2.Image = global::Melvizo.Properties.Resources.n2;
            this.PicBox2.ImageClick = global::Melvizo.Properties.Resources.n2_3;
            this.PicBox2.ImageHover = global::Melvizo.Properties.Resources.n2_2;
            this.PicBox2.ImageLeave = global::Melvizo.Properties.Resources.n2;
            this.PicBox2.Name = "PicBox2";
            this.PicBox2.TabStop = false;
            this.PicBox2.Tag = "2";
            this.PicBox2.Click += new System.EventHandler(this.PicBox2_Click);
            // 
            // PicBox1
            // 
            resources.ApplyResources(this.PicBox1, "PicBox1");
            this.PicBox1.Image = global::Melvizo.Properties.Resources.n1;
            this.PicBox1.ImageClick = global::Melvizo.Properties.Resources.n1_3;
            this.PicBox1.ImageHover = global::Melvizo.Properties.Resources.n1_2;
            this.PicBox1.ImageLeave = global::Melvizo.Properties.Resources.n1;
            this.PicBox1.Name = "PicBox1";
            this.PicBox1.TabStop = false;
            this.PicBox1.Tag = "1";
            this.PicBox1.Click += new System.EventHandler(this.PicBox1_Click);
            // 
            // PicHostory
            // 
            resources.ApplyResources(this.PicHostory, "PicHostory");
            this.PicHostory.Image = global::Melvizo.Properties.Resources.history1;
            this.PicHostory.ImageClick = global::Melvizo.Properties.Resources.history_onclick;
            this.PicHostory.ImageHover = global::Melvizo.Properties.Resources.history_mousover;
            this.PicHostory.ImageLeave = global::Melvizo.Properties.Resources.history1;
            this.PicHostory.Name = "PicHostory";
            this.PicHostory.TabStop = false;
            this.PicHostory.Click += new System.EventHandler(this.PicHostory_Click);
            // 
            // PicHold
            // 
            resources.ApplyResources(this.PicHold, "PicHold");
            this.PicHold.Image = global::Melvizo.Properties.Resources.hold1;
            this.PicHold.ImageClick = null;
            this.PicHold.ImageHover = null;
            this.PicHold.ImageLeave = null;
            this.PicHold.Name = "PicHold";
            this.PicHold.TabStop = false;
            this.PicHold.MouseLeave += new System.EventHandler(this.PicHold_MouseLeave);
            this.PicHold.Click += new System.EventHandler(this.PicHold_Click);
            this.PicHold.MouseHover += new System.EventHandler(this.PicHold_MouseHover);
            this.PicHold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PicHold_MouseUp);
            // 
            // PicMute
            // 
            resources.ApplyResources(this.PicMute, "PicMute");
            this.PicMute.Image = global::Melvizo.Properties.Resources.phone_mute1;
            this.PicMute.ImageClick = null;
            this.PicMute.ImageHover = null;
            this.PicMute.ImageLeave = null;
            this.PicMute.Name = "PicMute";
            this.PicMute.TabStop = false;
            this.PicMute.MouseLeave += new System.EventHandler(this.PicBoxMute_MouseLeave);
            this.PicMute.Click += new System.EventHandler(this.PicBoxMute_Click);
            this.PicMute.MouseHover += new System.EventHandler(this.PicBoxMute_MouseHover);
            this.PicMute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PicBoxMute_MouseUp);
            // 
            // DialerTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.PnlMainContainer);
            this.Controls.Add(this.lblMute);
            this.Controls.Add(this.lblHold);
            this.Controls.Add(this.lblHistory);
            this.Controls.Add(this.PicMute);
            this.Controls.Add(this.PicHold);
            this.Controls.Add(this.PicHostory);
            this.DoubleBuffered = true;
            this.Name = "DialerTab";
            this.PnlMainContainer.ResumeLayout(false);
            this.PnlMainContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.networkQualityControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxHash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTextBoxContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxEndCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxMakeCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxStar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicHostory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicHold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicMute)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public DialerTab()
        {
            this.InitializeComponent();
            this.m_DTMFTone = new SoundPlayer();
            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            this.myMediaSlider.Value = MainApp.m_mainApp.GetAudioVideoVolume();
            this.ResetChannelQualityStats();
        }

        void PicBoxMakeCall_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(this.txtcallnumber.Text))
            {
                AddressBookForm.GetAdressBookForm();
                return;
            }

            string callNumber = this.txtcallnumber.Text;
            if (this.m_callBuddy != null && this.m_callBuddy.IsCallInactive == false)
            {
                return;
            }

            if (callNumber.StartsWith("00", StringComparison.Ordinal) || callNumber.StartsWith("+", StringComparison.Ordinal))
            {
                this.MakeSipCall(callNumber);
                this.txtcallnumber.Enabled = false;
            }
            else
            {
                MessageBox.Show(
                    "Please add 00 before the number if you want to make the call",
                    String.Empty,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        void PicBoxEndCall_Click(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                MainApp.m_mainApp.HangUp(this.m_callBuddy.GetBuddyId());
                this.SetHoldImage();
            }
            else if (this.txtcallnumber.Enabled)
            {
                if (this.txtcallnumber.Enabled)
                {
                    this.txtcallnumber.Clear();
                }
            }
        }

        void PicHold_Click(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallInactive == false)
                {
                    if (this.m_callBuddy.IsCallOnhold == false)
                    {
                        Jid jid = this.m_callBuddy.GetBuddyId();
                        Jid sipJid = MainApp.m_mainApp.GetSIPServer();
                        if (null != sipJid && jid.BareEquals(sipJid))
                        {
                            jid = sipJid;
                        }

                        MainApp.m_mainApp.HoldCall(jid);
                        this.PicHold.Image = Melvizo.Properties.Resources.hold_onclick;
                        this.lblHold.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_RESUME");
                    }
                    else
                    {
                        MainApp.m_mainApp.MakeCall(this.m_callBuddy, AudioVideoSessionType.EAudio);
                        this.PicHold.Image = Melvizo.Properties.Resources.hold1;
                        this.lblHold.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_HOLD");
                    }
                }
            }
        }

        void MakeSipCall(string callNumber)
        {
            Jid sipJid = MainApp.m_mainApp.GetSIPServer();
            if (null == sipJid)
            {
                return;
            }

            Buddy sipBuddy = MainApp.m_mainApp.BuddyStore.GetBuddy(sipJid);
            if (null == sipBuddy)
            {
                return;
            }

            sipBuddy.SipPhoneNo = callNumber;
            MainApp.m_mainApp.MakeSIPCall(callNumber);
        }

        public void SetJid(Jid jid)
        {
            if (null == jid)
            {
                this.m_callBuddy = null;

                //Reset Network quality
                this.ResetChannelQualityStats();
                return;
            }

            Buddy buddy = MainApp.m_mainApp.BuddyStore.GetBuddy(jid);
            if (null == buddy)
            {
                return;
            }
            else
            {
                this.m_callBuddy = buddy;
                if (null != this.m_networkQualityDetailsForm && false == this.m_networkQualityDetailsForm.IsDisposed)
                {
                    this.m_networkQualityDetailsForm.ChangeStatBuddy(buddy);
                }
            }
        }

        public void SetCallState(string callText)
        {
            this.lblCallState.Visible = true;
            this.lblCallState.Text = callText;
        }

        public void StopCallTimer()
        {
            this.myMediaSlider.Visible = false;
            this.CallTimer.Stop();
        }

        public void ClearDetailsTimerStart()
        {
            this.ClearDetailsTimer.Start();
        }

        public void StartCallTimer()
        {
            this.lblCallState.Visible = true;
            this.CallTimer.Start();
            this.lblCallState.Location = new System.Drawing.Point(this.myMediaSlider.Location.X + this.myMediaSlider.Width + 30, 300);

            this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
            this.myMediaSlider.Visible = true;
            this.myMediaSlider.Enabled = true;
            this.networkQualityControl.Visible = true;

            if (this.m_networkQualityDetailsForm != null && !m_networkQualityDetailsForm.IsDisposed)
            {
                this.m_networkQualityDetailsForm.StartCallTimer();
            }
        }

        void PicHostory_Click(object sender, EventArgs e)
        {
            CallHistoryForm.GetCallHistoryForm(false);
        }

        void ClearDetailsTimer_Tick(object sender, EventArgs e)
        {
            this.lblCallState.Text = String.Empty;
            this.UpdateDialNumberTextbox(String.Empty);
            
            this.ClearDetailsTimer.Stop();
            this.SetHoldImage();
        }

        void PicHold_MouseLeave(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallOnhold)
                {
                    this.PicHold.Image = Melvizo.Properties.Resources.hold_onclick;
                }
                else
                {
                    this.PicHold.Image = Melvizo.Properties.Resources.hold1;
                }
            }
            else
            {
                this.PicHold.Image = Melvizo.Properties.Resources.hold1;
            }
        }

        void PicBoxMute_MouseLeave(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallMute)
                {
                    this.PicMute.Image = Melvizo.Properties.Resources.phone_mute_onclick;
                }
                else
                {
                    this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
                }
            }
            else
            {
                this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
            }
        }

        void PicBoxMute_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallMute)
                {
                    this.PicMute.Image = Melvizo.Properties.Resources.phone_mute_onclick;
                }
                else
                {
                    this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
                }
            }
            else
            {
                this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
            }
        }

        void PicBoxMute_MouseHover(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallMute)
                {
                    this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
                }
                else
                {
                    this.PicMute.Image = Melvizo.Properties.Resources.phone_mute_onclick;
                }
            }
            else
            {
                this.PicMute.Image = Melvizo.Properties.Resources.phone_mute_mouseover;
            }
        }

        void CallTimer_Tick(object sender, EventArgs e)
        {
            this.lblCallState.Text = this.EndTime();
        }

        public string EndTime()
        {
            if (this.m_callBuddy == null)
            {
                return string.Empty;
            }

            TimeSpan ts = DateTime.Now - this.m_callBuddy.CallStartTime;
            string totalCallTime = (ts.Hours < 10) ? Convert.ToString("0" + ts.Hours) : Convert.ToString(ts.Hours);
            totalCallTime += ":" + ((ts.Minutes < 10) ? Convert.ToString("0" + ts.Minutes) : Convert.ToString(ts.Minutes));
            totalCallTime += ":" + ((ts.Seconds < 10) ? Convert.ToString("0" + ts.Seconds) : Convert.ToString(ts.Seconds));
            return totalCallTime;
        }

        void PicHold_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallOnhold)
                {
                    this.PicHold.Image = Melvizo.Properties.Resources.hold_onclick;
                }
                else
                {
                    this.PicHold.Image = Melvizo.Properties.Resources.hold1;
                }
            }
            else
            {
                this.PicHold.Image = Melvizo.Properties.Resources.hold1;
            }
        }

        void PicHold_MouseHover(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null)
            {
                if (this.m_callBuddy.IsCallOnhold)
                {
                    this.PicHold.Image = Melvizo.Properties.Resources.hold1;
                }
                else
                {
                    this.PicHold.Image = Melvizo.Properties.Resources.hold_onclick;
                }
            }
            else
            {
                this.PicHold.Image = Melvizo.Properties.Resources.hold_mouseover;
            }
        }

        void PicBox1_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);
            this.m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF1;
            this.m_DTMFTone.Play();

            string NumberTag = ((PicBox)sender).Tag.ToString();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox2_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);
            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF2;
            m_DTMFTone.Play();

            string NumberTag = ((PicBox)sender).Tag.ToString();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox3_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF3;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, ((PicBox)sender).Tag.ToString());
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox4_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF4;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, ((PicBox)sender).Tag.ToString());
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox5_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF5;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, ((PicBox)sender).Tag.ToString());
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox6_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF6;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, ((PicBox)sender).Tag.ToString());
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox7_Click(object sender, EventArgs e)
        {
            int index = this.txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF7;
            m_DTMFTone.Play();
            if (txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, ((PicBox)sender).Tag.ToString());
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox8_Click(object sender, EventArgs e)
        {
            int index = this.txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF8;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox9_Click(object sender, EventArgs e)
        {
            int index = this.txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF9;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBoxStar_Click(object sender, EventArgs e)
        {
            int index = this.txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMFS;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBox0_Click(object sender, EventArgs e)
        {
            int index = this.txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF0;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBoxHash_Click(object sender, EventArgs e)
        {
            int index = this.txtcallnumber.SelectionStart;

            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            string NumberTag = ((PicBox)sender).Tag.ToString();

            m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF_;
            m_DTMFTone.Play();
            if (this.txtcallnumber.Enabled)
            {
                txtcallnumber.Text = txtcallnumber.Text.Insert(index, NumberTag);
                txtcallnumber.SelectionStart = index + 1;
            }
            else
            {
                MainApp.m_mainApp.SendMessage(MainApp.m_mainApp.GetSIPServer(), "+" + NumberTag);
            }
        }

        void PicBoxMute_Click(object sender, EventArgs e)
        {
            if (null != this.m_callBuddy)
            {
                if (this.m_callBuddy.IsCallActive)
                {
                    Jid fromJid = this.m_callBuddy.GetBuddyId();
                    Jid sipJid = MainApp.m_mainApp.GetSIPServer();
                    if (null != sipJid && fromJid.BareEquals(sipJid))
                    {
                        fromJid = fromJid.BareJid();
                    }

                    if (this.m_callBuddy.IsCallMute)
                    {
                        MainApp.m_mainApp.UnMuteAudio(fromJid);
                        this.m_callBuddy.SetCallUnmute = true;
                        this.myMediaSlider.Enabled = true;
                    }
                    else
                    {
                        MainApp.m_mainApp.MuteAudio(fromJid);
                        this.m_callBuddy.SetCallMute = true;
                        this.myMediaSlider.Enabled = false;
                    }

                    this.ToggleMuteButtonText();
                }
            }
        }

        void ToggleMuteButtonText()
        {
            if (null != this.m_callBuddy && this.m_callBuddy.IsCallMute)
            {
                this.PicMute.Image = Melvizo.Properties.Resources.phone_mute_onclick;
                this.lblMute.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_UNMUTE");
            }
            else
            {
                this.PicMute.Image = Melvizo.Properties.Resources.phone_mute1;
                this.lblMute.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_MUTE");
            }
        }

        void txtcallnumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);

            if (!this.txtcallnumber.Enabled)
            {
                return;
            }

            switch (e.KeyChar)
            {
                case (char)(13): this.PicBoxMakeCall_Click(sender, e); break;
                case '1':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF1;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '2':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF2;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '3':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF3;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '4':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF4;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '5':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF5;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '6':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF6;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '7':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF7;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '8':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF8;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '9':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF9;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '0':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF0;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '*':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMFS;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
                case '#':
                    m_DTMFTone.Stream = Melvizo.Properties.Resources.DTMF_;
                    m_DTMFTone.Play();
                    txtcallnumber.SelectionStart = txtcallnumber.Text.Length;
                    break;
            }
        }

        public void SetTextboxNumber(Jid buddyNumToShow)
        {
            Jid sipJid = MainApp.m_mainApp.GetSIPServer();
            if (null != sipJid && buddyNumToShow.BareEquals(sipJid))
            {
                Buddy sipBuddy = MainApp.m_mainApp.BuddyStore.GetBuddy(buddyNumToShow);
                if (null != sipBuddy)
                {
                    this.txtcallnumber.Text = sipBuddy.SipPhoneNo;
                }
            }
            else
            {
                this.txtcallnumber.Text = buddyNumToShow.node();
            }

            this.txtcallnumber.Enabled = false;
        }

        public void UpdateDialNumberTextbox(string num)
        {
            if (String.IsNullOrEmpty(num))
            {
                this.txtcallnumber.Clear();
                this.txtcallnumber.Enabled = true;
                return;
            }

            if (this.txtcallnumber.Enabled)
            {
                this.txtcallnumber.Text = num;
                DialerTab.HideCaret(this.txtcallnumber.Handle);
                this.txtcallnumber.SelectionStart = this.txtcallnumber.Text.Length;
            }
        }

        public void SetHoldImage()
        {
            this.PicHold.Image = Melvizo.Properties.Resources.hold1;
            this.lblHold.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_HOLD");
            this.lblMute.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_MUTE");

            if (this.m_callBuddy != null && this.m_callBuddy.IsCallMute == true)
            {
                this.PicMute.Image = Melvizo.Properties.Resources.phone_mute_onclick;
                this.myMediaSlider.Enabled = false;

                this.lblMute.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_UNMUTE");
            }
        }

        void myMediaSlider_ValueChanged(object sender, EventArgs e)
        {
            int volume = MainApp.m_mainApp.GetAudioVideoVolume();
            if (this.myMediaSlider.Value != volume)
            {
                if (this.myMediaSlider.Value > volume + 6 || this.myMediaSlider.Value < volume - 6)
                {
                    MainApp.m_mainApp.SetAudioVideoVolume(this.myMediaSlider.Value);
                }
            }
        }

        void myMediaSlider_MouseClick(object sender, MouseEventArgs e)
        {
            this.myMediaSlider.Value = this.myMediaSlider.Minimum + (e.Location.X - this.myMediaSlider.ButtonSize.Width / 2) * (this.myMediaSlider.Maximum - this.myMediaSlider.Minimum) / (this.myMediaSlider.Width - this.myMediaSlider.ButtonSize.Width - 1);
            this.myMediaSlider_ValueChanged(sender, e);
        }

        public void LoggedOut()
        {
            this.txtcallnumber.Clear();
            this.txtcallnumber.Enabled = true;
            this.lblCallState.Visible = false;

            this.StopCallTimer();
            this.networkQualityControl.Visible = false;
        }

        void txtcallnumber_TextChanged(object sender, EventArgs e)
        {
            // Hide the caret
            DialerTab.HideCaret(this.txtcallnumber.Handle);
        }

        void picC_Click(object sender, EventArgs e)
        {
            int index = txtcallnumber.SelectionStart;
            if (index != 0)
            {
                if (this.txtcallnumber.Enabled)
                {
                    txtcallnumber.Text = txtcallnumber.Text.Remove(index - 1, 1);
                    txtcallnumber.SelectionStart = index - 1;
                }
            }
        }

        void picC_MouseUp(object sender, MouseEventArgs e)
        {
            picC.Image = Melvizo.Properties.Resources.c_over;
        }

        void picC_MouseDown(object sender, MouseEventArgs e)
        {
            picC.Image = Melvizo.Properties.Resources.c_click;
        }

        void picC_MouseHover(object sender, EventArgs e)
        {
            picC.Image = Melvizo.Properties.Resources.c_over;
        }

        void picC_MouseLeave(object sender, EventArgs e)
        {
            picC.Image = Melvizo.Properties.Resources.c;
        }

        void lblMute_Click(object sender, EventArgs e)
        {
            PicBoxMute_Click(sender, e);
        }

        void lblHold_Click(object sender, EventArgs e)
        {
            PicHold_Click(sender, e);
        }

        void lblHistory_Click(object sender, EventArgs e)
        {
            PicHostory_Click(sender, e);
        }

        public void SetChannelState(int channelState)
        {
            if (this.m_callBuddy != null && this.m_callBuddy.IsCallInactive == false)
            {
                if (channelState == 1)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal_3;
                }
                else if (channelState == 0)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal;
                }

                if (null != m_networkQualityDetailsForm && false == m_networkQualityDetailsForm.IsDisposed)
                {
                    this.m_networkQualityDetailsForm.SetChannelState(channelState);
                }
            }
        }

        void networkQualityControl_Click(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null && this.m_callBuddy.IsCallInactive == false)
            {
                if (this.m_networkQualityDetailsForm == null || m_networkQualityDetailsForm.IsDisposed)
                {
                    this.m_networkQualityDetailsForm = new NetworkQualityDetailsForm(this.m_callBuddy);
                }

                this.m_networkQualityDetailsForm.Show();
                this.m_networkQualityDetailsForm.BringToFront();
            }
        }

        public void UpdateChannelQuality(JabberMessages msg, ChannelInfo channelInfo)
        {
            if (null == this.m_callBuddy)
            {
                return;
            }

            if (msg == JabberMessages.MSG_CHANNEL_QUALITY_AUDIO)
            {
                this.m_audioChannelInfo = channelInfo;
            }
            else if (msg == JabberMessages.MSG_CHANNEL_QUALITY_VIDEO)
            {
                this.m_videoChannelInfo = channelInfo;
            }

            double fractionLostSum = (this.m_audioChannelInfo.myFractionLost + this.m_audioChannelInfo.recieverfractionLost) / 2;
            double videoFractionLostSum = (this.m_videoChannelInfo.myFractionLost + this.m_videoChannelInfo.recieverfractionLost) / 2;

            if (fractionLostSum < videoFractionLostSum)
            {
                fractionLostSum = videoFractionLostSum;
            }

            this.m_fractionLost = fractionLostSum;

            if (this.m_callBuddy.ChannelState == 1)
            {
                if (fractionLostSum >= 20)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal;
                }
                else if (fractionLostSum >= 10)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal_1;
                }
                else if (fractionLostSum < 10 && fractionLostSum >= 7)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal_2;
                }
                else if (fractionLostSum < 7 && fractionLostSum >= 4)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal_3;
                }
                else if (fractionLostSum < 4 && fractionLostSum >= 2)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal_4;
                }
                else if (fractionLostSum < 2 && fractionLostSum >= 0)
                {
                    this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal_5;
                }
            }
            else
            {
                this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal;
            }

            if (null != this.m_networkQualityDetailsForm && m_networkQualityDetailsForm.IsDisposed == false)
            {
                this.m_networkQualityDetailsForm.RedrawNetWorkStatus(fractionLostSum);
                this.m_networkQualityDetailsForm.OnNetworkStatisticsChanged();
            }
        }

        public void GetNetworkStatistics(out ChannelInfo audio, out ChannelInfo video)
        {
            audio = this.m_audioChannelInfo;
            video = this.m_videoChannelInfo;
        }

        public double GetFractionLost()
        {
            return this.m_fractionLost;
        }

        public void SetRTT(uint rtt)
        {
            if (null != this.m_networkQualityDetailsForm && false == m_networkQualityDetailsForm.IsDisposed)
            {
                this.m_networkQualityDetailsForm.SetRTT(rtt);
            }
        }

        void ResetChannelQualityStats()
        {
            this.m_fractionLost = -1;

            this.m_audioChannelInfo.cumLost = 0;
            this.m_audioChannelInfo.extMax = 0;
            this.m_audioChannelInfo.jitter = 0;
            this.m_audioChannelInfo.myFractionLost = -1;
            this.m_audioChannelInfo.recieverfractionLost = -1;
            this.m_audioChannelInfo.rxBitrate = -1;
            this.m_audioChannelInfo.txBitrate = -1;


            this.m_videoChannelInfo.cumLost = 0;
            this.m_videoChannelInfo.extMax = 0;
            this.m_videoChannelInfo.jitter = 0;
            this.m_videoChannelInfo.myFractionLost = -1;
            this.m_videoChannelInfo.recieverfractionLost = -1;
            this.m_videoChannelInfo.rxBitrate = -1;
            this.m_videoChannelInfo.txBitrate = -1;

            this.networkQualityControl.BackgroundImage = Melvizo.Properties.Resources.signal;
            this.networkQualityControl.Visible = false;
            if (null != this.m_networkQualityDetailsForm && false == this.m_networkQualityDetailsForm.IsDisposed)
            {
                this.m_networkQualityDetailsForm.Dispose();
                this.m_networkQualityDetailsForm = null;
            }
        }

        private void btnDisconnectSIP_Click(object sender, EventArgs e)
        {
            if (this.m_callBuddy != null && this.m_callBuddy.IsCallInactive == false)
            {
                MainApp.m_mainApp.HangUp(this.m_callBuddy.GetBuddyId());   
            }

            MainApp.m_mainApp.UnregisterSip();
        }
    }
}
