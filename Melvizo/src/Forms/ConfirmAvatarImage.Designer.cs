namespace Melvizo.Forms
{
    partial class ConfirmAvatarImage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmAvatarImage));
            this.picYes = new Melvizo.UserControls.PicBox();
            this.picNo = new Melvizo.UserControls.PicBox();
            this.lblMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picYes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNo)).BeginInit();
            this.SuspendLayout();
            // 
            // picYes
            // 
            this.picYes.BackColor = System.Drawing.Color.Transparent;
            this.picYes.Image = global::Melvizo.Strings.PIC_YES;
            this.picYes.ImageClick = null;
            this.picYes.ImageHover = null;
            this.picYes.ImageLeave = null;
            this.picYes.Location = new System.Drawing.Point(72, 161);
            this.picYes.Name = "picYes";
            this.picYes.Size = new System.Drawing.Size(54, 18);
            this.picYes.TabIndex = 1;
            this.picYes.TabStop = false;
            this.picYes.Click += new System.EventHandler(this.picYes_Click);
            // 
            // picNo
            // 
            this.picNo.BackColor = System.Drawing.Color.Transparent;
            this.picNo.Image = global::Melvizo.Strings.PIC_NO;
            this.picNo.ImageClick = null;
            this.picNo.ImageHover = null;
            this.picNo.ImageLeave = null;
            this.picNo.Location = new System.Drawing.Point(189, 161);
            this.picNo.Name = "picNo";
            this.picNo.Size = new System.Drawing.Size(54, 18);
            this.picNo.TabIndex = 1;
            this.picNo.TabStop = false;
            this.picNo.Click += new System.EventHandler(this.picClose_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.Black;
            this.lblMessage.Location = new System.Drawing.Point(28, 97);
            this.lblMessage.MaximumSize = new System.Drawing.Size(280, 160);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(253, 32);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "Do You want to add your facebook profile image as your avatar image";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ConfirmAvatarImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(293, 222);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.picYes);
            this.Controls.Add(this.picNo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConfirmAvatarImage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Confirm";
            this.Load += new System.EventHandler(this.ConfirmAvatarImage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picYes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Melvizo.UserControls.PicBox picYes;
        private Melvizo.UserControls.PicBox picNo;
        private System.Windows.Forms.Label lblMessage;


    }
}
