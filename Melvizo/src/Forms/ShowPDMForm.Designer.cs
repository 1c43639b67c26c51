namespace Melvizo.Forms
{
    partial class ShowPDMForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowPDMForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.AddpicBox = new Melvizo.UserControls.PicBox();
            this.deletepicBox = new Melvizo.UserControls.PicBox();
            this.EditpicBox = new Melvizo.UserControls.PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.AddpicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deletepicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditpicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.SystemColors.Control;
            this.listView1.BackgroundImageTiled = true;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // AddpicBox
            // 
            this.AddpicBox.BackColor = System.Drawing.Color.Transparent;
            this.AddpicBox.Image = Strings.PIC_ADD;
            this.AddpicBox.ImageClick = null;
            this.AddpicBox.ImageHover = null;
            this.AddpicBox.ImageLeave = null;
            resources.ApplyResources(this.AddpicBox, "AddpicBox");
            this.AddpicBox.Name = "AddpicBox";
            this.AddpicBox.TabStop = false;
            this.AddpicBox.Click += new System.EventHandler(this.AddpicBox_Click);
            // 
            // deletepicBox
            // 
            this.deletepicBox.BackColor = System.Drawing.Color.Transparent;
            this.deletepicBox.Image = Strings.PIC_DELETE_SMALL;
            this.deletepicBox.ImageClick = null;
            this.deletepicBox.ImageHover = null;
            this.deletepicBox.ImageLeave = null;
            resources.ApplyResources(this.deletepicBox, "deletepicBox");
            this.deletepicBox.Name = "deletepicBox";
            this.deletepicBox.TabStop = false;
            this.deletepicBox.Click += new System.EventHandler(this.deletepicBox_Click);
            // 
            // EditpicBox
            // 
            this.EditpicBox.BackColor = System.Drawing.Color.Transparent;
            this.EditpicBox.Image = Strings.PIC_EDIT;
            this.EditpicBox.ImageClick = null;
            this.EditpicBox.ImageHover = null;
            this.EditpicBox.ImageLeave = null;
            resources.ApplyResources(this.EditpicBox, "EditpicBox");
            this.EditpicBox.Name = "EditpicBox";
            this.EditpicBox.TabStop = false;
            this.EditpicBox.Click += new System.EventHandler(this.EditpicBox_Click);
            // 
            // ShowPDMForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.EditpicBox);
            this.Controls.Add(this.deletepicBox);
            this.Controls.Add(this.AddpicBox);
            this.Controls.Add(this.listView1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "ShowPDMForm";
            this.Load += new System.EventHandler(this.ShowPDMForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ShowPDMForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.AddpicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deletepicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditpicBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Melvizo.UserControls.PicBox AddpicBox;
        private Melvizo.UserControls.PicBox deletepicBox;
        private Melvizo.UserControls.PicBox EditpicBox;
        private System.Windows.Forms.ListView listView1;

    }
}
