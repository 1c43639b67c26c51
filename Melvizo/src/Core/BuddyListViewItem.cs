using System.Windows.Forms;
using System.Drawing;


namespace Melvizo.Core
{
    /// <summary>
    /// A list row tied to one Buddy, holding layout rectangles for the parts drawn inside it.
    /// </summary>
    public class BuddyListViewItem : ListViewItem
    {
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        /// <summary>
        /// Assigned once in the constructor and never replaced afterward.
        /// </summary>
        public readonly Buddy       m_dataBuddy;

        /// <summary>
        /// None of these rectangles is set in this class, so each starts zero-sized until other
        /// code assigns it.
        /// </summary>
        public System.Drawing.Rectangle m_statusImageRect;
        public System.Drawing.Rectangle m_buddyNameRect;
        public System.Drawing.Rectangle m_statusStringRect;
        public System.Drawing.Rectangle m_videoIconRec;
        public System.Drawing.Rectangle m_chatIconRec;
        public System.Drawing.Rectangle m_audioIconRec;
        public System.Drawing.Rectangle m_avtarRec;
        public System.Drawing.Rectangle m_messageRecvRect;
        public System.Drawing.Rectangle m_facebookBuddyRectangle;

        /// <summary>
        /// The row's text is the buddy's bare JID string, so inBuddy must not be null.
        /// </summary>
        public BuddyListViewItem(Buddy inBuddy)
            : base(inBuddy.GetBuddyId().BareJid().Str())
        {
            InitializeComponent( );
            m_dataBuddy     = inBuddy;
        }
    }
}
