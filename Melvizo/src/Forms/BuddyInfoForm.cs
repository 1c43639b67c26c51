/*
 * Shows one contact's details in a fixed-size window and offers chat, audio call, video call and
 * renaming from it. The constructor adds the form to MainApp's open-form list, positions it,
 * stores the buddy and calls ShowInfo, which fills the labels and then calls SetCapabilities to
 * enable or disable the call icons. Renaming switches lblName for txtRename; Enter, the save icon
 * or the remove-name icon commits through SetName, which sends a changed name to
 * MainApp.AddNewBuddy and calls ShowInfo again. Closing removes the form from the open-form list
 * and raises OnBuddyInfoFormClosing with the buddy.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Properties;
#endregion

namespace Melvizo.Forms
{
    public partial class BuddyInfoForm : Form
    {
        #region Private variables declaration

        /// <summary>
        /// The contact this window describes. It is assigned once in the constructor, and every
        /// handler reads it from here.
        /// </summary>
        private readonly Buddy m_infoBuddy;

        /// <summary>
        /// Backing delegate for OnBuddyInfoFormClosing. BuddyInfoForm_FormClosing invokes it with
        /// this form and m_infoBuddy.
        /// </summary>
        private FormClosing m_onBuddyInfoFormClosing;

        #endregion

        #region Public Events

        /// <summary>
        /// Explicit accessors let subscribe and unsubscribe take a lock instead of using the
        /// default field-like event.
        /// </summary>
        public event FormClosing OnBuddyInfoFormClosing
        {
            // On an instance accessor, Synchronized holds a lock on this form for the whole add or
            // remove.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_onBuddyInfoFormClosing += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_onBuddyInfoFormClosing -= value; }
        }

        #endregion

        #region Constructor

        public BuddyInfoForm(Buddy inBuddy)
        {
            InitializeComponent();

            // Paired with the Remove in BuddyInfoForm_FormClosing, so the list holds this form
            // from construction until it closes.
            MainApp.m_mainApp.OpenFormsList.Add(this);

            // The form is centred over the main window only while that window is shown and not
            // minimized. Otherwise it goes to the bottom-right corner of the screen that holds the
            // main window.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int LocX, LocY;

                // Worked example: container at X=100, width 600, form width 300 gives 100 + 16 +
                // 150 = 266. Vertically, container Y=50, height 500, form height 200 gives 50 +
                // 150 = 200. The extra 16 shifts the form right only.
                LocX = MainApp.m_mainApp.ContainerForm.Location.X + 16 + ((MainApp.m_mainApp.ContainerForm.Width - Width) / 2);
                LocY = MainApp.m_mainApp.ContainerForm.Location.Y  + ((MainApp.m_mainApp.ContainerForm.Height - Height) / 2);
                Location = new Point(LocX, LocY);
            }
            else
            {
                //Place the form in the bottom right corner
                Location =
                    new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - Width,
                              Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - Height);
            }

            Icon = Resources.melvizo_logo; 


            // The buddy must be stored before ShowInfo, because ShowInfo and everything it calls
            // read m_infoBuddy.
            m_infoBuddy = inBuddy;
            ShowInfo();

            if (inBuddy.FacebookBuddy)
            {
                // Facebook contacts cannot be renamed from here. lblName_Click also returns early
                // for them, so neither the icons nor the name label open the rename box.
                picRemoveBuddyName.Visible = picRename.Visible = picSetName.Visible = false;
            }
         
        }
        #endregion

        /*
        ** Method              :    SetCapabilities
        ** Description         :    This function makes call capabilities according to the availability and show status
        ** Return Type         :    void
        ** Argument            :    none
        */
        private void SetCapabilities()
        {
            // With no buddy, both call icons are disabled and nothing else is checked.
            Buddy buddy = m_infoBuddy;
            if (buddy == null)
            {
                picAudioCall.Enabled = picVideoCall.Enabled = false;
                return;                
            }

            // This is a baseline. The checks below can override both flags, so the final state
            // depends on the whole method.
            picAudioCall.Enabled = picVideoCall.Enabled = !buddy.FacebookBuddy;
            // An unsubscribed or Facebook buddy gets no call buttons, whatever its capabilities.
            if (!buddy.IsSubscribed || buddy.FacebookBuddy)
            {
                picAudioCall.Enabled = picVideoCall.Enabled = false;
                return;
            }

            // For a voice-capable buddy the audio icon is enabled unless a call is active or still
            // calling. The order matters: a call that is both active and on hold is disabled,
            // because IsCallActive is tested first. Example: VoiceCapability true, IsCallActive
            // false, IsCallOnhold false, IsCallCalling true gives a disabled icon.
            if (buddy.VoiceCapability == true)
            {
                picAudioCall.Enabled = true;
                if (buddy.IsCallActive == true)
                {
                    picAudioCall.Enabled = false;
                }
                else if (buddy.IsCallOnhold == true)
                {
                    picAudioCall.Enabled = true;
                }
                else if (buddy.IsCallCalling == true)
                {
                    picAudioCall.Enabled = false;
                }
                else
                {
                    picAudioCall.Enabled = true;
                }
            }
            else
            {
                picAudioCall.Enabled = false;
            }

            // Same ladder as the audio icon, applied to video capability.
            if (buddy.VideoCapability == true)
            {
                picVideoCall.Enabled = true;
                if (buddy.IsCallActive == true)
                {
                    picVideoCall.Enabled = false;
                }
                else if (buddy.IsCallOnhold == true)
                {
                    picVideoCall.Enabled = true;
                }
                else if (buddy.IsCallCalling == true)
                {
                    picVideoCall.Enabled = false;
                }
                else
                {
                    picVideoCall.Enabled = true;
                }
            }
            else
            {
                picVideoCall.Enabled = false;
            }

            // While any call exists, the icon for the other call type is turned off. Example: an
            // audio call on hold leaves audio enabled from above, and video is then disabled here.
            if (!buddy.IsCallInactive)
            {
                if (buddy.IsAudioCall)
                {
                    picVideoCall.Enabled = false;
                }
                else if (buddy.IsVideoCall)
                {
                    picAudioCall.Enabled = false;
                }
            }
        }

        private void SetControlsAccordingToLanguage()
        {
        }

        /// <summary>
        /// Can be called again to refresh the window; SetName does so after a rename. It ends with
        /// SetCapabilities so the call icons follow the buddy's current call state.
        /// </summary>
        internal void ShowInfo()
        {
            if (m_infoBuddy == null)
            {
                return;
            }
                        
            picAvtaar.BackgroundImage = m_infoBuddy.AvatarImage;

            string buddyNameForLblName= m_infoBuddy.BuddyName;
            // SetLblJid reads m_infoBuddy itself. SetLblName takes the name as an argument because
            // it may shorten it for display.
            SetLblJid();
            SetLblName(buddyNameForLblName);

            if (m_infoBuddy.FacebookBuddy)
            {
                lblNumberMain.Text = string.Empty;
            }
            else
            {
                // Shows the node part of the buddy id. Facebook contacts get an empty label
                // instead.
                lblNumberMain.Text =  m_infoBuddy.GetBuddyId().node();
            }
            
            
            lblStatus.Text = m_infoBuddy.BuddyStatusString;            

            // For an unsubscribed buddy the three tooltips are blanked. SetCapabilities also
            // disables both call icons, and picChat_Click returns without acting.
            if (!m_infoBuddy.IsSubscribed)
            {
                toolTip1.SetToolTip(picChat, "");
                toolTip1.SetToolTip(picAudioCall, "");
                toolTip1.SetToolTip(picVideoCall,"");
            }

            SetCapabilities();
        }

        #region Events

        /// <summary>
        /// Swaps the status label for a text box holding the full status. For an unsubscribed buddy
        /// the box shows the IDS_INVITED resource string instead.
        /// </summary>
        private void lblStatus_Click(object sender, EventArgs e)
        {
            lblStatus.Visible = false;
            txtStatus.Visible = true;
           
            if (m_infoBuddy.IsSubscribed)
                txtStatus.Text = m_infoBuddy.BuddyStatusString;
            else
                txtStatus.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_INVITED");
        }
        
        /// <summary>
        /// set the txtstatus to invisible when txtstatus focus has changed
        /// </summary>
        private void txtStatus_Leave(object sender, EventArgs e)
        {
            // Shared by mouse-leave and Escape in KeyDown. The box is cleared, so nothing typed
            // into it is kept.
            lblStatus.Visible = true;
            txtStatus.Visible = false;
            txtStatus.Clear();
        }

        /// <summary>
        /// Sets the txtstatus Invisible when mouse moves away
        /// </summary>
        private void txtStatus_MouseLeave(object sender, EventArgs e)
        {
            txtStatus_Leave(sender, e);
        }


        /// <summary>
        /// sets the txtrename visible when lblname is clicked
        /// </summary>
        private void lblName_Click(object sender, EventArgs e)
        {
            if (m_infoBuddy.FacebookBuddy)
            {
                return;
            }
            // Enters edit mode: the box is prefilled with the full BuddyName, not the shortened
            // label text, and the edit icon is swapped for the save icon. Edit mode ends through
            // Escape in txtRename_KeyPress or a successful SetName.
            lblName.Visible = false;
            txtRename.Visible = true;
            txtRename.Text = m_infoBuddy.BuddyName;
            picRename.Visible = false;
            picSetName.Visible = true;
        }

        /// <summary>
        /// initiates an audio call on click of picaudiocall
        /// </summary>
        private void picAudioCall_Click(object sender, EventArgs e)
        {
            // The same conditions under which SetCapabilities disables this icon.
            if (m_infoBuddy == null || !m_infoBuddy.IsSubscribed || m_infoBuddy.FacebookBuddy)
            {
                return;
            }

            // An offline buddy gets an error box and the window stays open. For any other status
            // the window closes, whether or not a call was placed.
            if (m_infoBuddy.BuddyStatus.Show != ShowStatus.SHOW_OFFLINE)
            {
                picAudioCall.Image =  Resources.vcall_mouseover;
                // A call is placed only when the buddy has no call or already has an audio call.
                // MakeCall is the body of this if, despite the blank line before it.
                if (m_infoBuddy.IsCallInactive ||  m_infoBuddy.IsAudioCall )

                    MainApp.m_mainApp.MakeCall(m_infoBuddy, AudioVideoSessionType.EAudio);
                Close();
            }
            else
            {
                // The message and hint go to the constructor, and SetText is then given the same
                // formatted message again.
                ErrorBox1Form errorform = new ErrorBox1Form
                                              (
                                                  string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"),m_infoBuddy.BuddyName),
                                                  MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
                errorform.SetText(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"),
                                                m_infoBuddy.BuddyName));
                errorform.Show();
            }

        }

        /// <summary>
        /// change picaudiocall icon on hover
        /// </summary>
        private void picAudioCall_MouseHover(object sender, EventArgs e)
        {
            if (m_infoBuddy == null || !m_infoBuddy.IsSubscribed || m_infoBuddy.FacebookBuddy)
            {
                return;
            }
            // Hover feedback only. MouseLeave restores the normal image without any checks.
            picAudioCall.Image = Resources.vcall_mouseover;
        }

        /// <summary>
        /// change picaudiocall icon on mouse move away
        /// </summary>
        private void picAudioCall_MouseLeave(object sender, EventArgs e)
        {
            picAudioCall.Image = Resources.vcall1;
        }

        /// <summary>
        /// initiates a vedio call on picvideocall click
        /// </summary>
        private void picVideoCall_Click(object sender, EventArgs e)
        {
            if (m_infoBuddy == null || !m_infoBuddy.IsSubscribed || m_infoBuddy.FacebookBuddy)
            {
                return;
            }

            if (m_infoBuddy.BuddyStatus.Show != ShowStatus.SHOW_OFFLINE)
            {
                picVideoCall.Image = Resources.videocall_mouseover;                
                // A video call uses the EAudioVideo session type, and it is placed only when there
                // is no call or the existing call is a video call.
                if (m_infoBuddy.IsCallInactive || m_infoBuddy.IsVideoCall)
                {
                    MainApp.m_mainApp.MakeCall(m_infoBuddy, AudioVideoSessionType.EAudioVideo);
                }
                Close();
            }
            else
            {
                ErrorBox1Form errorform = new ErrorBox1Form
                                             (
                                                 string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"), m_infoBuddy.BuddyName),
                                                 MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
                errorform.SetText(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"),
                                                m_infoBuddy.BuddyName));
                errorform.Show();
            }
        }

        /// <summary>
        /// change picvideocall icon on  hover
        /// </summary>
        private void picVideoCall_MouseHover(object sender, EventArgs e)
        {
            if (m_infoBuddy == null || !m_infoBuddy.IsSubscribed || m_infoBuddy.FacebookBuddy)
            {
                return;
            }
            picVideoCall.Image = Resources.videocall_mouseover;
        }

        /// <summary>
        /// change the picvideocall icon on mouse move away
        /// </summary>
        private void picVideoCall_MouseLeave(object sender, EventArgs e)
        {
            picVideoCall.Image = Resources.videocall1;
        }

        /// <summary>
        /// initiates a chat session
        /// </summary>
        private void picChat_Click(object sender, EventArgs e)
        {
            // Only subscription is checked here, so chat stays available for Facebook contacts,
            // unlike calls.
            if (m_infoBuddy == null || !m_infoBuddy.IsSubscribed)
            {
                return;
            }          

            picChat.Image = Resources.chaticon_mouseover;
            // The chat window is stored on the buddy and reused. A new one is made only when none
            // exists or the old one was disposed, which keeps a single chat window per buddy.
            if (m_infoBuddy.m_audioVideoChatForm == null || m_infoBuddy.m_audioVideoChatForm.IsDisposed)
            {
                m_infoBuddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, m_infoBuddy);
            }

            m_infoBuddy.m_audioVideoChatForm.Show();
            // Restores the window from minimized and focuses it before this info window closes.
            m_infoBuddy.m_audioVideoChatForm.WindowState = FormWindowState.Normal;
            m_infoBuddy.m_audioVideoChatForm.Focus();
            Close();
        }


        /// <summary>
        /// changes the image on picchat on hover
        /// </summary>
        private void picChat_MouseHover(object sender, EventArgs e)
        {
            if (m_infoBuddy == null || !m_infoBuddy.IsSubscribed)
            {
                return;
            }
            picChat.Image = Resources.chaticon_mouseover;
        }

        /// <summary>
        /// changes the image on picchat on mouse move away
        /// </summary>
        private void picChat_MouseLeave(object sender, EventArgs e)
        {
            picChat.Image = Resources.chaticon1;
        }

        /// <summary>
        /// calls lblname_Click
        /// </summary>
        private void labelName_Click(object sender, EventArgs e)
        {
            lblName_Click(sender, e);
        }

        /// <summary>
        /// sets the name on pressing enter, hides the textbox on pressing escape
        /// </summary>
        private void txtRename_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter reaches KeyPress as '\r'. Setting Handled stops the character from going into
            // the text box.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                SetName();
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                // Escape cancels the rename: the typed text is discarded and the label and edit
                // icon come back.
                e.Handled = true;
                lblName.Visible = true;
                txtRename.Visible = false;
                txtRename.Text = "";
                picSetName.Visible = false;
                picRename.Visible = true;
            }
        }

        private void SetName()
        {
            // 256 characters pass and 257 fail. Text that is too long shows an error and leaves
            // edit mode open. An empty string passes, which picRemoveBuddyName_Click relies on.
            if(txtRename.Text.Length < 257) //max 256 chracters can be set as name
            {
                // An unchanged name skips AddNewBuddy but still refreshes and leaves edit mode.
                if (!m_infoBuddy.BuddyName.Equals(txtRename.Text))
                {
                    // Passes the full id string, not the bare JID, together with the new name.
                    MainApp.m_mainApp.AddNewBuddy(m_infoBuddy.GetBuddyId().Str(), txtRename.Text);                    
                }
                // Redraws from m_infoBuddy, so the labels show whatever BuddyName holds after
                // AddNewBuddy returns.
                ShowInfo();
                lblName.Visible = true;
                txtRename.Visible = false;
                picRename.Visible = true;
                picSetName.Visible = false;
            }
            else
            {
                ErrorBox1Form error = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_MAX_256_CHARACTERS"));
                error.Show();
                // The error box is shown first, then given its text.
                error.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_CHARACTERS_EXCEEDED"));
            }
        }

        /// <summary>
        /// on pressing esc txtstatus is hidden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtStatus_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape is handled here, and in txtStatus_KeyDown, which goes through
            // txtStatus_Leave.
            if (e.KeyChar == (char)Keys.Escape)
            {
                e.Handled = true;
                lblStatus.Visible = true;
                txtStatus.Visible = false;
                txtStatus.Text = string.Empty;
            }
        }

        /// <summary>
        /// on click of picrename change the label to text box calls lblname_click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picRename_Click(object sender, EventArgs e)
        {
            lblName_Click(sender, e);
        }

        /// <summary>
        /// on click of picsetname sets the name calls setname()
        /// </summary>
        private void picSetName_Click(object sender, EventArgs e)
        {
            SetName();
        }

        /// <summary>
        /// closes the form on pressing escape
        /// </summary>
        private void BuddyInfoForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is not set, so this fires only for keys the form itself receives. Keys
            // typed into the text boxes go to their own handlers.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// sets the lblJid
        /// </summary>
        private void SetLblJid()
        {
            // Shows the bare form of the buddy id.
            lblJid.Text = m_infoBuddy.GetBuddyId().BareJid().Str();
        }

        /// <summary>
        /// sets the lblName. sees that max two rows can be used for lblname
        /// </summary>
        /// <param name="buddyNamefLblName"></param>
        private void SetLblName(string buddyNamefLblName)
        {
            // Names measuring more than 150 px in this font are truncated and get "..." added,
            // keeping the label near its 85-px wide, two-row maximum size.
            Font nameFont = new Font("Microsoft Sans Serif", 9, FontStyle.Regular);
            Size nameSize= TextRenderer.MeasureText(buddyNamefLblName,nameFont);
            if(nameSize.Width>150)
            {
                string shortName=null;
                int width=0;
                // The loop measures the prefix before adding each character, so the width lags by
                // one character. Example, ignoring padding and taking 7 px per character: at the
                // 23rd character the 21-character prefix measures 147 and the 23rd is appended. At
                // the 24th the 22-character prefix measures 154, so "..." is added after 23
                // characters.
                foreach(char c in buddyNamefLblName)
                   if (width<148)
                   {
                       // This measures shortName before the current character is appended. On
                       // the first pass shortName is null, so width becomes 0.
                       width = (TextRenderer.MeasureText(shortName, nameFont)).Width;
                       shortName = shortName + c;
                   }
                       
                   else
                   {
                       shortName = shortName + "...";
                       break;
                   }

                buddyNamefLblName=shortName;
            }
            // The font exists only for measuring here and is disposed before the label is set.
            nameFont.Dispose();
            lblName.Text = buddyNamefLblName;
            
        }

   
        private void BuddyInfoForm_Load(object sender, EventArgs e)
        {
            
        }

        private void SetBackground()
        {
            // Builds the theme image path from the number. For example, 3 gives <exe
            // path>\themes\common3.png.
            int bgNumber = MainApp.m_mainApp.GetBackGround();
            string path = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + bgNumber + ".png";

            // If the file is missing, the current background stays. The old bitmap is disposed
            // only when a replacement is about to be loaded.
            if (File.Exists(path))
            {
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = new Bitmap(path);
            }
            
        }

        /// <summary>
        /// refreshes controls and then applies the theme background
        /// </summary>
        public override void Refresh()
        {            
            // In this class SetBackground is reached only through Refresh, after the base refresh.
            base.Refresh();
            SetBackground();
        }

        private void picRemoveBuddyName_Click(object sender, EventArgs e)
        {
            // Removing the name sends an empty string through SetName, so it takes the same length
            // check and AddNewBuddy path as a typed rename.
            txtRename.Text = string.Empty;
            SetName();
        }

        private void BuddyInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the constructor's Add. The event fires afterwards for every close path:
            // calls, chat, Escape or the window frame.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            if (m_onBuddyInfoFormClosing != null)
            {
                m_onBuddyInfoFormClosing(this,m_infoBuddy);
            }
        }

        private void txtStatus_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape in the status box hides and clears it through the same path as losing
                // focus.
                txtStatus_Leave(sender, e);
            }
        }
        #endregion
    }

}
