namespace Melvizo.Forms
{
    partial class LicenseInfoForm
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
            this.lblTypeCaption = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblDateCaption = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblVersionCaption = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblUniqueIdCaption = new System.Windows.Forms.Label();
            this.lblUniqueId = new System.Windows.Forms.Label();
            this.lblUrlCaption = new System.Windows.Forms.Label();
            this.lblUrl = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTypeCaption
            // 
            this.lblTypeCaption.Location = new System.Drawing.Point(15, 15);
            this.lblTypeCaption.Name = "lblTypeCaption";
            this.lblTypeCaption.Size = new System.Drawing.Size(90, 18);
            this.lblTypeCaption.TabIndex = 0;
            this.lblTypeCaption.Text = "License type:";
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(110, 15);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(200, 18);
            this.lblType.TabIndex = 1;
            // 
            // lblDateCaption
            // 
            this.lblDateCaption.Location = new System.Drawing.Point(15, 37);
            this.lblDateCaption.Name = "lblDateCaption";
            this.lblDateCaption.Size = new System.Drawing.Size(90, 18);
            this.lblDateCaption.TabIndex = 2;
            this.lblDateCaption.Text = "Expiry date:";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(110, 37);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(200, 18);
            this.lblDate.TabIndex = 3;
            // 
            // lblVersionCaption
            // 
            this.lblVersionCaption.Location = new System.Drawing.Point(15, 59);
            this.lblVersionCaption.Name = "lblVersionCaption";
            this.lblVersionCaption.Size = new System.Drawing.Size(90, 18);
            this.lblVersionCaption.TabIndex = 4;
            this.lblVersionCaption.Text = "Version:";
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(110, 59);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(200, 18);
            this.lblVersion.TabIndex = 5;
            // 
            // lblUniqueIdCaption
            // 
            this.lblUniqueIdCaption.Location = new System.Drawing.Point(15, 81);
            this.lblUniqueIdCaption.Name = "lblUniqueIdCaption";
            this.lblUniqueIdCaption.Size = new System.Drawing.Size(90, 18);
            this.lblUniqueIdCaption.TabIndex = 6;
            this.lblUniqueIdCaption.Text = "Unique ID:";
            // 
            // lblUniqueId
            // 
            this.lblUniqueId.Location = new System.Drawing.Point(110, 81);
            this.lblUniqueId.Name = "lblUniqueId";
            this.lblUniqueId.Size = new System.Drawing.Size(200, 18);
            this.lblUniqueId.TabIndex = 7;
            // 
            // lblUrlCaption
            // 
            this.lblUrlCaption.Location = new System.Drawing.Point(15, 103);
            this.lblUrlCaption.Name = "lblUrlCaption";
            this.lblUrlCaption.Size = new System.Drawing.Size(90, 18);
            this.lblUrlCaption.TabIndex = 8;
            this.lblUrlCaption.Text = "URL:";
            // 
            // lblUrl
            // 
            this.lblUrl.Location = new System.Drawing.Point(110, 103);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(200, 18);
            this.lblUrl.TabIndex = 9;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(122, 130);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // LicenseInfoForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 165);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.lblUrlCaption);
            this.Controls.Add(this.lblUniqueId);
            this.Controls.Add(this.lblUniqueIdCaption);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblVersionCaption);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblDateCaption);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblTypeCaption);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "License Information";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LicenseInfoForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTypeCaption;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblDateCaption;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblVersionCaption;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblUniqueIdCaption;
        private System.Windows.Forms.Label lblUniqueId;
        private System.Windows.Forms.Label lblUrlCaption;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.Button buttonOK;
    }
}
