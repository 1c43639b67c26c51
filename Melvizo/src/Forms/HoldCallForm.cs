/*
 * Shows one shared window that lists the calls on hold, built from MainApp's HoldCallList, with
 * picture buttons to resume or hang up the focused call. GetHoldCallForm creates the window on
 * first use or after disposal, places it, and shows it, while AddToHoldCallListView and
 * RemoveHoldCallFromListview keep its list in step from outside. Each list item's Tag holds the
 * buddy's bare JID string. For calls through the SIP server, which all share the server's JID, the
 * item text holds the phone number, and the handlers use it to tell those calls apart. The window
 * adds itself to OpenFormsList on creation and removes itself when closing; CloseThis also clears
 * the static reference so the next request builds a fresh window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Melvizo.Core;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    public partial class HoldCallForm : Form
    {
        #region PRIVATE MEMBER VARIABLES
        /// <summary>
        /// The single instance. It is null before the first GetHoldCallForm call and again after
        /// CloseThis, and the static helpers do nothing while it is null.
        /// </summary>
        private static HoldCallForm m_holdCallForm = null;
        #endregion

        #region PRIVATE MEMBER FUNCTIONS
        /// <summary>
        /// Constructor
        /// </summary>
        private HoldCallForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();

            this.Icon = Resources.melvizo_logo;

            // Registered here; it is removed again in CloseThis and in HoldCallForm_FormClosing.
            MainApp.m_mainApp.OpenFormsList.Add(this);

            // The list is filled from the current HoldCallList as the window is built, so a new
            // window shows every held call at once.
            this.AddHoldCallsToListView();
            SetControlsAccordingToLanguage();
        }

        /// <summary>
        /// Change the images and icon according to language selected
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            // Image and ImageLeave get the plain picture, while ImageClick and ImageHover get the
            // mouse-over one. Each is looked up by key through the application's resource manager,
            // so the pictures follow the selected language.
            this.picResume.Image = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_RESUME"));
            this.picResume.ImageClick = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_RESUME_MOUSEOVER"));
            this.picResume.ImageHover = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_RESUME_MOUSEOVER"));
            this.picResume.ImageLeave = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_RESUME"));

            this.picHangup.Image = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_HANGUP"));
            this.picHangup.ImageClick = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_HANGUP_MOUSEOVER"));
            this.picHangup.ImageHover = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_HANGUP_MOUSEOVER"));
            this.picHangup.ImageLeave = (Bitmap)(MainApp.m_mainApp.ResourceManager.GetObject("PIC_HANGUP"));
        }
        #endregion

        /// <summary>
        /// Get new HoldCallForm
        /// </summary>
        public static void GetHoldCallForm()
        {
            // A form shown with Show is disposed when it is closed, and FormClosing does not clear
            // this field, so IsDisposed catches a window closed from its title bar.
            if (m_holdCallForm == null || m_holdCallForm.IsDisposed)
            {
                m_holdCallForm = new HoldCallForm();
            }

            // When the container window is on screen, the form is centred over it and shifted 16
            // pixels right. For example, a container at X=100 with width 400 and a form of width
            // 300 gives x = 100 + 16 + 50 = 166.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x;
                int y;
				x = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_holdCallForm.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_holdCallForm.Height) / 2;
                m_holdCallForm.Location = new Point(x, y);
            }
            else
            {
                // When the container is minimized or hidden, the form goes to the bottom-right
                // corner of the working area of the screen that holds the container.
                m_holdCallForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_holdCallForm.Width,
                                                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_holdCallForm.Height);
            }

            // BringToFront also lifts a window that was already open behind others.
            m_holdCallForm.Show();
            m_holdCallForm.BringToFront();
        }

        /// <summary>
        /// Add Buddy object to HoldCallList and HoldCallListView
        /// </summary>
        /// <param name="buddy"></param>
        internal static void AddToHoldCallListView(Buddy buddy)
        {   
            // The buddy is only checked for null; the whole list is rebuilt from HoldCallList, so
            // the buddy appears only if it is already in that list.
            if (m_holdCallForm == null || buddy == null)
            {
                return;
            }

            m_holdCallForm.AddHoldCallsToListView();
        }

        /// <summary>
        /// Remove member from HoldList and ListViewHoldCalls
        /// </summary>
        /// <param name="inBuddy"></param>
        public static void RemoveHoldCallFromListview(Buddy inBuddy)
        {
            if (m_holdCallForm == null)
                return;

            if (inBuddy == null)
                return;
            if (m_holdCallForm.listViewHoldCalls.Items.Count == 0)
                return;

            // Matches the bare JID key stored in Tag; calls through the SIP server all share the
            // server's key, so for them the phone number shown must match too. The method returns
            // right after the removal, so the foreach never steps past a changed collection.
            string id = inBuddy.GetBuddyId().BareJid().Str();
            Jid sipServerJid = MainApp.m_mainApp.GetSIPServer();
            bool viaSipServer = sipServerJid != null && inBuddy.GetBuddyId().BareEquals(sipServerJid);
            foreach (ListViewItem item in m_holdCallForm.listViewHoldCalls.Items)
            {
                // For calls that are not through the SIP server, only the JID is compared, so the
                // first item with that JID is the one removed.
                if (item.Tag.Equals(id) && (!viaSipServer || item.Text.Equals(inBuddy.SipPhoneNo)))
                {
                    m_holdCallForm.listViewHoldCalls.Items.Remove(item);
                    if (m_holdCallForm.listViewHoldCalls.Items.Count == 0)
                    {
                        m_holdCallForm.CloseThis();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Close this HoldCall
        /// </summary>
        private void CloseThis()
        {
            // Unregisters, hides, clears the static field so later calls make a new window, then
            // disposes the form.
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Hide();
            m_holdCallForm = null;
            base.Dispose();
        }

        /// <summary>
        /// Add List of HoldCalls to listViewHoldCalls.
        /// </summary>
        public void AddHoldCallsToListView()
        {
            // Clear removes the columns as well as the items, so the single 285-pixel column with
            // an empty header is added again on every rebuild.
            listViewHoldCalls.Clear();
            listViewHoldCalls.Columns.Add(String.Empty, 285, HorizontalAlignment.Center);

            if (MainApp.m_mainApp.HoldCallList.Count == 0)
            {
                return;
            }

            Jid sipServerJid = MainApp.m_mainApp.GetSIPServer();
            List<Buddy> localHoldCallList = MainApp.m_mainApp.HoldCallList;
            int itemsCount = localHoldCallList.Count;
            if (itemsCount == 0)
            {
                return;
            }
            
            // The items are built in an array and added in one AddRange call.
            ListViewItem[] items = new ListViewItem[itemsCount];
            for (int index = 0; index < itemsCount; ++index)
            {
                items[index] = new ListViewItem();
                items[index].Tag = localHoldCallList[index].GetBuddyId().BareJid().Str();
                // SIP-server calls show the phone number and get no tooltip; other calls show the
                // buddy name, with the bare JID as the tooltip.
                if (sipServerJid!=null && localHoldCallList[index].GetBuddyId().BareEquals(sipServerJid))
                {
                    items[index].Text = localHoldCallList[index].SipPhoneNo;
                }
                else
                {
                    items[index].Text = localHoldCallList[index].BuddyName;
                    items[index].ToolTipText = localHoldCallList[index].GetBuddyId().BareJid().Str();
                }
            }
            listViewHoldCalls.Items.AddRange(items);

            if (listViewHoldCalls.Items.Count != 0)
            {
                // The first item is selected and focused because the Resume and Hangup handlers
                // read FocusedItem to pick the call.
                listViewHoldCalls.Items[0].Selected = true;
                listViewHoldCalls.FocusedItem = listViewHoldCalls.Items[0];
            }
        }

        private void picResume_Click(object sender, EventArgs e)
        {
            ErrorBox1Form Error1Form;
            // With nothing selected, an error box is shown with its message set, and nothing else
            // happens.
            if (listViewHoldCalls.SelectedItems.Count == 0)
            {
                Error1Form = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_SELECT_ATLEAST_ONE_ITEM"));
                Error1Form.Show();
                Error1Form.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_ITEM_NOT_SELECTED"));
                return;
            }

            Jid sipServerJid = MainApp.m_mainApp.GetSIPServer();

            // HoldCallList is searched for the focused item's call. SIP-server buddies are matched
            // by phone number against the item text (SubItems[0] is the item's own text), and a
            // mismatch skips to the next buddy. Other buddies are matched by bare JID against Tag.
            // The first match ends the handler.
            foreach (Buddy buddy in MainApp.m_mainApp.HoldCallList)
            {
                if (sipServerJid!=null && buddy.GetBuddyId().BareEquals(sipServerJid))
                {
                    if (!buddy.SipPhoneNo.Equals(listViewHoldCalls.FocusedItem.SubItems[0].Text))
                        continue;

                    // SIP-server calls are always resumed as audio.
                    MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudio);
                    CloseThis();
                    if (MainApp.m_mainApp.ContainerForm.MainForm.DialerTab != null)
                    {
                        MainApp.m_mainApp.ContainerForm.MainForm.DialerTab.SetHoldImage();
                    }
                    return;
                }

                if (buddy.GetBuddyId().BareJid().Str().Equals(listViewHoldCalls.FocusedItem.Tag))
                {
                    // A video call resumes with audio and video, and an audio call resumes with
                    // audio and refreshes the dialer's hold image. The window closes after the
                    // first JID match even when neither flag is set.
                    if (buddy.IsVideoCall)
                        MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudioVideo);
                    else if (buddy.IsAudioCall)
                    {
                        MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudio);
                        if (MainApp.m_mainApp.ContainerForm.MainForm.DialerTab != null)
                        {
                            MainApp.m_mainApp.ContainerForm.MainForm.DialerTab.SetHoldImage();
                        }
                    }
                    CloseThis();
                    return;
                }
            }
        }

        private void picHangup_Click(object sender, EventArgs e)
        {
            // Uses the same matching as picResume_Click, but removes the list item directly and
            // leaves the window open while other calls remain.
            if (listViewHoldCalls.SelectedItems.Count != 0)
            {
                Jid sipServerJid = MainApp.m_mainApp.GetSIPServer();

                foreach (Buddy buddy in MainApp.m_mainApp.HoldCallList)
                {
                    if (sipServerJid != null && buddy.GetBuddyId().BareEquals(sipServerJid))
                    {
                        if (!buddy.SipPhoneNo.Equals(listViewHoldCalls.FocusedItem.SubItems[0].Text))
                            continue;

                        // For SIP-server calls the bare JID is passed, while the JID branch below
                        // passes the id as GetBuddyId returns it.
                        MainApp.m_mainApp.HangUp(buddy.GetBuddyId().BareJid());
                        listViewHoldCalls.Items.Remove(listViewHoldCalls.FocusedItem);
                        if (MainApp.m_mainApp.ContainerForm.MainForm.DialerTab != null)
                        {
                            MainApp.m_mainApp.ContainerForm.MainForm.DialerTab.SetHoldImage();
                        }
                        // break stops the enumeration of HoldCallList right after the match.
                        break;
                    }

                    if (buddy.GetBuddyId().BareJid().Str().Equals(listViewHoldCalls.FocusedItem.Tag))
                    {
                        MainApp.m_mainApp.HangUp(buddy.GetBuddyId());
                        listViewHoldCalls.Items.Remove(listViewHoldCalls.FocusedItem);
                        if (MainApp.m_mainApp.ContainerForm.MainForm.DialerTab != null)
                        {
                            MainApp.m_mainApp.ContainerForm.MainForm.DialerTab.SetHoldImage();
                        }
                        break;
                    }
                }
            }
            else
            {
                ErrorBox1Form Error1Form = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_SELECT_ATLEAST_ONE_ITEM"));
                Error1Form.Show();
                Error1Form.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_ITEM_NOT_SELECTED"));
            }

            // Runs on both paths. With an empty list, Hangup shows the error box and then closes
            // the window.
            if (listViewHoldCalls.Items.Count == 0)
            {
                CloseThis();
            }
        }

        private void HoldCallForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes through CloseThis, so the window is unregistered and the static field
            // is cleared as well.
            if (e.KeyCode == Keys.Escape)
            {
                CloseThis();
            }
        }

        private void HoldCallForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only unregisters here; the stale static field is handled by the IsDisposed check in
        /// GetHoldCallForm.
        /// </summary>
        private void HoldCallForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
        }
        
        /// <summary>
        /// To Set the background
        /// </summary>
        private void SetBackground()
        {
            int id = MainApp.m_mainApp.GetBackGround();
            // For example, an id of 3 gives the exe path followed by \themes\common3.png. If the
            // file is missing, the current background stays.
            string path = MainApp.m_mainApp.GetExePath() + "\\themes\\common" + id + ".png";
            if (System.IO.File.Exists(path))
            {
                // The old image is disposed only after the new one is assigned, so the form never
                // holds a disposed image.
                Image oldBackground = this.BackgroundImage;
                this.BackgroundImage = new Bitmap(path);
                if (oldBackground != null)
                {
                    oldBackground.Dispose();
                }
            }

            // The part of the form background behind the list view is cropped and set as the
            // list's background, so the list blends with the form. The old list image is replaced
            // and disposed only when cropping returns an image.
            Image croppedImage = HelperFunctions.CropImage(this.BackgroundImage, new Rectangle(listViewHoldCalls.Location, listViewHoldCalls.Size));
            if (croppedImage != null)
            {
                Image oldListBackground = listViewHoldCalls.BackgroundImage;
                listViewHoldCalls.BackgroundImage = croppedImage;
                if (oldListBackground != null)
                {
                    oldListBackground.Dispose();
                }
            }
        }

        /// <summary>
        /// Refresh background image also
        /// </summary>
        public override void Refresh()
        {
            // The background and the list's cropped copy are reapplied after every refresh, so a
            // theme change shows on the next Refresh.
            base.Refresh();
            SetBackground();
        }



    }
}
