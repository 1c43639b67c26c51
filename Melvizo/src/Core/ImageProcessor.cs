using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
namespace Melvizo.Core
{
    /// <summary>
    /// Image resizing, cropping and compression helpers
    /// </summary>
    class ImageProcessor
    {
        /// <summary>
        /// Resized the bitmap.
        /// </summary>
        /// <param name="originalBitmap">Original bitmap.</param>
        /// <param name="requiredHeight">Required height.</param>
        /// <param name="requiredWidth">Required width.</param>
        public static Bitmap ResizeBitmap(Bitmap originalBitmap, int requiredHeight, int requiredWidth)
        {
            // The result is indexed as {height, width}, so array[1] is the new width and array[0]
            // the new height.
            int[] array = WorkDimensions(originalBitmap.Height, originalBitmap.Width, requiredHeight, requiredWidth);
            Bitmap Bmp = new Bitmap(array[1], array[0]);
            // Copies the source DPI so the resized image keeps the same physical size metadata.
            // Mono's GDI+ gives 0 DPI for a bitmap made in memory and refuses 0 in SetResolution,
            // so such an image leaves the new bitmap's own resolution, as in Crop.
            if (originalBitmap.HorizontalResolution > 0 && originalBitmap.VerticalResolution > 0)
            {
                Bmp.SetResolution(originalBitmap.HorizontalResolution, originalBitmap.VerticalResolution);
            }
            Graphics graphics = Graphics.FromImage(Bmp);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.DrawImage(originalBitmap, 0, 0, Bmp.Width, Bmp.Height);
            graphics.Dispose();
            // This disposes the caller's bitmap, so callers must not use originalBitmap after this
            // call.
            originalBitmap.Dispose();
            return Bmp;
        }
        /// <summary>
        /// Gets the image codec info.
        /// </summary>
        /// <returns>The image codec info.</returns>
        /// <param name="format">Format.</param>
        private static ImageCodecInfo GetImageCodecInfo(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
        /// <summary>
        /// Compresses and save image.
        /// </summary>
        /// <param name="imageToSave">Image to save.</param>
        /// <param name="savePath">Save path.</param>
        /// <param name="imageFormat">Image format.</param>
        /// <param name="quality">Quality.</param>
        public static void CompressAndSaveImage(Image imageToSave, string savePath, ImageFormat imageFormat, int quality)
        {
            EncoderParameters CodecParameter = new EncoderParameters();
            // Quality is passed to the encoder as a long. Only encoders that honour the Quality
            // parameter, such as JPEG, use it.
            CodecParameter.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ((long)quality));
            ImageCodecInfo CodecInfo = GetImageCodecInfo(imageFormat);
            imageToSave.Save(savePath, CodecInfo, CodecParameter);
            // The caller's image is disposed after saving, so it must not be used afterwards.
            imageToSave.Dispose();
        }
        /// <summary>
        /// Workdimensions the specified originalHeight, originalWidth, requiredHeight and requiredWidth.
        /// </summary>
        /// <returns>The dimensions.</returns>
        /// <param name="originalHeight">Original height.</param>
        /// <param name="originalWidth">Original width.</param>
        /// <param name="requiredHeight">Required height.</param>
        /// <param name="requiredWidth">Required width.</param>
        private static int[] WorkDimensions(int originalHeight, int originalWidth, int requiredHeight, int requiredWidth)
        {
            int height = 0;
            int width = 0;
            height = requiredHeight;
            width = requiredWidth;
            int oheight = originalHeight;
            int owidth = originalWidth;
            double resizedAspectRatio = 0;
            if (originalHeight > height)
            {
                // The first step compares the original height against the required height and, if
                // it is larger, scales both sides so the height equals requiredHeight. Example: 800
                // high by 600 wide with required 400 high by 300 wide gives a ratio of 0.5, then
                // 400 by 300.
                resizedAspectRatio = double.Parse(((double)height / (double)originalHeight).ToString());
                oheight = height;
                // The decimal cast truncates, so fractional pixels are dropped.
                owidth = (int)((decimal)originalWidth * (decimal)resizedAspectRatio);
            }
            // The second step runs on the width left by the first step. If that width is at least
            // requiredWidth, the width becomes requiredWidth and the height is rescaled from the
            // original height.
            if (owidth >= width)
            {
                resizedAspectRatio = double.Parse(((double)width / (double)originalWidth).ToString());
                owidth = width;
                oheight = (int)(originalHeight * resizedAspectRatio);
            }
            return new int[] { oheight, owidth };
        }
        /// <summary>
        /// Crop the specified OriginalImage with Width ,Height, X, Y vector
        /// </summary>
        /// <returns>The crop.</returns>
        /// <param name="OriginalImage">Original image.</param>
        /// <param name="Width">Width.</param>
        /// <param name="Height">Height.</param>
        /// <param name="X">The x coordinate.</param>
        /// <param name="Y">The y coordinate.</param>
        public static Bitmap Crop(Image OriginalImage, int Width, int Height, int X, int Y)
        {
            Bitmap Bitmap = new Bitmap(Width, Height);
            // Mono's GDI+ gives 0 DPI for a bitmap copied in memory and refuses 0 in SetResolution,
            // so such an image leaves the new bitmap's own resolution.
            if (OriginalImage.HorizontalResolution > 0 && OriginalImage.VerticalResolution > 0)
            {
                Bitmap.SetResolution(OriginalImage.HorizontalResolution, OriginalImage.VerticalResolution);
            }
            using (Graphics Graphics = Graphics.FromImage(Bitmap))
            {
                Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Copies the Width by Height block starting at (X, Y) in the source to the origin
                // of the new bitmap. Parts outside the source stay transparent.
                Graphics.DrawImage(OriginalImage, new Rectangle(0, 0, Width, Height), X, Y, Width, Height, GraphicsUnit.Pixel);
                return Bitmap;
            }
        }
        /// <summary>
        /// Resizeds the image.
        /// </summary>
        /// <returns>The image.</returns>
        /// <param name="imgToResize">Image to resize.</param>
        /// <param name="size">Size.</param>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;
            var nPercent = 0.0f;
            var nPercentw = 0.0f;
            var nPercenth = 0.0f;
            nPercentw = (float)size.Width / sourceWidth;
            nPercenth = (float)size.Height / sourceHeight;
            // Takes the smaller ratio so the result fits inside size without distortion. Example:
            // 800 by 600 into 400 by 400 gives ratios 0.5 and about 0.667, so 0.5 is used and the
            // result is 400 by 300.
            if (nPercenth < nPercentw)
                nPercent = nPercenth;
            else
                nPercent = nPercentw;
            // The int casts truncate. A ratio small enough to give 0 makes the Bitmap constructor
            // throw.
            var destWidth = (int)(sourceWidth * nPercent);
            var destHeight = (int)(sourceHeight * nPercent);
            var b = new Bitmap(destWidth, destHeight);
            var g = Graphics.FromImage(b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            // Unlike ResizeBitmap, this leaves imgToResize undisposed, so the caller still owns
            // it.
            return b;
        }
    }
}
