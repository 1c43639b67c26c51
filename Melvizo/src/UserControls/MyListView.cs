/*
 * Exposes the list view's protected DoubleBuffered flag as a public property that any caller can
 * read and set.
 */
using System.Windows.Forms;

namespace Melvizo.UserControls
{
    class MyListView : ListView
    {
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
