using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelsaTo;
using Melvizo.Core;
using Melvizo.Forms;
using Melvizo.UserControls;
using Xunit;
using static Melvizo.Tests.CoreApp;

namespace Melvizo.Tests
{
    /// <summary>
    /// Buddy audio and video calls from the entry points the user has: the buddy
    /// list's hover icons and context menu, the main menu, the call window, the incoming-call
    /// dialog, the held-calls window, full screen, the network details and the missed-call icon.
    /// Alice is signed in behind the licence check; the engine stand-in plays the buddies: Bob
    /// answers calls by himself, José calls in, Dave is offline.
    ///
    /// Stream to web is not offered as coded: BuddyListTab's Menu_Opening hides its item
    /// every time and Preferences always saves enableStreamToWeb = false; its handler would call
    /// MakeCall(GetStreamToWebBuddy(), EAudioVideo), the path a video call from the context menu takes.
    /// </summary>
    public class CallJobsTests
    {
        const string Bob = "bob@talkserver.example", Jose = "jose@talkserver.example", Dave = "dave@talkserver.example";
        static readonly CoreApp s_app = new CoreApp("alice", "wonderland", Bob, Jose, Dave);

        static Buddy BuddyOf(string jid) { return Get<BuddyStore>(s_app.MainApp, "BuddyStore").GetBuddy(new Jid(jid)); }
        static MainForm Main { get { return s_app.Container.MainForm; } }
        static BuddyListTab List { get { return Main.BuddyListTab; } }
        static int s_logMark;
        /// <summary>How often the engine logged the line during this job.</summary>
        static int Count(string line) { return EnginePeer.ActivityLog().Skip(s_logMark).Count(l => l == line); }
        static string MyStatus { get { int show = -1; string text = null; Main.GetStatus(ref show, ref text); return (ShowStatus)show + " " + text; } }

        /// <summary>A click as the user makes it: raises Click, whatever the designer wired to it.</summary>
        static void Click(Control control) { Call(control, "OnClick", EventArgs.Empty); }
        static void Menu(object owner, string item) { Call(owner, item + "_Click", null, EventArgs.Empty); }
        static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(f => !f.IsDisposed); }

        static BuddyListViewItem ItemOf(Buddy buddy)
        {
            return Get<ListView>(List, "buddyList").Items.Cast<BuddyListViewItem>().Single(i => i.m_dataBuddy == buddy);
        }

        /// <summary>A right click on the buddy's row, as the context menu's handlers read it.</summary>
        static void RightClick(Buddy buddy) { Set(List, "m_rightClickedItem", ItemOf(buddy)); }

        /// <summary>The mouse over the buddy's row: the row painted as selected is the main menu's buddy.</summary>
        static void Hover(Buddy buddy) { Set(List, "m_selectedBuddy", buddy); }

        /// <summary>Clicks the buddy's audio or video hover icon where the list draws it.</summary>
        static void ClickIcon(Buddy buddy, bool video)
        {
            s_app.Container.Show();
            ListView list = Get<ListView>(List, "buddyList");
            // Mono lays tiles out 150 pixels wide, side by side where they fit, while MouseUp
            // finds the row at x = 5: a list one tile wide keeps one buddy per row, as on Windows.
            list.Dock = DockStyle.None;
            list.Width = 200;
            BuddyListViewItem item = ItemOf(buddy);
            item.Selected = true;
            Rectangle icon = Rectangle.Empty;
            PumpUntil(() =>
            {
                list.Refresh();
                icon = video ? item.m_videoIconRec : item.m_audioIconRec;
                return !icon.IsEmpty;
            });
            // Mono's rows are 18 pixels high, so the icon's top edge is where it overlaps its row.
            Call(List, "buddyList_MouseUp", list, new MouseEventArgs(MouseButtons.Left, 1, icon.X + icon.Width / 2, icon.Y + 1, 0));
        }

