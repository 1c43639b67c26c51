/*
 * Edits the user's own avatar in a single reusable window. GetEditVCardForm creates the window on
 * demand, places it and shows it, and FormClosing clears the static reference so a later call
 * builds a fresh one. A picked picture is checked against a 96x96 size: smaller ones are rejected,
 * larger ones go through SelectImageArea and are scaled. The result is saved as a JPEG in the
 * avatar cache and then pushed to the registry and the vCard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using System.Drawing.Imaging;

using Melvizo;
using Melvizo.Core;
using Melvizo.Properties;

namespace Melvizo.Forms
{
    public partial class EditVcardForm : Form
    {
        /// <summary>
        /// The single live instance, or null before first use and after the window closes.
        /// </summary>
        private static EditVcardForm m_editVCardForm = null;

        private EditVcardForm()
        {
            InitializeComponent();
            // Registering in OpenFormsList here is paired with the removal in
            // EditVcardForm_FormClosing.
            MainApp.m_mainApp.OpenFormsList.Add(this);
            Bitmap avatar = MainApp.m_mainApp.MyAvatar;
            // With no avatar set, the bundled placeholder picture is shown instead.
            if (avatar == null)
            {
                avatar = Resources.userpic_nopic;
            }
            picAvatar.BackgroundImageLayout = ImageLayout.Stretch;
            picAvatar.BackgroundImage = avatar;
        }

        public static void GetEditVCardForm()
        {
            // A disposed instance cannot be shown again, so it is replaced as if it were null.
            if (m_editVCardForm == null || m_editVCardForm.IsDisposed == true)
            {
                m_editVCardForm = new EditVcardForm();
            }

            if ((MainApp.m_mainApp.ContainerForm.WindowState != FormWindowState.Minimized) && MainApp.m_mainApp.ContainerForm.Visible == true)
            {
                //if mainform is beign displayed
                int x, y;
                // Centres the window over the container, shifted 16 px right; e.g. container X
                // 100, width 331 and form width 300 give x = 100 + 16 + 31/2 = 131.
                x = MainApp.m_mainApp.ContainerForm.Location.X + 16 + (MainApp.m_mainApp.ContainerForm.Width - m_editVCardForm.Width) / 2;
                y = MainApp.m_mainApp.ContainerForm.Location.Y + (MainApp.m_mainApp.ContainerForm.Height - m_editVCardForm.Height) / 2;
                m_editVCardForm.Location = new Point(x, y);
            }
            else
            {
                //if form is not visible or minimized
                m_editVCardForm.Location = new Point(Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Right - m_editVCardForm.Width, Screen.FromControl(MainApp.m_mainApp.ContainerForm).WorkingArea.Bottom - m_editVCardForm.Height);
            }

            m_editVCardForm.Show();
            m_editVCardForm.BringToFront();
        }

        private void EditVcardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainApp.m_mainApp.OpenFormsList.Remove(this);
            // Clearing the static field makes the next GetEditVCardForm call build a new window.
            m_editVCardForm = null;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonChangeAvatar_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All Picture Files(PNG, JPEG, BMP,GIF)|*.JPG;*.JPEG;*.BMP;*.PNG;*.GIF";
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            DialogResult result = openFileDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                if (openFileDialog.FileName == null || openFileDialog.FileName.Length == 0)
                {
                    return;
                }

                FileInfo fi = new FileInfo(openFileDialog.FileName);
                string fileName = fi.Name;
                string fileExtn = fi.Extension;

                // The trimmed name is not used again below.
                fileName = fileName.TrimEnd(fileExtn.ToCharArray());

                // Target file is named after the user's bare JID inside the avatar cache folder
                // (the full JID's "/resource" would name a folder that does not exist).
                string newpath = GetUniqueFileName(MainApp.m_mainApp.GetAvatarCacheFolder(), MainApp.m_mainApp.MyJid.BareJid().Str());

                // The target path is already computed, but nothing is written if the chosen file
                // has vanished.
                if (!fi.Exists)
                {
                    return;
                }

                try
                {
                    fi = null;
                    Bitmap image = null;
                    Bitmap orignalImage = new Bitmap(openFileDialog.FileName);
                    // image and orignalImage start as the same bitmap; the crop branch swaps image
                    // for a new 96x96 bitmap.
                    image = orignalImage;

                    // Either side under 96 px rejects the picture; exactly 96x96 skips cropping
                    // and is saved as is.
                    if (orignalImage.Height < 96 ||
                        orignalImage.Width < 96)
                    {
                        ErrorBox1Form resorceErrorMsg = new ErrorBox1Form(MainApp.m_mainApp.ResourceManager.GetString("IDS_SELECTED_IMAGE_TOO_SMALL"));
                        resorceErrorMsg.SetText(MainApp.m_mainApp.ResourceManager.GetString("IDS_AVATAR_ERROR"));
                        resorceErrorMsg.Show();
                        image.Dispose();
                        image = null;
                        return;
                    }
                    else if (orignalImage.Height > 96 ||
                        orignalImage.Width > 96)
                    {
                        SelectImageArea selectImageForm = new SelectImageArea();
                        selectImageForm.SetImage(openFileDialog.FileName);

                        DialogResult cropResult = selectImageForm.ShowDialog();
                        // The crop result is the form's own field, kept after the form is disposed.
                        selectImageForm.Dispose();
                        if (cropResult == DialogResult.OK)
                        {
                            // If the crop form returns OK without an image, the whole original
                            // picture is scaled instead.
                            if (selectImageForm.FinalImage != null)
                            {
                                orignalImage.Dispose();
                                orignalImage = null;
                                orignalImage = selectImageForm.FinalImage;
                            }
                        }
                        else
                        {
                            orignalImage.Dispose();
                            return;
                        }

                        // Scaling to 96x96 ignores the aspect ratio of the cropped or original
                        // picture.
                        image = new Bitmap(orignalImage, new Size(96, 96));
                    }

                    ImageProcessor.CompressAndSaveImage(image, newpath, ImageFormat.Jpeg, 60);

                    image.Dispose();
                    image = null;

                    // The preview is reloaded from the saved file, so it shows the compressed
                    // result.
                    picAvatar.BackgroundImage = new Bitmap(newpath);

                    // The registry and the vCard both receive the same new file path.
                    MainApp.m_mainApp.Registry.SetFileAvtaar(MainApp.m_mainApp.MyJid, newpath);
                    MainApp.m_mainApp.SetVCard(newpath, MainApp.m_mainApp.MyJid.Str(), "", "", true);

                    orignalImage.Dispose();
                    orignalImage = null;
                }
                catch (ArgumentException ex)
                {
                    ErrorBox1Form resObj = new ErrorBox1Form("Corrupted File", ex.Message);
                    resObj.SetText("File Error");
                    resObj.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The folder string is joined to the name with no separator added, so it has to end with
        /// one. Existing files are never overwritten: for name x, the tries go x.jpg, x_1.jpg,
        /// x_1_1.jpg and so on.
        /// </summary>
        private string GetUniqueFileName(string path, string fileName)
        {
            string prefix = fileName;
            while (File.Exists(path + prefix + ".jpg"))
            {
                prefix = prefix + @"_1";

            }
            return path + prefix + ".jpg";
        }

        private void picAvatar_Click(object sender, EventArgs e)
        {
            // Clicking the picture behaves exactly like the Change Avatar button.
            buttonChangeAvatar_Click(sender, e);
        }

        
    }
}
