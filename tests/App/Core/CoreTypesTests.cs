/*
 * Checks how the buddy store tracks presence. A buddy added with only its bare address starts
 * offline and unavailable. Each resource's presence is kept separately, and the buddy's shown
 * status and address follow the available resource with the higher priority. When no resource is
 * left, they fall back to the bare address.
 */
using System;
using Melvizo.Core;
using Xunit;

namespace Melvizo.Tests
{
    /// <summary>
    /// The rules of the application's own buddy store.
    /// </summary>
    public class CoreTypesTests
    {
        /// <summary>
        /// Builds a presence for a full address with the resource after the slash; priority
        /// defaults to 0, below the 5 and 1 used for the ranked cases.
        /// </summary>
        static Status Presence(string jid, bool available, ShowStatus show, int priority = 0)
        {
            return new Status { Jid = new Jid(jid), Available = available, Show = show, Priority = priority };
        }

        [Fact]
        public void BuddyStore_keeps_a_presence_per_resource_and_follows_the_best_one()
        {
            var store = new BuddyStore();
            var ann = new Buddy(new Jid("ann@example.org"), "", "");
            store.AddBuddy(ann);
            Assert.Equal(ShowStatus.SHOW_OFFLINE, ann.BuddyStatus.Show);
            Assert.False(ann.BuddyStatus.Available);
            Assert.Equal("ann", ann.BuddyName);

            // The update returns the buddy it matched. pc at priority 5 outranks phone at priority
            // 1, so away wins over the more available online.
            Assert.Same(ann, store.UpdateBuddyStatus(Presence("ann@example.org/pc", true, ShowStatus.SHOW_AWAY, 5)));
            store.UpdateBuddyStatus(Presence("ann@example.org/phone", true, ShowStatus.SHOW_ONLINE, 1));
            Assert.Equal(ShowStatus.SHOW_AWAY, ann.BuddyStatus.Show);
            Assert.Equal("ann@example.org/pc", ann.GetBuddyId().Str());

            // The resource with the higher priority goes offline: the other one takes over.
            store.UpdateBuddyStatus(Presence("ann@example.org/pc", false, ShowStatus.SHOW_OFFLINE, 5));
            // Only the remaining available resource, phone, is left to follow.
            Assert.Equal("ann@example.org/phone", ann.GetBuddyId().Str());
            Assert.True(ann.BuddyStatus.Available);

            store.UpdateBuddyStatus(Presence("ann@example.org/phone", false, ShowStatus.SHOW_OFFLINE));
            Assert.False(ann.BuddyStatus.Available);
            Assert.Equal("ann@example.org", ann.GetBuddyId().Str());
            // A presence from an address with no buddy in the store returns null.
            Assert.Null(store.UpdateBuddyStatus(Presence("carol@example.org/pc", true, ShowStatus.SHOW_ONLINE)));

            store.UpdateBuddyStatus(Presence("ann@example.org/pc", true, ShowStatus.SHOW_ONLINE));
            // Clearing the status list drops every resource at once, with the same result as each
            // one going offline.
            ann.ClearStatusList();
            Assert.False(ann.BuddyStatus.Available);
            Assert.Equal("ann@example.org", ann.GetBuddyId().Str());
        }
    }
}