        /// <summary>Bob's call answered by him, with its window.</summary>
        static MainAudioVideoChatContrl CallBob(bool video)
        {
            Buddy bob = BuddyOf(Bob);
            RightClick(bob);
            Menu(List, video ? "videoCallToolStripMenuItem" : "audioCallToolStripMenuItem");
            PumpUntil(() => bob.IsCallActive && bob.m_audioVideoChatForm != null);
            return bob.m_audioVideoChatForm.AudioVideoControl;
        }

        /// <summary>The local call log of one direction, as the call history reads it.</summary>
        static CallLogStruct[] CallLog(int direction)
        {
            object[] args = { direction, new CallLogStruct[0] };
            Call(s_app.MainApp, "GetCallLogFromDB", args);
            return (CallLogStruct[])args[1];
        }

        /// <summary>
        /// Runs a job on the UI thread with incoming calls allowed (as Preferences leaves them by
        /// default), and ends the calls it leaves running, so the next one starts idle.
        /// </summary>
        static void Job(System.Action body)
        {
            s_app.Run(() =>
            {
                SettingsStruct settings = Get<SettingsStruct>(s_app.MainApp, "m_settings");
                settings.disableIncomingCall = false;
                Set(s_app.MainApp, "m_settings", settings);
                // The connection's state came with the sign-in callbacks that were dropped (see
                // CoreApp.SignIn); held calls are listed only while it is open.
                Set(s_app.MainApp, "m_jabberState", JabberState.STATE_OPEN);
                s_logMark = EnginePeer.ActivityLog().Length;
                try { body(); }
                finally { HangUpAll(); }
            });
        }

        /// <summary>Ends what a test left running, so the next one starts idle.</summary>
        static void HangUpAll()
        {
            foreach (Buddy b in Get<BuddyStore>(s_app.MainApp, "BuddyStore").GetBuddyList().Where(b => !b.IsCallInactive))
                Call(s_app.MainApp, "HangUp", b.GetBuddyId());
            PumpUntil(() => Get<BuddyStore>(s_app.MainApp, "BuddyStore").GetActiveCallCount() == 0
                && Get<System.Collections.IDictionary>(s_app.MainApp, "m_audioVideoCallMap").Count == 0);
        }

        [Fact]
        public void Audio_call_from_the_hover_icon_is_answered_in_its_window_and_an_offline_buddy_is_refused()
        {
            Job(() =>
            {
                Buddy bob = BuddyOf(Bob);
                ClickIcon(bob, false);
                Assert.Equal(1, Count("call " + Bob + " audio"));
                PumpUntil(() => bob.IsCallCalling && bob.m_audioVideoChatForm != null);
                MainAudioVideoChatContrl chat = bob.m_audioVideoChatForm.AudioVideoControl;
                Assert.Equal("Calling...", Get<Control>(chat, "rtbTimer").Text);
                Assert.True(Get<Timer>(chat, "animationTimer").Enabled);
                // Bob answers: the audio window counts the call's time.
                PumpUntil(() => bob.IsCallActive);
                Assert.True(bob.IsAudioCall);
                Assert.False(Get<Control>(chat, "picBuddyVideo").Visible);
                Assert.True(Get<Timer>(chat, "callTimer").Enabled);
                HangUpAll();

                ClickIcon(BuddyOf(Dave), false);
                Assert.Equal("Dave is not online.", Get<Label>(Open<ErrorBox1Form>(), "lblMessage").Text);
                Assert.Equal(0, Count("call " + Dave + " audio"));
            });
        }

