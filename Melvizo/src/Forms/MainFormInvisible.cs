/*
 * Top-level window that hosts the login view and the main view as docked child forms and switches
 * between them. Both are made lazily, and each switch shows one form and hides the other.
 * Minimising hides the window and shows a tray icon, and a click on that icon restores it. The
 * remaining public methods show non-modal ErrorBox1Form notices built from strings in MainApp's
 * resource manager.
 */
using System.Text;
using System.Windows.Forms;
using Melvizo.UserControls;
using System.Drawing;
using Melvizo.Core;
using System.Resources;
using Melvizo.Tabs;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    public partial class MainFormInvisible : Form
    {
        private LoginForm m_loginForm;
        private MainForm m_mainForm;
        /// <summary>
        /// Set true by HideThisForm and back to false when the tray icon restores the window.
        /// </summary>
        private bool m_hiddenByMe;
        public MainFormInvisible()
        {
            InitializeComponent();
            this.Icon = Resources.melvizo_logo;
            this.Resize += new System.EventHandler(this.MainFormInvisible_Resize);

            // MainApp is built with this form before any child view exists, so the view code below
            // can reach MainApp.m_mainApp.
            new MainApp(this);
            CreateAndShowLoginForm();


            m_hiddenByMe = false;
            // The docked login form follows this resize, so setting the size afterwards is enough.
            this.Size = new Size(331, 658);

        }


        public LoginForm LoginForm
        {
            get { return m_loginForm; }
        }

        public MainForm MainForm
        {
            get { return m_mainForm; }
        }

        public void CreateAndShowLoginForm()
        {
            this.SuspendLayout();
            // The login form is built only once and reused after a logout.
            if (m_loginForm == null)
            {
                m_loginForm = new LoginForm();
                m_loginForm.Size = new Size(this.Width, this.Height);
                m_loginForm.Location = new Point(0, 0);
                m_loginForm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
                m_loginForm.Dock = DockStyle.Fill;
                this.Controls.Add(m_loginForm);
                // The login view has no menu, so the window's main menu is cleared.
                this.MainMenuStrip = null;
            }
            if (m_mainForm != null)
            {
                // Coming back from the main view, the username is blanked and the hold timer
                // stopped before the view is hidden.
                m_mainForm.Hide();
                m_mainForm.SetMyUsernameLabel(string.Empty);
                m_mainForm.StopHoldTimer();
            }
            m_loginForm.Show();
            // Text boxes are enabled again on every show, not only on first creation.
            m_loginForm.enable_textBoxes();
            this.ResumeLayout();
        }

        public void CreateAndShowMainform()
        {
            this.SuspendLayout();
            if (m_mainForm == null)
            {
                m_mainForm = new MainForm();
                m_mainForm.Size = new Size(this.Width, this.Height);
                // Dock Fill sets the bounds itself, so this location has no lasting effect.
                m_mainForm.Location = new Point(3, 0);
                m_mainForm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
                m_mainForm.Dock = DockStyle.Fill;
                this.Controls.Add(m_mainForm);
                // The main view's MenuStrip becomes this window's main menu.
                this.MainMenuStrip = this.m_mainForm.MenuStrip;
            }
            if (m_loginForm != null)
            {
                m_loginForm.Hide();
            }
            // These refresh steps run on every switch to the main view, for example after each
            // login.
            m_mainForm.ShowBuddyTab();
            // The label shows only the node part of the user's JID.
            m_mainForm.SetMyUsernameLabel(MainApp.m_mainApp.MyJid.node());
            m_mainForm.AddDefaultToolStripMenuItems();
            m_mainForm.PaintMissedCall();
            m_mainForm.Show();

            this.ResumeLayout();
        }
        public void BalanceErrorShowForm()
        {

            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_CANT_GET_BALANCE"),
                                                               MainApp.m_mainApp.ResourceManager.GetString("IDS_TRY_AFTER_SOMETIME"));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_BALANCE_ERROR"));
        }

        public void BalanceSuccessShowForm(string Balance)
        {
            // Balance is placed into the format string held under IDS_CURRENT_BALANCE.
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_CURRENT_BALANCE"), Balance));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_BALANCE"));
        }

        public void BalanceTimeOutForm()
        {
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_BALANCE_TIMEOUT"));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_BALANCE_TIMEOUT"));
        }

        public void RechargeSucessForm()
        {
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_RECHARGE_SUCCESSFUL"));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_RECHARGE_SUCCESSFUL"));
        }

        public void RechargeErrorForm()
        {
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_INVALID_KEY"));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_INVALID_KEY"));

        }

        public void RechargeTimeoutForm()
        {
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_RECHARGE_TIMEOUT"));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_RECHARGE_TIMEOUT"));
        }

        public void ChannelErrorForm()
        {
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_CHANNEL_LIST_NOT_AVAILABLE"));
            resorceErrorMsg.Show();
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_CHANNEL_LIST_ERROR"));
        }

        public void NotOnlineErrorBox(string res)
        {
            // The res argument is placed into the format string held under IDS_BUDDY_NOT_ONLINE.
            ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(string.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_BUDDY_NOT_ONLINE"), res));
            resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_PROXY_ERROR"));
            resorceErrorMsg.Show();
        }



        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.BringToFront();
            // WindowState is reset after Show so that a window minimised to the tray comes back at
            // normal size.
            this.WindowState = FormWindowState.Normal;
            notifyIcon.Visible = false;
            m_hiddenByMe = false;
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // A single click restores the window the same way as a double click.
            notifyIcon_MouseDoubleClick(sender, e);
        }

        public void StopAnimations()
        {
            // Before the first login there is no main view, so the call does nothing.
            if (m_mainForm == null)
            {
                return;
            }
            m_mainForm.StopAnimationMissed();
        }

        /// <summary>
        /// Minimising hides the window to the tray icon.
        /// </summary>
        private void MainFormInvisible_Resize(object sender, System.EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
                HideThisForm();
        }

        public void HideThisForm()
        {
            // Acts on MainApp's ContainerForm rather than on this directly; the balloon timeout is
            // 500 ms.
            MainApp.m_mainApp.ContainerForm.Hide();
            MainApp.m_mainApp.ContainerForm.notifyIcon.Visible = true;
            MainApp.m_mainApp.ContainerForm.notifyIcon.ShowBalloonTip(500);
            m_hiddenByMe = true;
        }

        public void DisposeNotifyIcon()
        {
            // Disposing the NotifyIcon takes it off the tray.
            notifyIcon.Dispose();
        }
    }
}
