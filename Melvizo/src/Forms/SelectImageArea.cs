/*
 * Shows a picture in a fixed tool window, lets the user drag a square selection frame over it, and
 * crops the picture to that frame. SetImage loads the picture, shrinks it when it is larger than
 * 640x480, and places a first centred frame. A mouse press on the picture picks one of four corner
 * handles or the frame body, mouse moves update the frame live, and mouse release applies the
 * final clamped frame and clears the drag flags. While a drag flag is set, the Paint handler draws
 * no frame; the mouse handlers draw it themselves through a Graphics taken at mouse down and
 * disposed at mouse up. The crop button stores a clone of the framed region in FinalImage and
 * closes with OK, and cancel closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Melvizo.Core;
using Melvizo.Forms;
using System.ComponentModel;

namespace Melvizo.Forms
{
    /// <summary>
    /// The mouse handlers read pictureBox1.Image dimensions, so SetImage has to run before the user
    /// can drag the frame.
    /// </summary>
    public  class SelectImageArea:Form     
    {
        /// <summary>
        /// Size of the picture as displayed, after any shrink in SetImage; it is read only there,
        /// to centre the first frame.
        /// </summary>
        int m_imageHeight, m_imageWidth;
        /// <summary>
        /// m_drawRect is the selection in picture-box pixels. Each of the other four is a 10x10
        /// handle centred on one corner of it (offset 5 up and left). The handles serve both as hit
        /// areas and as drawn markers, and they are rebuilt whenever m_drawRect changes.
        /// </summary>
        Rectangle m_drawRect, m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft,m_resizeTopRight;
        Bitmap m_avatarImage;
        /// <summary>
        /// Drag mode chosen in MouseDown, which sets at most one of these; MouseUp clears all of
        /// them, and Paint skips the frame while any is true.
        /// </summary>
        bool m_isMovingRect, m_isResizingBottomRight, m_isResizingTopRight,m_isResizingBottomLeft, m_isResizingTopLeft;
        /// <summary>
        /// Distance from the frame's top-left corner to the grabbed point, so a move keeps the
        /// cursor at the same spot inside the frame instead of snapping the corner to it.
        /// </summary>
        int m_horizonOffset, m_vertOffset;
        Point m_originPoint;
        /// <summary>
        /// Created for each drag in MouseDown and disposed in MouseUp; MouseMove and MouseUp draw
        /// through it.
        /// </summary>
        Graphics m_graph;
        Pen m_myDrawPen;
        SolidBrush m_brush;
        string m_fileName;
        /// <summary>
        /// Smallest side length, in pixels, that a corner drag can shrink the square to.
        /// </summary>
        const int MINIMUMSIDE = 96;

        private IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private Melvizo.UserControls.PicBox picCrop;
        private Melvizo.UserControls.PicBox picCancel;

        public SelectImageArea()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it assigns images to the controls created
            // there.
            SetControlsAccordingToLanguage();
            // Red fill for the handles and a dotted black outline for the frame; Dispose releases
            // both.
            m_brush = new SolidBrush(Color.Red);
            m_myDrawPen = new Pen(Color.Black);
            m_myDrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            m_drawRect = new Rectangle(0, 0, 0, 0);
            m_resizeBottomRight = new Rectangle(0, 0, 0, 0);
            m_resizeBottomLeft = new Rectangle(0, 0, 0, 0);
            m_resizeTopLeft = new Rectangle(0, 0, 0, 0);
            m_resizeTopRight = new Rectangle(0, 0, 0, 0);

            m_imageHeight = 0;
            m_imageWidth = 0;
            m_horizonOffset = 0;
            m_vertOffset = 0;
            int X, Y;
            // Centres this window over the main container form, shifted 16 px further right.
            // Example: container at X=100 with width 800 and this form 400 wide gives X = 100 + 16
            // + 200 = 316.
            Point containerFormLocation = MainApp.m_mainApp.ContainerForm.Location;
            X = containerFormLocation.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - this.Width) / 2;
            Y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - this.Height) / 2;
            this.Location = new System.Drawing.Point(X, Y);
            // Paired with the removal in SelectImageArea_FormClosing.
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        /// <summary>
        /// Replaces the designer images with ones from the application's resource manager. Hover
        /// and click share the mouseover image, and leave restores the normal one.
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            picCancel.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_SMALL");
            picCancel.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_SMALL_MOUSEOVER");
            picCancel.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_SMALL_MOUSEOVER");
            picCancel.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CANCEL_SMALL");
            picCrop.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CROP");
            picCrop.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CROP_MOUSEOVER");
            picCrop.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CROP_MOUSEOVER");
            picCrop.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CROP");
        }

        public Bitmap FinalImage
        {
            // Holds the clone made by the crop button; it stays null after cancel or when the
            // frame is empty.
            get { return m_avatarImage; }
        }

        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }

        private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_originPoint = new Point(e.X, e.Y);
            // Taken here so MouseMove and MouseUp can draw over the picture during the drag;
            // MouseUp disposes it.
            m_graph = pictureBox1.CreateGraphics();
            // Handles are tested before the frame body because each handle overlaps the frame by 5
            // px at its corner. A press there therefore starts a resize, not a move.
            if (m_resizeBottomRight.Contains(new Point(e.X, e.Y)))
            {
                m_isResizingBottomRight = true;
            }
            else if (m_resizeBottomLeft.Contains(new Point(e.X, e.Y)))
            {
                m_isResizingBottomLeft = true;
            }
            else if (m_resizeTopLeft.Contains(new Point(e.X, e.Y)))
            {
                m_isResizingTopLeft = true;
            }
            else if (m_resizeTopRight.Contains(new Point(e.X, e.Y)))
            {
                m_isResizingTopRight = true;
            }
            else if (m_drawRect.Contains(new Point(e.X, e.Y)))
            {
                // Example: a frame at (80,5) pressed at (130,40) gives offsets 50 and 35.
                m_horizonOffset = e.X - m_drawRect.Left;
                m_vertOffset = e.Y - m_drawRect.Top;
                m_isMovingRect = true;
            }
        }

        /// <summary>
        /// Applies the same constraints as MouseMove once more at the release point, redraws, and
        /// clears each drag flag in turn. Only the block whose flag MouseDown set does any work.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mouseUpLocation = new Point(e.X, e.Y);
            // The image-edge clamps run first and the minimum-side clamps after, so if both apply,
            // the 96 px minimum wins.
            if (m_isResizingBottomRight)
            {
                if (e.X > pictureBox1.Image.Width)
                    mouseUpLocation.X = pictureBox1.Image.Width;

                if (e.Y > pictureBox1.Image.Height)
                    mouseUpLocation.Y = pictureBox1.Image.Height;

                if (e.X < m_drawRect.X + MINIMUMSIDE)
                    mouseUpLocation.X = m_drawRect.X + MINIMUMSIDE;

                if (e.Y < m_drawRect.Y + MINIMUMSIDE)
                    mouseUpLocation.Y = m_drawRect.Y + MINIMUMSIDE;

                // Keeps the frame square by cutting the longer extent from the fixed top-left
                // corner down to the shorter one. Example: frame at (100,50) released at
                // (400,320): 300 > 270, so X becomes 370 and the frame is 270x270.
                if ((mouseUpLocation.X - m_drawRect.Left) > (mouseUpLocation.Y - m_drawRect.Top))
                    mouseUpLocation.X = m_drawRect.Left + (mouseUpLocation.Y - m_drawRect.Top);
                else
                    mouseUpLocation.Y = (mouseUpLocation.X - m_drawRect.Left) + m_drawRect.Top;

                m_drawRect = MakeRect(new Point(m_drawRect.X, m_drawRect.Y), mouseUpLocation);
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                // Refresh repaints immediately. With the flag still set, Paint draws no frame, so
                // the old frame vanishes and the new one is drawn over it through m_graph.
                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
            m_isResizingBottomRight = false;

            // A top-right drag keeps the bottom-left corner fixed. Y is clamped to the top edge
            // and to at most Bottom minus 96.
            if (m_isResizingTopRight)
            {
                if (e.X > pictureBox1.Image.Width)
                    mouseUpLocation.X = pictureBox1.Image.Width;

                if (e.Y < 0)
                    mouseUpLocation.Y = 0;

                if (e.X < m_drawRect.X + MINIMUMSIDE)
                    mouseUpLocation.X = m_drawRect.X + MINIMUMSIDE;

                if (e.Y  >  m_drawRect.Bottom - MINIMUMSIDE)
                    mouseUpLocation.Y = m_drawRect.Bottom - MINIMUMSIDE;

                // Takes the smaller of the width from Left and the height up from Bottom. Example:
                // Left 100, Bottom 300, release at (350,120): 250 > 180, so X becomes 280 and the
                // frame is at (100,120), 180x180.
                if ((mouseUpLocation.X - m_drawRect.Left) > (m_drawRect.Bottom - mouseUpLocation.Y))
                    mouseUpLocation.X = m_drawRect.Left + (m_drawRect.Bottom - mouseUpLocation.Y);
                else
                    mouseUpLocation.Y = m_drawRect.Bottom - (mouseUpLocation.X - m_drawRect.Left);

                m_drawRect = MakeRect(new Point(m_drawRect.Left, mouseUpLocation.Y),  new Point (mouseUpLocation.X ,m_drawRect.Bottom));
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
            m_isResizingTopRight = false;

            // A top-left drag keeps the bottom-right corner fixed. Here the zero clamps run after
            // the minimum-side clamps, so the picture edge takes precedence.
            if (m_isResizingTopLeft)
            {

                if (e.X > m_drawRect.Right - MINIMUMSIDE)
                    mouseUpLocation.X = m_drawRect.Right - MINIMUMSIDE;

                if (e.Y > m_drawRect.Bottom - MINIMUMSIDE)
                    mouseUpLocation.Y = m_drawRect.Bottom - MINIMUMSIDE;

                if (e.X < 0)
                    mouseUpLocation.X = 0;

                if (e.Y  <  0)
                    mouseUpLocation.Y = 0;
                
                // Example: Right 400, Bottom 300, release at (150,100): 250 > 200, so X becomes
                // 200 and the frame is at (200,100), 200x200.
                if ((m_drawRect.Right - mouseUpLocation.X) > (m_drawRect.Bottom - mouseUpLocation.Y))
                    mouseUpLocation.X = m_drawRect.Right - (m_drawRect.Bottom - mouseUpLocation.Y);
                else
                    mouseUpLocation.Y = m_drawRect.Bottom - (m_drawRect.Right - mouseUpLocation.X);

                m_drawRect = MakeRect( mouseUpLocation, new Point(m_drawRect.Right, m_drawRect.Bottom));
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
            m_isResizingTopLeft = false;

            // A bottom-left drag keeps the top-right corner fixed. X is bounded by 0 and Right
            // minus 96, and Y by Top plus 96 and the picture height.
            if (m_isResizingBottomLeft)
            {
                if (e.X < 0)
                    mouseUpLocation.X = 0;

                if (e.Y < m_drawRect.Y + MINIMUMSIDE)
                    mouseUpLocation.Y = m_drawRect.Y + MINIMUMSIDE;

                if (e.X > m_drawRect.Right - MINIMUMSIDE)
                    mouseUpLocation.X = m_drawRect.Right - MINIMUMSIDE;

                if (e.Y > pictureBox1.Image.Height)
                    mouseUpLocation.Y = pictureBox1.Image.Height;

                // Example: Right 400, Top 50, release at (150,260): 250 > 210, so X becomes 190
                // and the frame is at (190,50), 210x210.
                if ((m_drawRect.Right - mouseUpLocation.X) > (mouseUpLocation.Y - m_drawRect.Top))
                    mouseUpLocation.X = m_drawRect.Right - (mouseUpLocation.Y - m_drawRect.Top);
                else
                    mouseUpLocation.Y = m_drawRect.Right - mouseUpLocation.X + m_drawRect.Top;

                m_drawRect = MakeRect(new Point(mouseUpLocation.X , m_drawRect.Top), new Point (m_drawRect.Right ,mouseUpLocation.Y));
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
            m_isResizingBottomLeft = false;

            // Moves the frame without resizing it, keeping it inside the picture.
            if (m_isMovingRect)
            {
                Point newPoint = new Point(mouseUpLocation.X - m_horizonOffset, mouseUpLocation.Y - m_vertOffset);
                if (newPoint.X < 0)
                {
                    newPoint.X = 0;
                }
                if (newPoint.Y < 0)
                {
                    newPoint.Y = 0;
                }
                // Shifts the frame back so its far edge lands exactly on the picture edge.
                // Example: picture width 640, frame width 200, newPoint.X 500: 700 exceeds 640 by
                // 60, so X becomes 440.
                if (newPoint.X + m_drawRect.Width > pictureBox1.Image.Width)
                {
                    newPoint.X = newPoint.X - ((newPoint.X + m_drawRect.Width) - pictureBox1.Image.Width);
                }
                if (newPoint.Y + m_drawRect.Height > pictureBox1.Image.Height)
                {
                    newPoint.Y = newPoint.Y - ((newPoint.Y + m_drawRect.Height) - pictureBox1.Image.Height);
                }
                pictureBox1.Refresh();
                m_drawRect = new Rectangle(newPoint, m_drawRect.Size);
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);

                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
            m_isMovingRect = false;
            // Releases the Graphics taken in MouseDown.
            if (m_graph != null)
            {
                m_graph.Dispose();
            }

            pictureBox1.RectangleToClient(m_drawRect);
        }

        /// <summary>
        /// Turns two corner points, given in any order, into a rectangle with non-negative width
        /// and height. Example: (300,200) and (100,50) give X=100, Y=50, 200x150.
        /// </summary>
        private Rectangle MakeRect(Point originPoint, Point endPoint)
        {
            Rectangle rect = new Rectangle(0, 0, 0, 0);
            if (originPoint.X > endPoint.X)
                rect.X = endPoint.X;
            else
                rect.X = originPoint.X;
            if (originPoint.Y > endPoint.Y)
                rect.Y = endPoint.Y;
            else
                rect.Y = originPoint.Y;
            rect.Width = (originPoint.X > endPoint.X) ? originPoint.X - endPoint.X : endPoint.X - originPoint.X;
            rect.Height = (originPoint.Y > endPoint.Y) ? originPoint.Y - endPoint.Y : endPoint.Y - originPoint.Y;
            return rect;
        }

        /// <summary>
        /// First sets the cursor to match whatever is under the pointer, using the same priority as
        /// MouseDown. Then it applies the active drag live, so the frame follows the pointer.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_resizeBottomRight.Contains(new Point(e.X, e.Y)))
                Cursor = Cursors.SizeNWSE;
            else if (m_resizeTopLeft.Contains(new Point(e.X, e.Y)))
                Cursor = Cursors.SizeNWSE;
            else if (m_resizeBottomLeft.Contains(new Point(e.X, e.Y)))
                Cursor = Cursors.SizeNESW;
            else if (m_resizeTopRight.Contains(new Point(e.X, e.Y)))
                Cursor = Cursors.SizeNESW;
            else if (m_drawRect.Contains(new Point(e.X, e.Y)))
                Cursor = Cursors.SizeAll;
            else
                Cursor = Cursors.Default;

           // Starts as the raw cursor position and is clamped in place by whichever block is
           // active.
           Point pointerLocation = new Point(e.X, e.Y);
            if (m_isMovingRect)
            {
                Point newPoint = new Point(pointerLocation.X - m_horizonOffset, pointerLocation.Y - m_vertOffset);
                if (newPoint.X < 0)
                {
                    newPoint.X = 0;
                }
                if (newPoint.Y < 0)
                {
                    newPoint.Y = 0;
                }
                if (newPoint.X + m_drawRect.Width > pictureBox1.Image.Width)
                {
                    newPoint.X = newPoint.X - ((newPoint.X + m_drawRect.Width) - pictureBox1.Image.Width);
                }
                if (newPoint.Y + m_drawRect.Height > pictureBox1.Image.Height)
                {
                    newPoint.Y = newPoint.Y - ((newPoint.Y + m_drawRect.Height) - pictureBox1.Image.Height);
                }
                m_drawRect = new Rectangle(newPoint, m_drawRect.Size);

                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
            // Same rules as the bottom-right block in MouseUp. Each move resizes from the current
            // m_drawRect, so the fixed corner stays put across events.
            if (m_isResizingBottomRight)
            {
                if (e.X > pictureBox1.Image.Width)
                    pointerLocation.X = pictureBox1.Image.Width;

                if (e.Y > pictureBox1.Image.Height)
                    pointerLocation.Y = pictureBox1.Image.Height;

                if (e.X < m_drawRect.X + MINIMUMSIDE)
                    pointerLocation.X = m_drawRect.X + MINIMUMSIDE;

                if (e.Y < m_drawRect.Y + MINIMUMSIDE)
                    pointerLocation.Y = m_drawRect.Y + MINIMUMSIDE;

                if ((pointerLocation.X - m_drawRect.Left) > (pointerLocation.Y - m_drawRect.Top))
                    pointerLocation.X = m_drawRect.Left + (pointerLocation.Y - m_drawRect.Top);
                else
                    pointerLocation.Y = (pointerLocation.X - m_drawRect.Left) + m_drawRect.Top;

                m_drawRect = MakeRect(new Point(m_drawRect.X, m_drawRect.Y), pointerLocation);
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }

            // Same rules as the top-right block in MouseUp, with the bottom-left corner fixed.
            if (m_isResizingTopRight)
            {
                if (e.X > pictureBox1.Image.Width)
                    pointerLocation.X = pictureBox1.Image.Width;

                if (e.Y < 0)
                    pointerLocation.Y = 0;

                if (e.X < m_drawRect.X + MINIMUMSIDE)
                    pointerLocation.X = m_drawRect.X + MINIMUMSIDE;


                if (e.Y > m_drawRect.Bottom - MINIMUMSIDE)
                    pointerLocation.Y = m_drawRect.Bottom - MINIMUMSIDE;


                if ((pointerLocation.X - m_drawRect.Left) > (m_drawRect.Bottom - pointerLocation.Y))
                    pointerLocation.X = m_drawRect.Left + (m_drawRect.Bottom - pointerLocation.Y);
                else
                    pointerLocation.Y = m_drawRect.Bottom - (pointerLocation.X - m_drawRect.Left);

                m_drawRect = MakeRect(new Point(m_drawRect.Left, pointerLocation.Y), new Point(pointerLocation.X, m_drawRect.Bottom));
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }

            // Same rules as the top-left block in MouseUp, with the bottom-right corner fixed.
            if (m_isResizingTopLeft)
            {

                if (e.X > m_drawRect.Right - MINIMUMSIDE)
                    pointerLocation.X = m_drawRect.Right - MINIMUMSIDE;

                if (e.Y > m_drawRect.Bottom - MINIMUMSIDE)
                    pointerLocation.Y = m_drawRect.Bottom - MINIMUMSIDE;

                if (e.X < 0)
                    pointerLocation.X = 0;

                if (e.Y < 0)
                    pointerLocation.Y = 0;

                if ((m_drawRect.Right - pointerLocation.X) > (m_drawRect.Bottom - pointerLocation.Y))
                    pointerLocation.X = m_drawRect.Right - (m_drawRect.Bottom - pointerLocation.Y);
                else
                    pointerLocation.Y = m_drawRect.Bottom - (m_drawRect.Right - pointerLocation.X);

                m_drawRect = MakeRect(pointerLocation, new Point(m_drawRect.Right, m_drawRect.Bottom));
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }

            // Same rules as the bottom-left block in MouseUp, with the top-right corner fixed.
            if (m_isResizingBottomLeft)
            {
                if (e.X < 0)
                    pointerLocation.X = 0;

                if (e.Y < m_drawRect.Y + MINIMUMSIDE)
                    pointerLocation.Y = m_drawRect.Y + MINIMUMSIDE;

                if (e.X > m_drawRect.Right - MINIMUMSIDE)
                    pointerLocation.X = m_drawRect.Right - MINIMUMSIDE;

                if (e.Y > pictureBox1.Image.Height)
                    pointerLocation.Y = pictureBox1.Image.Height;

                if ((m_drawRect.Right - pointerLocation.X) > (pointerLocation.Y - m_drawRect.Top))
                    pointerLocation.X = m_drawRect.Right - (pointerLocation.Y - m_drawRect.Top);
                else
                    pointerLocation.Y = m_drawRect.Right - pointerLocation.X + m_drawRect.Top;

                m_drawRect = MakeRect(new Point(pointerLocation.X, m_drawRect.Top), new Point(m_drawRect.Right, pointerLocation.Y));
                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                pictureBox1.Refresh();
                m_graph.DrawRectangle(m_myDrawPen, m_drawRect);
                m_graph.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                m_graph.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
        }

        internal void SetImage(String fileName)
        {
            Image image = Image.FromFile(fileName);
            Image newImage = null;
            // Pictures wider than 640 or taller than 480 go through ImageProcessor.resizeImage
            // with a 640x480 target, and the loaded original is disposed. Smaller pictures are
            // shown as loaded.
            if (image.Width > 640 || image.Height > 480)
            {
                newImage = ImageProcessor.resizeImage(image, new Size(640, 480));
                image.Dispose();
            }
            if (newImage != null)
            {
                pictureBox1.Image = newImage;
                m_imageHeight = newImage.Height;
                m_imageWidth = newImage.Width;
            }
            else
            {
                pictureBox1.Image = image;
                m_imageHeight = image.Height;
                m_imageWidth = image.Width;
            }
            // The first frame is centred along the longer axis and inset 5 px on the shorter one.
            // Example: a 300x300 picture gives (5,5) to (295,295), a 290x290 frame.
            if (m_imageWidth == m_imageHeight)
            {
                Point topLeft = new Point(5, 5);
                Point botRight = new Point(m_imageHeight - 5, m_imageHeight - 5);
                m_drawRect = MakeRect(topLeft, botRight);
            }
            else if (m_imageHeight < m_imageWidth)
            {
                // Example: 640x480 gives corners (80,5) and (560,475), so X=80, Y=5, width 480 and
                // height 470.
                Point topLeft = new Point((m_imageWidth - m_imageHeight) / 2, 5);
                Point botRight = new Point((m_imageWidth - m_imageHeight) / 2 + m_imageHeight, m_imageHeight - 5);
                m_drawRect = MakeRect(topLeft, botRight);
            }
            else if (m_imageHeight > m_imageWidth)
            {
                // Example: 300x400 gives corners (5,50) and (295,350), so a frame 290 wide and 300
                // tall.
                Point topLeft = new Point(5, (m_imageHeight - m_imageWidth) / 2);
                Point botRight = new Point(m_imageWidth - 5, (m_imageHeight - m_imageWidth) / 2 + m_imageWidth);
                m_drawRect = MakeRect(topLeft, botRight);
            }
        }

        /// <summary>
        /// Draws the frame and handles only when no drag is active. It rebuilds the handles from
        /// m_drawRect, so the frame set by SetImage gets hit areas on the first paint.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (!m_isMovingRect && !m_isResizingBottomRight && !m_isResizingBottomLeft && !m_isResizingTopLeft && !m_isResizingTopRight)
            {
                e.Graphics.DrawRectangle(m_myDrawPen, m_drawRect);

                m_resizeBottomRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Top - 5, 10, 10);
                m_resizeBottomLeft = new Rectangle(m_drawRect.Left - 5, m_drawRect.Bottom - 5, 10, 10);
                m_resizeTopRight = new Rectangle(m_drawRect.Right - 5, m_drawRect.Top - 5, 10, 10);

                e.Graphics.DrawRectangles(m_myDrawPen, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
                e.Graphics.FillRectangles(m_brush, new Rectangle[] { m_resizeBottomRight, m_resizeTopLeft, m_resizeBottomLeft, m_resizeTopRight });
            }
        }

        private void picCrop_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets a ShowDialog caller read OK.
            this.DialogResult = DialogResult.OK;
            Bitmap image = (Bitmap)pictureBox1.Image;
            if (!m_drawRect.IsEmpty)
            {
                // Clone copies the framed pixels into a new bitmap with the same pixel format, so
                // the result survives disposing the displayed picture on the next line.
                m_avatarImage = image.Clone(m_drawRect, image.PixelFormat);
            }
            image.Dispose();
            this.Close();
        }

        /// <summary>
        /// FinalImage stays null, and the displayed image is disposed.
        /// </summary>
        private void picCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets a ShowDialog caller read Cancel.
            this.DialogResult = DialogResult.Cancel;
            pictureBox1.Image.Dispose();
            this.Close();
        }

        private void SelectImageArea_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the registration made in the constructor.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
        }
        /// <summary>
        /// Besides the designer components, releases the pen and brush created in the constructor,
        /// but only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_myDrawPen.Dispose();
                m_brush.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. pictureBox1 sits inside panel2 and is wired to the mouse-down,
        /// mouse-move, mouse-up and paint handlers, while the crop and cancel controls are wired to
        /// their click handlers. Sizes and positions come from the form's resources through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager 

            resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectImageArea));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.picCrop = new Melvizo.UserControls.PicBox();
            this.picCancel = new Melvizo.UserControls.PicBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCrop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // picCrop
            // 
            resources.ApplyResources(this.picCrop, "picCrop");
            this.picCrop.BackColor = System.Drawing.Color.Transparent;
            this.picCrop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCrop.Image = global::Melvizo.Strings.PIC_CROP;
            this.picCrop.ImageClick = null;
            this.picCrop.ImageHover = null;
            this.picCrop.ImageLeave = null;
            this.picCrop.Name = "picCrop";
            this.picCrop.TabStop = false;
            this.picCrop.Click += new System.EventHandler(this.picCrop_Click);
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.BackColor = System.Drawing.Color.Transparent;
            this.picCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCancel.Image = global::Melvizo.Strings.PIC_CANCEL_SMALL;
            this.picCancel.ImageClick = null;
            this.picCancel.ImageHover = null;
            this.picCancel.ImageLeave = null;
            this.picCancel.Name = "picCancel";
            this.picCancel.TabStop = false;
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // SelectImageArea
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picCrop);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectImageArea";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectImageArea_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCrop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
