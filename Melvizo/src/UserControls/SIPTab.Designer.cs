namespace Melvizo.UserControls
{
    partial class SIPTab
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SIPTab));
            this.btnCancelNewSipAccountRegistration = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.ConfiguredSipMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlControls = new MyPanel();
            this.btnAddNewSip = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.lblSIPState = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.listViewPreviousConfiguredSipAccounts = new MyListView();
            this.pnlItems = new MyPanel();
            this.cmbSIPGateway = new System.Windows.Forms.ComboBox();
            this.ConfiguredSipMenu.SuspendLayout();
            this.pnlControls.SuspendLayout();
            this.pnlItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancelNewSipAccountRegistration
            // 
            resources.ApplyResources(this.btnCancelNewSipAccountRegistration, "btnCancelNewSipAccountRegistration");
            this.btnCancelNewSipAccountRegistration.ForeColor = System.Drawing.Color.Black;
            this.btnCancelNewSipAccountRegistration.Name = "btnCancelNewSipAccountRegistration";
            this.btnCancelNewSipAccountRegistration.UseVisualStyleBackColor = true;
            this.btnCancelNewSipAccountRegistration.Click += new System.EventHandler(this.btnCancelNewSipAccountRegistration_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ConfiguredSipMenu
            // 
            this.ConfiguredSipMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registerToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.ConfiguredSipMenu.Name = "ConfiguredSipMenu";
            resources.ApplyResources(this.ConfiguredSipMenu, "ConfiguredSipMenu");
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            resources.ApplyResources(this.registerToolStripMenuItem, "registerToolStripMenuItem");
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.registerToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // pnlControls
            // 
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.BackColor = System.Drawing.Color.Transparent;
            this.pnlControls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlControls.Controls.Add(this.btnAddNewSip);
            this.pnlControls.Controls.Add(this.btnRegister);
            this.pnlControls.Controls.Add(this.lblSIPState);
            this.pnlControls.Controls.Add(this.btnCancel);
            this.pnlControls.Controls.Add(this.btnDelete);
            this.pnlControls.Controls.Add(this.listViewPreviousConfiguredSipAccounts);
            this.pnlControls.DoubleBufferingOn = true;
            this.pnlControls.MinimumSize = new System.Drawing.Size(280, 190);
            this.pnlControls.Name = "pnlControls";
            // 
            // btnAddNewSip
            // 
            resources.ApplyResources(this.btnAddNewSip, "btnAddNewSip");
            this.btnAddNewSip.ForeColor = System.Drawing.Color.Black;
            this.btnAddNewSip.Name = "btnAddNewSip";
            this.btnAddNewSip.UseVisualStyleBackColor = true;
            this.btnAddNewSip.Click += new System.EventHandler(this.btnAddNewSip_Click);
            // 
            // btnRegister
            // 
            resources.ApplyResources(this.btnRegister, "btnRegister");
            this.btnRegister.ForeColor = System.Drawing.Color.Black;
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // lblSIPState
            // 
            resources.ApplyResources(this.lblSIPState, "lblSIPState");
            this.lblSIPState.BackColor = System.Drawing.Color.Transparent;
            this.lblSIPState.Name = "lblSIPState";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.ForeColor = System.Drawing.Color.Black;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // listViewPreviousConfiguredSipAccounts
            // 
            this.listViewPreviousConfiguredSipAccounts.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.listViewPreviousConfiguredSipAccounts, "listViewPreviousConfiguredSipAccounts");
            this.listViewPreviousConfiguredSipAccounts.BackColor = System.Drawing.SystemColors.Control;
            this.listViewPreviousConfiguredSipAccounts.BackgroundImageTiled = true;
            this.listViewPreviousConfiguredSipAccounts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewPreviousConfiguredSipAccounts.Cursor = System.Windows.Forms.Cursors.Default;
            this.listViewPreviousConfiguredSipAccounts.DoubleBufferingOn = false;
            this.listViewPreviousConfiguredSipAccounts.FullRowSelect = true;
            this.listViewPreviousConfiguredSipAccounts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewPreviousConfiguredSipAccounts.MultiSelect = false;
            this.listViewPreviousConfiguredSipAccounts.Name = "listViewPreviousConfiguredSipAccounts";
            this.listViewPreviousConfiguredSipAccounts.UseCompatibleStateImageBehavior = false;
            this.listViewPreviousConfiguredSipAccounts.View = System.Windows.Forms.View.Details;
            this.listViewPreviousConfiguredSipAccounts.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewPreviousConfiguredSipAccounts_MouseDoubleClick);
            this.listViewPreviousConfiguredSipAccounts.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewPreviousConfiguredSipAccounts_MouseClick);
            this.listViewPreviousConfiguredSipAccounts.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.listViewPreviousConfiguredSipAccounts_PreviewKeyDown);
            this.listViewPreviousConfiguredSipAccounts.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewPreviousConfiguredSipAccounts_ItemSelectionChanged);
            // 
            // pnlItems
            // 
            resources.ApplyResources(this.pnlItems, "pnlItems");
            this.pnlItems.BackColor = System.Drawing.Color.Transparent;
            this.pnlItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlItems.Controls.Add(this.cmbSIPGateway);
            this.pnlItems.DoubleBufferingOn = true;
            this.pnlItems.MinimumSize = new System.Drawing.Size(280, 170);
            this.pnlItems.Name = "pnlItems";
            // 
            // cmbSIPGateway
            // 
            resources.ApplyResources(this.cmbSIPGateway, "cmbSIPGateway");
            this.cmbSIPGateway.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSIPGateway.FormattingEnabled = true;
            this.cmbSIPGateway.Name = "cmbSIPGateway";
            this.cmbSIPGateway.SelectedIndexChanged += new System.EventHandler(this.cmbSIPGateway_SelectedIndexChanged);
            // 
            // SIPTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlItems);
            this.Controls.Add(this.pnlControls);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "SIPTab";
            this.BackgroundImageChanged += new System.EventHandler(this.SIPTab_BackgroundImageChanged);
            this.SizeChanged += new System.EventHandler(this.SIPTab_SizeChanged);
            this.ConfiguredSipMenu.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            this.pnlItems.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cmbSIPGateway;
        private MyPanel pnlItems;
        private System.Windows.Forms.Label lblSIPState;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancelNewSipAccountRegistration;
        private System.Windows.Forms.Button btnAddNewSip;
        private MyListView listViewPreviousConfiguredSipAccounts;
        private System.Windows.Forms.ContextMenuStrip ConfiguredSipMenu;
        private System.Windows.Forms.ToolStripMenuItem registerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnDelete;
        private MyPanel pnlControls;
    }
}
