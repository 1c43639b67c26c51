namespace Melvizo.Forms
{
    partial class InviteFriendsToFacebook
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
            this.lstFriends = new System.Windows.Forms.CheckedListBox();
            this.picInvite = new System.Windows.Forms.PictureBox();
            this.picCancel = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picInvite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // lstFriends
            // 
            this.lstFriends.CheckOnClick = true;
            this.lstFriends.FormattingEnabled = true;
            this.lstFriends.Location = new System.Drawing.Point(7, 7);
            this.lstFriends.Name = "lstFriends";
            this.lstFriends.Size = new System.Drawing.Size(276, 169);
            this.lstFriends.TabIndex = 0;
            // 
            // picInvite
            // 
            this.picInvite.BackColor = System.Drawing.Color.Transparent;
            this.picInvite.Image = global::Melvizo.Properties.Resources.facebookInvite;
            this.picInvite.Location = new System.Drawing.Point(66, 188);
            this.picInvite.Name = "picInvite";
            this.picInvite.Size = new System.Drawing.Size(104, 24);
            this.picInvite.TabIndex = 1;
            this.picInvite.TabStop = false;
            this.picInvite.Click += new System.EventHandler(this.picInvite_Click);
            // 
            // picCancel
            // 
            this.picCancel.BackColor = System.Drawing.Color.Transparent;
            this.picCancel.Image = global::Melvizo.Properties.Resources.facebookCancel;
            this.picCancel.Location = new System.Drawing.Point(181, 188);
            this.picCancel.Name = "picCancel";
            this.picCancel.Size = new System.Drawing.Size(104, 24);
            this.picCancel.TabIndex = 2;
            this.picCancel.TabStop = false;
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // InviteFriendsToFacebook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(293, 222);
            this.Controls.Add(this.lstFriends);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picInvite);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "InviteFriendsToFacebook";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Invite Friends";
            ((System.ComponentModel.ISupportInitialize)(this.picInvite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckedListBox lstFriends;
        private System.Windows.Forms.PictureBox picInvite;
        private System.Windows.Forms.PictureBox picCancel;
    }
}
