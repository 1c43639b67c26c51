/*
 * Shows call records in a single shared window with four tabs: missed, received and dialed calls
 * read from the database through MainApp, and SIP calls that arrive later through a callback.
 * GetCallHistoryForm creates or reuses the static instance, places it, shows it and fills one tab.
 * Each fill method rebuilds the list's columns and rows and writes each record's row number back
 * into it. Later lookups (FindNumberInList, delete, marker removal) match the focused row to its
 * record by row number plus time, and sometimes duration. A leading "*" on a stored number is kept
 * as a marker in the displayed text. The marker is stripped before dialing or saving a contact.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Melvizo.Core;
using Melvizo.Properties;
using BelsaTo;
using Melvizo.UserControls;
using System.Linq;
using System.IO;
namespace Melvizo.Forms
{
    public partial class CallHistoryForm : Form
    {

        /// <summary>
        /// The constructor is private, so windows are only created through GetCallHistoryForm. The
        /// form joins MainApp's open-forms list here and leaves it again in
        /// CallHistoryForm_FormClosing.
        /// </summary>
        private CallHistoryForm()
        {
            InitializeComponent();
            this.Icon = Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
            SetControlsAccordingToLanguage();
        }

        /// <summary>
        /// Replaces the delete button images set by the designer with bitmaps from MainApp's
        /// resource manager, so they follow whatever language resources MainApp has loaded. The
        /// hover and click images are the same mouse-over bitmap, and the leave image restores the
        /// normal one.
        /// </summary>
        private void SetControlsAccordingToLanguage()
        {
            picDelete.Image = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_LARGE");
            picDelete.ImageClick = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_LARGE_MOUSEOVER");
            picDelete.ImageHover = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_LARGE_MOUSEOVER");
            picDelete.ImageLeave = (Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_DELETE_LARGE");
        }

        /// <summary>
        /// Keeps at most one live window: a new one is built only when none exists or the old one
        /// was disposed. The window is shown before its tab is filled, and the chosen tab is
        /// reloaded on every call, even when the window was already open.
        /// </summary>
        public static void GetCallHistoryForm(bool displayMissed)
        {
            if (m_callHistoryForm == null || m_callHistoryForm.IsDisposed)
            {
                m_callHistoryForm = new CallHistoryForm();
            }

            // When the main container is visible and not minimized, the window is centred over it,
            // shifted 16 pixels to the right. For a container at X=100, Y=50, size 600×500, and
            // this form at 400×300: x = 100+16+(600−400)/2 = 216 and y = 50+(500−300)/2 = 150.
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_callHistoryForm.Width) / 2;
                int y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_callHistoryForm.Height) / 2;
                m_callHistoryForm.Location = new Point(x, y);
            }
            else
            {
                // Otherwise the window is placed in the bottom-right corner of the working area of
                // the screen that holds the container.
                m_callHistoryForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_callHistoryForm.Width,
                                                            Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_callHistoryForm.Height);
            }

            m_callHistoryForm.Show();
            m_callHistoryForm.BringToFront();

            if (displayMissed)
            {
                m_callHistoryForm.InitialDisplayMissed();
            }
            else
            {
                m_callHistoryForm.InitialDisplayOutgoing();
            }
        }


        /// <summary>
        /// Entry point for SIP call lists delivered from elsewhere in the program. The list is
        /// dropped when no live window exists.
        /// </summary>
        public static void OnSipLogs(List<SipLog> list)
        {
            if (m_callHistoryForm == null || m_callHistoryForm.IsDisposed)
            {
                return;
            }
            m_callHistoryForm.OnSipLogsReceived(list);
            
        }

        #region Events

        /// <summary>
        /// Clicking the tab that is already selected does nothing, so the list is not reloaded and
        /// the current selection stays.
        /// </summary>
        private void picMissedCall_Click(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.MissedCalls)
            {
                return;
            }
            InitialDisplayMissed();
        }

        /// <summary>
        /// Hovering shows the pressed image. The leave handler below keeps it only while this tab
        /// is selected, so the pressed image marks the active tab.
        /// </summary>
        private void picMissedCall_MouseHover(object sender, EventArgs e)
        {
            this.picMissed.Image = Resources.missed_call_press;
        }

        private void picMissedCall_MouseLeave(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.MissedCalls)
            {
                this.picMissed.Image = Resources.missed_call_press;
            }
            else
            {
                this.picMissed.Image = Resources.missed_call;
            }
        }

        /// <summary>
        /// Same pattern as the missed tab: a click on the tab that is already selected is ignored.
        /// </summary>
        private void picReieved_Click(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
            {
                return;
            }
            InitialDisplayIncoming();
        }

        private void picReieved_MouseHover(object sender, EventArgs e)
        {
            this.picReceived.Image = Resources.received_call_press;
        }

        private void picReieved_MouseLeave(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
            {
                this.picReceived.Image = Resources.received_call_press;
            }
            else
            {
                this.picReceived.Image = Resources.received_call;
            }
        }

        /// <summary>
        /// Same pattern as the missed tab: a click on the tab that is already selected is ignored.
        /// </summary>
        private void picDialed_Click(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.DialedCalls)
            {
                return;
            }
            InitialDisplayOutgoing();
        }

        private void picDialed_MouseHover(object sender, EventArgs e)
        {
            this.picDialed.Image = Resources.dialed_call_press;
        }

        private void picDialed_MouseLeave(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.DialedCalls)
            {
                this.picDialed.Image = Resources.dialed_call_press;
            }
            else
            {
                this.picDialed.Image = Resources.dialed_call;
            }
        }

        /// <summary>
        /// Deletes either all records of the current tab's direction or the one record under the
        /// focused row, then reloads the tab.
        /// </summary>
        private void picDelete_Click(object sender, EventArgs e)
        {
            if (listViewLogs == null)
            {
                return;
            }
            // Nothing happens when no row is selected and "select all" is unchecked.
            if (listViewLogs.SelectedItems.Count == 0 && !checkBoxSelectAll.Checked)
            {
               return;
            }
            // calltype stays 0 on the SIP tab. The delete button is hidden on that tab by
            // picSip_Click.
            int calltype = 0;
            if (m_tabindex == CallLogSelectedTab.MissedCalls)
            {
                calltype = Buddy.CALL_DIRECTION_MISSED;
            }
            else if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
            {
                calltype = Buddy.CALL_DIRECTION_IN;
            }
            else if (m_tabindex == CallLogSelectedTab.DialedCalls)
            {
                calltype = Buddy.CALL_DIRECTION_OUT;
            }

            // With "select all" checked, everything of this direction is deleted and the key
            // argument is -1. This takes priority over any selected row.
            if (checkBoxSelectAll.Checked)
            {
                MainApp.m_mainApp.DeleteRecords("CALL_LOG", "ALL", calltype, -1);
            }
            else if (listViewLogs.SelectedItems.Count != 0)
            {
                int primaryKey = -1;
                if (m_callLog != null)
                {
                    foreach (CallLogStruct logStruct in m_callLog)
                    {
                        // A record matches the focused row only when its stored row number, its
                        // time (column 2) and its duration (column 1) all agree. If nothing
                        // matches, primaryKey stays -1 and no delete is requested.
                        if (logStruct.index == listViewLogs.FocusedItem.Index &&
                            logStruct.iTime.Equals(listViewLogs.FocusedItem.SubItems[2].Text) &&
                            logStruct.iDuration.Equals(listViewLogs.FocusedItem.SubItems[1].Text))
                        {
                            primaryKey = logStruct.primaryKey;
                            break;
                        }
                    }
                }

                if (primaryKey != -1)
                {
                    MainApp.m_mainApp.DeleteRecords("CALL_LOG", "SELECTED", calltype, primaryKey);
                }
            }

            // The list is rebuilt from the database so the deleted rows disappear and the
            // remaining records get fresh row numbers.
            if (m_tabindex == CallLogSelectedTab.MissedCalls)
            {
                InitialDisplayMissed();
            }
            else if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
            {
                InitialDisplayIncoming();
            }
            else if (m_tabindex == CallLogSelectedTab.DialedCalls)
            {
                InitialDisplayOutgoing();
            }
            else if (m_tabindex == CallLogSelectedTab.SipCalls)
            {
                picSip_Click(null, null);
            }
            // Clearing the check box after each delete means a later click does not delete
            // everything again.
            checkBoxSelectAll.Checked = false;
        }

        #endregion

        #region

        /// <summary>
        /// Display Missed calls 
        /// </summary>
        private void InitialDisplayMissed()
        {
            // The tab field is set first because the mouse-leave handlers and later lookups read
            // it.
            m_tabindex = CallLogSelectedTab.MissedCalls;
            lblSelectedTab.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_MISSED");
            //Selected Tab = Missed
            this.picReceived.Image = Resources.received_call;
            this.picDialed.Image = Resources.dialed_call;
            this.picMissed.Image = Resources.missed_call_press;
            this.picSip.Image = Resources.sip_call;
            picDelete.Visible = true;
            checkBoxSelectAll.Visible = true;


            // ListView.Clear removes both the columns and the rows, so the four columns are added
            // again on every fill.
            listViewLogs.Clear();
            // add list view columns
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_DURATION"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_TIME"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL_TYPE"), 100, HorizontalAlignment.Left);

            // Reset to null before the fetch so that an empty result leaves the list with headers
            // only and stops the loop from running over stale records.
            m_callLog = null;
            MainApp.m_mainApp.GetCallLogFromDB(Buddy.CALL_DIRECTION_MISSED, ref m_callLog);
            if (m_callLog == null) return;

            int count = m_callLog.Count();
            for (int i = 0; i < count; i ++)
            {
                string number = m_callLog[i].iNumber;
                if (string.IsNullOrEmpty(number))
                {
                    continue;
                }               
                
                // Only entries that get a row receive an index here, the index of that row.
                // Entries with no number are skipped before this assignment.
                m_callLog[i].index = listViewLogs.Items.Count;
                listViewLogs.Items.Add(GetNameOfContact(number));
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(m_callLog[i].iDuration);
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(m_callLog[i].iTime);

                // Only audio and video session types get text in the fourth column. Any other type
                // leaves that cell empty.
                if (m_callLog[i].icallSessionType == (int)Buddy.CallSessionTypes.IGS_LIBRARY_CALLSESSION_MEDIATYPE_AUDIO)
                {
                    listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_AUDIO"));
                }
                else if (m_callLog[i].icallSessionType == (int)Buddy.CallSessionTypes.IGS_LIBRARY_CALLSESSION_MEDIATYPE_VIDEO)
                {
                    listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_VIDEO"));
                }
            }


            // The first row is selected and focused so that delete and activate work without a
            // click first. For example, with entries whose numbers are "", "123" and "456", "123"
            // gets index 0 and "456" gets index 1, and row 0 is selected.
            if (listViewLogs.Items.Count > 0)
            {
                listViewLogs.Items[0].Selected = listViewLogs.Items[0].Focused = true;
            }
        }

        /// <summary>
        /// Display Incoming Calls
        /// </summary>
        private void InitialDisplayIncoming()
        {
            // Same steps as InitialDisplayMissed, but for incoming records and with the received
            // tab's image pressed.
            m_tabindex = CallLogSelectedTab.ReceivedCalls;
            lblSelectedTab.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_RECEIVED");
            this.picMissed.Image = Resources.missed_call;
            this.picDialed.Image = Resources.dialed_call;
            this.picReceived.Image = Resources.received_call_press;
            this.picSip.Image = Resources.sip_call;
            picDelete.Visible = true;
            checkBoxSelectAll.Visible = true;

            listViewLogs.Clear();
            // add list view columns
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_DURATION"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_TIME"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL_TYPE"), 100, HorizontalAlignment.Left);
            
            m_callLog = null;
            MainApp.m_mainApp.GetCallLogFromDB(Buddy.CALL_DIRECTION_IN, ref m_callLog);
            if (m_callLog == null) return;

            int count = m_callLog.Count();
            for (int i = 0; i < count; i++)
            {
                string number = m_callLog[i].iNumber;
                if (string.IsNullOrEmpty(number))
                {
                    continue;
                }              

                // The row number is taken before the row is added, so it equals that row's Items
                // index. Skipped entries keep whatever index they already had.
                m_callLog[i].index = listViewLogs.Items.Count;              

                listViewLogs.Items.Add(GetNameOfContact(number));
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(m_callLog[i].iDuration);
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(m_callLog[i].iTime);

                if(m_callLog[i].icallSessionType == (int)Buddy.CallSessionTypes.IGS_LIBRARY_CALLSESSION_MEDIATYPE_AUDIO)
                {
                    listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_AUDIO"));
                }
                else if (m_callLog[i].icallSessionType == (int)Buddy.CallSessionTypes.IGS_LIBRARY_CALLSESSION_MEDIATYPE_VIDEO)
                {
                    listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_VIDEO"));
                }
            }

            if (listViewLogs.Items.Count > 0)
            {
                listViewLogs.Items[0].Selected = listViewLogs.Items[0].Focused = true;
            }
        }

        /// <summary>
        /// Display Outgoing Calls
        /// </summary>
        private void InitialDisplayOutgoing()
        {
            // Same steps as InitialDisplayMissed, but for outgoing records and with the dialed
            // tab's image pressed.
            m_tabindex = CallLogSelectedTab.DialedCalls;
            lblSelectedTab.Text = MainApp.m_mainApp.ResourceManager.GetString("IDS_DIALED");
            this.picMissed.Image = Resources.missed_call;
            this.picReceived.Image = Resources.received_call;
            this.picDialed.Image = Resources.dialed_call_press;
            this.picSip.Image = Resources.sip_call;
            picDelete.Visible = true;
            checkBoxSelectAll.Visible = true;

            listViewLogs.Clear();
            // add list view columns
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_DURATION"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_TIME"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL_TYPE"), 100, HorizontalAlignment.Left);
            
            m_callLog = null;
            MainApp.m_mainApp.GetCallLogFromDB(Buddy.CALL_DIRECTION_OUT, ref m_callLog);
            if (m_callLog == null) return;

            int count = m_callLog.Count();
            for (int i = 0; i < count; i++)
            {
                string number = m_callLog[i].iNumber;
                if (string.IsNullOrEmpty(number))
                {
                    continue;
                }
                // The row number is recorded before the row is added, as in the other fill
                // methods, so FindNumberInList can map the row back.
                m_callLog[i].index = listViewLogs.Items.Count;
                listViewLogs.Items.Add(GetNameOfContact(number));
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(m_callLog[i].iDuration);
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(m_callLog[i].iTime);

                if (m_callLog[i].icallSessionType == (int)Buddy.CallSessionTypes.IGS_LIBRARY_CALLSESSION_MEDIATYPE_AUDIO)
                {
                    listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_AUDIO"));
                }
                else if (m_callLog[i].icallSessionType == (int)Buddy.CallSessionTypes.IGS_LIBRARY_CALLSESSION_MEDIATYPE_VIDEO)
                {
                    listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_VIDEO"));
                }
                
            }

            if (listViewLogs.Items.Count > 0)
            {
                listViewLogs.Items[0].Selected = listViewLogs.Items[0].Focused = true;
            }
        }

        /// <summary>
        /// SIP results that arrive after the user has switched to another tab are discarded, so
        /// they cannot overwrite that tab's list.
        /// </summary>
        private void OnSipLogsReceived(List<SipLog> list)
        {
            if (m_tabindex != CallLogSelectedTab.SipCalls)
            {
                return;
            }
            // The list is stored so that FindNumberInList can look up numbers on the SIP tab.
            m_sipLogs = list;
            listViewLogs.Clear();
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_NUMBER"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_DURATION"), 100, HorizontalAlignment.Left);
            listViewLogs.Columns.Add(MainApp.m_mainApp.ResourceManager.GetString("IDS_TIME"), 100, HorizontalAlignment.Left);
            // The fourth column holds the text form of m_in instead of the call type used on the
            // other tabs.
            listViewLogs.Columns.Add("Incoming Call", 100, HorizontalAlignment.Left);

            if (list.Count == 0) return;

            // Every entry gets a row, with none skipped, so m_index = i equals the row index.
            // FindNumberInList relies on this together with the start time.
            for(int i = 0; i < list.Count; i++)
            {
                listViewLogs.Items.Add(GetNameOfContact(list[i].m_numberStr));
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(list[i].m_durationStr);
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(list[i].m_stTimeStr);
                listViewLogs.Items[listViewLogs.Items.Count - 1].SubItems.Add(list[i].m_in.ToString());
                list[i].m_index = i;
            }

            if (listViewLogs.Items.Count > 0)
            {
                listViewLogs.Items[0].Selected = listViewLogs.Items[0].Focused = true;
            }
        }
        #endregion
        #region Forms Events
        /// <summary>
        /// Keydown Event for this form. implementing ESC pressed functionality.
        /// </summary>
        private void CallHistoryForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the window, which runs CallHistoryForm_FormClosing and clears the
            // shared instance.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
            return;
        }

        /// <summary>
        /// Load event of this form.
        /// </summary>
        private void CallHistoryForm_Load(object sender, EventArgs e)
        {
        }

        #endregion 
        #region Backgroud
        /// <summary>
        /// Loads the theme image chosen by MainApp's background number. For number 2, the path is
        /// the exe path followed by "\themes\history2.png". If that file does not exist, the
        /// current background is kept.
        /// </summary>
        private void SetBackground()
        {
            int bkNum = MainApp.m_mainApp.GetBackGround();
            string exePath = MainApp.m_mainApp.GetExePath();
            string fileName;
            fileName = exePath + "\\themes\\history" + bkNum + ".png";
            if (File.Exists(fileName))
            {
                // The images of the previous refresh are released once the new ones are set.
                Image oldImage = this.BackgroundImage;
                this.BackgroundImage = new Bitmap(fileName);
                if (oldImage != null)
                    oldImage.Dispose();
            }
           
            // The list gets the part of the form background that lies under it, cut out by
            // position and size, so its tiled background lines up with the form behind it.
            Image croppedImage = HelperFunctions.CropImage(this.BackgroundImage, new Rectangle(listViewLogs.Location, listViewLogs.Size));
            if(croppedImage!=null)
            {
                Image oldListImage = listViewLogs.BackgroundImage;
                listViewLogs.BackgroundImage = croppedImage;
                if (oldListImage != null)
                    oldListImage.Dispose();
            }
        }

        /// <summary>
        /// Every Refresh reloads the theme and crops it again, so a background change in MainApp
        /// takes effect on the next Refresh.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            SetBackground();
        }

        #endregion
        #region

        /// <summary>
        /// Double-click or Enter on a row: the number is found by row number and time (column 2).
        /// The "*" marker is stripped, the number is passed to the main form's UpdateNumber, and
        /// this window closes. Rows with no matching record do nothing.
        /// </summary>
        private void listViewLogs_ItemActivate(object sender, EventArgs e)
        {
            string number = FindNumberInList(listViewLogs.FocusedItem.Index, listViewLogs.FocusedItem.SubItems[2].Text);
            if (string.IsNullOrEmpty(number))
            {
                return;
            }
            if (number.Contains("*"))
            {
                number = number.Remove(0, 1);
            }
            MainApp.m_mainApp.ContainerForm.MainForm.UpdateNumber(number);
            this.Close();
        }

        /// <summary>
        /// For a row whose displayed text contains the marker, the matching record is updated in
        /// the database. Only if UpdateDatabase reports success is the first character removed from
        /// the displayed text. Rows without the marker return early, so rows that were already
        /// cleared cost no database call.
        /// </summary>
        private void listViewLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewLogs.FocusedItem == null)
            {
                return;
            }
            if (!listViewLogs.FocusedItem.SubItems[0].Text.Contains("*"))
            {
                return;
            }
            // The lookup needs m_callLog, so on the SIP tab this only works when m_callLog still
            // holds records from an earlier tab.
            if (m_callLog == null) return;
            foreach (CallLogStruct logStruct in m_callLog)
            {
                if (logStruct.index == listViewLogs.FocusedItem.Index &&
                    logStruct.iTime.Equals(listViewLogs.FocusedItem.SubItems[2].Text) &&
                    logStruct.iDuration.Equals(listViewLogs.FocusedItem.SubItems[1].Text))
                {
                    if (MainApp.m_mainApp.UpdateDatabase("CALL", logStruct.primaryKey))
                    {
                        listViewLogs.FocusedItem.SubItems[0].Text = listViewLogs.FocusedItem.SubItems[0].Text.Remove(0, 1);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The context menu is rebuilt on every right-click. "Call" is always added, "Delete" is
        /// added except on the SIP tab, and "Save contact" is added only when the number is not a
        /// known contact.
        /// </summary>
        private void listViewLogs_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (listViewLogs.FocusedItem == null)
                {
                    return;
                }
                menuCall.Items.Clear();
                ToolStripMenuItem item = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL"));
                menuCall.Items.Add(item);
                if (m_tabindex != CallLogSelectedTab.SipCalls)
                {
                    ToolStripMenuItem deleteItem = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_DELETE"));
                    menuCall.Items.Add(deleteItem);
                }
                string number = FindNumberInList(listViewLogs.FocusedItem.Index, listViewLogs.FocusedItem.SubItems[2].Text);
                // If no record matches the focused row, the method returns before Show, so no menu
                // appears.
                if (string.IsNullOrEmpty(number))
                {
                    return;
                }
                if (number.Contains("*"))
                {
                    number = number.Remove(0,1);
                }
                if (!MainApp.m_mainApp.IsContact(number))
                {
                    ToolStripMenuItem saveContactItem = new ToolStripMenuItem(MainApp.m_mainApp.ResourceManager.GetString("IDS_SAVE_CONTACT"));
                    menuCall.Items.Add(saveContactItem);
                }
                menuCall.Show(listViewLogs, new Point(e.X, e.Y));
            }
            else if (e.Button == MouseButtons.Left)
            {
                // A left click runs the marker check again even when the selection did not change,
                // so clicking a row that is already selected still clears its marker.
                if (listViewLogs.FocusedItem == null)
                {
                    return;
                }
                listViewLogs_SelectedIndexChanged(sender, e);
            }
        }

        /// <summary>
        /// Maps a row back to its number. On the SIP tab it searches m_sipLogs by m_index and start
        /// time. On the other tabs it searches m_callLog by index and time. It returns null when
        /// nothing matches or the source is null, and callers treat null as "do nothing".
        /// </summary>
        private string FindNumberInList(int index, string time)
        {
            if (m_tabindex == CallLogSelectedTab.SipCalls)
            {
                if (m_sipLogs != null)
                {
                    foreach (SipLog logStruct in m_sipLogs)
                    {
                        if (logStruct.m_index == index && time.Equals(logStruct.m_stTimeStr))
                        {
                            return logStruct.m_numberStr;
                        }
                    }
                }
            }
            else
            {
                if (m_callLog != null)
                {
                    foreach (CallLogStruct logStruct in m_callLog)
                    {
                        if (logStruct.index == index && logStruct.iTime.Equals(time))
                        {
                            return logStruct.iNumber;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Handles the Menu Item click on the Menu of the context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Menu items are told apart by comparing their text with the localized resource
            // strings, so these comparisons must use the same keys as listViewLogs_MouseClick.
            if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_SAVE_CONTACT"))) //// save in contacts
            {
                // The number passed to the add-contact form is taken from the displayed first
                // column, after its marker is removed.
                string number = listViewLogs.FocusedItem.SubItems[0].Text;
                if (number.Contains("*"))
                {
                    number = number.Remove(0, 1);
                }
                AddContactForm.GetAddContactForm(number, Melvizo.Core.Action.add, null, null);
            }
            else if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_CALL"))) ///call
            {
                // "Call" reuses the activation handler, which dials the focused row's number and
                // closes the window.
                listViewLogs_ItemActivate(sender, e);
            }
            else if (e.ClickedItem.Text.Equals(MainApp.m_mainApp.ResourceManager.GetString("IDS_DELETE"))) ///delete
            {
                if (listViewLogs.FocusedItem == null)
                {
                    return;
                }
                int calltype = 0;
                if (m_tabindex == CallLogSelectedTab.MissedCalls)
                {
                    calltype = Buddy.CALL_DIRECTION_MISSED;
                }
                else if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
                {
                    calltype = Buddy.CALL_DIRECTION_IN;
                }
                else if (m_tabindex == CallLogSelectedTab.DialedCalls)
                {
                    calltype = Buddy.CALL_DIRECTION_OUT;
                }
                // Same record match as picDelete_Click: row number, time and duration must all
                // agree. Without a match the method returns and nothing is deleted or reloaded.
                int primaryKey = -1;
                if (m_callLog != null)
                {
                    foreach (CallLogStruct logStruct in m_callLog)
                    {
                        if (logStruct.index == listViewLogs.FocusedItem.Index &&
                            logStruct.iTime.Equals(listViewLogs.FocusedItem.SubItems[2].Text) &&
                            logStruct.iDuration.Equals(listViewLogs.FocusedItem.SubItems[1].Text))
                        {
                            primaryKey = logStruct.primaryKey;
                            break;
                        }
                    }
                }
                if (primaryKey == -1)
                {
                    return;
                }

                MainApp.m_mainApp.DeleteRecords("CALL_LOG", "SELECTED", calltype, primaryKey);

                if (m_tabindex == CallLogSelectedTab.MissedCalls)
                {
                    InitialDisplayMissed();
                }
                else if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
                {
                    InitialDisplayIncoming();
                }
                else if (m_tabindex == CallLogSelectedTab.DialedCalls)
                {
                    InitialDisplayOutgoing();
                }
                else if (m_tabindex == CallLogSelectedTab.SipCalls)
                {
                    picSip_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Reloads whichever tab is active. For the SIP tab it does this through picSip_Click,
        /// which asks MainApp for the SIP logs again.
        /// </summary>
        private void UpdateDisplay()
        {
            if (m_tabindex == CallLogSelectedTab.MissedCalls)
            {
                InitialDisplayMissed();
            }
            else if (m_tabindex == CallLogSelectedTab.ReceivedCalls)
            {
                InitialDisplayIncoming();
            }
            else if (m_tabindex == CallLogSelectedTab.DialedCalls)
            {
                InitialDisplayOutgoing();
            }
            else if (m_tabindex == CallLogSelectedTab.SipCalls)
            {
                picSip_Click(null, null);
            }
        }
        
        /// <summary>
        /// Static hook that lets other parts of the program refresh the open window, for example
        /// after the call log changes. It does nothing when no instance exists.
        /// </summary>
        public static void UpdateForm()
        {
            if (m_callHistoryForm != null)
            {
                m_callHistoryForm.UpdateDisplay();
            }
        }




        /// <summary>
        /// Returns the stored contact name for a number, or the number itself when no name is
        /// stored. A leading marker is carried over in both cases: "*12345" with a stored name N
        /// gives "*N", and "*12345" with no stored name gives "*12345".
        /// </summary>
        private string GetNameOfContact(string number)
        {
            bool missed = false;
            if (number.Contains("*"))
            {
                missed = true;
                number = number.Remove(0, 1);
            }
            string knownNumber = MainApp.m_mainApp.GetContactNameFromDatabase(number);
            if (!string.IsNullOrEmpty(knownNumber))
            {
                if (missed)
                {
                    knownNumber = knownNumber.Insert(0, "*");
                }
            }
            else
            {
                // Numbers with no stored contact name show the number itself, with its marker.
                knownNumber = missed ? number.Insert(0, "*") : number;
            }
            return knownNumber;
        }

        #endregion
        #region Events

        /// <summary>
        /// Marks the SIP tab, hides the delete controls and empties the rows. It then asks MainApp
        /// for the SIP logs, which come back through OnSipLogs and are shown only while the tab
        /// field equals SipCalls.
        /// </summary>
        private void picSip_Click(object sender, EventArgs e)
        {
            this.picSip.Image = Resources.sip_call_press;
            this.picDialed.Image = Resources.dialed_call;
            this.picMissed.Image = Resources.missed_call;
            this.picReceived.Image = Resources.received_call;
            picDelete.Visible = false;
            lblSelectedTab.Text = "Sip Calls";
            checkBoxSelectAll.Visible = false;
            listViewLogs.Items.Clear();
            MainApp.m_mainApp.GetSipCallLogs();
            // Unlike the other tab handlers, this one does not return early when its tab is
            // already selected. The tab is still reloaded, and only the assignment below is
            // skipped.
            if (m_tabindex == CallLogSelectedTab.SipCalls)
            {
                return;
            }
            m_tabindex = CallLogSelectedTab.SipCalls;
        }

        private void picSip_MouseHover(object sender, EventArgs e)
        {
            this.picSip.Image = Resources.sip_call_press;
        }

        /// <summary>
        /// Keeps the pressed image while the SIP tab is active and otherwise restores the normal
        /// one, like the other tab images.
        /// </summary>
        private void picSip_MouseLeave(object sender, EventArgs e)
        {
            if (m_tabindex == CallLogSelectedTab.SipCalls)
            {
                this.picSip.Image = Resources.sip_call_press;
            }
            else
            {
                this.picSip.Image = Resources.sip_call;
            }
        }
        #endregion

        /// <summary>
        /// Removing the form from MainApp's list and clearing the static reference means the next
        /// GetCallHistoryForm builds a new window and OnSipLogs ignores results.
        /// </summary>
        private void CallHistoryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            m_callHistoryForm = null;
        }
    }

}
