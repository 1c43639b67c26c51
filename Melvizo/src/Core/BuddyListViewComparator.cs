using System;

namespace Melvizo.Core
{
    /// <summary>
    /// Orders the buddy list: available buddies first, those by show from most to least
    /// available (ShowStatus runs the other way), then by name, ignoring case. Every element
    /// passed in must be a BuddyListViewItem.
    /// </summary>
    public class BuddyListViewComparator : System.Collections.IComparer
    {
        public int Compare(object obj1, object obj2)
        {
            Buddy buddy1 = ((BuddyListViewItem)obj1).m_dataBuddy;
            Buddy buddy2 = ((BuddyListViewItem)obj2).m_dataBuddy;

            int result = buddy2.BuddyStatus.Available.CompareTo(buddy1.BuddyStatus.Available);
            if (result == 0 && buddy1.BuddyStatus.Available)
            {
                result = buddy2.BuddyStatus.Show.CompareTo(buddy1.BuddyStatus.Show);
            }
            if (result == 0)
            {
                result = string.Compare(buddy1.BuddyName, buddy2.BuddyName, StringComparison.CurrentCultureIgnoreCase);
            }
            return result;
        }
    }
}
