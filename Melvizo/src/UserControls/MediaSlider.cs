/*
 * Draws a horizontal slider itself and turns left-button presses and drags into an integer value
 * kept within a range. The mouse handlers map the pointer's x position to a value through
 * PixelToValue and assign it to Value, which clamps it, repaints and raises ValueChanged. OnPaint
 * maps the value back to a pixel with ValueToPixel to place the progress fill and the button. Both
 * mappings and the drawing share TrackRectangle, so the pixel a value is drawn at and the value a
 * click maps to come from the same geometry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MediaSlider
{
    /// <summary>
    /// Owner-drawn slider used for the call volume: a track, the part up to the value filled in the
    /// progress colour, and a button at the value. Dragging with the left button moves the value.
    /// </summary>
    public class MediaSlider : Control
    {
        #region Types
        // Animation, fly-out and tick settings are kept for the designer code; this plain version
        // draws no animation, fly-out or ticks.
        public enum AnimateSpeed
        {
            Normal
        }
        public enum ButtonType
        {
            Round,
            RoundedRectangle
        }
        public enum FlyOutStyle
        {
            None
        }
        public enum TickMode
        {
            Composite
        }
        public enum TrackType
        {
            Value,
            Progress
        }
        /// <summary>
        /// Has the same signature as EventHandler; ValueChanged is raised with EventArgs.Empty.
        /// </summary>
        public delegate void ValueChangedDelegate(object sender, EventArgs e);
        #endregion

        #region Instance Variables
        /// <summary>
        /// Starts at 0, which lies inside the default range of 0 to 100.
        /// </summary>
        private int m_value;
        private int m_minimum;
        private int m_maximum = 100;
        private Image m_backGroundImage;
        private Color m_buttonColor = Color.Black;
        private Color m_buttonBorderColor = Color.Black;
        /// <summary>
        /// Read only for the RoundedRectangle style, and OnPaint limits it to half of the button's
        /// smaller side.
        /// </summary>
        private uint m_buttonCornerRadius = 4;
        private Size m_buttonSize = new Size(14, 14);
        private ButtonType m_buttonStyle = ButtonType.Round;
        private Color m_trackBorderColor = Color.DarkGray;
        /// <summary>
        /// Depths below 1 are drawn as a track one pixel high.
        /// </summary>
        private int m_trackDepth = 6;
        private Color m_trackFillColor = Color.Transparent;
        private Color m_trackProgressColor = Color.Crimson;
        private bool m_trackShadow;
        private Color m_trackShadowColor = Color.LightGray;
        private TrackType m_trackStyle = TrackType.Progress;
        #endregion

        public event ValueChangedDelegate ValueChanged;

        public MediaSlider()
        {
            // UserPaint with double buffering leaves all drawing to OnPaint without flicker, and
            // ResizeRedraw is needed because the track and button positions are computed from
            // Width and Height.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        #region Properties
        /// <summary>
        /// Kept between Minimum and Maximum.
        /// ValueChanged is raised only when the value really changes.
        /// </summary>
        public int Value
        {
            get { return m_value; }
            set
            {
                // Clamps to the range, for example with 0 to 100 setting 150 stores 100 and
                // setting -5 stores 0; because Max is applied last, a Minimum above Maximum yields
                // Minimum.
                int newValue = Math.Max(m_minimum, Math.Min(m_maximum, value));
                // Drag moves that land on the same value cause no repaint and no event.
                if (newValue == m_value)
                    return;
                m_value = newValue;
                Invalidate();
                // Raised after the field is updated, so handlers reading Value see the new value.
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }
        public int Minimum
        {
            get { return m_minimum; }
            // Changing the range does not re-clamp the stored value; it keeps its number until
            // Value is next assigned.
            set { m_minimum = value; Invalidate(); }
        }
        public int Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; Invalidate(); }
        }
        public int SmallChange { get; set; }
        public int LargeChange { get; set; }
        public Orientation Orientation { get; set; }
        public bool Animated { get; set; }
        public float AnimationSize { get; set; }
        public AnimateSpeed AnimationSpeed { get; set; }
        public bool ShowButtonOnHover { get; set; }
        public FlyOutStyle SliderFlyOut { get; set; }
        public bool SmoothScrolling { get; set; }
        public Color ButtonAccentColor { get; set; }
        public Color TickColor { get; set; }
        public TickStyle TickStyle { get; set; }
        public TickMode TickType { get; set; }

        public Image BackGroundImage
        {
            get { return m_backGroundImage; }
            set { m_backGroundImage = value; Invalidate(); }
        }
        public Color ButtonColor
        {
            get { return m_buttonColor; }
            set { m_buttonColor = value; Invalidate(); }
        }
        public Color ButtonBorderColor
        {
            get { return m_buttonBorderColor; }
            set { m_buttonBorderColor = value; Invalidate(); }
        }
        public uint ButtonCornerRadius
        {
            get { return m_buttonCornerRadius; }
            set { m_buttonCornerRadius = value; Invalidate(); }
        }
        public Size ButtonSize
        {
            get { return m_buttonSize; }
            set { m_buttonSize = value; Invalidate(); }
        }
        public ButtonType ButtonStyle
        {
            get { return m_buttonStyle; }
            set { m_buttonStyle = value; Invalidate(); }
        }
        public Color TrackBorderColor
        {
            get { return m_trackBorderColor; }
            set { m_trackBorderColor = value; Invalidate(); }
        }
        public int TrackDepth
        {
            get { return m_trackDepth; }
            set { m_trackDepth = value; Invalidate(); }
        }
        public Color TrackFillColor
        {
            get { return m_trackFillColor; }
            set { m_trackFillColor = value; Invalidate(); }
        }
        public Color TrackProgressColor
        {
            get { return m_trackProgressColor; }
            set { m_trackProgressColor = value; Invalidate(); }
        }
        public bool TrackShadow
        {
            get { return m_trackShadow; }
            set { m_trackShadow = value; Invalidate(); }
        }
        public Color TrackShadowColor
        {
            get { return m_trackShadowColor; }
            set { m_trackShadowColor = value; Invalidate(); }
        }
        public TrackType TrackStyle
        {
            get { return m_trackStyle; }
            set { m_trackStyle = value; Invalidate(); }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Track from half a button in from each end, so the button stays inside the control.
        /// </summary>
        private Rectangle TrackRectangle()
        {
            int depth = Math.Max(1, m_trackDepth);
            // Example: Width 200, Height 30, button 14 wide, depth 6 gives a track at x 7 with
            // width 185 and top (30 - 6) / 2 = 12.
            return new Rectangle(m_buttonSize.Width / 2, (Height - depth) / 2, Math.Max(1, Width - m_buttonSize.Width - 1), depth);
        }
        private int ValueToPixel(int value)
        {
            Rectangle track = TrackRectangle();
            int range = m_maximum - m_minimum;
            // An empty or inverted range places every value at the track's left end and avoids
            // dividing by zero.
            if (range <= 0)
                return track.Left;
            // Scales the offset into the track width with integer division, computed in long so
            // large ranges cannot overflow; example: value 50 in 0 to 100 on a 185-pixel track
            // gives 7 + 9250 / 100 = 99.
            return track.Left + (int)((long)(value - m_minimum) * track.Width / range);
        }
        private int PixelToValue(int x)
        {
            Rectangle track = TrackRectangle();
            // Inverse of ValueToPixel, truncating, so x 99 gives 9200 / 185 = 49; the track width
            // is at least 1, and points outside the track produce out-of-range values that the
            // Value setter clamps.
            return m_minimum + (int)((long)(x - track.Left) * (m_maximum - m_minimum) / track.Width);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The image is stretched over the whole client area and painted first, underneath the
            // track.
            if (m_backGroundImage != null)
                g.DrawImage(m_backGroundImage, ClientRectangle);
            Rectangle track = TrackRectangle();
            if (m_trackShadow)
            {
                Rectangle shadow = track;
                // The outline is shifted one pixel right and down and drawn before the fill, so
                // the fill covers all but its right and bottom edges.
                shadow.Offset(1, 1);
                using (Pen pen = new Pen(m_trackShadowColor))
                    g.DrawRectangle(pen, shadow);
            }
            // The default fill colour is Transparent, so the background shows through unless it is
            // set.
            using (Brush brush = new SolidBrush(m_trackFillColor))
                g.FillRectangle(brush, track);
            int buttonX = ValueToPixel(m_value);
            if (m_trackStyle == TrackType.Progress)
            {
                using (Brush brush = new SolidBrush(m_trackProgressColor))
                    g.FillRectangle(brush, track.Left, track.Top, buttonX - track.Left, track.Height);
            }
            // Drawn after the fills so the outline stays visible on top of them.
            using (Pen pen = new Pen(m_trackBorderColor))
                g.DrawRectangle(pen, track);

            // Centred on the value's pixel and vertically in the control; one pixel is taken off
            // each side so the outline pen stays within ButtonSize.
            Rectangle button = new Rectangle(buttonX - m_buttonSize.Width / 2, (Height - m_buttonSize.Height) / 2,
                m_buttonSize.Width - 1, m_buttonSize.Height - 1);
            using (GraphicsPath path = new GraphicsPath())
            {
                // Example: radius 4 on a 13 by 13 button gives a diameter of 8, while radius 10 is
                // limited to 13.
                int diameter = (int)Math.Min(m_buttonCornerRadius * 2, (uint)Math.Min(button.Width, button.Height));
                // A zero diameter cannot form arcs, so it falls back to the ellipse shape.
                if (m_buttonStyle == ButtonType.Round || diameter == 0)
                {
                    path.AddEllipse(button);
                }
                else
                {
                    // The four corner arcs go clockwise from the top-left corner, and CloseFigure
                    // joins them with the straight edges.
                    path.AddArc(button.Left, button.Top, diameter, diameter, 180, 90);
                    path.AddArc(button.Right - diameter, button.Top, diameter, diameter, 270, 90);
                    path.AddArc(button.Right - diameter, button.Bottom - diameter, diameter, diameter, 0, 90);
                    path.AddArc(button.Left, button.Bottom - diameter, diameter, diameter, 90, 90);
                    path.CloseFigure();
                }
                // Filled before the border is drawn so the border is not painted over.
                using (Brush brush = new SolidBrush(m_buttonColor))
                    g.FillPath(brush, path);
                using (Pen pen = new Pen(m_buttonBorderColor))
                    g.DrawPath(pen, path);
            }
        }
        #endregion

        #region Mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press jumps the value straight to the pointer rather than stepping it by
            // SmallChange or LargeChange.
            if (e.Button == MouseButtons.Left)
                Value = PixelToValue(e.X);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only e.X is used, and dragging past either end simply holds the value at that end
            // through the setter's clamp.
            if (e.Button == MouseButtons.Left)
                Value = PixelToValue(e.X);
        }
        #endregion
    }
}
