using System;
using System.Linq;
using Melvizo.Core;
using Xunit;

namespace Melvizo.Tests
{
    /// <summary>
    /// The rules of the application's own core types: addresses, the buddy store, the buddy list's
    /// order and a buddy's call state.
    /// </summary>
    public class CoreTypesTests
    {
        static Status Presence(string jid, bool available, ShowStatus show, int priority = 0)
        {
            return new Status { Jid = new Jid(jid), Available = available, Show = show, Priority = priority };
        }

        [Fact]
        public void Jid_splits_full_bare_and_domain_only_addresses_and_accepts_empty_input()
        {
            var full = new Jid("Ann@Example.org/Home/pc");
            Assert.Equal(new[] { "Ann", "Example.org", "Home/pc" }, new[] { full.node(), full.domain(), full.resource() });
            Assert.Equal("Ann@Example.org/Home/pc", full.Str());
            Assert.Equal("Ann@Example.org", full.BareJid().Str());
            Assert.Equal("", full.BareJid().resource());
            Assert.True(full.IsValid());

            var bare = new Jid("bob@example.org");
            Assert.Equal(new[] { "bob", "example.org", "" }, new[] { bare.node(), bare.domain(), bare.resource() });
            Assert.Equal("bob@example.org", bare.Str());

            var transport = new Jid("sip.example.org");
            Assert.Equal(new[] { "", "sip.example.org", "" }, new[] { transport.node(), transport.domain(), transport.resource() });
            Assert.True(transport.IsValid());

            foreach (var empty in new[] { new Jid(null), new Jid("") })
            {
                Assert.Equal(new[] { "", "", "", "" }, new[] { empty.node(), empty.domain(), empty.resource(), empty.Str() });
                Assert.False(empty.IsValid());
            }
            // A group-chat nickname is kept as given, but is no address.
            var nick = new Jid("Ann Smith");
            Assert.Equal("Ann Smith", nick.Str());
            Assert.False(nick.IsValid());
            Assert.False(new Jid("ann@").IsValid());
            Assert.False(new Jid("a@b@example.org").IsValid());
        }

        [Fact]
        public void Jid_bare_comparison_ignores_resource_and_case_but_not_node_or_domain()
        {
            var ann = new Jid("ann@example.org/pc");
            Assert.True(ann.BareEquals(new Jid("ANN@Example.org/phone")));
            Assert.True(ann.BareEquals(new Jid("ann@example.org")));
            Assert.False(ann.BareEquals(new Jid("ann@example.com/pc")));
            Assert.False(ann.BareEquals(new Jid("anna@example.org/pc")));
            Assert.False(ann.BareEquals(null));
        }

        [Fact]
        public void BuddyStore_finds_a_buddy_by_any_address_of_it_and_forgets_removed_ones()
        {
            var store = new BuddyStore();
            var ann = new Buddy(new Jid("ann@example.org"), "Ann", "");
            var bob = new Buddy(new Jid("bob@example.org"), "", "");
            store.AddBuddy(ann);
            store.AddBuddy(bob);

            Assert.Same(ann, store.GetBuddy(new Jid("Ann@example.org/phone")));
            Assert.Same(bob, store.GetBuddy(new Jid("bob@example.org")));
            Assert.Null(store.GetBuddy(new Jid("carol@example.org")));
            Assert.Null(store.GetBuddy(null));

            store.DeleteBuddy(ann);
            Assert.Null(store.GetBuddy(new Jid("ann@example.org")));
            Assert.Same(bob, store.GetBuddyList().Single());
            // A new login empties the store through the list it hands out.
            store.GetBuddyList().Clear();
            Assert.Null(store.GetBuddy(new Jid("bob@example.org")));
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

            Assert.Same(ann, store.UpdateBuddyStatus(Presence("ann@example.org/pc", true, ShowStatus.SHOW_AWAY, 5)));
            store.UpdateBuddyStatus(Presence("ann@example.org/phone", true, ShowStatus.SHOW_ONLINE, 1));
            Assert.Equal(ShowStatus.SHOW_AWAY, ann.BuddyStatus.Show);
            Assert.Equal("ann@example.org/pc", ann.GetBuddyId().Str());

            // The resource with the higher priority goes offline: the other one takes over.
            store.UpdateBuddyStatus(Presence("ann@example.org/pc", false, ShowStatus.SHOW_OFFLINE, 5));
            Assert.Equal("ann@example.org/phone", ann.GetBuddyId().Str());
            Assert.True(ann.BuddyStatus.Available);

            store.UpdateBuddyStatus(Presence("ann@example.org/phone", false, ShowStatus.SHOW_OFFLINE));
            Assert.False(ann.BuddyStatus.Available);
            Assert.Equal("ann@example.org", ann.GetBuddyId().Str());
            Assert.Null(store.UpdateBuddyStatus(Presence("carol@example.org/pc", true, ShowStatus.SHOW_ONLINE)));

            store.UpdateBuddyStatus(Presence("ann@example.org/pc", true, ShowStatus.SHOW_ONLINE));
            ann.ClearStatusList();
            Assert.False(ann.BuddyStatus.Available);
            Assert.Equal("ann@example.org", ann.GetBuddyId().Str());
        }