        [Fact]
        public void Video_call_from_the_context_menu_draws_the_engines_RGB565_frames()
        {
            Job(() =>
            {
                MainAudioVideoChatContrl chat = CallBob(true);
                Assert.Equal(1, Count("call " + Bob + " video"));
                PictureBox buddyVideo = Get<PictureBox>(chat, "picBuddyVideo"), myVideo = Get<PictureBox>(chat, "picMyVideo");
                Assert.True(buddyVideo.Visible);
                PumpUntil(() => Get<Bitmap>(chat, "m_buddyFrame") != null && Get<Bitmap>(chat, "m_myFrame") != null);
                Assert.Same(Get<Bitmap>(chat, "m_buddyFrame"), buddyVideo.Image);
                Assert.False(Get<Control>(chat, "picAnimation").Visible);

                // The received test picture is eight colour bars, the sent one a grey ramp; the
                // 5-6-5 bits are widened to full 8-bit values.
                Bitmap frame = Get<Bitmap>(chat, "m_buddyFrame");
                int bar = frame.Width / 8, y = frame.Height / 2;
                Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), frame.GetPixel(bar / 2, y).ToArgb());
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), frame.GetPixel(bar + bar / 2, y).ToArgb());
                Assert.Equal(Color.FromArgb(0, 255, 255).ToArgb(), frame.GetPixel(2 * bar + bar / 2, y).ToArgb());
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), frame.GetPixel(5 * bar + bar / 2, y).ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), frame.GetPixel(6 * bar + bar / 2, y).ToArgb());
                Bitmap mine = Get<Bitmap>(chat, "m_myFrame");
                Assert.True(mine.GetPixel(mine.Width - 2, mine.Height / 2).R > mine.GetPixel(1, mine.Height / 2).R);

                RightClick(BuddyOf(Bob));
                Menu(List, "videoHangupToolStripMenuItem");
                Assert.Equal(1, Count("hang up " + Bob));
            });
        }

        [Fact]
        public void An_incoming_call_rings_and_is_answered_and_with_incoming_calls_disabled_it_is_denied()
        {
            Job(() =>
            {
                Buddy jose = BuddyOf(Jose);
                EnginePeer.Calls(Jose, false);
                PumpUntil(() => Open<InComingCall>() != null);
                InComingCall dialog = Open<InComingCall>();
                Assert.Contains("José Müller", Get<Label>(dialog, "lblCalling").Text);
                Assert.Equal(ShowStatus.SHOW_DND + " On call", MyStatus);

                Click(Get<Control>(dialog, "picAccept"));
                Assert.Equal(1, Count("accept call " + Jose));
                PumpUntil(() => jose.IsCallActive && jose.m_audioVideoChatForm != null && jose.m_audioVideoChatForm.Visible);
                Assert.True(Get<Control>(jose.m_audioVideoChatForm.AudioVideoControl, "pnlCall").Visible);
                HangUpAll();

                SettingsStruct settings = Get<SettingsStruct>(s_app.MainApp, "m_settings");
                settings.disableIncomingCall = true;
                Set(s_app.MainApp, "m_settings", settings);
                try
                {
                    EnginePeer.Calls(Jose, true);
                    PumpUntil(() => Count("deny call " + Jose) == 1);
                    Assert.Null(Open<InComingCall>());
                }
                finally
                {
                    settings.disableIncomingCall = false;
                    Set(s_app.MainApp, "m_settings", settings);
                }
            });
        }

        [Fact]
        public void Mute_and_unmute_from_the_main_menu()
        {
            Job(() =>
            {
                Buddy bob = BuddyOf(Bob);
                // An audio call is muted from the audio menu, a video call with a buddy who has voice
                // from the video menu.
                foreach (bool video in new[] { false, true })
                {
                    string item = video ? "videoMuteToolStripMenuItem" : "audioMuteToolStripMenuItem";
                    int times = video ? 2 : 1;
                    CallBob(video);
                    Hover(bob);
                    Menu(Main, item);
                    Assert.Equal(times, Count("mute audio " + Bob));
                    Assert.True(bob.IsCallMute);
                    Menu(Main, item);
                    Assert.Equal(times, Count("unmute audio " + Bob));
                    Assert.False(bob.IsCallMute);
                    HangUpAll();
                }
            });
        }

        [Fact]
        public void Hang_up_from_the_main_menu_shows_Call_ended_and_logs_the_call()
        {
            Job(() =>
            {
                Buddy bob = BuddyOf(Bob);
                // A message in the conversation keeps the window open as a chat after the call.
                int before = bob.MessageCount;
                EnginePeer.Writes(Bob, "call me");
                PumpUntil(() => bob.MessageCount > before);
                MainAudioVideoChatContrl chat = CallBob(false);
                int logged = CallLog(Buddy.CALL_DIRECTION_OUT).Length;

                Hover(bob);
                Menu(Main, "audioHangupToolStripMenuItem");
                Assert.Equal(1, Count("hang up " + Bob));
                PumpUntil(() => bob.IsCallInactive);
                Assert.Equal("Call ended", Get<Control>(chat, "rtbTimer").Text);
                Assert.False(Get<Control>(chat, "pnlCall").Visible);
                Assert.False(bob.m_audioVideoChatForm.IsDisposed);
                CallLogStruct call = CallLog(Buddy.CALL_DIRECTION_OUT).Last();
                Assert.Equal(logged + 1, CallLog(Buddy.CALL_DIRECTION_OUT).Length);
                Assert.Equal("bob", call.iNumber);
                Assert.Matches(@"^00:00:0\d$", call.iDuration);
            });
        }

        [Fact]
        public void A_call_put_on_hold_by_a_second_one_is_resumed_from_the_held_calls_window()
        {
            Job(() =>
            {
                Buddy bob = BuddyOf(Bob), jose = BuddyOf(Jose);
                CallBob(false);
                EnginePeer.Calls(Jose, false);
                PumpUntil(() => Open<InComingCall>() != null);
                Click(Get<Control>(Open<InComingCall>(), "picAccept"));
                // The engine holds Bob's call when José's takes the focus; the hold icon blinks.
                PumpUntil(() => jose.IsCallActive && bob.IsCallOnhold);
                Assert.Contains(bob, Get<System.Collections.Generic.List<Buddy>>(s_app.MainApp, "HoldCallList"));
                Assert.True(Get<Timer>(Main, "holdTimer").Enabled);

                Click(Get<Control>(Main, "picHoldCall"));
                HoldCallForm held = Open<HoldCallForm>();
                ListView calls = Get<ListView>(held, "listViewHoldCalls");
                Assert.Equal(new[] { "Bob Builder" }, calls.Items.Cast<ListViewItem>().Select(i => i.Text));
                calls.SelectedItems.Clear();
                Click(Get<Control>(held, "picResume"));
                Assert.Equal("Please select at least one item.", Get<Label>(Open<ErrorBox1Form>(), "lblMessage").Text);
                Assert.Equal(0, Count("resume " + Bob));

                calls.Items[0].Selected = true;
                Click(Get<Control>(held, "picResume"));
                Assert.Equal(1, Count("resume " + Bob));
                Assert.True(held.IsDisposed);
                PumpUntil(() => bob.IsCallActive && !bob.IsCallOnhold && jose.IsCallOnhold);
                HangUpAll();
                Assert.False(Get<Timer>(Main, "holdTimer").Enabled);

                // Two calls through the phone server on hold share its address: the one that ends
                // leaves the held-calls window with the other.
                object sipInfo = Get<object>(s_app.MainApp, "m_sipInfo");
                Set(s_app.MainApp, "m_sipInfo", new SIPInfo { m_server = Phone.Gateway });
                try
                {
                    Buddy first = new Buddy(new Jid(Phone.Gateway), "", "") { SipPhoneNo = "+4471001" };
                    Buddy second = new Buddy(new Jid(Phone.Gateway), "", "") { SipPhoneNo = "+4471002" };
                    Call(s_app.MainApp, "AddToHoldCallArray", first);
                    Call(s_app.MainApp, "AddToHoldCallArray", second);
                    Click(Get<Control>(Main, "picHoldCall"));
                    calls = Get<ListView>(Open<HoldCallForm>(), "listViewHoldCalls");
                    Call(s_app.MainApp, "RemoveFromHoldCallArray", second);
                    Assert.Equal(new[] { "+4471001" }, calls.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Call(s_app.MainApp, "RemoveFromHoldCallArray", first);
                }
                finally { Set(s_app.MainApp, "m_sipInfo", sipInfo); }
            });
        }

        [Fact]
        public void The_call_windows_volume_slider_sets_and_saves_the_volume_ignoring_small_moves()
        {
            Job(() =>
            {
                MainAudioVideoChatContrl chat = CallBob(false);
                var slider = Get<MediaSlider.MediaSlider>(chat, "myMediaSlider");
                int volume = (int)Call(s_app.MainApp, "GetAudioVideoVolume");
                int louder = volume > 50 ? volume - 30 : volume + 30;

                slider.Value = volume + (volume > 50 ? -3 : 3);
                Assert.Equal(volume, (int)Call(s_app.MainApp, "GetAudioVideoVolume"));
                slider.Value = louder;
                Assert.Equal(louder, (int)Call(s_app.MainApp, "GetAudioVideoVolume"));
                Assert.Equal(louder, (int)Call(Get<object>(s_app.MainApp, "Registry"), "GetAudioVideoVolumeFromRegistry"));
            });
        }

        [Fact]
        public void Full_screen_video_takes_the_frames_and_Escape_goes_back_to_the_window()
        {
            Job(() =>
            {
                MainAudioVideoChatContrl chat = CallBob(true);
                Click(Get<Control>(chat, "picFullScreen"));
                Assert.True(chat.IsOnFullScreenChat());
                FullscreenChat full = Open<FullscreenChat>();
                Assert.Equal(Screen.PrimaryScreen.Bounds.Width, full.Width);
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Location, full.Location);
                Control video = Get<Control>(full, "pnlBuddyVideo");
                PumpUntil(() => video.BackgroundImage != null);
                // Each frame frees the one it replaces (the buddy's avatar shown before them stays).
                Image avatar = BuddyOf(Bob).AvatarImage;
                PumpUntil(() => video.BackgroundImage != avatar);
                Image frame = video.BackgroundImage;
                PumpUntil(() => video.BackgroundImage != frame);
                Assert.Throws<ArgumentException>(() => frame.Width);
                Assert.Equal(ImageLayout.Stretch, video.BackgroundImageLayout);
                Click(Get<Control>(full, "picStretchScreen"));
                Assert.Equal(ImageLayout.Center, video.BackgroundImageLayout);

                Call(full, "pnlBuddyVideo_PreviewKeyDown", video, new PreviewKeyDownEventArgs(Keys.Escape));
                Assert.False(chat.IsOnFullScreenChat());
                Assert.True(full.IsDisposed);

                // With the taskbar at the top the working area starts lower: the window is still
                // shown whole, with its panels inside it.
                Screen screen = Screen.PrimaryScreen;
                Rectangle workArea = screen.WorkingArea;
                Set(screen, "workarea", new Rectangle(workArea.X, workArea.Y + 40, workArea.Width, workArea.Height - 40));
                try
                {
                    Click(Get<Control>(chat, "picFullScreen"));
                    full = Open<FullscreenChat>();
                    Assert.Equal(new Point(workArea.X, workArea.Y + 40), full.Location);
                    using (Graphics g = full.CreateGraphics())
                        Assert.Equal(new RectangleF(PointF.Empty, full.Size), full.Region.GetBounds(g));
                    Assert.Equal(Point.Empty, Get<Control>(full, "pnlBuddyVideo").Location);
                    Assert.True(full.ClientRectangle.Contains(Get<Control>(full, "pnlControls").Bounds));
                    Assert.True(full.ClientRectangle.Contains(Get<Control>(full, "pnlMyVideo").Bounds));
                    // A click three quarters along the volume slider sets about three quarters of the volume.
                    var slider = Get<MediaSlider.MediaSlider>(full, "myMediaSlider");
                    slider.Value = 0;
                    var press = new MouseEventArgs(MouseButtons.Left, 1, slider.Width * 3 / 4, slider.Height / 2, 0);
                    foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                        typeof(Control).GetMethod(step, Any).Invoke(slider, new object[] { press });
                    Assert.InRange(slider.Value, 70, 80);
                }
                finally { Set(screen, "workarea", workArea); }

                // The connection lost, the call window is gone: the network icon only leaves full screen.
                Buddy bob = BuddyOf(Bob);
                bob.m_audioVideoChatForm.Dispose();
                bob.m_audioVideoChatForm = null;
                Click(Get<Control>(full, "networkQualityControl"));
                Assert.True(full.IsDisposed);
            });
        }

        [Fact]
        public void The_network_details_of_a_call_show_what_the_quality_reports_carry()
        {
            Job(() =>
            {
                MainAudioVideoChatContrl chat = CallBob(false);
                Control signal = Get<Control>(chat, "networkQualityControl");
                Assert.True(signal.Visible);
                Click(signal);
                NetworkQualityDetailsForm details = Open<NetworkQualityDetailsForm>();
                Assert.Equal("Retrieving value...", Get<Label>(details, "lblRTT").Text);

                // The stand-in reports RTT 40 ms and the audio channel every two seconds.
                PumpUntil(() => Get<Label>(details, "lblRTT").Text == "40 ms");
                DataGridView received = Get<DataGridView>(details, "dgvAudioRecieved");
                PumpUntil(() => Convert.ToInt64(received.Rows[0].Cells[1].Value) > 0);
                Assert.Equal("64.00 kbps", received.Rows[2].Cells[1].Value);
            });
        }

        [Fact]
        public void A_caller_who_hangs_up_before_the_answer_leaves_a_missed_call_that_the_blinking_icon_opens()
        {
            Job(() =>
            {
                int missed = CallLog(Buddy.CALL_DIRECTION_MISSED).Length;
                EnginePeer.Calls(Jose, true);
                PumpUntil(() => Open<InComingCall>() != null);
                InComingCall dialog = Open<InComingCall>();
                EnginePeer.HangsUp(Jose);
                PumpUntil(() => dialog.IsDisposed);
                Assert.Null(Call(s_app.MainApp, "GetFormFromAudioVideoMap", new Jid(Jose)));
                CallLogStruct call = CallLog(Buddy.CALL_DIRECTION_MISSED).Last();
                Assert.Equal(missed + 1, CallLog(Buddy.CALL_DIRECTION_MISSED).Length);
                // Unseen, so the history marks it.
                Assert.Equal("*jose", call.iNumber);
                Assert.True((bool)Call(s_app.MainApp, "HasUnseenMissedCalls"));
                Assert.True(Get<Timer>(Main, "missedTtimer").Enabled);

                Click(Get<Control>(Main, "picMissedCall"));
                CallHistoryForm history = Open<CallHistoryForm>();
                Assert.NotNull(history);
                Assert.Contains(Get<ListView>(history, "listViewLogs").Items.Cast<ListViewItem>(), i => i.Text.Contains("jose"));
            });
        }

        [Fact]
        public void Call_status_is_busy_while_any_call_lasts()
        {
            Job(() =>
            {
                Buddy bob = BuddyOf(Bob), jose = BuddyOf(Jose);
                string before = MyStatus;
                Assert.DoesNotContain("On call", before);

                // An outgoing audio call is "On call" (not "Watching TV").
                CallBob(false);
                Assert.Equal(ShowStatus.SHOW_DND + " On call", MyStatus);
                EnginePeer.Calls(Jose, false);
                PumpUntil(() => Open<InComingCall>() != null);
                Click(Get<Control>(Open<InComingCall>(), "picAccept"));
                PumpUntil(() => bob.IsCallOnhold && jose.IsCallActive);

                // The status stays busy until the last call ends, then comes back.
                Call(s_app.MainApp, "HangUp", bob.GetBuddyId());
                PumpUntil(() => bob.IsCallInactive);
                Assert.Equal(ShowStatus.SHOW_DND + " On call", MyStatus);
                HangUpAll();
                Assert.Equal(before, MyStatus);
            });
        }
    }
}
