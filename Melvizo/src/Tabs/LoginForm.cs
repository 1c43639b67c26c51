using System;
using System.Windows.Forms;
using Melvizo.Core;
using Melvizo.Forms;

namespace Melvizo.Tabs
{
    /// <summary>
    /// The login panel that MainFormInvisible hosts. It is filled from the saved account, saves the
    /// account again on sign in and hands the settings to MainApp. MainApp switches to the main
    /// panel on MSG_LOGGEDIN and reports the connection state through HandleJabberStateChange.
    /// </summary>
    public partial class LoginForm : UserControl
    {
        #region Instance Variables
        /// <summary>
        /// Account type read from the registry; nothing here changes it, it is saved back as read.
        /// </summary>
        private string m_account;
        #endregion

        #region Constructors
        public LoginForm()
        {
            InitializeComponent();
            LoadAccount();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Lets the user edit and sign in again, e.g. after a logout or a failed login.
        /// </summary>
        public void enable_textBoxes()
        {
            SetInputEnabled(true);
        }

        /// <summary>
        /// Shows the engine's state text. A closed connection ends the attempt, so the inputs are
        /// enabled again.
        /// </summary>
        public void HandleJabberStateChange(JabberState state, string text)
        {
            lblState.Text = text;
            if (state == JabberState.STATE_CLOSED)
            {
                enable_textBoxes();
            }
        }
        #endregion

        #region Private Utility Functions
        private void LoadAccount()
        {
            string user = string.Empty, server = string.Empty, port = "5222", pass = string.Empty;
            int useTls = 1, ignoreBadCert = 1;
            m_account = string.Empty;
            MainApp.m_mainApp.Registry.GetAccountsFromRegistry(ref user, ref m_account, ref server, ref port,
                ref useTls, ref ignoreBadCert, ref pass);
            txtUserName.Text = user;
            txtPassword.Text = pass;
            txtServer.Text = server;
            txtPort.Text = port;
            chkTLS.Checked = useTls != 0;
            chkIgnoreBadCert.Checked = ignoreBadCert != 0;
        }

        private void SetInputEnabled(bool enabled)
        {
            txtUserName.Enabled = txtPassword.Enabled = txtServer.Enabled = txtPort.Enabled = enabled;
            chkTLS.Enabled = chkIgnoreBadCert.Enabled = chkRegister.Enabled = btnLogin.Enabled = enabled;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// "user@host" gives the node and the host; a plain name takes the host from the server box,
        /// and an empty server box connects to the host.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            string user = txtUserName.Text.Trim();
            string password = txtPassword.Text;
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            {
                ErrorBox1Form errForm = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_CHECK_USERNAME_PASSWORD"));
                errForm.Show();
                errForm.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_TEXT_BLANK"));
                return;
            }
            int port;
            if (!int.TryParse(txtPort.Text.Trim(), out port))
            {
                port = 5222;
            }
            string node = user;
            string server = txtServer.Text.Trim();
            string host = server;
            int at = user.IndexOf('@');
            if (at > 0)
            {
                node = user.Substring(0, at);
                host = user.Substring(at + 1);
            }
            if (server.Length == 0)
            {
                server = host;
            }

            MainApp.m_mainApp.Registry.SaveAccountsToRegistry(user, m_account, txtServer.Text.Trim(), port.ToString(),
                chkTLS.Checked ? 1 : 0, chkIgnoreBadCert.Checked ? 1 : 0, password);
            // Disabled until the connection closes (HandleJabberStateChange) or the main panel
            // replaces this one.
            SetInputEnabled(false);
            MainApp.m_mainApp.SetServer(server, port);
            MainApp.m_mainApp.SetHost(host);
            MainApp.m_mainApp.SetResource("Melvizo");
            MainApp.m_mainApp.UseTLS(chkTLS.Checked);
            MainApp.m_mainApp.IgnoreBadCert(chkIgnoreBadCert.Checked);
            MainApp.m_mainApp.DoLogin(node, password, chkRegister.Checked);
        }
        #endregion
    }
}
