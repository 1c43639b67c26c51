namespace Melvizo.Forms
{
    partial class BuddyInfoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuddyInfoForm));
            this.lblJid = new System.Windows.Forms.Label();
            this.picAvtaar = new System.Windows.Forms.PictureBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPhoneNumber = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.picAudioCall = new System.Windows.Forms.PictureBox();
            this.picVideoCall = new System.Windows.Forms.PictureBox();
            this.picChat = new System.Windows.Forms.PictureBox();
            this.labelName = new System.Windows.Forms.Label();
            this.txtRename = new System.Windows.Forms.TextBox();
            this.picRename = new System.Windows.Forms.PictureBox();
            this.picSetName = new System.Windows.Forms.PictureBox();
            this.lblNumberMain = new System.Windows.Forms.Label();
            this.picRemoveBuddyName = new System.Windows.Forms.PictureBox();
            this.jidlbl = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.picAvtaar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAudioCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVideoCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picChat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRename)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRemoveBuddyName)).BeginInit();
            this.SuspendLayout();
            // 
            // lblJid
            // 
            resources.ApplyResources(this.lblJid, "lblJid");
            this.lblJid.BackColor = System.Drawing.Color.Transparent;
            this.lblJid.MaximumSize = new System.Drawing.Size(120, 30);
            this.lblJid.MinimumSize = new System.Drawing.Size(120, 30);
            this.lblJid.Name = "lblJid";
            // 
            // picAvtaar
            // 
            this.picAvtaar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picAvtaar, "picAvtaar");
            this.picAvtaar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAvtaar.Name = "picAvtaar";
            this.picAvtaar.TabStop = false;
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblName.MaximumSize = new System.Drawing.Size(85, 39);
            this.lblName.Name = "lblName";
            this.lblName.Click += new System.EventHandler(this.lblName_Click);
            // 
            // lblPhoneNumber
            // 
            resources.ApplyResources(this.lblPhoneNumber, "lblPhoneNumber");
            this.lblPhoneNumber.BackColor = System.Drawing.Color.Transparent;
            this.lblPhoneNumber.Name = "lblPhoneNumber";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.ForeColor = System.Drawing.Color.Black;
            this.lblStatus.MaximumSize = new System.Drawing.Size(250, 40);
            this.lblStatus.MinimumSize = new System.Drawing.Size(250, 40);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Click += new System.EventHandler(this.lblStatus_Click);
            // 
            // picAudioCall
            // 
            this.picAudioCall.BackColor = System.Drawing.Color.Transparent;
            this.picAudioCall.Image = global::Melvizo.Properties.Resources.vcall1;
            resources.ApplyResources(this.picAudioCall, "picAudioCall");
            this.picAudioCall.Name = "picAudioCall";
            this.picAudioCall.TabStop = false;
            this.toolTip1.SetToolTip(this.picAudioCall, resources.GetString("picAudioCall.ToolTip"));
            this.picAudioCall.MouseLeave += new System.EventHandler(this.picAudioCall_MouseLeave);
            this.picAudioCall.Click += new System.EventHandler(this.picAudioCall_Click);
            this.picAudioCall.MouseHover += new System.EventHandler(this.picAudioCall_MouseHover);
            // 
            // picVideoCall
            // 
            this.picVideoCall.BackColor = System.Drawing.Color.Transparent;
            this.picVideoCall.Image = global::Melvizo.Properties.Resources.videocall1;
            resources.ApplyResources(this.picVideoCall, "picVideoCall");
            this.picVideoCall.Name = "picVideoCall";
            this.picVideoCall.TabStop = false;
            this.toolTip1.SetToolTip(this.picVideoCall, resources.GetString("picVideoCall.ToolTip"));
            this.picVideoCall.MouseLeave += new System.EventHandler(this.picVideoCall_MouseLeave);
            this.picVideoCall.Click += new System.EventHandler(this.picVideoCall_Click);
            this.picVideoCall.MouseHover += new System.EventHandler(this.picVideoCall_MouseHover);
            // 
            // picChat
            // 
            this.picChat.BackColor = System.Drawing.Color.Transparent;
            this.picChat.Image = global::Melvizo.Properties.Resources.chaticon1;
            resources.ApplyResources(this.picChat, "picChat");
            this.picChat.Name = "picChat";
            this.picChat.TabStop = false;
            this.toolTip1.SetToolTip(this.picChat, resources.GetString("picChat.ToolTip"));
            this.picChat.MouseLeave += new System.EventHandler(this.picChat_MouseLeave);
            this.picChat.Click += new System.EventHandler(this.picChat_Click);
            this.picChat.MouseHover += new System.EventHandler(this.picChat_MouseHover);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.BackColor = System.Drawing.Color.Transparent;
            this.labelName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelName.Name = "labelName";
            this.toolTip1.SetToolTip(this.labelName, resources.GetString("labelName.ToolTip"));
            this.labelName.Click += new System.EventHandler(this.labelName_Click);
            // 
            // txtRename
            // 
            this.txtRename.BackColor = System.Drawing.Color.White;
            this.txtRename.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtRename, "txtRename");
            this.txtRename.Name = "txtRename";
            this.txtRename.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRename_KeyPress);
            // 
            // picRename
            // 
            this.picRename.BackColor = System.Drawing.Color.Transparent;
            this.picRename.Image = global::Melvizo.Properties.Resources.icon_edit;
            resources.ApplyResources(this.picRename, "picRename");
            this.picRename.Name = "picRename";
            this.picRename.TabStop = false;
            this.picRename.Click += new System.EventHandler(this.picRename_Click);
            // 
            // picSetName
            // 
            this.picSetName.BackColor = System.Drawing.Color.Transparent;
            this.picSetName.Image = global::Melvizo.Properties.Resources.icon_save;
            resources.ApplyResources(this.picSetName, "picSetName");
            this.picSetName.Name = "picSetName";
            this.picSetName.TabStop = false;
            this.picSetName.Click += new System.EventHandler(this.picSetName_Click);
            // 
            // lblNumberMain
            // 
            resources.ApplyResources(this.lblNumberMain, "lblNumberMain");
            this.lblNumberMain.BackColor = System.Drawing.Color.Transparent;
            this.lblNumberMain.MaximumSize = new System.Drawing.Size(100, 13);
            this.lblNumberMain.Name = "lblNumberMain";
            // 
            // picRemoveBuddyName
            // 
            this.picRemoveBuddyName.BackColor = System.Drawing.Color.Transparent;
            this.picRemoveBuddyName.Image = global::Melvizo.Properties.Resources.RemoveName;
            resources.ApplyResources(this.picRemoveBuddyName, "picRemoveBuddyName");
            this.picRemoveBuddyName.Name = "picRemoveBuddyName";
            this.picRemoveBuddyName.TabStop = false;
            this.picRemoveBuddyName.Click += new System.EventHandler(this.picRemoveBuddyName_Click);
            // 
            // jidlbl
            // 
            resources.ApplyResources(this.jidlbl, "jidlbl");
            this.jidlbl.BackColor = System.Drawing.Color.Transparent;
            this.jidlbl.Name = "jidlbl";
            // 
            // txtStatus
            // 
            this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatus.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.txtStatus, "txtStatus");
            this.txtStatus.MaximumSize = new System.Drawing.Size(250, 40);
            this.txtStatus.MinimumSize = new System.Drawing.Size(250, 40);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.MouseLeave += new System.EventHandler(this.txtStatus_MouseLeave);
            this.txtStatus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtStatus_KeyDown);
            this.txtStatus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtStatus_KeyPress);
            this.txtStatus.Leave += new System.EventHandler(this.txtStatus_Leave);
            // 
            // BuddyInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.jidlbl);
            this.Controls.Add(this.picRemoveBuddyName);
            this.Controls.Add(this.lblNumberMain);
            this.Controls.Add(this.picSetName);
            this.Controls.Add(this.picRename);
            this.Controls.Add(this.txtRename);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.picChat);
            this.Controls.Add(this.picVideoCall);
            this.Controls.Add(this.picAudioCall);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblPhoneNumber);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.picAvtaar);
            this.Controls.Add(this.lblJid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BuddyInfoForm";
            this.Load += new System.EventHandler(this.BuddyInfoForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BuddyInfoForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BuddyInfoForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picAvtaar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAudioCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVideoCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picChat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRename)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRemoveBuddyName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblJid;
        private System.Windows.Forms.PictureBox picAvtaar;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblPhoneNumber;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox picAudioCall;
        private System.Windows.Forms.PictureBox picVideoCall;
        private System.Windows.Forms.PictureBox picChat;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox txtRename;
        private System.Windows.Forms.PictureBox picRename;
        private System.Windows.Forms.PictureBox picSetName;
        private System.Windows.Forms.Label lblNumberMain;
        private System.Windows.Forms.PictureBox picRemoveBuddyName;
        private System.Windows.Forms.Label jidlbl;
        private System.Windows.Forms.TextBox txtStatus;
    }
}
