using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Melvizo.UserControls
{
    public partial class CustomizedPictureBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            labelText = new Label();
            labelText.BackColor = Color.Transparent;
            labelText.ForeColor = Color.WhiteSmoke;
            labelText.TextAlign = ContentAlignment.MiddleCenter;
            labelText.Visible = true;

            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.None;            
            labelText.MouseLeave += new EventHandler(labelText_MouseLeave);
            labelText.MouseClick += new MouseEventHandler(labelText_MouseClick);
            labelText.MouseHover += new EventHandler(labelText_MouseHover);
            this.MouseLeave += new EventHandler(CustomizedPictureBox_MouseLeave);
            this.MouseClick += new MouseEventHandler(CustomizedPictureBox_MouseClick);
            this.MouseHover += new EventHandler(CustomizedPictureBox_MouseHover);
            this.Controls.Add(labelText);
        }

        private Label labelText;
        #endregion
    }
}
