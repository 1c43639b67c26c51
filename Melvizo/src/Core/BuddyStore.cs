using System.Collections.Generic;

namespace Melvizo.Core
{
    /// <summary>
    /// The buddies of the logged-in user. Look-ups go by bare address, so a full address from a
    /// presence, message, call or file event finds its buddy. GetBuddyList hands out the list
    /// itself, which callers iterate and clear.
    /// </summary>
    public class BuddyStore
    {
        private readonly List<Buddy> m_buddyList;

        public BuddyStore()
        {
            m_buddyList = new List<Buddy>();
        }

        public Buddy GetBuddy(Jid j)
        {
            if (j == null)
            {
                return null;
            }
            return m_buddyList.Find(b => b.GetBuddyId().BareEquals(j));
        }

        public List<Buddy> GetBuddyList()
        {
            return m_buddyList;
        }

        public void AddBuddy(Buddy b)
        {
            m_buddyList.Add(b);
        }

        public void DeleteBuddy(Buddy b)
        {
            m_buddyList.Remove(b);
        }

        /// <summary>
        /// Buddies with a call that has not ended, held calls included.
        /// </summary>
        public int GetActiveCallCount()
        {
            return m_buddyList.FindAll(b => !b.IsCallInactive).Count;
        }

        /// <summary>
        /// Hands the presence to its buddy and returns that buddy, or null when the address is
        /// not in the store.
        /// </summary>
        public Buddy UpdateBuddyStatus(Status s)
        {
            Buddy buddy = GetBuddy(s.Jid);
            if (buddy != null)
            {
                buddy.SetStatus(s);
            }
            return buddy;
        }
    }
}
