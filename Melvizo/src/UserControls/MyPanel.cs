using System.Windows.Forms;

namespace Melvizo.UserControls
{
    class MyPanel : Panel
    {
        /// <summary>
        /// Exposes the protected DoubleBuffered so the designer code can switch it on for panels
        /// that carry background images.
        /// </summary>
        public bool DoubleBufferingOn
        {
            get
            {
                return this.DoubleBuffered;
            }
            set
            {
                this.DoubleBuffered = value;
            }
        }
    }
}
