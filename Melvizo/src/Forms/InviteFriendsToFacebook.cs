using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Facebook;
using Melvizo.Core;

namespace Melvizo.Forms
{
    public partial class InviteFriendsToFacebook : Form
    {
        /// <summary>
        /// Single shared instance, cleared on close so the next open builds a fresh one.
        /// </summary>
        private static InviteFriendsToFacebook m_inviteFriendsForm;
        /// <summary>
        /// The friends in list order, as MainApp loaded them on the Facebook thread.
        /// </summary>
        private FriendInfo[] m_friends;

        private InviteFriendsToFacebook()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.melvizo_logo;
            MainApp.m_mainApp.OpenFormsList.Add(this);
        }

        /// <summary>
        /// Shows the singleton instance with the friend list as it stands.
        /// </summary>
        public static void InviteYourFriendsToFacebook()
        {
            if (m_inviteFriendsForm == null || m_inviteFriendsForm.IsDisposed)
            {
                m_inviteFriendsForm = new InviteFriendsToFacebook();
            }
            m_inviteFriendsForm.ListFriends();
            if (MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized && MainApp.m_mainApp.ContainerForm.Visible)
            {
                int x = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_inviteFriendsForm.Width) / 2;
                int y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_inviteFriendsForm.Height) / 2;
                m_inviteFriendsForm.Location = new Point(x, y);
            }
            else
            {
                m_inviteFriendsForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_inviteFriendsForm.Width,
                    Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_inviteFriendsForm.Height);
            }
            m_inviteFriendsForm.Show();
            m_inviteFriendsForm.BringToFront();
        }

        /// <summary>
        /// Lists the friends in the open form that has none yet (it opened before MainApp's Facebook
        /// thread had loaded them); a listed form keeps what the user checked.
        /// </summary>
        public static void UpdateFriends()
        {
            if (m_inviteFriendsForm != null && !m_inviteFriendsForm.IsDisposed && m_inviteFriendsForm.m_friends.Length == 0)
            {
                m_inviteFriendsForm.ListFriends();
            }
        }

        private void ListFriends()
        {
            m_friends = MainApp.m_mainApp.GetFacebookFriendInfo() ?? new FriendInfo[0];
            lstFriends.Items.Clear();
            foreach (FriendInfo friend in m_friends)
            {
                lstFriends.Items.Add(friend.name);
            }
        }

        /// <summary>
        /// The invitation text comes from ConfirmInviteFacebookFriends and is posted on the wall of
        /// each checked friend.
        /// </summary>
        private void picInvite_Click(object sender, EventArgs e)
        {
            ConfirmInviteFacebookFriends confirmForm = new ConfirmInviteFacebookFriends();
            if (confirmForm.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["message"] = confirmForm.Message;
            try
            {
                foreach (int index in lstFriends.CheckedIndices)
                {
                    MainApp.m_mainApp.GetFacebookApi().Post("/" + m_friends[index].id + "/feed", param);
                }
            }
            catch (FacebookAPIException ex)
            {
                ErrorBox1Form errorForm = new ErrorBox1Form(ex.Message);
                errorForm.SetText(this.Text);
                errorForm.ShowDialog();
                return;
            }
            picCancel_Click(sender, e);
        }

        private void picCancel_Click(object sender, EventArgs e)
        {
            m_inviteFriendsForm = null;
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            this.Dispose();
        }
    }
}
