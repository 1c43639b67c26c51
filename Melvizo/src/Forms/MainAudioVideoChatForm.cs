/*
 * Hosts one chat, audio or audio-video session with a buddy in a window sized for the session
 * type. The constructor builds the inner control, places the window over the main window or in the
 * screen corner, and clears pending notifications for that buddy. The Show methods resize the
 * window and switch the control's mode. Closing can be vetoed by the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.UserControls;

namespace Melvizo.Forms
{
    public partial class MainAudioVideoChatForm : Form
    {
        public MainAudioVideoChatContrl AudioVideoControl
        {
            get { return m_mainControl; }
        }


        public MainAudioVideoChatForm(AudioVideoSessionType DialogType,Buddy chatBuddy)
        {
            InitializeComponent();
            // User-drawn, fully double-buffered painting reduces flicker while the embedded
            // control redraws.
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            Icon = Melvizo.Properties.Resources.melvizo_logo;

            // The control must exist before the Load, Refresh and closing handlers run, since they
            // use it without a null check except in FormClosing.
            CreateAndShowAudioVideoChatDialoge(DialogType, chatBuddy);
            // The same placement as the address book: centred over the main window and shifted 16
            // pixels right, or placed in the bottom-right of the working area when the main window
            // is minimized or hidden.
            if(MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x, y;
                Point location = MainApp.m_mainApp.ContainerForm.Location;
                x = location.X + 16 +
                    (MainApp.m_mainApp.ContainerForm.Width - this.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height -
                    this.Height) / 2;
                this.Location = new Point(x, y);
            }
            else
            {
                this.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - this.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - this.Height);
            }
            
            // Opening a window for this buddy clears the notifier's queued messages for them.
            TaskbarNotifier.ClearMessagesFromMap(chatBuddy);
        }

        public void ShowChatDialog()
        {
            Size = new Size(320, 428);
            m_mainControl.ShowChatDialog();
            ShowWindow();
        }

        public void ShowAudioDialog()
        {
            Size = new Size(406, 553);
            m_mainControl.ShowAudioDialog();
            ShowWindow();
        }

        public void ShowVideoDialog()
        {
            Size = new Size(656, 538);
            m_mainControl.ShowVideoDialog();
            ShowWindow();
        }

        /// <summary>
        /// this function will be called whenever a chat/audio/video request call is made
        /// </summary>
        public void CreateAndShowAudioVideoChatDialoge(AudioVideoSessionType DialogType, Buddy chatBuddy)
        {
             // Each type has a fixed size: audio 406x553, audio-video 656x538, chat 320x428; any
             // other value keeps the current size.
             switch (DialogType)
             {
                 case AudioVideoSessionType.EAudio:
                     Size = new Size(406, 553);
                     break;
                 case AudioVideoSessionType.EAudioVideo:
                     Size = new Size(656, 538);
                     break;
                 case AudioVideoSessionType.EChat:
                     Size = new Size(320, 428);
                     break;
             }
            

            m_mainControl = new MainAudioVideoChatContrl(DialogType, chatBuddy);
            m_mainControl.Anchor = AnchorStyles.None;
            m_mainControl.Dock = DockStyle.Fill;
            Controls.Add(m_mainControl);
            m_mainControl.Show();
            // Chat rooms keep the existing title; only one-to-one sessions are titled with the
            // buddy's name.
            if (!chatBuddy.IsChatRoom)
            {
                Text = chatBuddy.BuddyName;
            }
        }

        private void MainAudioVideoChatForm_Load(object sender, EventArgs e)
        {
            // Three rows are added and filled with four smileys each, so the grid needs at least
            // four columns and is assumed to start with no rows, so the rows added here are
            // indices 0 to 2.
            m_mainControl.DataGridSmileys.Rows.Add();

            m_mainControl.DataGridSmileys.Rows.Add();
            m_mainControl.DataGridSmileys.Rows.Add();
            m_mainControl.DataGridSmileys.Rows[0].Cells[0].Value = Melvizo.Properties.Resources.smiley;

            m_mainControl.DataGridSmileys.Rows[0].Cells[1].Value = Melvizo.Properties.Resources.open_mouthed_smiley;
            m_mainControl.DataGridSmileys.Rows[0].Cells[2].Value = Melvizo.Properties.Resources.winking_smiley;
            m_mainControl.DataGridSmileys.Rows[0].Cells[3].Value = Melvizo.Properties.Resources.surprised_smiley;

            m_mainControl.DataGridSmileys.Rows[1].Cells[0].Value = Melvizo.Properties.Resources.smiley_with_tongue_out;
            m_mainControl.DataGridSmileys.Rows[1].Cells[1].Value = Melvizo.Properties.Resources.hot_smiley;
            m_mainControl.DataGridSmileys.Rows[1].Cells[2].Value = Melvizo.Properties.Resources.angry_smiley;
            m_mainControl.DataGridSmileys.Rows[1].Cells[3].Value = Melvizo.Properties.Resources.confused_smiley;

            m_mainControl.DataGridSmileys.Rows[2].Cells[0].Value = Melvizo.Properties.Resources.embarrassed_smiley;
            m_mainControl.DataGridSmileys.Rows[2].Cells[1].Value = Melvizo.Properties.Resources.sad_smiley;
            m_mainControl.DataGridSmileys.Rows[2].Cells[2].Value = Melvizo.Properties.Resources.crying_face;
            m_mainControl.DataGridSmileys.Rows[2].Cells[3].Value = Melvizo.Properties.Resources.disappointed_smiley;

        }

        void MainAudioVideoChatForm_Deactivate(object sender, EventArgs e)
        {
            // Losing focus hides the smiley picker so it does not stay open over other windows.
            m_mainControl.HideSmileys(sender, e);
        }

        void ShowWindow()
        {
            // A hidden or minimized window is restored and shown before being brought to the
            // front.
            if (!Visible || WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
                Visible = true;
            }
            
            BringToFront();
        }

        public override void Refresh()
        {
            base.Refresh();
            m_mainControl.ReloadBackgroundImage();
        }

        public void SetChannelState(int state)
        {
            m_mainControl.UpdateChannelState(state);
        }

        private void MainAudioVideoChatForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_mainControl == null)
            {
                return;
            }
            // CloseThis returning true cancels the close, leaving the window open; without a
            // control, the form closes normally.
            bool showConfirmation = m_mainControl.CloseThis();
            if (showConfirmation)
            {
                e.Cancel = true;
            }
        }
    }
}
