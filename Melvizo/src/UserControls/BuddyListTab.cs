/*
 * Shows the buddy roster as an owner-drawn tile list and handles the mouse and menu actions on it.
 * Each paint lays out a tile: avatar, name, status image and text, a message icon, and for the
 * selected tile the video, audio and chat icons. Painting stores these hit rectangles on the
 * BuddyListViewItem; mouse handlers test the pointer against them to set hover flags, start calls
 * or open chat windows, and the next paint reads and then clears those flags. The context menu
 * acts on m_rightClickedItem, and its Opening handler enables entries from the buddy's
 * subscription, capabilities and call state. RefreshBuddyList and UpdateBuddyList add, sort or
 * remove items found by bare JID text, and refresh any open info form kept in m_buddyInfoFormList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melvizo.Core;
using System.Drawing;
using Melvizo.Forms;
using System.IO;
using System.Resources;

namespace Melvizo.UserControls
{
    public partial class BuddyListTab : UserControl
    {
        /// <summary>
        /// Hover flags are set by MouseMove or MouseUp when the pointer is inside an icon
        /// rectangle. DrawItem reads them to choose the hover image and show a tooltip panel, then
        /// resets all four after drawing the selected tile, so a hover lasts one paint unless the
        /// mouse sets it again.
        /// </summary>
        private bool m_videoIconHover;
        private bool m_audioIconHover;
        private bool m_chatIconHover;
        private bool m_messageRecvIconHover;
        /// <summary>
        /// The buddy that every context-menu handler acts on. It is set by a right click or a
        /// double click, and it is left as is until the next one.
        /// </summary>
        private BuddyListViewItem m_rightClickedItem;
        /// <summary>
        /// The item under the pointer at the last MouseMove. Moving onto another item deselects
        /// this one, so selection follows the mouse rather than clicks.
        /// </summary>
        private BuddyListViewItem m_hoveredItem;
        /// <summary>
        /// Written only by DrawItem and RemoveItemInBuddyList, so its value reflects the last
        /// paint, not the live selection.
        /// </summary>
        private Buddy m_selectedBuddy;
        /// <summary>
        /// Holds at most one info form per buddy. Entries are added in GetBuddyInfoForm and dropped
        /// by budForm_OnClosing.
        /// </summary>
        private Dictionary<Buddy, BuddyInfoForm> m_buddyInfoFormList;
        /// <summary>
        /// Gate for UpdateBuddyList calls that are not in Update mode: while false, those calls
        /// return at once. RefreshBuddyList sets and clears it around filtered adds.
        /// </summary>
        private bool m_canAddItems;

        /// <summary>
        /// A caller may see a buddy that is no longer selected until the list repaints.
        /// </summary>
        internal Buddy SelectedBuddy
        {
            get { return m_selectedBuddy; }
        }

        public BuddyListTab()
        {
            // Designer setup must run first, because every later line uses controls it creates.
            InitializeComponent();
            buddyList.DoubleBufferingOn = true;
            m_selectedBuddy = null;
            // Paints the whole control in WM_PAINT through an off-screen buffer, so the tooltip
            // panels and the owner-drawn tiles repaint together rather than in separate passes.
            this.SetStyle(ControlStyles.UserPaint |
              ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true);
            m_videoIconHover = false;
            m_audioIconHover = false;
            m_videoIconHover = false;
            m_messageRecvIconHover = false;
            //onclick of the buddylist, make sure it has focus 
            // so that mouse wheel event will be handled properly

            buddyList.Focus();
            // Every Sort() call in UpdateBuddyList and AddItem orders items with this comparer.
            buddyList.ListViewItemSorter = new BuddyListViewComparator();
            m_buddyInfoFormList = new Dictionary<Buddy, BuddyInfoForm>();
            // Starts open, so updates that arrive before any filtered refresh can add items.
            m_canAddItems = true;
        }
        #region UI events

        /// <summary>
        /// Selecting on entry lets the list take input without a click first.
        /// </summary>
        private void buddyList_MouseEnter(object sender, EventArgs e)
        {
            buddyList.Select();
        }

        /// <summary>
        /// Paints one tile and records its hit rectangles on the item. Example, for a tile at (0,0)
        /// with TileSize width 290: the avatar takes (16,7,32,32) and the name rectangle starts at
        /// x=58, y=0. Its width is the measured text width capped at 120 (290-170). The status
        /// image sits at y=23, and the status text starts 3 px to its right with width 140
        /// (290-150).
        /// </summary>
        private void buddyList_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            BuddyListViewItem item = (BuddyListViewItem)e.Item;
            Buddy dataBuddy = null;

            // Items without a buddy are left undrawn, and their rectangles are not updated.
            if (item == null || (dataBuddy = item.m_dataBuddy) == null)
                return;
            
            bool facebookBuddy = dataBuddy.FacebookBuddy;

            // Set only when it differs: under Mono every set repaints the item, so a set made while
            // painting it repainted the list without end and starved every other window's paint.
            if (item.BackColor != Color.Transparent)
                item.BackColor = Color.Transparent;
            int avatarItemX = e.Bounds.X + 16;
            int avatarItemY = e.Bounds.Y + 10;

            bool voiceCapability = false;
            bool videoCapability = false;

            Status status = dataBuddy.BuddyStatus;
            // When the status is null or the capabilities are unknown, both flags stay false, so
            // the call icons never take their hover look.
            if (status != null && status.KnowCapabilities)
            {
                voiceCapability = status.VoiceCapability;
                videoCapability = status.VideoCapability;
            }

            // The mouse handlers hit-test against these stored rectangles, so they are only as
            // current as the tile's last paint.
            item.m_avtarRec = new Rectangle(avatarItemX, avatarItemY - 3, 32, 32);
            //draw the avatar image
            Bitmap avatarImage = dataBuddy.AvatarImage;
            if (avatarImage == null)
                e.Graphics.DrawImage(Properties.Resources.offline_Avtar, item.m_avtarRec);
            else
                e.Graphics.DrawImage(avatarImage, item.m_avtarRec);

            //draw the text -- bold font
            string buddyName = dataBuddy.BuddyName;

            Size itemNameSize;
            // The width is measured with an 11.75 point font, while the text is drawn at 11 points
            // below.
            using (Font measureFont = new Font(buddyList.Font.FontFamily, 11.75f))
                itemNameSize = TextRenderer.MeasureText(buddyName, measureFont);
            int itemNameWidth = itemNameSize.Width;
            // The cap follows the tile width set in BuddyListTab_SizeChanged. A tile 290 wide
            // allows at most 120 px of name.
            int maxWidthAvailToShow = buddyList.TileSize.Width - 170;

            if (itemNameWidth > maxWidthAvailToShow)
                itemNameWidth = maxWidthAvailToShow;

            item.m_buddyNameRect = new Rectangle(item.m_avtarRec.Right + 10, avatarItemY - 10, itemNameWidth, 20);
            using (Font nameFont = new Font(buddyList.Font.FontFamily, 11f))
            {
                // Unsubscribed buddies get a gray name, and their status line is replaced by the
                // localized IDS_INVITED text.
                if (dataBuddy.IsSubscribed)
                    e.Graphics.DrawString(buddyName, nameFont, Brushes.Black, item.m_buddyNameRect);
                else
                    e.Graphics.DrawString(buddyName, nameFont, Brushes.Gray, item.m_buddyNameRect);
            }
            //draw the online status image
            Bitmap bitmap = MainApp.m_mainApp.GetBuddyStatusBitmap(dataBuddy);
            // The status image rectangle takes the bitmap's own size and sits 3 px below the name
            // rectangle. GetBuddyStatusBitmap must return non-null here.
            item.m_statusImageRect = new Rectangle(item.m_buddyNameRect.Left, item.m_buddyNameRect.Bottom + 3, bitmap.Width, bitmap.Height);
            e.Graphics.DrawImage(bitmap, item.m_statusImageRect);

            //draw the tag message
            item.m_statusStringRect = new Rectangle(item.m_statusImageRect.Right + 3, item.m_statusImageRect.Top + 1, buddyList.TileSize.Width - 150, 15);
            // The invited text replaces the buddy's status string. A subscribed buddy with an
            // empty status string gets no text at all.
            if (!dataBuddy.IsSubscribed)
                using (Font invitedFont = new Font(buddyList.Font.FontFamily, 9f))
                    e.Graphics.DrawString(MainApp.m_mainApp.ResourceManager.GetString("IDS_INVITED"), invitedFont, Brushes.LightGray, item.m_statusStringRect);
            else
            {
                string statusString = dataBuddy.BuddyStatusString;
                if (!string.IsNullOrEmpty(statusString))
                {
                    using (Font statusFont = new Font(buddyList.Font.FontFamily, 8f))
                        e.Graphics.DrawString(statusString, statusFont, Brushes.Gray, item.m_statusStringRect);
                }
            }

            //draw the Chat msg arrivd icon
            if (dataBuddy.NewMessage && dataBuddy.IsSubscribed)
            {
                // The unread icon is 22 by 19 px, 5 px to the right of the capped name and 2 px
                // below the tile top. MouseUp treats this rectangle like the chat icon.
                item.m_messageRecvRect = new Rectangle(item.m_buddyNameRect.Right + 5, e.Bounds.Y + 2, 22, 19);
                if (m_messageRecvIconHover)
                {
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.ChatMessageHover, item.m_messageRecvRect);
                    // The message tooltip panel is placed below the icon, offset from its left
                    // edge by 40 px minus half of pnlTipAudio's width.
                    pnlToolTipMessage.Location = new Point(item.m_messageRecvRect.X + 40 - pnlTipAudio.Width / 2, item.m_messageRecvRect.Bottom + 5);
                    pnlToolTipMessage.BringToFront();
                    pnlToolTipMessage.Visible = true;
                }
                else
                {
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.ChatMessageRec, item.m_messageRecvRect);
                    pnlToolTipMessage.Visible = false;
                }
            }
            else if (dataBuddy.MessageCount > 0)
            {
                 // For buddies with stored messages but no unread one, the history icon is drawn
                 // instead. A copy of the resource bitmap is made inside using, so the copy is
                 // released after drawing and the rectangle takes its size.
                 using (Bitmap tempBitmap =  new Bitmap(Melvizo.Properties.Resources.ChatMessageInHistory))
                 {
                     item.m_messageRecvRect = new Rectangle(item.m_buddyNameRect.Right + 5, e.Bounds.Y + 2, tempBitmap.Width, tempBitmap.Height);
                     e.Graphics.DrawImage(tempBitmap, item.m_messageRecvRect);
                 }
            }
                

            //now do the thing when the item is selected
            if (item.Selected)
            {
                // SelectedBuddy holds the buddy of the selected item drawn last; drawing the
                // unselected items does not change it unless no item is selected.
                m_selectedBuddy = dataBuddy;
                // The highlight image covers the tile except a 5 px strip on the left.
                e.Graphics.DrawImage(Melvizo.Properties.Resources.contactsoverimage, new Rectangle(e.Bounds.X+5, e.Bounds.Y, e.Bounds.Width-5, e.Bounds.Height));
                
                // vertical position of the video, audio and chat icons
                int iconY = avatarItemY + 2;

                //draw the video call icon
                if (m_videoIconHover == true && dataBuddy.IsSubscribed == true && facebookBuddy == false && videoCapability != false)
                {
                    // The hover video icon is 25 px, placed 35 px from the tile's right edge at
                    // avatar height. The plain icon is 20 px, 30 px from the right and 2 px lower.
                    // With a 290 px tile at X=0, the plain video icon spans x 260-280, the audio
                    // icon 238-258, the chat icon 216-236, and a Facebook mark 192-208.
                    item.m_videoIconRec = new Rectangle(e.Bounds.X + e.Bounds.Width - 35, avatarItemY, 25, 25);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.videocall_mouseover, item.m_videoIconRec);
                    // The tooltip panel is placed 43 px left of the icon and 8 px below it. Any
                    // repaint of the selected tile without the hover flag hides it again.
                    pnlTipVideo.Location = new Point(item.m_videoIconRec.X-43, item.m_videoIconRec.Bottom + 8);
                    pnlTipVideo.BringToFront();
                    pnlTipVideo.Visible = true;
                }
                else
                {
                    item.m_videoIconRec = new Rectangle(e.Bounds.X + e.Bounds.Width - 30, iconY, 20, 20);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.videocall1, item.m_videoIconRec);
                    pnlTipVideo.Visible = false;
                }

                //draw the audio call icon
                if (m_audioIconHover == true && dataBuddy.IsSubscribed == true && facebookBuddy == false && voiceCapability != false)
                {
                    // The audio icon is placed from the video rectangle just computed, with a 2 px
                    // gap, so the video icon must be laid out first.
                    item.m_audioIconRec = new Rectangle(item.m_videoIconRec.Left - 25 - 2, avatarItemY, 25, 25);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.vcall_mouseover, item.m_audioIconRec);
                     pnlTipAudio.Location = new Point(item.m_audioIconRec.X- pnlTipAudio.Width / 2 , item.m_audioIconRec.Bottom + 8);
                     pnlTipAudio.BringToFront();
                     pnlTipAudio.Visible = true;
                }
                else
                {
                    // Plain icons are 20 px wide, so each one steps left by 22 px from the icon to
                    // its right.
                    item.m_audioIconRec = new Rectangle(item.m_videoIconRec.Left - 20 - 2, iconY, 20, 20);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.vcall1, item.m_audioIconRec);
                    pnlTipAudio.Visible = false;
                }

                //draw the chat icon
                if (m_chatIconHover == true && dataBuddy.IsSubscribed == true)
                {
                    // The chat hover needs only a subscription; unlike the call icons, it ignores
                    // the Facebook flag and capabilities.
                    item.m_chatIconRec = new Rectangle(item.m_audioIconRec.Left - 25 - 2, avatarItemY, 25, 25);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.chaticon_mouseover, item.m_chatIconRec);
                    pnlTipChat.Location = new Point(item.m_chatIconRec.X, item.m_chatIconRec.Bottom + 8);
                    pnlTipChat.BringToFront();
                    pnlTipChat.Visible = true;
                }
                else
                {
                    item.m_chatIconRec = new Rectangle(item.m_audioIconRec.Left - 20 - 2, iconY, 20, 20);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.chaticon1, item.m_chatIconRec);
                    pnlTipChat.Visible = false;
                }

                // The Facebook mark is a 16 px square, 8 px left of the chat icon and 5 px below
                // avatar height. It is drawn only on the selected tile.
                if (facebookBuddy)
                {
                    item.m_facebookBuddyRectangle = new Rectangle(item.m_chatIconRec.Left - 16 - 8, avatarItemY + 5, 16, 16);
                    e.Graphics.DrawImage(Melvizo.Properties.Resources.facebookIcon, item.m_facebookBuddyRectangle);
                }

                // Clearing the flags here means the hover image shows only in a paint that
                // directly follows a MouseMove or MouseUp that set them.
                m_chatIconHover = false;
                m_audioIconHover = false;
                m_videoIconHover = false;
                m_messageRecvIconHover = false;
            }
            else if (buddyList.SelectedItems.Count == 0)
                m_selectedBuddy = null;
        }

        /// <summary>
        /// Trims a status string to the tile's text width. If the full text is wider than
        /// TileSize.Width-150, the loop measures the growing prefix before appending each
        /// character. Once that prefix is wider than the limit minus 3, it appends "..." and stops,
        /// so the result can run one character past the limit. Text that fits is returned whole.
        /// </summary>
        private string GetBuddyStatusStringToDisplay(Buddy buddyToDraw)
        {
            string buddyStatus = buddyToDraw.BuddyStatusString;
            string stringToDrawBuddyStatus = string.Empty;
            int textWidth = 0;

            int maxWidthAvailToShow = buddyList.TileSize.Width - 150;
            Size buddyStatusTextSize = TextRenderer.MeasureText(buddyStatus, new Font(buddyList.Font.FontFamily, 8f));
            int buddyStatusTextWidth = buddyStatusTextSize.Width;
            if (buddyStatusTextWidth > maxWidthAvailToShow)
            {
                foreach (char character in buddyStatus)
                {
                    // Each pass measures the whole prefix again, so the cost grows with the square
                    // of the string's length.
                    textWidth = TextRenderer.MeasureText(stringToDrawBuddyStatus, new Font(buddyList.Font.FontFamily, 8f)).Width;
                    if (textWidth > maxWidthAvailToShow - 3)
                    {
                        stringToDrawBuddyStatus += "...";
                        break;
                    }
                    stringToDrawBuddyStatus += character;
                }
            }
            else
                stringToDrawBuddyStatus = buddyStatus;

            return stringToDrawBuddyStatus;

        }
        /// <summary>
        /// Builds the display name the same way as GetBuddyStatusStringToDisplay. It uses a fixed
        /// limit of 150 px, or 120 px for Facebook buddies, and falls back to the domain of the
        /// buddy's id when the name is null or empty.
        /// </summary>
        private string GetBuddyNameToDisplay(Buddy buddyToDraw)
        {
            string buddyName = buddyToDraw.BuddyName;
            if (String.IsNullOrEmpty(buddyName))
                buddyName = buddyToDraw.GetBuddyId().domain();
            string stringToDrawBuddyName = String.Empty;
            int textWidth = 0;
            int maxWidthAvailToShow = 150;
            if (buddyToDraw.FacebookBuddy)
                maxWidthAvailToShow = 120;
            Size buddyNameSize = TextRenderer.MeasureText(buddyName, new Font(buddyList.Font.FontFamily, 11.75f));
            int buddyNameWidth = buddyNameSize.Width;
            if (buddyNameWidth > maxWidthAvailToShow)
            {
                foreach (char character in buddyName)
                {
                    textWidth = TextRenderer.MeasureText(stringToDrawBuddyName, new Font(buddyList.Font.FontFamily, 11.75f)).Width;
                    if (textWidth > maxWidthAvailToShow - 3)
                    {
                        stringToDrawBuddyName += "...";
                        break;
                    }
                    stringToDrawBuddyName += character;
                }
            }
            else
                stringToDrawBuddyName = buddyName;

            return stringToDrawBuddyName;
        }

        private void buddyList_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release counts. The hit test uses x=5, so a release anywhere
            // across a row picks that row; the exact point is then checked against the stored
            // rectangles.
            BuddyListViewItem item = buddyList.GetItemAt(5, e.Y) as BuddyListViewItem;
            Buddy buddy = null;
            Status status = null;
            if ((e.Button != MouseButtons.Left) || item == null || (buddy = item.m_dataBuddy) == null || (status = buddy.BuddyStatus) == null)
                return;

            bool voiceCapability = false;
            bool videoCapability = false;
            if (status.KnowCapabilities)
            {
                voiceCapability = status.VoiceCapability;
                videoCapability = status.VideoCapability;
            }

            // Selecting and focusing the row before the checks makes the next paint draw it as
            // selected, with its icons.
            item.Selected = true;
            item.Focused = true;
            // The checks run video, audio, then chat or message, and the first rectangle that
            // holds the point decides the action.
            if (item.m_videoIconRec.Contains(new Point(e.X, e.Y)))
            {
                m_videoIconHover = true;
                if (buddy.FacebookBuddy || !buddy.IsSubscribed)
                    return;

                if (buddy.BuddyStatus.Show != ShowStatus.SHOW_OFFLINE)
                {
                    // A video call starts only for a video-capable buddy with no call, or with a
                    // held call that is a video call. In any other state the click does nothing.
                    if (videoCapability && (buddy.IsCallInactive || (buddy.IsCallOnhold && buddy.IsVideoCall)))
                        MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudioVideo);
                }
                else
                {
                    // An offline buddy gets a non-modal error box with localized text formatted
                    // with the buddy's name, and no call is placed.
                    ErrorBox1Form form = new ErrorBox1Form(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"), buddy.BuddyName), MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
                    form.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_NOT_ONLINE"));
                    form.Show();
                    return;
                }
            }
            else if (item.m_audioIconRec.Contains(new Point(e.X, e.Y)))
            {
                m_audioIconHover = true;
                if (!buddy.IsSubscribed || buddy.FacebookBuddy)
                    return;

                if (buddy.BuddyStatus.Show != ShowStatus.SHOW_OFFLINE)
                {
                    // The voice-capability check applies only to the no-call case. Resuming a held
                    // audio call needs only the hold and audio flags.
                    if ((voiceCapability && buddy.IsCallInactive) || (buddy.IsCallOnhold && buddy.IsAudioCall))
                        MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudio);
                }
                else
                {
                    ErrorBox1Form form = new ErrorBox1Form(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"), buddy.BuddyName), MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
                    form.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_NOT_ONLINE"));
                    form.Show();
                    return;
                }
            }
            else if (item.m_chatIconRec.Contains(new Point(e.X, e.Y)) || item.m_messageRecvRect.Contains(e.X, e.Y))
            {
                m_chatIconHover = true;
                if (buddy.IsSubscribed)
                {
                    // The buddy's chat form is reused unless it is missing or disposed. Show, then
                    // Normal, then Focus restores a minimized window and brings it forward.
                    if (buddy.m_audioVideoChatForm == null || buddy.m_audioVideoChatForm.IsDisposed)
                        buddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, buddy);
                    buddy.m_audioVideoChatForm.Show();
                    buddy.m_audioVideoChatForm.WindowState = FormWindowState.Normal;
                    buddy.m_audioVideoChatForm.Focus();
                }
            }
        }

        /// <summary>
        /// Moves the selection onto the item under the pointer and sets a hover flag for each icon
        /// rectangle that contains the point. The invalidation makes DrawItem repaint the item with
        /// those flags.
        /// </summary>
        private void buddyList_MouseMove(object sender, MouseEventArgs e)
        {
            buddyList.Select();
            if (m_hoveredItem != null)
            {
                // Deselecting the previous item first keeps at most one item selected as the
                // pointer moves across rows.
                m_hoveredItem.Selected = false;
                m_hoveredItem.Focused = false;
            }

            m_hoveredItem = (BuddyListViewItem)buddyList.GetItemAt(e.X, e.Y);
            if (m_hoveredItem != null)
            {
                m_hoveredItem.Selected = true;
                m_hoveredItem.Focused = true;
                buddyList.Invalidate(m_hoveredItem.Bounds);
                if (m_hoveredItem.m_videoIconRec.Contains(new Point(e.X, e.Y)))
                {
                    m_videoIconHover = true;
                    this.Invalidate(m_hoveredItem.Bounds);
                }
               
                if (m_hoveredItem.m_audioIconRec.Contains(new Point(e.X, e.Y)))
                {
                    m_audioIconHover = true;
                    this.Invalidate(m_hoveredItem.Bounds);
                }

                if (m_hoveredItem.m_chatIconRec.Contains(new Point(e.X, e.Y)))
                {
                    m_chatIconHover = true;
                    this.Invalidate(m_hoveredItem.Bounds);
                }

                if (m_hoveredItem.m_messageRecvRect.Contains(new Point(e.X, e.Y)))
                {
                    m_messageRecvIconHover = true;
                    this.Invalidate(m_hoveredItem.Bounds);
                }
            }
        }
        #endregion

        public void ClearBuddyListControl()
        {
            // Clear also drops columns, not only items.
            buddyList.Clear();
        }
		
		/// <summary>
		/// Rebuilds the list from BuddyStore. Hidden buddies are skipped, and while JabberState is
		/// not STATE_OPEN every buddy is skipped, leaving the list empty. An empty filter adds each
		/// buddy in Update mode. Otherwise the filter is a case-insensitive substring test on
		/// BuddyName, so "lead" matches "Team Lead".
		/// </summary>
		public void RefreshBuddyList(string editString)
		{
		
			
			// After clearing, FindItemWithText in UpdateBuddyList finds nothing, so each buddy
			// that passes goes through AddItem. Because redraw is false, the list is not
			// invalidated once per buddy.
			buddyList.Clear();
			List<Buddy> buddies = MainApp.m_mainApp.BuddyStore.GetBuddyList();
			
            foreach(Buddy buddy in buddies)
			{
				if (!buddy.ToShow)
					continue;
				
				if (MainApp.m_mainApp.JabberState != JabberState.STATE_OPEN)
					continue;

				if(string.IsNullOrEmpty(editString))
				{
                    m_canAddItems = true;
					// m_canAddItems is set back to true here, so an unfiltered refresh reopens the
					// gate closed by an earlier filtered one.
					UpdateBuddyList(buddy,false,UpdateBuddiesInBuddyList.Update );
				}
				else if(buddy.BuddyName.ToLower().Contains(editString.ToLower()))
				{
                    // Every match is let in, not only the first one after an unfiltered refresh.
                    m_canAddItems = true;
					UpdateBuddyList(buddy,false,UpdateBuddiesInBuddyList.Reseted );
                    // After this, UpdateBuddyList ignores every call that does not use Update
                    // mode until the next refresh.
                    m_canAddItems = false;
				}
					
			}
        }

        #region BuddyListTab Methods
        private void buddyList_MouseClick(object sender, MouseEventArgs e)
        {            
            // Only the right button opens the menu. Clicks on empty space or on items without a
            // buddy leave the menu closed.
            if (e.Button != MouseButtons.Right)
               return; 
               
            m_rightClickedItem = (BuddyListViewItem)buddyList.GetItemAt(e.X, e.Y);
            if (m_rightClickedItem == null || m_rightClickedItem.m_dataBuddy == null)
                return;
            
            // Menu_Opening runs next and sets up the entries for m_rightClickedItem's buddy.
            menu.Show(this, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Adds, re-sorts or removes one buddy's item. An existing item stays and is re-sorted when
        /// DisplayAllBuddies is set or the buddy is Available; otherwise it is removed. A missing
        /// item is added under the same test. Calls in any mode other than Update are dropped while
        /// m_canAddItems is false.
        /// </summary>
        public void UpdateBuddyList(Buddy inBuddy, bool redraw, UpdateBuddiesInBuddyList update)
        {
            //The inbuddy is null of buddy does not in a subscription
            //Do not show this buddy in the buddylist
            if (inBuddy == null || !inBuddy.ToShow || ((update != UpdateBuddiesInBuddyList.Update) && !m_canAddItems))
                return;

            ListViewItem listViewItem = null;
            // Items are looked up by bare JID text. FindItemWithText matches the first item whose
            // text begins with the string.
            listViewItem = buddyList.FindItemWithText(inBuddy.GetBuddyId().BareJid().Str());

            if (listViewItem != null)
            {
                if (MainApp.m_mainApp.DisplayAllBuddies)
                {
                    buddyList.Sort();
                    if (redraw)
                        buddyList.Invalidate();//Update display
                }
                else if (inBuddy.BuddyStatus.Available)
                {
                    buddyList.Sort();
                    if (redraw)
                        buddyList.Invalidate();//Update display                    
                }
                else
                {
                    buddyList.Items.Remove(listViewItem);
                    if (redraw)
                        buddyList.Invalidate();                    
                }
            }
            else if (MainApp.m_mainApp.DisplayAllBuddies)
            {
                AddItem(inBuddy, redraw);
            }
            else if (inBuddy.BuddyStatus.Available)
            {
                AddItem(inBuddy, redraw);
            }
            // If buddy info form is open refresh
            UpdateBuddyInfoForm(inBuddy);
        }

        /// <summary>
        /// Removes the buddy's item, forgets it as the selected buddy, and closes its info form if
        /// one is open. A buddy without an item is left untouched, and its info form is not closed.
        /// </summary>
        public void RemoveItemInBuddyList(Buddy inBuddy)
        {
            ListViewItem listViewItem = null;
            listViewItem = buddyList.FindItemWithText(inBuddy.GetBuddyId().BareJid().Str());
            if (listViewItem == null)
                return;
            buddyList.Items.Remove(listViewItem);
            if (m_selectedBuddy == inBuddy)
                m_selectedBuddy = null;
            buddyList.Invalidate();
            // If buddy info form is open close
            BuddyInfoForm budForm = null;
            // Closing the form lets budForm_OnClosing drop the dictionary entry through the
            // subscribed closing event.
            m_buddyInfoFormList.TryGetValue(inBuddy, out budForm);
            if (budForm != null)
                budForm.Close();
        }

        /// <summary>
        /// Sorts right after each add, so items stay in comparer order. Only a redraw request
        /// invalidates the control.
        /// </summary>
        private void AddItem(Buddy inBuddy, bool redraw)
        {
            BuddyListViewItem item = new BuddyListViewItem(inBuddy);
            buddyList.Items.Add(item);
            buddyList.Sort();
            //refresh the listview control
            if (redraw)
                this.Invalidate();
        }
        #endregion
        #region UI Event handling Methods
        internal void ChangeImage(Image image)
        {
            // Sets the image drawn behind the tiles.
            buddyList.BackgroundImage = image;
        }

        private void buddyList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The double-clicked item is stored as m_rightClickedItem because the chat handler
            // reads its buddy from there.
            m_rightClickedItem = buddyList.GetItemAt(e.X, e.Y) as BuddyListViewItem;
            if (m_rightClickedItem != null && m_rightClickedItem.m_dataBuddy != null && m_rightClickedItem.m_dataBuddy.IsSubscribed)
                chatToolStripMenuItem_Click(sender, e);
        }

        private void buddyList_MouseLeave(object sender, EventArgs e)
        {
            // DrawItem hides a tooltip panel only when it repaints the selected tile, so leaving
            // the list must hide all four.
            pnlToolTipMessage.Visible = pnlTipAudio.Visible = pnlTipVideo.Visible = pnlTipChat.Visible = false; 
        }

        /* Event Handling Methods for the popped-up menu */
        #region Menu Events
        private void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // These four entries are hidden at each opening; the later lines in this handler
            // change only their Enabled state.
            streamToWebToolStripMenuItem.Visible = sendFilesToolStripMenuItem.Visible = sendFoldersToolStripMenuItem.Visible = toolStripSeparator4.Visible = false;
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null)
            {
                // Cancelling stops the menu from opening when there is no buddy to act on.
                e.Cancel = true;
                return;
            }

            // Disables call and remove entries for Facebook buddies as a base. For a subscribed
            // buddy, the capability branches below set the call entries again.
            audioToolStripMenuItem.Enabled = audioCallToolStripMenuItem.Enabled = audioMuteToolStripMenuItem.Enabled = audioHangupToolStripMenuItem.Enabled
                = videoCallToolStripMenuItem.Enabled = videoHangupToolStripMenuItem.Enabled = videoMuteToolStripMenuItem.Enabled = removeBuddyToolStripMenuItem.Enabled = !buddy.FacebookBuddy;
            // When the call is muted, the entry for the current call kind reads Unmute; in every
            // other case both read Mute.
            if (buddy.IsCallMute)
            {
                if (buddy.IsVideoCall)
                {
                    videoMuteToolStripMenuItem.Text = "Unmute";
                    audioMuteToolStripMenuItem.Text = "Mute";
                }
                else if (buddy.IsAudioCall)
                {
                    videoMuteToolStripMenuItem.Text = "Mute";
                    audioMuteToolStripMenuItem.Text = "Unmute";
                }
            }
            else
            {
                videoMuteToolStripMenuItem.Text = "Mute";
                audioMuteToolStripMenuItem.Text = "Mute";
            }

            // An unsubscribed buddy gets every call and file entry disabled.
            if (!buddy.IsSubscribed)
                audioToolStripMenuItem.Enabled = audioCallToolStripMenuItem.Enabled = audioHangupToolStripMenuItem.Enabled = audioMuteToolStripMenuItem.Enabled
                    = videoCallToolStripMenuItem.Enabled = videoHangupToolStripMenuItem.Enabled = videoMuteToolStripMenuItem.Enabled = sendFoldersToolStripMenuItem.Enabled = 
                    sendFilesToolStripMenuItem.Enabled = false;
            else
            {
                // Audio entries by call state: active allows hangup and mute; on hold allows call
                // and hangup; calling allows hangup only; no call allows call only.
                if (buddy.VoiceCapability)
                {
                    audioToolStripMenuItem.Enabled = audioCallToolStripMenuItem.Enabled = true;
                    if (buddy.IsCallActive)
                    {
                        audioCallToolStripMenuItem.Enabled = false;
                        audioHangupToolStripMenuItem.Enabled = audioMuteToolStripMenuItem.Enabled = true;
                    }
                    else if (buddy.IsCallOnhold)
                    {
                        audioMuteToolStripMenuItem.Enabled = false;
                        audioCallToolStripMenuItem.Enabled = audioHangupToolStripMenuItem.Enabled = true;
                    }
                    else if (buddy.IsCallCalling)
                    {
                        audioCallToolStripMenuItem.Enabled = audioMuteToolStripMenuItem.Enabled = false;
                        audioHangupToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        audioCallToolStripMenuItem.Enabled = true;
                        audioHangupToolStripMenuItem.Enabled = audioMuteToolStripMenuItem.Enabled = false;
                    }
                }
                else
                    audioToolStripMenuItem.Enabled = audioCallToolStripMenuItem.Enabled = audioHangupToolStripMenuItem.Enabled = audioMuteToolStripMenuItem.Enabled = false;
                // Video entries follow the same state table as audio, and stream-to-web is enabled
                // only when no call exists.
                if (buddy.VideoCapability)
                {
                    videoToolStripMenuItem.Enabled = true;
                    videoCallToolStripMenuItem.Enabled = videoCallToolStripMenuItem.Enabled = true;
                    if (buddy.IsCallActive)
                    {
                        videoCallToolStripMenuItem.Enabled = streamToWebToolStripMenuItem.Enabled = false;
                        videoHangupToolStripMenuItem.Enabled = videoMuteToolStripMenuItem.Enabled = true;
                    }
                    else if (buddy.IsCallOnhold)
                    {
                        videoMuteToolStripMenuItem.Enabled = streamToWebToolStripMenuItem.Enabled = false;
                        videoCallToolStripMenuItem.Enabled = videoHangupToolStripMenuItem.Enabled = true;
                    }
                    else if (buddy.IsCallCalling)
                    {
                        videoCallToolStripMenuItem.Enabled = videoMuteToolStripMenuItem.Enabled = streamToWebToolStripMenuItem.Enabled = false;
                        videoHangupToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        videoCallToolStripMenuItem.Enabled = streamToWebToolStripMenuItem.Enabled = true;
                        videoHangupToolStripMenuItem.Enabled = videoMuteToolStripMenuItem.Enabled = false;
                    }
                }
                else
                {
                    videoToolStripMenuItem.Enabled = false;
                    videoCallToolStripMenuItem.Enabled = videoHangupToolStripMenuItem.Enabled = videoMuteToolStripMenuItem.Enabled = false;
                    streamToWebToolStripMenuItem.Enabled = true;
                }
                
                // During any call, an audio call disables the whole video submenu and a video call
                // disables the whole audio submenu, so only the running kind can be acted on.
                if (!buddy.IsCallInactive)
                {
                    if (buddy.IsAudioCall)
                        videoMuteToolStripMenuItem.Enabled = videoToolStripMenuItem.Enabled =  videoHangupToolStripMenuItem.Enabled = videoCallToolStripMenuItem.Enabled = streamToWebToolStripMenuItem.Enabled = false;
                    else if (buddy.IsVideoCall)
                        audioMuteToolStripMenuItem.Enabled = audioToolStripMenuItem.Enabled = audioHangupToolStripMenuItem.Enabled = audioCallToolStripMenuItem.Enabled = false;
                }

                // File sending needs the buddy's file-share capability and file transfer not
                // disabled in Settings.
                if (buddy.FileShareCapability && !MainApp.m_mainApp.Settings.disableFileTransfer)
                {
                    sendFilesToolStripMenuItem.Enabled = sendFoldersToolStripMenuItem.Enabled = true;
                }
                else
                {
                    sendFilesToolStripMenuItem.Enabled = sendFoldersToolStripMenuItem.Enabled = false;
                }
            }

            if (!buddy.IsSubscribed)
            {
                chatToolStripMenuItem.Enabled = false;
                // The reinvite entry is added only for unsubscribed buddies and removed otherwise.
                // The Contains checks keep it from being added twice.
                if (!menu.Items.Contains(reinviteToolStripMenuItem))
                    menu.Items.Add(reinviteToolStripMenuItem);
            }
            else
            {
                chatToolStripMenuItem.Enabled = true;
                if (menu.Items.Contains(reinviteToolStripMenuItem))
                    menu.Items.Remove(reinviteToolStripMenuItem);
            }

            // This last assignment decides stream-to-web's Enabled state, overriding every earlier
            // branch.
            streamToWebToolStripMenuItem.Enabled = MainApp.m_mainApp.Settings.enableStreamToWeb;
        }
        /// <summary>
        /// Places an audio call when the buddy has no call or already has an audio call. An offline
        /// buddy gets the error box instead.
        /// </summary>
        private void audioCallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null)
                return;

            if (buddy.BuddyStatus.Show != ShowStatus.SHOW_OFFLINE)
            {
                if (buddy.IsCallInactive || buddy.IsAudioCall)
                    MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudio);
            }
            else
            {
                ErrorBox1Form form = new ErrorBox1Form(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"), m_rightClickedItem.m_dataBuddy.BuddyName), MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
                form.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_NOT_ONLINE"));
                form.Show();
            }
        }

        /// <summary>
        /// Acts only during an active audio call. It toggles mute through MainApp and records the
        /// new state on the buddy, which Menu_Opening reads for the Mute or Unmute label.
        /// </summary>
        private void audioMuteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (  m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null || !buddy.IsCallActive || !buddy.IsAudioCall)
                return;

            if (buddy.IsCallMute == true)
            {
                MainApp.m_mainApp.UnMuteAudio(buddy.GetBuddyId());
                buddy.SetCallUnmute = true;
            }
            else
            {
                MainApp.m_mainApp.MuteAudio(buddy.GetBuddyId());
                buddy.SetCallMute = true;
            }
        }

        private void audioHangupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            // Hangs up only a non-inactive audio call; video calls are left to the video entry.
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null|| buddy.IsCallInactive || !buddy.IsAudioCall)
                return;

            MainApp.m_mainApp.HangUp(buddy.GetBuddyId());
        }

        /// <summary>
        /// Places an audio-video call when the buddy has no call or already has a video call. An
        /// offline buddy gets the error box.
        /// </summary>
        private void videoCallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null)
                return;

            if (buddy.BuddyStatus.Show != ShowStatus.SHOW_OFFLINE)
            {
                if ((buddy.IsCallInactive || buddy.IsVideoCall))
                    MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudioVideo);
            }
            else
            {
                ErrorBox1Form form = new ErrorBox1Form(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"), m_rightClickedItem.m_dataBuddy.BuddyName), MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
                form.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_NOT_ONLINE"));
                form.Show();
            }
        }

        /// <summary>
        /// Acts only during an active video call, using the same MuteAudio and UnMuteAudio calls
        /// and buddy flags as the audio entry.
        /// </summary>
        private void videoMuteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null || !buddy.IsCallActive || !buddy.IsVideoCall)
                return;

            if (buddy.IsCallMute == true)
            {
                MainApp.m_mainApp.UnMuteAudio(buddy.GetBuddyId());
                buddy.SetCallUnmute = true;
            }
            else
            {
                MainApp.m_mainApp.MuteAudio(buddy.GetBuddyId());
                buddy.SetCallMute = true;
            }
        }

        private void videoHangupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            // Hangs up only a non-inactive video call.
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null || buddy.IsCallInactive || !buddy.IsVideoCall)
                return;
            
            MainApp.m_mainApp.HangUp(buddy.GetBuddyId());
        }

        private void chatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            // Opens the same per-buddy chat form as the chat icon in buddyList_MouseUp, and only
            // for subscribed buddies.
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null || !buddy.IsSubscribed)
                return;
 
            if (m_rightClickedItem.m_dataBuddy.m_audioVideoChatForm == null || m_rightClickedItem.m_dataBuddy.m_audioVideoChatForm.IsDisposed)
                m_rightClickedItem.m_dataBuddy.m_audioVideoChatForm = new MainAudioVideoChatForm(AudioVideoSessionType.EChat, m_rightClickedItem.m_dataBuddy);

            m_rightClickedItem.m_dataBuddy.m_audioVideoChatForm.Show();
            m_rightClickedItem.m_dataBuddy.m_audioVideoChatForm.WindowState = FormWindowState.Normal;
            m_rightClickedItem.m_dataBuddy.m_audioVideoChatForm.Focus();
        }

        private void buddyInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_rightClickedItem == null || m_rightClickedItem.m_dataBuddy == null)
                return;
            // Shows the buddy's info form, reusing an open one.
            GetBuddyInfoForm(m_rightClickedItem.m_dataBuddy);
        }

        private void removeBuddyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_rightClickedItem == null || m_rightClickedItem.m_dataBuddy == null)
                return;
            // Deletion goes through MainApp; the list item is not removed here.
            MainApp.m_mainApp.DeleteBuddy(m_rightClickedItem.m_dataBuddy);
        }

        /// <summary>
        /// Sends a chosen folder. For a selected path C:\Data\Photos, the name "Photos" is queued
        /// with AddFoldersToList, and LastIndexOf strips the separator and name. That leaves
        /// C:\Data, which is passed to FileSend as the base directory.
        /// </summary>
        private void sendFoldersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null)
                return;

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo info = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                // A folder that no longer exists is silently ignored.
                if (!info.Exists) return;
                string fullPath = info.FullName;
                string subPath = info.Name;
                MainApp.m_mainApp.AddFoldersToList(subPath);
                fullPath = fullPath.Remove(fullPath.LastIndexOf(subPath) - 1);
                MainApp.m_mainApp.FileSend(buddy.GetBuddyId(), fullPath);
            }
        }

        /// <summary>
        /// Queues each picked file by name without its path, then passes the directory of the first
        /// pick to FileSend. A multi-select dialog picks files from one folder, so that directory
        /// holds them all.
        /// </summary>
        private void sendFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null)
                return;

            if (fileBrowserDialog.ShowDialog() == DialogResult.OK)
            {

                foreach (String name in fileBrowserDialog.SafeFileNames)
                    MainApp.m_mainApp.AddFileToList(name);

                FileInfo info = new FileInfo(fileBrowserDialog.FileName);
                MainApp.m_mainApp.FileSend(buddy.GetBuddyId(), info.DirectoryName);
            }
        }
        private void addBuddyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the add-buddy form through its static accessor.
            AddBuddyForm.GetAddBuddyForm();
        }

        /// <summary>
        /// Re-sends a subscription request for an unsubscribed buddy with its full JID. When the
        /// display name equals the JID's node part, an empty name is sent instead.
        /// </summary>
        private void reinviteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Buddy buddy = null;
            if (m_rightClickedItem == null || (buddy = m_rightClickedItem.m_dataBuddy) == null || buddy.IsSubscribed)
                return;
            Jid jid = buddy.GetBuddyId();
            string name = buddy.BuddyName;
            MainApp.m_mainApp.AddNewBuddy(jid.Str(), (name.Equals(jid.node()) ? string.Empty : name));
        }

        /// <summary>
        /// Does not use the right-clicked buddy: it calls the buddy MainApp returns for streaming,
        /// and only when streaming is enabled in Settings.
        /// </summary>
        private void streamToWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!MainApp.m_mainApp.Settings.enableStreamToWeb)
                return;

            Buddy buddy = MainApp.m_mainApp.GetStreamToWebBuddy();
            if (buddy == null)
                return;

            MainApp.m_mainApp.MakeCall(buddy, AudioVideoSessionType.EAudioVideo);
        }

        #endregion

        #endregion

        private void buddyList_SizeChanged(object sender, EventArgs e)
        {
        }
                
        /// <summary>
        /// Reuses an open info form for the buddy or creates one. A new form has budForm_OnClosing
        /// hooked to its closing event before it is stored, so closing it removes the entry.
        /// </summary>
        internal void GetBuddyInfoForm(Buddy buddy)
        {
            BuddyInfoForm budForm = null;
            m_buddyInfoFormList.TryGetValue(buddy, out budForm);
            if (budForm == null || budForm.IsDisposed)
            {
                budForm = new BuddyInfoForm(buddy);
                budForm.OnBuddyInfoFormClosing += new FormClosing(budForm_OnClosing);
                m_buddyInfoFormList.Add(buddy, budForm);
            }
            budForm.Show();
            budForm.BringToFront();
        }

        /// <summary>
        /// Expects the closing buddy in parameters[1]; any other value there is ignored.
        /// </summary>
        private void budForm_OnClosing(params object[] parameters)
        {
            Buddy budToClose = parameters[1] as Buddy;
            if (budToClose != null)
                m_buddyInfoFormList.Remove(budToClose);
        }
        /// <summary>
        /// Refreshes the buddy's info form only if one is open and not disposed.
        /// </summary>
        private void UpdateBuddyInfoForm(Buddy buddy)
        {
            BuddyInfoForm budForm = null;
            m_buddyInfoFormList.TryGetValue(buddy, out budForm);
            if (budForm == null || budForm.IsDisposed)
                return;

            budForm.ShowInfo();
        }

        /// <summary>
        /// Keeps the list 5 px narrower and 7 px shorter than the control, and sets tiles to 15 px
        /// less than the control width at a fixed 45 px height. A 305 px control gives 290 px
        /// tiles, so names are capped at 120 px and status text at 140 px in DrawItem.
        /// </summary>
        private void BuddyListTab_SizeChanged(object sender, EventArgs e)
        {
            buddyList.Size = new Size(this.Width - 5, this.Height - 7);
            buddyList.TileSize = new Size(this.Width - 15, 45);
        }
    }
}