        [Fact]
        public void Buddy_list_puts_available_buddies_first_then_the_more_available_then_by_name()
        {
            var store = new BuddyStore();
            Func<string, string, BuddyListViewItem> item = (jid, name) =>
            {
                var b = new Buddy(new Jid(jid), name, "");
                store.AddBuddy(b);
                return new BuddyListViewItem(b);
            };
            var items = new[]
            {
                item("zed@example.org", "zed"), item("amy@example.org", "Amy"), item("bea@example.org", "bea"),
                item("cy@example.org", "Cy"), item("dan@example.org", "dan")
            };
            store.UpdateBuddyStatus(Presence("bea@example.org/pc", true, ShowStatus.SHOW_AWAY));
            store.UpdateBuddyStatus(Presence("cy@example.org/pc", true, ShowStatus.SHOW_ONLINE));
            store.UpdateBuddyStatus(Presence("dan@example.org/pc", true, ShowStatus.SHOW_AWAY));
            store.UpdateBuddyStatus(Presence("zed@example.org/pc", false, ShowStatus.SHOW_ONLINE));

            Array.Sort(items, new BuddyListViewComparator());
            Assert.Equal(new[] { "Cy", "bea", "dan", "Amy", "zed" }, items.Select(i => i.m_dataBuddy.BuddyName));
        }

        [Fact]
        public void Buddy_call_state_moves_between_inactive_calling_active_and_held()
        {
            var store = new BuddyStore();
            var ann = new Buddy(new Jid("ann@example.org"), "Ann", "");
            store.AddBuddy(ann);
            Assert.True(ann.IsCallInactive);
            Assert.False(ann.IsAudioCall || ann.IsVideoCall);

            ann.CallType = AudioVideoSessionType.EAudio;
            ann.IsCallCalling = true;
            Assert.True(ann.IsAudioCall);
            Assert.Equal(1, store.GetActiveCallCount());
            // A call put on hold while ringing is still calling.
            ann.SetCallOnhold();
            Assert.True(ann.IsCallCalling && ann.IsCallOnhold);
            ann.IsCallActive = true;
            Assert.True(ann.IsCallActive);
            Assert.False(ann.IsCallOnhold);

            // Held, an active call is not active, but still counts as a call.
            ann.SetCallOnhold();
            Assert.False(ann.IsCallActive);
            Assert.False(ann.IsCallInactive);
            Assert.Equal(1, store.GetActiveCallCount());
            ann.SetCallActiveAndOnHold();
            Assert.False(ann.IsCallActive);
            Assert.True(ann.IsCallOnhold);

            ann.SetCallMute = true;
            Assert.True(ann.IsCallMute);
            ann.SetCallUnmute = true;
            Assert.False(ann.IsCallMute);
            ann.SetCallMute = true;

            ann.IsCallInactive = true;
            Assert.False(ann.IsCallOnhold || ann.IsCallMute);
            Assert.Equal(0, store.GetActiveCallCount());
            ann.CallDirection = Buddy.CALL_DIRECTION_OUT;
            ann.CallStartTime = DateTime.Now;
            ann.ClearCallInfo();
            Assert.Equal(DateTime.MinValue, ann.CallStartTime);
            Assert.Equal(0, ann.CallDirection);
            Assert.False(ann.IsAudioCall);
        }
    }
}
