/*
 * Lets the user manage SIP accounts stored in the registry under the current user's Jid. OnShown
 * fills a two-column list of gateway and username from the stored SIPInfo entries, and the
 * Register and Delete buttons, the context menu and the Enter and Delete keys all act on the
 * selected row. Adding an account starts with btnAddNewSip, which shows pnlItems.
 * OnSipGatewayItemUpdated fills the gateway combo, each selection change rebuilds the panel and
 * calls InitSip, and OnSipRegisterQueryUpdate then adds a label and text box for each setting plus
 * Save and Cancel. Save builds a SIPInfo from those text boxes, writes it to the registry and
 * reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BelsaTo;
using Melvizo.Core;
using System.Linq;

namespace Melvizo.UserControls
{
    public partial class SIPTab : UserControl
    {
        /// <summary>
        /// Gateway name-to-Jid lookup shared by the combo handler and Save; it stays null until
        /// OnSipGatewayItemUpdated runs, and Save returns early while it is null or empty.
        /// </summary>
        List<SipGatewayItem> m_sipGatewayList = null; 

        public SIPTab()
        {
            InitializeComponent();
            lblSIPState.Text = string.Empty;           
            listViewPreviousConfiguredSipAccounts.Columns.Add("Gateway", 118, HorizontalAlignment.Center);
            listViewPreviousConfiguredSipAccounts.Columns.Add("Username", 118, HorizontalAlignment.Center);
            // Register and Delete start disabled and are enabled only by ItemSelectionChanged once
            // a row is selected.
            btnRegister.Enabled = btnDelete.Enabled = false;
            // On logout the new-account panel is reset and the status label and cancel button are
            // hidden, so a later login starts clean.
            MainApp.m_mainApp.OnLoggedOut += new LoogedOut(OnLoggedOut);
        }

        internal void OnShown()
        {
            // Rebuilt from the registry on every call, so it is also used after Save and Delete to
            // refresh the list.
            listViewPreviousConfiguredSipAccounts.Items.Clear();
            SIPInfo[] sipInfoStrtArray = null;
            MainApp.m_mainApp.Registry.GetAllSipInfoFromRegistry(MainApp.m_mainApp.MyJid, ref sipInfoStrtArray);
            int count = -1;

            // With no stored accounts nothing can be registered or deleted, so both buttons are
            // disabled explicitly.
            if (sipInfoStrtArray == null || (count = sipInfoStrtArray.Count()) < 1)
            {
                btnDelete.Enabled = btnRegister.Enabled = false;
                return;
            }

            ListViewItem[] items = new ListViewItem[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = new ListViewItem();
                items[i].Text = sipInfoStrtArray[i].m_sipGateway;

                string username = string.Empty;
                // The username column shows the value of the first setting whose key is "username"
                // in any letter case; if there is none the cell stays empty.
                for (int j = 0; j < sipInfoStrtArray[i].m_settingsMap.size(); j++)
                {
                    string key = string.Empty, value = string.Empty;
                    sipInfoStrtArray[i].m_settingsMap.GetAt(j, ref key, ref value);
                    if (key.ToLower().Equals("username"))
                    {
                        username = value;
                        break;
                    }
                }
                items[i].SubItems.Add(username);
                // The SIPInfo is kept in Tag so the register and delete handlers can recover the
                // whole record from the selected row.
                items[i].Tag = sipInfoStrtArray[i];                
            }
            listViewPreviousConfiguredSipAccounts.Items.AddRange(items);
            if (listViewPreviousConfiguredSipAccounts.Items.Count > 0)
            {
                // Selecting the first row raises ItemSelectionChanged, which enables Register and
                // Delete.
                listViewPreviousConfiguredSipAccounts.Items[0].Focused = listViewPreviousConfiguredSipAccounts.Items[0].Selected = true;
            }
        }

        internal void OnSipGatewayItemUpdated(List<SipGatewayItem> list)
        {
            m_sipGatewayList = list;
            // An empty or null list leaves the combo's previous contents untouched, although the
            // stored reference is still replaced.
            if (m_sipGatewayList == null || m_sipGatewayList.Count == 0)
            {
                return;
            }
            cmbSIPGateway.Items.Clear();
            cmbSIPGateway.BeginUpdate();
            foreach (SipGatewayItem item in m_sipGatewayList)
            {
                cmbSIPGateway.Items.Add(item.m_name);
            }
            cmbSIPGateway.EndUpdate();
            string lastConfiguredMainSipGatewayJid = MainApp.m_mainApp.Registry.GetSipGateway(MainApp.m_mainApp.MyJid);

            if (string.IsNullOrEmpty(lastConfiguredMainSipGatewayJid))
            {
                // With no saved gateway the first entry is chosen; this raises
                // SelectedIndexChanged, which rebuilds the panel and calls InitSip for it.
                cmbSIPGateway.SelectedItem = cmbSIPGateway.Items[0];
            }
            else
            {
                // A saved gateway name that is no longer offered leaves the selection unchanged.
                // Setting Text on this drop-down list selects the matching item and so raises
                // SelectedIndexChanged when the selection changes.
                if (cmbSIPGateway.Items.Contains(lastConfiguredMainSipGatewayJid))
                {
                    cmbSIPGateway.Text = lastConfiguredMainSipGatewayJid;
                }
            }
        }

        private void cmbSIPGateway_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing also removes the combo box, the generated fields and both buttons, so the
            // combo is always put back and centred 14 px from the top. For example, a 280-wide
            // panel and a 200-wide combo give x = 40. The generated fields are disposed, not kept.
            foreach (Control generated in pnlItems.Controls.Cast<Control>().Where(c => c is Label || c is TextBox).ToArray())
            {
                generated.Dispose();
            }
            pnlItems.Controls.Clear();
            if (!pnlItems.Controls.Contains(cmbSIPGateway))
            {
                pnlItems.Controls.Add(cmbSIPGateway);
                cmbSIPGateway.Location = new Point((pnlItems.Width - cmbSIPGateway.Width) / 2, 14);
            }

            // The combo shows names only, so the Jid is found by matching the displayed text
            // against m_sipGatewayList; with no match nothing is initialised or saved.
            string selectedGatewayJid = null;
            foreach (SipGatewayItem item in m_sipGatewayList)
            {
                if (item.m_name.Equals(cmbSIPGateway.Text))
                {
                    selectedGatewayJid = item.m_jid;
                    break;
                }
            }

            if (null != selectedGatewayJid)
            {
                Jid sipServerJid = MainApp.m_mainApp.GetSIPServer();
                if (null != selectedGatewayJid)
                {
                    MainApp.m_mainApp.InitSip(sipServerJid, selectedGatewayJid);
                    // The gateway name, not its Jid, is stored; OnSipGatewayItemUpdated later
                    // compares it against the combo's names.
                    MainApp.m_mainApp.Registry.SetSIPGatewayToRegistry(MainApp.m_mainApp.MyJid, cmbSIPGateway.Text);
                }
            }
        }

        internal void OnSipRegisterQueryUpdate(SIPInfo sipInfoStrt)
        {
            Point location = cmbSIPGateway.Location;
            // Fields start 20 px below the combo; for example, a combo at y 14 with height 21 puts
            // the first row at 55, and each later row 35 px lower.
            int top = location.Y + cmbSIPGateway.Size.Height + 20;

            if (null == sipInfoStrt)
            {
                return;
            }
            // One label and text box pair is added per setting, in the map's order.
            int keys = sipInfoStrt.m_settingsMap.size();

            this.SuspendLayout();
            for (int i = 0; i < keys; i++)
            {
                string key = string.Empty, value = string.Empty ;
                sipInfoStrt.m_settingsMap.GetAt(i, ref key, ref value);

                Label lbl = new Label();
                lbl.BackColor = System.Drawing.Color.Transparent;
                lbl.ForeColor = System.Drawing.Color.Black;
                lbl.MaximumSize = new System.Drawing.Size(70, 40);
                lbl.Location = new Point(cmbSIPGateway.Left + 10, top);
                lbl.Name = "lbl" + key;
                lbl.Text = key;
                lbl.Anchor = AnchorStyles.Top;

                TextBox txt = new TextBox();
                txt.BackColor = System.Drawing.Color.White;
                txt.ForeColor = System.Drawing.SystemColors.ControlText;
                txt.MaximumSize = new System.Drawing.Size(140, 40);
                // The text box starts 80 px to the right of its label: the label's 70 px maximum
                // width plus a 10 px gap.
                txt.Location = new Point(lbl.Left + lbl.MaximumSize.Width + 10, top);
                txt.Name = "txt" + key;
                txt.Anchor = AnchorStyles.Top;
                // Keys containing "password" or "key" in any case are masked.
                if (key.ToLower().Contains("password") || key.ToLower().Contains("key"))
                {
                    txt.UseSystemPasswordChar = true;
                }
                // btnSave_Click reads the setting name back from Tag, so every generated text box
                // needs it.
                txt.Tag = key;
                txt.Text = value;
                top += 35;

                pnlItems.Controls.Add(lbl);
                pnlItems.Controls.Add(txt);
            }

            // Last 2 controls are the btnSave & btnCancel
            btnSave.Location = new Point((pnlItems.Width - btnSave.Width - btnCancelNewSipAccountRegistration.Width - 20) / 2, top);
            // For example, a 280-wide panel and two 75-wide buttons put Save at x 55 and Cancel at
            // 55 + 75 + 20 = 150, on the row after the last field.
            btnCancelNewSipAccountRegistration.Location = new Point(btnSave.Right + 20, btnSave.Location.Y);
            pnlItems.Controls.Add(btnSave);
            pnlItems.Controls.Add(btnCancelNewSipAccountRegistration); 
            this.ResumeLayout();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (m_sipGatewayList == null || m_sipGatewayList.Count == 0)
            {
                return;
            }

            SIPInfo sipInfoStrt = new SIPInfo();
            sipInfoStrt.m_settingsMap = new MelvizoMap();
            sipInfoStrt.m_server = MainApp.m_mainApp.Settings.sipServer;
            sipInfoStrt.m_disable = sipInfoStrt.m_registered = false;

            bool isInputTxtNonEmpty = false;
            foreach (Control ctrl in pnlItems.Controls)
            {
                // Only text boxes with a non-empty string Tag, which are the generated fields, are
                // collected; other controls are skipped.
                string key = (string)ctrl.Tag;

                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                TextBox txtBox = ctrl as TextBox;
                if (null == txtBox)
                {
                    continue;
                }

                string value = txtBox.Text;
                // Empty fields are left out of the map, so a blank username or password counts as
                // missing in the next check.
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }

                isInputTxtNonEmpty = true;
                sipInfoStrt.m_settingsMap.push_back(key, value);
            }

            if (!isInputTxtNonEmpty)
            {
                MessageBox.Show("Please provide the details", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            bool hasUsernameAndPassword = false;
            MelvizoMap map = sipInfoStrt.m_settingsMap;
            // The account is accepted only when both a "username" and a "password" key are
            // present, compared case-insensitively.
            for (int i = 0; i < map.size(); i++)
            {
                string key = map.GetKey(i);
                if (key.ToLower().Equals("username"))
                {
                    for (int j = 0; j < map.size(); j++)
                    {
                        string key1 = map.GetKey(j);
                        if (key1.ToLower().Equals("password"))
                        {
                            hasUsernameAndPassword = true;
                            break;
                        }
                    }
                    break;
                }
            }

            if (!hasUsernameAndPassword)
            {
                MessageBox.Show("Please provide the details", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The selected gateway's Jid is looked up by name; if no name matches, m_sipGateway
            // keeps its default value.
            foreach(SipGatewayItem item in m_sipGatewayList)
            {
                if(item.m_name.Equals(cmbSIPGateway.Text))
                {
                    sipInfoStrt.m_sipGateway = item.m_jid;
                    break;
                }
            }

            MainApp.m_mainApp.Registry.SetSipInfoToRegistry(MainApp.m_mainApp.MyJid, sipInfoStrt);            
            // Clears and hides the entry panel before reloading the list so the new account
            // appears.
            btnCancelNewSipAccountRegistration_Click(null, null);
            OnShown();
        }

        private void btnCancelNewSipAccountRegistration_Click(object sender, EventArgs e)
        {
            // Text boxes are only emptied; they stay in pnlItems until the next gateway selection
            // rebuilds it.
            foreach (Control ctrl in pnlItems.Controls)
            {
                if (ctrl is TextBox)
                {
                    ((TextBox)ctrl).Clear();
                }
            }
            pnlItems.Visible = false;
            btnAddNewSip.Enabled = true;
        }

        internal void OnSipError()
        {
            lblSIPState.Text = string.Empty;
        }

        internal void SetStateLoggingIn()
        {
            lblSIPState.Visible = true;
            lblSIPState.Text = "Logging in";
            btnCancel.Visible = true;
            // Clears the flag that btnCancel_Click sets, so a new login attempt is not treated as
            // cancelled.
            MainApp.m_mainApp.ContainerForm.MainForm.CancelSipRegistration = false;
        }

        private void btnAddNewSip_Click(object sender, EventArgs e)
        {
            pnlItems.Visible = true;
            btnAddNewSip.Enabled = false;
            // Add stays disabled until the entry panel is cancelled or saved, which keeps a single
            // entry session open.
            MainApp.m_mainApp.GetSipGateway();
        }        

        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The double-click handler ignores its event args, so passing null is harmless.
            listViewPreviousConfiguredSipAccounts_MouseDoubleClick(sender, null);
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ListViewItem item = null;
            if (listViewPreviousConfiguredSipAccounts.SelectedItems.Count == 0 || null == (item = listViewPreviousConfiguredSipAccounts.SelectedItems [0]))
            {
                return;
            }
            SIPInfo selectedSipInfoStrt = (SIPInfo)item.Tag;
            SIPInfo currentSipInfoStrt = MainApp.m_mainApp.SIPInfo;

            // If the account being deleted is the one in use, registration is cancelled and SIP
            // unregistered before the registry entry is removed.
            if (null != currentSipInfoStrt && HelperFunctions.CompareSipAccounts(selectedSipInfoStrt, currentSipInfoStrt))
            {
                btnCancel_Click(sender, e);
            }
            MainApp.m_mainApp.Registry.DeleteSipInfo(MainApp.m_mainApp.MyJid, selectedSipInfoStrt);
            OnShown();
        }

        private void listViewPreviousConfiguredSipAccounts_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens only on a right click while a row is selected.
                if (listViewPreviousConfiguredSipAccounts.Items.Count == 0 || listViewPreviousConfiguredSipAccounts.SelectedItems.Count == 0)
                {
                    return;
                }

                ConfiguredSipMenu.Show(listViewPreviousConfiguredSipAccounts, new Point(e.X, e.Y));
            }
        }

        internal void SetSipState(string state)
        {
            lblSIPState.Text = state;
            // A final state hides the cancel button that SetStateLoggingIn showed.
            btnCancel.Visible = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            MainApp.m_mainApp.ContainerForm.MainForm.CancelSipRegistration = true;
            MainApp.m_mainApp.UnregisterSip();
            SetSipState(string.Empty);
        }

        private void SIPTab_BackgroundImageChanged(object sender, EventArgs e)
        {
        }

        private void SIPTab_SizeChanged(object sender, EventArgs e)
        {
            // Centres the list, panel and Add button horizontally; for example, a 400-wide tab and
            // a 240-wide list give x = 80. Register aligns with Add's left edge and Delete sits 3
            // px to its right.
            listViewPreviousConfiguredSipAccounts.Location = new Point((Width - listViewPreviousConfiguredSipAccounts.Width) / 2, listViewPreviousConfiguredSipAccounts.Location.Y);
            pnlItems.Location = new Point((Width - pnlItems.Width) / 2, pnlItems.Top);
            btnAddNewSip.Location = new Point((Width - btnAddNewSip.Width) / 2, btnAddNewSip.Location.Y);
            btnRegister.Location = new Point(btnAddNewSip.Location.X, btnRegister.Location.Y);
            btnDelete.Location = new Point(btnRegister.Right + 3, btnRegister.Location.Y);
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            registerToolStripMenuItem_Click(sender, e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            deleteToolStripMenuItem_Click(sender, e);
        }

        private void listViewPreviousConfiguredSipAccounts_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem item = null;
            if (listViewPreviousConfiguredSipAccounts.SelectedItems.Count == 0 || null == (item = listViewPreviousConfiguredSipAccounts.SelectedItems [0]))
            {
                return;
            }
            SIPInfo sipInfoStrt = (SIPInfo)item.Tag;
            // The selected account becomes the current one and is marked registered before
            // RegisterSip is called, and that call is skipped when it has no settings.
            MainApp.m_mainApp.SIPInfo = sipInfoStrt;
            sipInfoStrt.m_registered = true;
            if (sipInfoStrt.m_settingsMap.size() > 0)
            {
                MainApp.m_mainApp.RegisterSip();
            }
        }

        private void listViewPreviousConfiguredSipAccounts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Keeps Register and Delete enabled exactly while a row is selected.
            if (listViewPreviousConfiguredSipAccounts.SelectedItems.Count == 0)
            {
                btnRegister.Enabled = btnDelete.Enabled = false;
                return;
            }
            btnRegister.Enabled = btnDelete.Enabled = true;
        }

        private void listViewPreviousConfiguredSipAccounts_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                deleteToolStripMenuItem_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Return)
            {
                registerToolStripMenuItem_Click(sender, e);
            }
        }

        internal void OnSipGatewayItemError()
        {
            // With the gateway list unavailable, only the cancel button is shown, centred 10 px
            // below the combo.
            btnCancelNewSipAccountRegistration.Location = new Point((pnlItems.Width - btnCancelNewSipAccountRegistration.Width) / 2, cmbSIPGateway.Bottom + 10);
            pnlItems.Controls.Add(btnCancelNewSipAccountRegistration);
        }

        private void OnLoggedOut()
        {
            btnCancelNewSipAccountRegistration_Click(null, null);
            btnCancel.Visible = lblSIPState.Visible = false;
        }
    }
}
