/*
 * A Panel that works as an image button: it shows a background bitmap and swaps it for the hover,
 * leave or click bitmap on the matching mouse event. An optional label is centered on top. Mouse
 * events on the label are sent to the panel's own handlers, so pointing at or clicking the text
 * acts the same as the panel. A click sets the click bitmap, then raises Clicked. Setting Image
 * shows it at once, while the other three bitmaps only appear on their next event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Melvizo.UserControls
{
    public partial class CustomizedPictureBox : Panel
    {        
        private Bitmap m_hoverImage;
        private Bitmap m_leaveImage;
        private Bitmap m_clickImage;
        private Bitmap m_image;
        private string m_lblText;
        private string m_name;
        private EventHandler m_clicked;

        #region EventHandlers
        public event EventHandler Clicked
        {
            // Synchronized on an instance accessor locks on this control, so adding and removing
            // handlers from different threads cannot lose one.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_clicked += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_clicked -= value;
            }
        }

        #endregion

        public CustomizedPictureBox()
        {
            InitializeComponent();
            // Buffered painting keeps each background swap from flickering.
            this.DoubleBuffered = true;
        }

        public string MyName
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public Bitmap Image
        {
            get
            {
                return m_image;
            }
            set
            {
                // A null value is stored but leaves the current background on screen, because
                // ShowThis skips null.
                m_image = value;
                ShowThis();
            }
        }

        public Bitmap ImageHover
        {
            get
            {
                return m_hoverImage;
            }
            set
            {
                m_hoverImage = value;
            }
        }

        public Bitmap ImageLeave
        {
            get
            {
                return m_leaveImage;
            }
            set
            {
                m_leaveImage = value;
            }
        }

        public Bitmap ImageClick
        {
            get
            {
                return m_clickImage;
            }
            set
            {
                m_clickImage = value;
            }
        }

        public string LabelText
        {
            get
            {
                return m_lblText;
            }
            set
            {
                m_lblText = value;
                SetLabelText();
            }
        }

        private void SetLabelText()
        {
            // Null or empty text leaves the label's previous text and position unchanged.
            if (m_lblText != null && m_lblText.Length != 0)
            {
                labelText.Text = m_lblText;
                // Centering uses the label's current size, and it is not redone when the panel is
                // resized. Example: a 200x60 panel with a 100x23 label puts it at (50, 18).
                labelText.Location = new Point((this.Width - labelText.Width) / 2, 
                    (this.Height - labelText.Height) / 2);
            }
        }

        private void ShowThis()
        {
            if (m_image != null)
            {
                this.BackgroundImage = m_image;
            }
        }

        #region Button Events
        private void CustomizedPictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (m_leaveImage != null)
            {
                this.BackgroundImage = m_leaveImage;
            }
        }

        private void CustomizedPictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_clickImage != null)
            {
                this.BackgroundImage = m_clickImage;
            }
            // If the click came through the label, sender is the label, not this panel.
            if (m_clicked != null) m_clicked(sender, e);
        }

        private void CustomizedPictureBox_MouseHover(object sender, EventArgs e)
        {
            if (m_hoverImage != null)
            {
                this.BackgroundImage = m_hoverImage;
            }
        }


        #endregion

        private void labelText_MouseLeave(object sender, EventArgs e)
        {
            // Forwarding keeps the pointer over the label from blocking the image swaps.
            CustomizedPictureBox_MouseLeave(sender, e);
        }

        private void labelText_MouseClick(object sender, MouseEventArgs e)
        {
            CustomizedPictureBox_MouseClick(sender, e);
        }

        private void labelText_MouseHover(object sender, EventArgs e)
        {
            CustomizedPictureBox_MouseHover(sender, e);
        }
    }
}
