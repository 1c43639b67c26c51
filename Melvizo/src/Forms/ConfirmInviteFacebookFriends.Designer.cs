namespace Melvizo.Forms
{
    partial class ConfirmInviteFacebookFriends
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmInviteFacebookFriends));
            this.picInvite = new System.Windows.Forms.PictureBox();
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.picTextBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picInvite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // picInvite
            // 
            this.picInvite.BackColor = System.Drawing.Color.Transparent;
            this.picInvite.Image = global::Melvizo.Properties.Resources.facebookInvite;
            this.picInvite.Location = new System.Drawing.Point(66, 188);
            this.picInvite.Name = "picInvite";
            this.picInvite.Size = new System.Drawing.Size(104, 24);
            this.picInvite.TabIndex = 2;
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
            this.picCancel.TabIndex = 14;
            this.picCancel.TabStop = false;
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(7, 92);
            this.txtMessage.MaximumSize = new System.Drawing.Size(276, 66);
            this.txtMessage.MinimumSize = new System.Drawing.Size(276, 66);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(276, 66);
            this.txtMessage.TabIndex = 16;
            // 
            // picTextBox
            // 
            this.picTextBox.BackColor = System.Drawing.Color.Transparent;
            this.picTextBox.Image = global::Melvizo.Properties.Resources.facebookTextBox2;
            this.picTextBox.Location = new System.Drawing.Point(0, 83);
            this.picTextBox.Name = "picTextBox";
            this.picTextBox.Size = new System.Drawing.Size(290, 82);
            this.picTextBox.TabIndex = 17;
            this.picTextBox.TabStop = false;
            // 
            // ConfirmInviteFacebookFriends
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(293, 222);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.picTextBox);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picInvite);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConfirmInviteFacebookFriends";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Invite Friends";
            this.Load += new System.EventHandler(this.ConfirmInviteFacebookFriends_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picInvite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picInvite;
        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.PictureBox picTextBox;

    }
}
