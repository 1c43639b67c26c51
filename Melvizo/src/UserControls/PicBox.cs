/*
 * Extends a picture box so that hovering, leaving and clicking each swap the shown image for a
 * bitmap the caller supplies. The constructor subscribes the three mouse handlers. Each handler
 * leaves the current image unchanged when its bitmap is null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melvizo.UserControls
{
    public class PicBox : PictureBox
    {
        private System.ComponentModel.IContainer components;
        public Bitmap m_hoverimage = null;
        public Bitmap m_leaveimage = null;
        public Bitmap m_clickimage = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // PicBox
            // 
            this.MouseLeave += new System.EventHandler(this.PicBox_MouseLeave);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PicBox_MouseClick);
            this.MouseHover += new System.EventHandler(this.PicBox_MouseHover);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reads and writes the same storage as the public field m_hoverimage, so either route
        /// changes what the hover handler shows.
        /// </summary>
        public Bitmap ImageHover
        {
            set
            {
                m_hoverimage = value;
            }
            get
            {
                return m_hoverimage;
            }
        }
        public Bitmap ImageLeave
        {
            set
            {
                m_leaveimage = value;
            }
            get
            {
                return m_leaveimage;
            }
        }
        public Bitmap ImageClick
        {
            set
            {
                m_clickimage = value;
            }
            get
            {
                return m_clickimage;
            }
        }

        #endregion

        public PicBox()
        {
            // Must run, or none of the three handlers is subscribed and no image ever swaps.
            InitializeComponent();
        }

        private void PicBox_MouseHover(object sender, EventArgs e)
        {            
            // MouseHover fires only after the pointer has rested over the control, so the swap
            // lags entry slightly.
            if (m_hoverimage != null)
            {                
                this.Image = m_hoverimage;
            }
        }

        private void PicBox_MouseLeave(object sender, EventArgs e)
        {            
            if (m_leaveimage != null)
            {                
                this.Image = m_leaveimage;
            }
        }

        private void PicBox_MouseClick(object sender, MouseEventArgs e)
        {            
            // The clicked image stays until a later hover or leave event replaces it with that
            // event's non-null bitmap.
            if (m_clickimage != null)
            {                
                this.Image = m_clickimage;
            }
        }
    }
}
