using System;
using System.Windows.Forms;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    /// <summary>
    /// Small message box: a message, an optional second line, and OK. Callers show it with Show or
    /// ShowDialog and set the caption with SetText, before or after showing it.
    /// </summary>
    public partial class ErrorBox1Form : Form
    {
        public ErrorBox1Form(string message)
            : this(message, string.Empty)
        {
        }

        public ErrorBox1Form(string message, string detail)
        {
            InitializeComponent();
            this.Icon = Resources.melvizo_logo;
            lblMessage.Text = message;
            lblDetail.Text = detail;
        }

        public void SetText(string caption)
        {
            this.Text = caption;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
