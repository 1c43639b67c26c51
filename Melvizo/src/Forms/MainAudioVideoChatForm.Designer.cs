namespace Melvizo.Forms
{
    partial class MainAudioVideoChatForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Melvizo.UserControls.MainAudioVideoChatContrl m_mainControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainAudioVideoChatForm));
            this.SuspendLayout();
            // 
            // MainAudioVideoChatForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Transparent;
            this.MaximizeBox = false;
            this.Name = "MainAudioVideoChatForm";
            this.Deactivate += new System.EventHandler(this.MainAudioVideoChatForm_Deactivate);
            this.Load += new System.EventHandler(this.MainAudioVideoChatForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainAudioVideoChatForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
