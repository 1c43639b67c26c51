/*
 * Shows a call partner's video across a whole screen, with the user's own video in a corner and a
 * control strip along the bottom for mute, hold, hang-up, volume, leaving fullscreen and a
 * blinking contact-request button. The constructor picks the screen of the buddy's call window, or
 * else the main container's, sizes the form to that screen's working area and registers the form
 * in the app's open-forms list. Callers push frames through SetImageBuddy and SetImageMy. When the
 * mouse rests away from the strip, the tick hides the strip and cursor and enlarges the video, and
 * the next mouse movement brings them back. Exit reverses the registration, taskbar hiding and
 * cursor hiding, then disposes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    public partial class FullscreenChat : Form
    {
        /// <summary>
        /// The call partner shown here; its call window, channel state, mute state and call state
        /// are read by most handlers.
        /// </summary>
        readonly Buddy m_chatBuddy;
        /// <summary>
        /// Idle limit of two seconds, but the check runs only on hideCursorTimer ticks (5000 ms),
        /// so hiding happens between 2 and about 7 seconds after the last move.
        /// </summary>
        readonly TimeSpan m_timeToHide;
        /// <summary>
        /// Updated only by mouse moves over the video panel and compared with m_timeToHide on each
        /// tick.
        /// </summary>
        DateTime m_lastMouseMove;
        /// <summary>
        /// True while the strip is hidden; Exit reads it so a hidden cursor is shown again before
        /// the form goes away.
        /// </summary>
        bool m_isHidden;
        /// <summary>
        /// Set with m_isHidden in HideCursor; the first mouse move after a hide only clears it, so
        /// a second move is needed to bring the strip back.
        /// </summary>
        bool m_fromTick;
        /// <summary>
        /// Counts blink ticks; a nonzero value at Exit makes Exit open the subscription dialogue.
        /// </summary>
        int m_timeForBuddyRequest;
        /// <summary>
        /// Fixed at construction; whether it is primary decides taskbar hiding, cursor hiding and
        /// the extra 40 pixels of height.
        /// </summary>
        readonly Screen m_screen;
        /// <summary>
        /// Makes WndProc hide the form only the first time message 31 arrives.
        /// </summary>
        bool m_disposing;
        // The frames last drawn: copies made here, each freed when the next replaces it. The
        // avatars shown before the first frames are shared and are not freed.
        Bitmap m_buddyFrame;
        Bitmap m_myFrame;

        public FullscreenChat(Buddy bud)
        {
            // A null buddy returns before InitializeComponent, so no controls are created and the
            // form is never registered or timed.
            if(bud == null)
            {
                return;
            }

            InitializeComponent();
            Icon = Resources.melvizo_logo;
            
            m_timeForBuddyRequest = 0;
            m_chatBuddy = bud;
            m_timeToHide = TimeSpan.FromSeconds(2);

            // The screen that shows the buddy's call window is used when that window is still
            // open, so fullscreen opens on the same monitor.
            if(bud.m_audioVideoChatForm != null && !bud.m_audioVideoChatForm.IsDisposed)
            {
                m_screen = Screen.FromControl(bud.m_audioVideoChatForm);
            }
            else
            {
                m_screen = Screen.FromControl(MainApp.m_mainApp.ContainerForm);
            }

            Bounds = m_screen.Bounds;
            int height = -1;
            if(m_screen.Primary)
            {
                // On the primary screen the height reaches past the working area: a working area
                // 1040 high gives a form 1080 high, covering the taskbar strip that Load hides.
                height = m_screen.WorkingArea.Height + 40;
            }
            else
            {
                height = m_screen.WorkingArea.Height;
            }

            Size = new Size(m_screen.WorkingArea.Width, height);
            Region = new Region(new Rectangle(new Point(0, 0), Size));
            Location = new Point(m_screen.WorkingArea.Location.X,m_screen.WorkingArea.Location.Y);

            // Must follow the Size assignment, since every control's size and position is derived
            // from Width and Height.
            SetSizeAndLocationOfControls();

            m_isHidden = false;
            m_fromTick = false;

            MainApp.m_mainApp.OpenFormsList.Add(this);

            hideCursorTimer.Start();

            // The signal icon starts from the channel state alone and is then refined by packet
            // loss when the call window is available.
            UpdateChannelState(m_chatBuddy.ChannelState);
            if (m_chatBuddy.m_audioVideoChatForm != null && !m_chatBuddy.m_audioVideoChatForm.IsDisposed)
            {
                UpdateChannelQuality(m_chatBuddy.m_audioVideoChatForm.AudioVideoControl.GetFractionLost());
            }

            // The video panel takes focus so its PreviewKeyDown sees the exit keys, and the idle
            // clock starts from now.
            pnlBuddyVideo.Focus();
            m_isHidden = m_fromTick = false;
            m_lastMouseMove = DateTime.Now;
            
            m_disposing = false;
        }

        /// <summary>
        /// With a 1920x1080 form the strip is 52 high at y 1028, the video panel is 1920x1028 and
        /// the 168x138 self-view sits at (1752, 890), just above the strip. Avatars fill both
        /// panels until the first frames arrive.
        /// </summary>
        void SetSizeAndLocationOfControls()
        {
            pnlControls.Size = new Size(Width, 52);
            pnlControls.Location = new Point(0, Height - pnlControls.Height);

            pnlBuddyVideo.Size = new Size(Width, Height - pnlControls.Height);
            pnlBuddyVideo.Location = new Point(0, 0);
			pnlBuddyVideo.BackgroundImage = m_chatBuddy.AvatarImage;
			pnlBuddyVideo.DoubleBufferingOn = true;

            pnlMyVideo.Size = new Size(168, 138);
            pnlMyVideo.Location = new Point(Width - pnlMyVideo.Width, Height - (pnlControls.Height + pnlMyVideo.Height));

            Bitmap myAvatar = MainApp.m_mainApp.MyAvatar;
            if(myAvatar != null)
            {
                pnlMyVideo.BackgroundImage = myAvatar;
            }
            pnlMyVideo.DoubleBufferingOn = true;

            myMediaSlider.Value = MainApp.m_mainApp.GetAudioVideoVolume();
            myMediaSlider.Visible = true;
        }

        private void FullscreenChat_Load(object sender, EventArgs e)
        {
            // The taskbar is hidden only for the primary screen, matching the extra height the
            // constructor gives it.
            if(m_screen.Primary)
            {
                Taskbar.Hide();
            }
            if (m_chatBuddy.IsCallMute)
                picMute.BackgroundImage = Resources.phone_mute_onclick;
            else
                picMute.BackgroundImage = Resources.mute;
        }
        
        /// <summary>
        /// Scales the frame to the panel keeping its aspect ratio, displays it, and only then frees
        /// the copy it replaces, so the panel never holds a freed bitmap. inImage must not be null,
        /// since its Height is read directly.
        /// </summary>
        public void SetImageBuddy(Bitmap inImage)
        {
            Bitmap image = HelperFunctions.GetImageAccordingToAspectRatio(pnlBuddyVideo.Height, pnlBuddyVideo.Width, inImage, inImage.Height, inImage.Width);
            pnlBuddyVideo.BackgroundImage = image;
            if (m_buddyFrame != null)
            {
                m_buddyFrame.Dispose();
            }
            m_buddyFrame = image;
            pnlBuddyVideo.Focus();
        }

        /// <summary>
        /// Same as SetImageBuddy for the self-view, but focus still goes to the buddy panel so key
        /// handling keeps working.
        /// </summary>
        public void SetImageMy(Bitmap inImage)
        {
            Bitmap image = HelperFunctions.GetImageAccordingToAspectRatio(pnlMyVideo.Height, pnlMyVideo.Width, inImage, inImage.Height, inImage.Width);
            pnlMyVideo.BackgroundImage = image;
            if (m_myFrame != null)
            {
                m_myFrame.Dispose();
            }
            m_myFrame = image;
            pnlBuddyVideo.Focus();
        }

        /// <summary>
        /// Restores the cursor first so Cursor.Hide and Cursor.Show stay paired, then unregisters,
        /// hides, restores the taskbar and disposes; after this the form cannot be shown again.
        /// </summary>
        public void Exit()
        {
            if (m_isHidden)
            {
                ShowCursor();
            }
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            Hide();
            if(m_screen.Primary)
            {
                Taskbar.Show();
            }
            if(m_timeForBuddyRequest != 0)
            {
                SubscriptionRecievedForm.ShowSubscriptionDialogue();
            }
            Dispose();
        }

        private void pnlBuddyVideo_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape, Alt+Enter or F11 leave fullscreen; Alt is read from the static ModifierKeys.
            if (e.KeyCode == Keys.Escape || (e.KeyCode == Keys.Return && ModifierKeys == Keys.Alt) || e.KeyCode == Keys.F11)
            {
                Exit();
            }
        }

        private void pnlBuddyVideo_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Exit();
        }

        private void myMediaSlider_ValueChanged(object sender, EventArgs e)
        {
            int volume = MainApp.m_mainApp.GetAudioVideoVolume();
            if (myMediaSlider.Value != volume)
            {
                // Only changes bigger than 6 reach the app: with volume 50, a slider value of 57
                // is applied while anything from 44 to 56 is ignored.
                if (myMediaSlider.Value > (volume + 6) || myMediaSlider.Value < (volume -6)) // Just to avoid slipping
                {
                    MainApp.m_mainApp.SetAudioVideoVolume(myMediaSlider.Value);
                }
            }
            pnlBuddyVideo.Focus();
        }

        private void myMediaSlider_MouseClick(object sender, MouseEventArgs e)
        {
            // Maps the click position to a value: with width 113 and a 12-pixel button, a click at
            // x 56 gives 0 + (56 - 6) * 100 / (113 - 12 - 1) = 50, using integer division. The
            // handler is then called directly so the same threshold applies.
            myMediaSlider.Value = myMediaSlider.Minimum + (e.X - myMediaSlider.ButtonSize.Width / 2) * (myMediaSlider.Maximum - myMediaSlider.Minimum) / (myMediaSlider.Width - myMediaSlider.ButtonSize.Width - 1);
            myMediaSlider_ValueChanged(sender, e);
        }

        private void picMute_Click(object sender, EventArgs e)
        {
            // Mute changes only while a call is active; otherwise the click is ignored.
            if (!m_chatBuddy.IsCallActive)
            {
                return;
            }

            if (m_chatBuddy.IsCallMute)
            {
                MainApp.m_mainApp.UnMuteAudio(m_chatBuddy.GetBuddyId());
                m_chatBuddy.SetCallUnmute = true;
                picMute.BackgroundImage = Resources.mute;
                toolTip.SetToolTip(picMute, MainApp.m_mainApp.ResourceManager.GetString("IDS_MUTE"));
            }
            else
            {
                MainApp.m_mainApp.MuteAudio(m_chatBuddy.GetBuddyId());
                m_chatBuddy.SetCallMute =  true;
                picMute.BackgroundImage = Resources.small_mute;
                toolTip.SetToolTip(picMute, MainApp.m_mainApp.ResourceManager.GetString("IDS_UNMUTE"));
            }
        }

        private void picMute_MouseHover(object sender, EventArgs e)
        {
            // Hover and leave pick icons from the current mute state so the button keeps showing
            // whether the call is muted.
            if (m_chatBuddy.IsCallMute)
                picMute.BackgroundImage = Resources.mute;
            else
                picMute.BackgroundImage = Resources.small_mute_rollover;
        }

        private void picMute_MouseLeave(object sender, EventArgs e)
        {
            if (m_chatBuddy.IsCallMute)
                picMute.BackgroundImage = Resources.small_mute;
            else
                picMute.BackgroundImage = Resources.mute;
        }

        private void picNormalScreen_Click(object sender, EventArgs e)
        {
            Exit();
        }

        private void picHold_Click(object sender, EventArgs e)
        {
            // The icon changes on every click, but hold is requested only while a call is active.
            picHold.BackgroundImage = Resources.small_hold_rollover;

            if (m_chatBuddy.IsCallActive)
            {
                MainApp.m_mainApp.HoldCall(m_chatBuddy.GetBuddyId());
            }
        }

        private void hideCirsorTimer_Tick(object sender, EventArgs e)
        {
            // Hides only when idle long enough, not yet hidden and with the cursor outside the
            // strip; Cursor.Position is in screen coordinates, so it is converted before comparing
            // with pnlControls.Bounds.
            TimeSpan idle = DateTime.Now - m_lastMouseMove;
            if (idle >= m_timeToHide)
            {
                if (!m_isHidden)
                {
                    if (!pnlControls.Bounds.Contains(PointToClient(Cursor.Position)))
                    {
                        HideCursor();
                    }
                }
            }
        }

        private void pnlBuddyVideo_MouseMove(object sender, MouseEventArgs e)
        {
            // Only moves over the video panel restart the idle clock; the strip check in the tick
            // keeps it visible while the cursor rests on it.
            m_lastMouseMove = DateTime.Now;

            if(m_isHidden && !m_fromTick)
            {
                ShowCursor();
            }
            else if (m_isHidden && m_fromTick)
            {
                m_fromTick = false;
            }
        }

        void HideCursor()
        {
            // The cursor is hidden only on the primary screen; the video panel grows to full
            // height and the self-view drops to the bottom-right corner.
            if(m_screen.Primary)
            {
                Cursor.Hide();
            }
            pnlControls.Visible = picHold.Visible  = picMute.Visible = picNormalScreen.Visible= myMediaSlider.Visible= false;
            m_isHidden = m_fromTick = true;
            pnlBuddyVideo.Height = Height;

            pnlMyVideo.Location = new Point(Width - pnlMyVideo.Width, Height - pnlMyVideo.Height);
        }

        void ShowCursor()
        {
            // Mirrors HideCursor, putting the strip, video height and self-view back where
            // SetSizeAndLocationOfControls placed them.
            if (m_screen.Primary)
            {
                Cursor.Show();
            }
            pnlControls.Visible = picHold.Visible  = picMute.Visible = picNormalScreen.Visible= myMediaSlider.Visible= true;
            m_isHidden = false;
            pnlBuddyVideo.Height = Height - pnlControls.Height;

            pnlMyVideo.Location = new Point(Width - pnlMyVideo.Width, Height - pnlMyVideo.Height - pnlControls.Height);
        }

        public void StartBuddyRequestTimer()
        {
            // A simulated mouse move, whose arguments the handler never reads, shows the strip or
            // clears m_fromTick and restarts the idle clock before blinking begins.
            pnlBuddyVideo_MouseMove(null, null);
            m_timeForBuddyRequest = 0;
            buddyRequestTimer.Start();
        }

        private void buddyRequestTimer_Tick(object sender, EventArgs e)
        {
            // Each 500 ms tick flips visibility; the count is checked before incrementing, so the
            // 241st tick, about 120 seconds in, stops the timer and hides the button, leaving the
            // count at 241.
            if (picBuddyRequest.Visible)
            {
                picBuddyRequest.Visible = false;
            }
            else
            {
                picBuddyRequest.Visible = true;
            }

            if(m_timeForBuddyRequest >= 240)
            {
                buddyRequestTimer.Stop();
                picBuddyRequest.Visible = false;
            }

            ++m_timeForBuddyRequest;
        }

        private void picBuddyRequest_Click(object sender, EventArgs e)
        {
            // The count is cleared before Exit so Exit does not open the dialogue, which is opened
            // once here after the form is gone.
            buddyRequestTimer.Stop();
            picBuddyRequest.Visible = false;
            m_timeForBuddyRequest = 0;
            Exit();
            SubscriptionRecievedForm.ShowSubscriptionDialogue();
        }

        private void networkQualityControl_Click(object sender, EventArgs e)
        {
            // Fullscreen is closed first, then the click is passed to the call window's control,
            // if that window is still open.
            Exit();
            // Exit disposes this form, but m_chatBuddy is a field reference and still readable
            // here.
            if (m_chatBuddy.m_audioVideoChatForm != null && !m_chatBuddy.m_audioVideoChatForm.IsDisposed)
            {
                m_chatBuddy.m_audioVideoChatForm.AudioVideoControl.networkQualityControl_Click(sender, e);
            }
        }
        internal void UpdateChannelState(int channelState)
        {
                // Only states 1 and 0 change the icon; any other value leaves it as it is.
                if (channelState == 1)
                    networkQualityControl.BackgroundImage = Resources.signal_3;
                else if (channelState == 0)
                    networkQualityControl.BackgroundImage = Resources.signal;
        }
        internal void UpdateChannelQuality(double percenLoss)
        {
            // A value of -1 leaves the icon unchanged. For state 1 the bands are 20 and above, 10
            // to 20, 7 to 10, 4 to 7, 2 to 4 and 0 to 2, so 8.5 gives signal_2; other negatives
            // match none.
            if (percenLoss != -1)
            {
                if (m_chatBuddy.ChannelState == 1)
                {
                    if (percenLoss >= 20.0)
                        networkQualityControl.BackgroundImage = Resources.signal;
                    else if (percenLoss >= 10)
                        networkQualityControl.BackgroundImage = Resources.signal_1;
                    else if (percenLoss < 10 && percenLoss >= 7)
                        networkQualityControl.BackgroundImage = Resources.signal_2;
                    else if (percenLoss < 7 && percenLoss >= 4)
                        networkQualityControl.BackgroundImage = Resources.signal_3;
                    else if (percenLoss < 4 && percenLoss >= 2)
                        networkQualityControl.BackgroundImage = Resources.signal_4;
                    else if (percenLoss < 2 && percenLoss >= 0.0)
                        networkQualityControl.BackgroundImage = Resources.signal_5;
                }
                else
                    networkQualityControl.BackgroundImage = Resources.signal;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base handler runs first; message 31 then hides the form once but neither
            // unregisters nor disposes it.
            base.WndProc(ref m);
            if(m.Msg == 31)
            {
                if (!m_disposing)
                {
                    m_disposing = true;
                    Hide();
                }
            }
        }

        private void picHangUp_Click(object sender, EventArgs e)
        {
            // Only asks the app to hang up; this form does not close itself here.
            MainApp.m_mainApp.HangUp(m_chatBuddy.GetBuddyId());
        }

        private void picStretchScreen_Click(object sender, EventArgs e)
        {
            // Toggles between Stretch and Center; any other layout is left unchanged, so the
            // toggle acts only once the layout is one of these two.
            if (pnlBuddyVideo.BackgroundImageLayout == ImageLayout.Stretch)
            {
                pnlBuddyVideo.BackgroundImageLayout = ImageLayout.Center;
            }
            
            else if (pnlBuddyVideo.BackgroundImageLayout == ImageLayout.Center)
            {
                pnlBuddyVideo.BackgroundImageLayout = ImageLayout.Stretch; 
            
            }
           
        }

        private void picStretchScreen_MouseHover(object sender, EventArgs e)
        {

        }

        private void picStretchScreen_MouseLeave(object sender, EventArgs e)
        {

        }
    }
}
