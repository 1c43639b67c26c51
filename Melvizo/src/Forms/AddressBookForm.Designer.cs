namespace Melvizo.Forms
{
    partial class AddressBookForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Melvizo.UserControls.PicBox CallpicBox;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.CheckBox checkBoxDeleteAll;
        private Melvizo.UserControls.PicBox picDelete;
        private System.Windows.Forms.TextBox txtFind;
        private System.Windows.Forms.ToolTip toolTip1;
        private Melvizo.UserControls.PicBox picEdit;
        private System.Windows.Forms.ContextMenuStrip menuCall;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressBookForm));
            this.CallpicBox = new Melvizo.UserControls.PicBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.checkBoxDeleteAll = new System.Windows.Forms.CheckBox();
            this.picDelete = new Melvizo.UserControls.PicBox();
            this.txtFind = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.picEdit = new Melvizo.UserControls.PicBox();
            this.menuCall = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.CallpicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // CallpicBox
            // 
            this.CallpicBox.BackColor = System.Drawing.Color.Transparent;
            this.CallpicBox.Image = Strings.PIC_CALL;
            this.CallpicBox.ImageClick = null;
            this.CallpicBox.ImageHover = null;
            this.CallpicBox.ImageLeave = null;
            resources.ApplyResources(this.CallpicBox, "CallpicBox");
            this.CallpicBox.Name = "CallpicBox";
            this.CallpicBox.TabStop = false;
            this.toolTip1.SetToolTip(this.CallpicBox, resources.GetString("CallpicBox.ToolTip"));
            this.CallpicBox.Click += new System.EventHandler(this.CallpicBox_Click);
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.listView1.BackgroundImageTiled = true;
            this.listView1.FullRowSelect = true;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
            this.listView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseClick);
            // 
            // checkBoxDeleteAll
            // 
            resources.ApplyResources(this.checkBoxDeleteAll, "checkBoxDeleteAll");
            this.checkBoxDeleteAll.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxDeleteAll.Name = "checkBoxDeleteAll";
            this.checkBoxDeleteAll.UseVisualStyleBackColor = false;
            // 
            // picDelete
            // 
            this.picDelete.BackColor = System.Drawing.Color.Transparent;
            this.picDelete.Image = Strings.PIC_DELETE_SMALL;
            this.picDelete.ImageClick = null;
            this.picDelete.ImageHover = null;
            this.picDelete.ImageLeave = null;
            resources.ApplyResources(this.picDelete, "picDelete");
            this.picDelete.Name = "picDelete";
            this.picDelete.TabStop = false;
            this.toolTip1.SetToolTip(this.picDelete, resources.GetString("picDelete.ToolTip"));
            this.picDelete.Click += new System.EventHandler(this.picDelete_Click);
            // 
            // txtFind
            // 
            this.txtFind.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.txtFind, "txtFind");
            this.txtFind.Name = "txtFind";
            this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
            this.txtFind.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtFind_PreviewKeyDown);
            this.txtFind.Leave += new System.EventHandler(this.txtFind_Leave);
            this.txtFind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtFind_MouseDown);
            this.txtFind.Enter += new System.EventHandler(this.txtFind_Enter);
            // 
            // picEdit
            // 
            this.picEdit.BackColor = System.Drawing.Color.Transparent;
            this.picEdit.Image = Strings.PIC_EDIT;
            this.picEdit.ImageClick = null;
            this.picEdit.ImageHover = null;
            this.picEdit.ImageLeave = null;
            resources.ApplyResources(this.picEdit, "picEdit");
            this.picEdit.Name = "picEdit";
            this.picEdit.TabStop = false;
            this.toolTip1.SetToolTip(this.picEdit, resources.GetString("picEdit.ToolTip"));
            this.picEdit.Click += new System.EventHandler(this.picEdit_Click);
            // 
            // menuCall
            // 
            this.menuCall.Name = "Menu";
            resources.ApplyResources(this.menuCall, "menuCall");
            this.menuCall.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.Menu_ItemClicked);
            // 
            // AddressBookForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picEdit);
            this.Controls.Add(this.txtFind);
            this.Controls.Add(this.picDelete);
            this.Controls.Add(this.checkBoxDeleteAll);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.CallpicBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AddressBookForm";
            this.Load += new System.EventHandler(this.addressBookForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddressBookForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.CallpicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
