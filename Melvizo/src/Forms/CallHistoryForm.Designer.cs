using System.Windows.Forms;
using Melvizo.UserControls;
using System.Collections.Generic;
using BelsaTo;
using Melvizo.Core;
using System;
using System.Drawing;
using Melvizo.Properties;
namespace Melvizo.Forms
{
    partial class CallHistoryForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox picMissed;

        private System.Windows.Forms.PictureBox picReceived;
        private System.Windows.Forms.ListView listViewLogs;

        private PicBox picDelete;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.ToolTip toolTip;
        private Label lblSelectedTab;

        private CallLogSelectedTab m_tabindex;
        private static CallHistoryForm m_callHistoryForm;
        private CallLogStruct[] m_callLog;
        private List<SipLog> m_sipLogs;
        private ContextMenuStrip menuCall;
        private PictureBox picSip;
        private PictureBox picDialed;
        

      
        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallHistoryForm));
            this.picMissed = new System.Windows.Forms.PictureBox();
            this.picReceived = new System.Windows.Forms.PictureBox();
            this.listViewLogs = new System.Windows.Forms.ListView();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.picSip = new System.Windows.Forms.PictureBox();
            this.picDialed = new System.Windows.Forms.PictureBox();
            this.lblSelectedTab = new System.Windows.Forms.Label();
            this.menuCall = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.picDelete = new Melvizo.UserControls.PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.picMissed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReceived)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDialed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).BeginInit();
            this.SuspendLayout();
            // 
            // picMissed
            // 
            this.picMissed.BackColor = System.Drawing.Color.Transparent;
            this.picMissed.Image = global::Melvizo.Properties.Resources.missed_call;
            resources.ApplyResources(this.picMissed, "picMissed");
            this.picMissed.Name = "picMissed";
            this.picMissed.TabStop = false;
            this.toolTip.SetToolTip(this.picMissed, resources.GetString("picMissed.ToolTip"));
            this.picMissed.MouseLeave += new System.EventHandler(this.picMissedCall_MouseLeave);
            this.picMissed.Click += new System.EventHandler(this.picMissedCall_Click);
            this.picMissed.MouseHover += new System.EventHandler(this.picMissedCall_MouseHover);
            // 
            // picReceived
            // 
            this.picReceived.BackColor = System.Drawing.Color.Transparent;
            this.picReceived.Image = global::Melvizo.Properties.Resources.received_call;
            resources.ApplyResources(this.picReceived, "picReceived");
            this.picReceived.Name = "picReceived";
            this.picReceived.TabStop = false;
            this.toolTip.SetToolTip(this.picReceived, resources.GetString("picReceived.ToolTip"));
            this.picReceived.MouseLeave += new System.EventHandler(this.picReieved_MouseLeave);
            this.picReceived.Click += new System.EventHandler(this.picReieved_Click);
            this.picReceived.MouseHover += new System.EventHandler(this.picReieved_MouseHover);
            // 
            // listViewLogs
            // 
            this.listViewLogs.BackColor = System.Drawing.Color.WhiteSmoke;
            this.listViewLogs.BackgroundImageTiled = true;
            this.listViewLogs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewLogs.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listViewLogs.FullRowSelect = true;
            this.listViewLogs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.listViewLogs, "listViewLogs");
            this.listViewLogs.MultiSelect = false;
            this.listViewLogs.Name = "listViewLogs";
            this.listViewLogs.UseCompatibleStateImageBehavior = false;
            this.listViewLogs.View = System.Windows.Forms.View.Details;
            this.listViewLogs.ItemActivate += new System.EventHandler(this.listViewLogs_ItemActivate);
            this.listViewLogs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewLogs_MouseClick);
            this.listViewLogs.SelectedIndexChanged += new System.EventHandler(this.listViewLogs_SelectedIndexChanged);
            // 
            // checkBoxSelectAll
            // 
            resources.ApplyResources(this.checkBoxSelectAll, "checkBoxSelectAll");
            this.checkBoxSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.UseVisualStyleBackColor = false;
            // 
            // picSip
            // 
            this.picSip.BackColor = System.Drawing.Color.Transparent;
            this.picSip.Image = global::Melvizo.Properties.Resources.sip_call;
            resources.ApplyResources(this.picSip, "picSip");
            this.picSip.Name = "picSip";
            this.picSip.TabStop = false;
            this.toolTip.SetToolTip(this.picSip, resources.GetString("picSip.ToolTip"));
            this.picSip.MouseLeave += new System.EventHandler(this.picSip_MouseLeave);
            this.picSip.Click += new System.EventHandler(this.picSip_Click);
            this.picSip.MouseHover += new System.EventHandler(this.picSip_MouseHover);
            // 
            // picDialed
            // 
            this.picDialed.BackColor = System.Drawing.Color.Transparent;
            this.picDialed.Image = global::Melvizo.Properties.Resources.dialed_call;
            resources.ApplyResources(this.picDialed, "picDialed");
            this.picDialed.Name = "picDialed";
            this.picDialed.TabStop = false;
            this.toolTip.SetToolTip(this.picDialed, resources.GetString("picDialed.ToolTip"));
            this.picDialed.MouseLeave += new System.EventHandler(this.picDialed_MouseLeave);
            this.picDialed.Click += new System.EventHandler(this.picDialed_Click);
            this.picDialed.MouseHover += new System.EventHandler(this.picDialed_MouseHover);
            // 
            // lblSelectedTab
            // 
            resources.ApplyResources(this.lblSelectedTab, "lblSelectedTab");
            this.lblSelectedTab.BackColor = System.Drawing.Color.Transparent;
            this.lblSelectedTab.Name = "lblSelectedTab";
            // 
            // menuCall
            // 
            this.menuCall.Name = "Menu";
            resources.ApplyResources(this.menuCall, "menuCall");
            this.menuCall.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(Menu_ItemClicked);
            // 
            // picDelete
            // 
            this.picDelete.BackColor = System.Drawing.Color.Transparent;
            this.picDelete.Image = Strings.PIC_DELETE_LARGE;
            this.picDelete.ImageClick = null;
            this.picDelete.ImageHover = null;
            this.picDelete.ImageLeave = null;
            resources.ApplyResources(this.picDelete, "picDelete");
            this.picDelete.Name = "picDelete";
            this.picDelete.TabStop = false;
            this.picDelete.Click += new System.EventHandler(this.picDelete_Click);
            // 
            // CallHistoryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picSip);
            this.Controls.Add(this.checkBoxSelectAll);
            this.Controls.Add(this.lblSelectedTab);
            this.Controls.Add(this.listViewLogs);
            this.Controls.Add(this.picDelete);
            this.Controls.Add(this.picMissed);
            this.Controls.Add(this.picDialed);
            this.Controls.Add(this.picReceived);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CallHistoryForm";
            this.Load += new System.EventHandler(this.CallHistoryForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CallHistoryForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CallHistoryForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picMissed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReceived)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDialed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
