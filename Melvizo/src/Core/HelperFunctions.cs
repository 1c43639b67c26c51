using System;
using System.Security.Cryptography;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;


namespace Melvizo.Core
{
    /// <summary>
    /// Holds the XML namespace URIs for the reserved xml and xmlns prefixes, those prefixes
    /// themselves, and the attribute names used in an XML declaration.
    /// </summary>
    internal class XmlConstants
    {
        public static readonly string STR_EMPTY = "";

        public static readonly string NS_XML = "http://www.w3.org/XML/1998/namespace";
        public static readonly string NS_XMLNS = "http://www.w3.org/2000/xmlns/";
        public static readonly string STR_XMLNS = "xmlns";
        public static readonly string STR_XML = "xml";

        public static readonly string STR_VERSION = "version";
        public static readonly string STR_ENCODING = "encoding";
    }
    /// <summary>
    /// Keeps login retry state for one transport. It starts with zero retries, and the last retry
    /// time is DateTime.MinValue, which is earlier than any real timestamp.
    /// </summary>
    public class TransportInfo
    {
        public TransportInfo()
        {
            m_numLoginRetry = 0;
            m_lastTransportLoginRetry = DateTime.MinValue;
        }

        public DateTime m_lastTransportLoginRetry;
        public int m_numLoginRetry;
    }
    public class HelperFunctions
    {
        // a minimum of 30 seconds should be elapsed before sending back-to-back messages on a transport.
        public readonly static int TIMEGAP_BETWEEN_TRANSPORT_MSG = 30;

        // each login retry is made only after TRANSPORT_LOGIN_RETRY_TIME
        public readonly static int TRANSPORT_LOGIN_RETRY_TIME = 60000;

        /// <summary>
        /// SHA-1 always gives 20 bytes. BitConverter writes them as dash-separated uppercase pairs
        /// such as "0A-1B-...", so removing the dashes leaves 40 uppercase hex characters. A null
        /// input returns an empty string instead of throwing.
        /// </summary>
        internal static String ComputeSha1Hash(byte[] data)
        {
            if (data == null)
                return String.Empty;
            SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
            return BitConverter.ToString(provider.ComputeHash(data)).Replace("-", "");
        }
        internal static System.Drawing.Image CropImage(System.Drawing.Image img, System.Drawing.Rectangle cropArea)
        {
            // The part of the area that lies outside the image is cut off; no image, or no overlap,
            // gives null, which the callers take as "leave the background as it is".
            if (img == null)
            {
                return null;
            }
            // Intersect changes cropArea in place. For a 100x100 image and an area at (80,80)
            // sized 50x50, the result is (80,80) sized 20x20.
            cropArea.Intersect(new Rectangle(Point.Empty, img.Size));
            if (cropArea.IsEmpty)
            {
                return null;
            }
            // ImageProcessor.Crop takes the width and height first and the x and y offset after
            // them.
            return ImageProcessor.Crop(img, cropArea.Width, cropArea.Height, cropArea.X, cropArea.Y);
        }
        /// <summary>
        /// Decodes the base64 text, writes the image to the given file in the given format, and
        /// returns the loaded image. Convert.FromBase64String throws FormatException if the text is
        /// not valid base64.
        /// </summary>
        internal static System.Drawing.Image ConvertImageFromBase64(string base64EncodedString,string filenameWithExtension, System.Drawing.Imaging.ImageFormat format)
        {
            byte[] bytes = Convert.FromBase64String(base64EncodedString);
            System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes, 0, bytes.Length);
            ms.Write(bytes, 0, bytes.Length);
            // Passing true tells GDI+ to apply any color management data embedded in the image.
            System.Drawing.Image image = System.Drawing.Image.FromStream(ms, true);

            image.Save(filenameWithExtension, format);

            return image;
        }
        /// <summary>
        /// MemoryStream.ToArray copies the encoded bytes, so the stream can be disposed before the
        /// base64 string is returned.
        /// </summary>
        internal static string ConvertFromImageToBase64String(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat formatOfImage)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, formatOfImage);
                byte[] imageBytes = ms.ToArray();

                return Convert.ToBase64String(imageBytes);
            }
        }

        /// <summary>
        /// Two accounts match when their server and gateway are equal and every key/value pair in
        /// the first settings map also appears somewhere in the second. Order does not matter
        /// because each pair is found by a linear scan.
        /// </summary>
        internal static bool CompareSipAccounts( BelsaTo.SIPInfo sipInfo1, BelsaTo.SIPInfo sipInfo2)
        {
            if (sipInfo1.m_server.Equals(sipInfo2.m_server) && sipInfo1.m_sipGateway.Equals(sipInfo2.m_sipGateway))
            {
                int cnt1 = sipInfo1.m_settingsMap.size();
                int cnt2 = sipInfo2.m_settingsMap.size();
                // Maps with different entry counts are rejected right away, before any pair is
                // compared.
                if (cnt1 == cnt2)
                {
                    for (int ii = 0; ii < cnt1; ++ii)
                    {
                        bool hasSameKey = false;
                        string key1 = string.Empty;
                        string value1 = string.Empty;
                        sipInfo1.m_settingsMap.GetAt(ii, ref key1, ref value1);

                        string key2 = string.Empty;
                        string value2 = string.Empty;
                        for (int jj = 0; jj < cnt2; ++jj)
                        {
                            sipInfo2.m_settingsMap.GetAt(jj, ref key2, ref value2);
                            if (key1.Equals(key2) && value1.Equals(value2))
                            {
                                hasSameKey = true;
                                break;
                            }
                        }

                        if (!hasSameKey)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }  

        /// <summary>
        /// Returns null if any dimension is zero, since the ratio would divide by zero or give an
        /// empty bitmap. The result keeps the image's height-to-width ratio and fixes one side to
        /// the control.
        /// </summary>
        static internal Bitmap GetImageAccordingToAspectRatio(int controlHeight, int controlWidth, System.Drawing.Image inImage, int imageHeight, int imageWidth)
        {
            if (controlHeight == 0 || controlWidth == 0 || imageHeight == 0 || imageWidth == 0)
            {
                return null;
            }

            int height = controlHeight;
            int width = controlWidth;

            double aspectRatio = ((double)imageHeight) / ((double)imageWidth);
            // A control taller than it is wide keeps its width and takes the height from the
            // ratio. For example, a 200-high, 100-wide control and a 50x100 image (ratio 0.5) give
            // a 100-wide, 50-high bitmap.
            if (controlHeight > controlWidth)
            {
                height = System.Convert.ToInt32(width * aspectRatio);
            }
            else
            {
                // Otherwise the control height is kept and the width becomes height / ratio. For
                // example, a 100-high control and a 200x100 image (ratio 2) give a width of 50.
                width = System.Convert.ToInt32((double)controlHeight / aspectRatio);
            }
                      
            return new Bitmap(inImage, width, height);
        }
    };
}
