/*
 * Orders FriendInfo objects by their name field through the non-generic IComparer interface.
 */
using System;
using System.Collections.Generic;

namespace Melvizo.Core
{
    public class FriendComparator : System.Collections.IComparer
    {
        public int Compare(object obj1, object obj2)
        {
            // Any non-FriendInfo argument throws InvalidCastException.
            FriendInfo friend1 = (FriendInfo)obj1;
            FriendInfo friend2 = (FriendInfo)obj2;

            return friend1.name.CompareTo(friend2.name);
        }
    }
}
