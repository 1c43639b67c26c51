namespace Melvizo.Forms
{
    partial class CustomStatusForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomStatusForm));
            this.lblCustomStatus = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.checkBoxShowBusy = new System.Windows.Forms.CheckBox();
            this.picApply = new Melvizo.UserControls.PicBox();
            this.picCancel = new Melvizo.UserControls.PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picApply)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCustomStatus
            // 
            resources.ApplyResources(this.lblCustomStatus, "lblCustomStatus");
            this.lblCustomStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblCustomStatus.Name = "lblCustomStatus";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = global::Melvizo.Properties.Resources.textbox_login;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // textBox1
            // 
            this.textBox1.CausesValidation = false;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBox1_PreviewKeyDown);
            // 
            // checkBoxShowBusy
            // 
            resources.ApplyResources(this.checkBoxShowBusy, "checkBoxShowBusy");
            this.checkBoxShowBusy.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxShowBusy.Name = "checkBoxShowBusy";
            this.checkBoxShowBusy.UseVisualStyleBackColor = false;
            // 
            // picApply
            // 
            this.picApply.BackColor = System.Drawing.Color.Transparent;
            this.picApply.Image = Strings.PIC_APPLY;
            this.picApply.ImageClick = null;
            this.picApply.ImageHover = null;
            this.picApply.ImageLeave = null;
            resources.ApplyResources(this.picApply, "picApply");
            this.picApply.Name = "picApply";
            this.picApply.TabStop = false;
            this.picApply.Click += new System.EventHandler(this.picApply_Click);
            // 
            // picCancel
            // 
            this.picCancel.BackColor = System.Drawing.Color.Transparent;
            this.picCancel.Image = Strings.PIC_CLOSE;
            this.picCancel.ImageClick = null;
            this.picCancel.ImageHover = null;
            this.picCancel.ImageLeave = null;
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.TabStop = false;
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // CustomStatusForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picApply);
            this.Controls.Add(this.checkBoxShowBusy);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lblCustomStatus);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CustomStatusForm";
            this.Load += new System.EventHandler(this.CustomStatusForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CustomStatusForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picApply)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCustomStatus;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.CheckBox checkBoxShowBusy;
        private Melvizo.UserControls.PicBox picApply;
        private Melvizo.UserControls.PicBox picCancel;
    }
}
