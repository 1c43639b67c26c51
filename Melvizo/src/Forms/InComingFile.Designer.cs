namespace Melvizo.Forms
{
    partial class InComingFile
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
            this.lblSharing = new System.Windows.Forms.Label();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.picAccept = new Melvizo.UserControls.PicBox();
            this.picDeny = new Melvizo.UserControls.PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.picAccept)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeny)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSharing
            // 
            this.lblSharing.BackColor = System.Drawing.Color.Transparent;
            this.lblSharing.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSharing.Location = new System.Drawing.Point(12, 12);
            this.lblSharing.Name = "lblSharing";
            this.lblSharing.Size = new System.Drawing.Size(250, 36);
            // 
            // lblQuestion
            // 
            this.lblQuestion.BackColor = System.Drawing.Color.Transparent;
            this.lblQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestion.Location = new System.Drawing.Point(12, 52);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(250, 20);
            // 
            // picAccept
            // 
            this.picAccept.BackColor = System.Drawing.Color.Transparent;
            this.picAccept.Image = Strings.PIC_YES;
            this.picAccept.ImageClick = null;
            this.picAccept.ImageHover = null;
            this.picAccept.ImageLeave = null;
            this.picAccept.Location = new System.Drawing.Point(60, 82);
            this.picAccept.Name = "picAccept";
            this.picAccept.Size = new System.Drawing.Size(70, 25);
            this.picAccept.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picAccept.TabStop = false;
            this.picAccept.Click += new System.EventHandler(this.picAccept_Click);
            // 
            // picDeny
            // 
            this.picDeny.BackColor = System.Drawing.Color.Transparent;
            this.picDeny.Image = Strings.PIC_NO;
            this.picDeny.ImageClick = null;
            this.picDeny.ImageHover = null;
            this.picDeny.ImageLeave = null;
            this.picDeny.Location = new System.Drawing.Point(145, 82);
            this.picDeny.Name = "picDeny";
            this.picDeny.Size = new System.Drawing.Size(70, 25);
            this.picDeny.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picDeny.TabStop = false;
            this.picDeny.Click += new System.EventHandler(this.picDeny_Click);
            // 
            // InComingFile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(274, 118);
            this.ControlBox = false;
            this.Controls.Add(this.picDeny);
            this.Controls.Add(this.picAccept);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.lblSharing);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "InComingFile";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Melvizo";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picAccept)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeny)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblSharing;
        private System.Windows.Forms.Label lblQuestion;
        private Melvizo.UserControls.PicBox picAccept;
        private Melvizo.UserControls.PicBox picDeny;
    }
}
