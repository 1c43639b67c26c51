namespace Melvizo.Forms
{
    partial class PostOnFacebookWallForm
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
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.picTextBox = new System.Windows.Forms.PictureBox();
            this.buttonPost = new System.Windows.Forms.Button();
            this.picCancel = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(7, 17);
            this.txtMessage.MaximumSize = new System.Drawing.Size(276, 66);
            this.txtMessage.MinimumSize = new System.Drawing.Size(276, 66);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(276, 66);
            this.txtMessage.TabIndex = 0;
            // 
            // picTextBox
            // 
            this.picTextBox.BackColor = System.Drawing.Color.Transparent;
            this.picTextBox.Image = global::Melvizo.Properties.Resources.facebookTextBox2;
            this.picTextBox.Location = new System.Drawing.Point(0, 8);
            this.picTextBox.Name = "picTextBox";
            this.picTextBox.Size = new System.Drawing.Size(290, 82);
            this.picTextBox.TabIndex = 3;
            this.picTextBox.TabStop = false;
            // 
            // buttonPost
            // 
            this.buttonPost.Location = new System.Drawing.Point(66, 104);
            this.buttonPost.Name = "buttonPost";
            this.buttonPost.Size = new System.Drawing.Size(104, 24);
            this.buttonPost.TabIndex = 1;
            this.buttonPost.Text = "Post";
            this.buttonPost.UseVisualStyleBackColor = true;
            this.buttonPost.Click += new System.EventHandler(this.buttonPost_Click);
            // 
            // picCancel
            // 
            this.picCancel.BackColor = System.Drawing.Color.Transparent;
            this.picCancel.Image = global::Melvizo.Properties.Resources.facebookCancel;
            this.picCancel.Location = new System.Drawing.Point(181, 104);
            this.picCancel.Name = "picCancel";
            this.picCancel.Size = new System.Drawing.Size(104, 24);
            this.picCancel.TabIndex = 2;
            this.picCancel.TabStop = false;
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // PostOnFacebookWallForm
            // 
            this.AcceptButton = this.buttonPost;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(293, 138);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.picTextBox);
            this.Controls.Add(this.buttonPost);
            this.Controls.Add(this.picCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "PostOnFacebookWallForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Post on Facebook";
            ((System.ComponentModel.ISupportInitialize)(this.picTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.PictureBox picTextBox;
        private System.Windows.Forms.Button buttonPost;
        private System.Windows.Forms.PictureBox picCancel;
    }
}
