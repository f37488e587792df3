using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;

namespace IXVONO.PhotoController
{
    /// <summary>
    /// PhotoController Controller
    /// </summary>
    public sealed class Controller : IDisposable
    {
        /// <summary>
        /// Gets the width of current image.
        /// </summary>
        /// <value>An integer value indicates the width of current image.</value>
        public int Width
        {
            get
            {
                checkDispose();
                // A controller built with the parameterless constructor has no image until
                // LoadImage succeeds. Reading the size before then throws rather than returning
                // zero.
                if (oldImage == null)
                {
                    throw new PhotoControllerException("There is no loaded Image ");
                }
                return oldImage.Width;
            }
        }

        /// <summary>
        /// Gets the height of current image.
        /// </summary>
        /// <value>An integer value indicates the height of current image.</value>
        public int Height
        {
            get
            {
                checkDispose();
                if (oldImage == null)
                {
                    throw new PhotoControllerException("There is no loaded Image ");
                }
                return oldImage.Height;
            }
        }

        /// <summary>
        /// Gets the image
        /// </summary>
        /// <value>new instance <see cref="Image"/>.</value>
        public Image Image
        {
            get
            {
                checkDispose();
                // Each read returns a fresh clone, so the caller owns it and must dispose it.
                // Later edits never change an image already handed out.
                return (Image)oldImage.Clone();
            }
        }

        /// <summary>
        /// These five render settings are copied onto every Graphics object an edit creates (see
        /// InitGraphics). A change applies from the next operation on; images already produced keep
        /// the old settings.
        /// </summary>
        System.Drawing.Drawing2D.InterpolationMode _InterpolationMode =
          InterpolationMode.HighQualityBilinear;
        /// <summary>
        /// Gets or sets the interpolation mode.
        /// </summary>
        /// <value>The interpolation mode.</value>
        public InterpolationMode InterpolationMode
        {
            get { return _InterpolationMode; }
            set { _InterpolationMode = value; }
        }

        SmoothingMode _SmoothingMode = SmoothingMode.None;
        /// <summary>
        /// Gets or sets the smoothing mode.
        /// </summary>
        /// <value>The smoothing mode.</value>
        public SmoothingMode SmoothingMode
        {
            get { return _SmoothingMode; }
            set { _SmoothingMode = value; }
        }

        /// <summary>
        /// SourceCopy makes drawn pixels, alpha included, replace the destination rather than blend
        /// with it.
        /// </summary>
        CompositingMode _CompositingMode = CompositingMode.SourceCopy;
        /// <summary>
        /// Gets or sets the composition mode.
        /// </summary>
        /// <value>The composition mode.</value>
        public CompositingMode CompositingMode
        {
            get { return _CompositingMode; }
            set { _CompositingMode = value; }
        }

        CompositingQuality _CompositingQuality = CompositingQuality.HighQuality;
        /// <summary>
        /// Gets or sets the composition quality.
        /// </summary>
        /// <value>The composition quality.</value>
        public CompositingQuality CompositingQuality
        {
            get { return _CompositingQuality; }
            set { _CompositingQuality = value; }
        }

        PixelOffsetMode _PixelOffsetMode = PixelOffsetMode.HighQuality;
        /// <summary>
        /// Gets or sets the pixel offset mode.
        /// </summary>
        /// <value>The pixel offset mode.</value>
        public PixelOffsetMode PixelOffsetMode
        {
            get { return _PixelOffsetMode; }
            set { _PixelOffsetMode = value; }
        }

        /// <summary>
        /// Static, so one flag is shared by every Controller in the process. Each load and Reset
        /// clears it just before InitBitmap, and InitBitmap sets it after stamping.
        /// </summary>
        private static bool writeCopyright = false;
        /// <summary>
        /// oldImage is the working image that every edit replaces; _oldImage is the image as
        /// loaded, kept untouched for Reset.
        /// </summary>
        private Image oldImage;
        private Image _oldImage;
        /// <summary>
        /// This is the pixel format as loaded. It is recorded before InitBitmap may swap in a 32bpp
        /// copy, and the GIF quantizers receive it rather than the working image's current format.
        /// </summary>
        private PixelFormat oldPixelFormat;

        #region ### Constructor ###
        /// <summary>
        /// Initializes a new instance of the Controller class.
        /// </summary>
        /// <param name="image">The specified Image object.</param>
        public Controller(Image image)
        {
            // Rejected here with ArgumentNullException; LoadImage itself would report a null image
            // as a PhotoControllerException.
            if (image == null) throw new ArgumentNullException("image", "Image is null!");
            LoadImage(image);
        }

        /// <summary>
        /// Initializes a new instance of the Controller class.
        /// </summary>
        /// <param name="filename">The filename of the specified Image object.</param>
        public Controller(string filename)
        {
            this.LoadImage(filename);
        }

        /// <summary>
        /// Initializes a new instance of the Controller class.
        /// </summary>
        /// <param name="stream">The specified stream that contains image.</param>
        public Controller(Stream stream)
        {
            this.LoadImage(stream);
        }

        /// <summary>
        /// Initializes a new instance of the Controller class.Defoult constructor.
        /// </summary>
        public Controller()
        {
        }
        #endregion

        #region ### IDisposable members ###
        private bool disposed = false;

        /// <summary>
        /// Disposes the PhotoController object and release the resources.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose call does nothing. Afterwards every member that calls checkDispose
            // throws ObjectDisposedException.
            if (!disposed)
            {
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
                if (_oldImage != null)
                {
                    _oldImage.Dispose();
                }
                disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        private void checkDispose()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("PhotoController is already disposed");
            }
        }
        #endregion

        #region ### Methods ###
        #region ### help methods ###
        /// <summary>
        /// Linear search by exact, case-sensitive MIME match. Returns null when no installed
        /// encoder has that type.
        /// </summary>
        private ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Only the four TIFF-style schemes map to their own encoder values. Every other
        /// CompressionType, the GIF ones included, becomes CompressionNone.
        /// </summary>
        private void CompressionTypeToEncoderValue(CompressionType compressionType, out EncoderValue ev)
        {
            switch (compressionType)
            {
                case CompressionType.CompressionCCITT3:
                    ev = EncoderValue.CompressionCCITT3;
                    break;
                case CompressionType.CompressionCCITT4:
                    ev = EncoderValue.CompressionCCITT4;
                    break;
                case CompressionType.CompressionLZW:
                    ev = EncoderValue.CompressionLZW;
                    break;
                case CompressionType.CompressionRle:
                    ev = EncoderValue.CompressionRle;
                    break;
                default:
                    ev = EncoderValue.CompressionNone;
                    break;
            }
        }

        #region ==== image Rect ====
        private System.Drawing.Rectangle imageRect()
        {
            return new Rectangle(0, 0, oldImage.Width, oldImage.Height);
        }
        #endregion

        #region ====　Init Gx ====
        /// <summary>
        /// Passed by ref, but only its properties are set; the caller keeps the same Graphics
        /// object.
        /// </summary>
        private void InitGraphics(ref Graphics gx)
        {
            gx.PixelOffsetMode = this.PixelOffsetMode;
            gx.SmoothingMode = this.SmoothingMode;
            gx.CompositingMode = this.CompositingMode;
            gx.CompositingQuality = this.CompositingQuality;
            gx.InterpolationMode = this.InterpolationMode;
        }
        #endregion

        #region ==== Create Bitmap ===
        private void InitBitmap()
        {
            // A negative VersionId marks an unlicensed copy. The mark is drawn at most once per
            // load because writeCopyright is set afterwards.
            if (Version.VersionId < 0 && !writeCopyright)  //未授权用户
            {
                Bitmap newBitmap = this.CopyImage();
                Graphics gx1 = Graphics.FromImage(newBitmap);
                GraphicsPath gp = new GraphicsPath();
                String CopyrightString = "PhotoController Trial";
                int emSize1 = 48;
                Font font = new Font(FontFamily.GenericSansSerif, emSize1, FontStyle.Regular, GraphicsUnit.World);
                SizeF stringSize1 = gx1.MeasureString(CopyrightString, font);

                // The font starts at 48 world units and shrinks by 2 while the text is wider or
                // taller than half the image. counter caps this at 10 steps, so the smallest size
                // reached is 28 and the emSize1 > 10 test never ends the loop first. On small
                // images the mark can still exceed half the image.
                int counter = 10;
                while ((stringSize1.Width > this.Width / 2 || stringSize1.Height > this.Height / 2) && counter > 0 && emSize1 > 10)
                {
                    emSize1 -= 2;
                    font.Dispose();
                    font = new Font(FontFamily.GenericSansSerif, emSize1, FontStyle.Regular, GraphicsUnit.World);
                    stringSize1 = gx1.MeasureString(CopyrightString, font);
                    counter--;
                }

                StringFormat drawFormat1 = new StringFormat();
                drawFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
                // Centred using the size measured with the final font: a 300x80 text on an 800x600
                // image starts at (250, 260).
                gp.AddString(CopyrightString, font.FontFamily, (int)font.Style, emSize1, new PointF(((this.Width / 2) - (stringSize1.Width / 2)), ((this.Height / 2) - (stringSize1.Height / 2))), drawFormat1);

                Random rand1 = new Random();
                // Three-argument FromArgb gives an opaque colour. Next(255) yields 0 to 254 per
                // channel, so the colour differs from stamp to stamp.
                SolidBrush sb1 = new SolidBrush(Color.FromArgb(rand1.Next(255), rand1.Next(255), rand1.Next(255)));
                gx1.FillPath(sb1, gp);
                gx1.Dispose();
                gp.Dispose();
                font.Dispose();

                writeCopyright = true;
                // Only oldImage is stamped, so _oldImage stays unmarked and Reset stamps again
                // from a clean copy. The unstamped working image is released first.
                oldImage.Dispose();
                oldImage = (Image)newBitmap.Clone();
                newBitmap.Dispose();
            }
        }

        private Bitmap CopyImage()
        {
            Bitmap myBitmap;
            // Graphics.FromImage cannot draw on indexed pixel formats, so 1, 4 and 8 bit palette
            // images are promoted to 32bpp ARGB. All other formats are kept.
            if (oldImage.PixelFormat == PixelFormat.Indexed ||
                oldImage.PixelFormat == PixelFormat.Format1bppIndexed ||
                oldImage.PixelFormat == PixelFormat.Format4bppIndexed ||
                oldImage.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                myBitmap = new Bitmap(oldImage.Width, oldImage.Height, PixelFormat.Format32bppArgb);
            }
            else
            {
                myBitmap = new Bitmap(oldImage.Width, oldImage.Height, oldImage.PixelFormat);
            }
            // Copying the resolution lets DrawImageUnscaled, which sizes by physical dimensions,
            // draw the source at one pixel per pixel. A source that reads 0 dpi (libgdiplus gives
            // this to new bitmaps and to files that state none) gets 96 dpi, as GDI+ gives it.
            if (oldImage.HorizontalResolution == 0 || oldImage.VerticalResolution == 0)
                myBitmap.SetResolution(96, 96);
            else
                myBitmap.SetResolution(oldImage.HorizontalResolution, oldImage.VerticalResolution);
            Graphics myGx = Graphics.FromImage(myBitmap);
            this.InitGraphics(ref myGx);
            myGx.DrawImageUnscaled(oldImage, new Point(0, 0));
            myGx.Dispose();
            return myBitmap;
        }

        /// <summary>
        /// Returns a blank bitmap of the given size, with the same format rule and resolution as
        /// CopyImage. Callers draw into it themselves.
        /// </summary>
        private Bitmap BuildSameImage(int width, int height)
        {
            Bitmap myBitmap;
            if (oldImage.PixelFormat == PixelFormat.Indexed ||
                oldImage.PixelFormat == PixelFormat.Format1bppIndexed ||
                oldImage.PixelFormat == PixelFormat.Format4bppIndexed ||
                oldImage.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                myBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            }
            else
            {
                myBitmap = new Bitmap(width, height, oldImage.PixelFormat);
            }
            myBitmap.SetResolution(oldImage.HorizontalResolution, oldImage.VerticalResolution);
            return myBitmap;
        }
        #endregion
        #endregion

        #region ### Load Image ###
        /// <summary>
        /// Loads the image from the source Image object.
        /// </summary>
        /// <param name="image">The source Image object.</param>
        public void LoadImage(Image image)
        {
            if (image == null)
            {
                throw new PhotoControllerException("The input Image object is null!");
            }
            checkDispose();
            // Any failure, a bad image included, surfaces as PhotoControllerException carrying
            // only the inner message.
            try
            {
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }

                if (_oldImage != null)
                {
                    _oldImage.Dispose();
                }
                // Two clones let the caller keep ownership of image and dispose it after this
                // returns.
                oldImage = (Image)image.Clone();
                _oldImage = (Image)image.Clone();
                writeCopyright = false;
                // Captured before InitBitmap, which can replace oldImage with a stamped 32bpp
                // copy.
                oldPixelFormat = oldImage.PixelFormat;
                this.InitBitmap();
            }
            catch (Exception e)
            {
                throw new PhotoControllerException(e.Message);
            }
        }

        /// <summary>
        /// Loads the image from the file.
        /// </summary>
        /// <param name="filename">The source filename that contains the image.</param>
        public void LoadImage(string filename)
        {
            checkDispose();
            // Checked up front so a missing file gets its own message rather than the inner
            // exception's text.
            if (!System.IO.File.Exists(filename))
            {
                throw new PhotoControllerException("Can not find the specified file " + filename);
            }
            try
            {
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
                if (_oldImage != null)
                {
                    _oldImage.Dispose();
                }
                // Image.FromFile keeps the file open while the image lives. Both copies hold it
                // until the next load or Dispose, so Save to the same path cannot delete it until
                // then.
                oldImage = Image.FromFile(filename);
                _oldImage = Image.FromFile(filename);
                writeCopyright = false;
                oldPixelFormat = oldImage.PixelFormat;
                this.InitBitmap();
            }
            catch (System.Exception e)
            {
                throw new PhotoControllerException(e.Message);
            }
        }

        /// <summary>
        /// Loads the image from the specified stream. 
        /// </summary>
        /// <param name="stream">The source stream.</param>
        public void LoadImage(System.IO.Stream stream)
        {
            if (stream == null)
            {
                throw new PhotoControllerException("The input stream is null");
            }
            checkDispose(); try
            {
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
                if (_oldImage != null)
                {
                    _oldImage.Dispose();
                }
                // Images from Image.FromStream need their stream kept open for their whole
                // lifetime, so the caller must not close it while this controller holds them. The
                // stream is decoded once; a second decode would start where the first one stopped.
                oldImage = Image.FromStream(stream);
                _oldImage = (Image)oldImage.Clone();
                writeCopyright = false;
                oldPixelFormat = oldImage.PixelFormat;
                this.InitBitmap();
            }
            catch (System.Exception e)
            {
                throw new PhotoControllerException(e.Message);
            }
        }

        /// <summary>
        /// Clear the edition of image editor.
        /// </summary>
        public void Reset()
        {
            // Both images are null only before the first load.
            if (oldImage == null || _oldImage == null)
            {
                throw new PhotoControllerException("This Controller object doesn't load any image yet");
            }
            checkDispose();
            // Discards all edits: the working image becomes a fresh clone of the loaded one, and
            // the trial mark is applied again.
            oldImage.Dispose();
            oldImage = (Image)_oldImage.Clone();
            writeCopyright = false;
            this.InitBitmap();
        }
        #endregion

        #region ### Resize ###
        /// <summary>
        /// Scales the image which maximum width and height may be specified .
        /// </summary>
        /// <param name="width">The maximum width of resized image.</param>
        /// <param name="height">The maximum height of resized image.</param>
        /// <returns>a new <see cref="Image"/> object on which resize has been done.</returns>
        public Image Scale(int width, int height)
        {
            // width and height form a bounding box, and the result keeps the aspect ratio. Sizes
            // are first turned into inches by the resolution, then scaled by whichever factor fits
            // both sides. Example: 800x600 at 96 dpi is 8.33x6.25 in; in a 400x400 box the factor
            // is min(48, 64) = 48, giving 400x300.
            Rectangle bounds = new Rectangle(0, 0, width, height);
            SizeF newSize = new SizeF(oldImage.Width / oldImage.HorizontalResolution,
             oldImage.Height / oldImage.VerticalResolution);
            float fScalingFactor = Math.Min(bounds.Width / newSize.Width, bounds.Height / newSize.Height);
            newSize.Width *= fScalingFactor;
            newSize.Height *= fScalingFactor;
            // Casting truncates, so a side can come out one pixel short of the box.
            return Resize((int)newSize.Width, (int)newSize.Height);
        }

        /// <summary>
        /// Resizes the image to the specified size.
        /// </summary>
        /// <param name="newSize">The new size of image.</param>
        /// <returns>a new <see cref="Image"/> object on which resize has been done.</returns>
        public Image Resize(System.Drawing.Size newSize)
        {
            return Resize(newSize.Width, newSize.Height);
        }

        /// <summary>
        /// Resizes the image to the specified width and height.
        /// </summary>
        /// <param name="width">The new width of image.</param>
        /// <param name="height">The new height of image.</param>
        /// <returns>a new <see cref="Image"/> object  on which resize has been done.</returns>
        public Image Resize(int width, int height)
        {
            checkDispose();
            if (width <= 0 || height <= 0)
            {
                throw new PhotoControllerException("The new size of image is too small!");
            }
            // Each edit draws into a new bitmap, stores a clone as the working image and returns
            // another clone. The working image is therefore never shared with the caller.
            Bitmap newBitmap = this.BuildSameImage(width, height);
            Graphics gx1 = Graphics.FromImage(newBitmap);
            this.InitGraphics(ref gx1);
            // The whole source rectangle is stretched to the new size, so a different aspect ratio
            // distorts the picture.
            gx1.DrawImage(oldImage, new Rectangle(0, 0, width, height), imageRect(), GraphicsUnit.Pixel);//重新绘制图片 
            oldImage.Dispose();
            oldImage = (Image)newBitmap.Clone();
            gx1.Dispose();
            newBitmap.Dispose();
            return (Image)oldImage.Clone();
        }

        /// <summary>
        /// Resizes the image to the specified percent.
        /// </summary>
        /// <param name="percent">The desired percent to resize.</param>
        /// <returns>a new <see cref="Image"/> object  on which resize has been done.</returns>
        public Image Resize(float percent)
        {
            // percent is a factor, not a percentage: 0.5 halves each side and 2 doubles it.
            if (percent <= 0)
            {
                throw new PhotoControllerException("The percent must be larger than 0!");
            }
            // Convert.ToInt32 rounds half to even: 0.5 × 601 = 300.5 gives 300, and 0.5 × 603 =
            // 301.5 gives 302. A tiny factor can round a side to 0, which Resize rejects.
            int finalW = System.Convert.ToInt32(this.Width * percent);
            int finalH = System.Convert.ToInt32(this.Height * percent);
            return Resize(finalW, finalH);
        }
        #endregion

        #region ### Rotate ###
        /// <summary>
        /// Rotate the image on specified angle.
        /// </summary>
        /// <param name="angle">The angle will be rotated.</param>
        /// <returns>a new <see cref="Image"/> object  on which rotate has been done.</returns>
        public Image Rotate(float angle)
        {
            // Corners of the larger canvas not covered by the image stay transparent.
            return this.Rotate(angle, Color.Transparent);
        }

        /// <summary>
        /// Rotate the image on specified angle.
        /// </summary>
        /// <param name="angle">The angle will be rotated.</param>
        /// <param name="background">The color of background image.</param>
        /// <returns>a new <see cref="Image"/> object  on which rotate has been done.</returns>
        public Image Rotate(float angle, Color background)
        {
            checkDispose();
            //Normalize angles to [00-360] 
            if (angle > 360)
            {
                angle %= 360;
            }
            else if (angle < 0)
            {
                angle = (angle % 360 + 360) % 360;
            }

            if (angle == 0)
            {
                return (Image)oldImage.Clone();
            }

            // Right angles use RotateFlip in place. Pixels stay exact, width and height swap, and
            // no background is filled, so the background argument plays no part.
            if (angle == 90)
            {
                //顺时针旋转90度
                oldImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                return (Image)oldImage.Clone();
            }
            else if (angle == 180)
            {
                //顺时针旋转180度
                oldImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                return (Image)oldImage.Clone();
            }
            else if (angle == 270)
            {
                //顺时针旋转270度
                oldImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                return (Image)oldImage.Clone();
            }

            int width = Width;
            int height = Height;

            // c is the sine and d the cosine of the angle, converted from degrees.
            double c = Math.Sin(angle * Math.PI / 180);
            double d = Math.Cos(angle * Math.PI / 180);

            // w is the rotated height and h the rotated width, which is why BuildSameImage gets
            // (h, w). Example: 200x100 at 30° (sin 0.5, cos 0.866) gives w = 100 + 86.6 → 187 and
            // h = 173.2 + 50 → 223, a 223x187 canvas.
            int w = Convert.ToInt32(Math.Abs(c * width) + Math.Abs(d * height));
            int h = Convert.ToInt32(Math.Abs(d * width) + Math.Abs(c * height));

            Bitmap newBitmap = this.BuildSameImage(h, w);
            Graphics gx1 = Graphics.FromImage(newBitmap);
            this.InitGraphics(ref gx1);
            // Fills the whole canvas first. With SourceCopy the rotated image overwrites it only
            // where it is drawn, so the corners keep this colour.
            gx1.Clear(background);
            int x, y;

            // The rotation is about the canvas origin, so each quadrant needs a translation that
            // pulls the corner swung into negative coordinates back inside. For 30° on 200x100: x
            // = 223 - 173 = 50, which is the height times sin 30°.
            if (angle < 90 && angle > 0)
            {  // bottom left clipped 
                x = h - (int)Math.Abs(width * d);
                y = 0;
                gx1.Transform = new Matrix(1, 0, 0, 1, x, y);      //设置图像变换    

            }
            else if (angle > 90 && angle < 180)
            {
                //  bottom left clipped 
                x = h;
                y = w - (int)Math.Abs(width * c);
                gx1.Transform = new Matrix(1, 0, 0, 1, x, y);      //设置图像变换   

            }
            else if (angle > 180 & angle < 270)
            {    // Top left clipped 
                x = h - (int)Math.Abs(height * c);
                y = w;
                gx1.Transform = new Matrix(1, 0, 0, 1, x, y);      //设置图像变换  

            }
            else if (angle > 270 & angle < 360)
            {   // bottom right clipped 
                x = 0;
                y = w - (int)Math.Abs(height * d);
                gx1.Transform = new Matrix(1, 0, 0, 1, x, y);      //设置图像变换  
            }
            // RotateTransform prepends, so points are rotated first and then moved by the
            // translation set above. Positive angles turn clockwise because y grows downward.
            gx1.RotateTransform(angle);
            // Draws at the original pixel size; the canvas was sized to hold all four rotated
            // corners.
            gx1.DrawImageUnscaled(oldImage, 0, 0, width, height);
            gx1.Transform.Dispose();
            gx1.Dispose();
            oldImage.Dispose();
            oldImage = (Image)newBitmap.Clone();
            newBitmap.Dispose();
            return (Image)oldImage.Clone();
        }
        #endregion

        #region ### Flip ###
        /// <summary>
        /// Flips the image according to the specified flag.
        /// </summary>
        /// <param name="flipFlag">The flip flag.
        /// FlipHorizontal: Horizontal flips the image vertically.
        /// FlipVertical:Vertical flips the image horizontaly. 
        /// FlipBoth: Horizontal and vertical flips.
        /// </param> 
        /// <returns>a new <see cref="Image"/> object  on which flip has been done.</returns>
        public Image Flip(FlipFlags flipFlag)
        {
            checkDispose();
            // RotateNoneFlipX mirrors left to right. Rotate180FlipX equals a top-to-bottom mirror,
            // and Rotate180FlipNone mirrors both ways. Any other flag leaves the image as it is
            // but still returns a copy.
            RotateFlipType rtf = RotateFlipType.RotateNoneFlipNone;
            if (flipFlag == FlipFlags.FlipHorizontal)
            {
                rtf = RotateFlipType.RotateNoneFlipX;
            }
            else if (flipFlag == FlipFlags.FlipVertical)
            {
                rtf = RotateFlipType.Rotate180FlipX;
            }
            else if (flipFlag == FlipFlags.FlipBoth)
            {
                rtf = RotateFlipType.Rotate180FlipNone;
            }
            // RotateFlip changes the working image in place; no new bitmap is made.
            oldImage.RotateFlip(rtf);
            return (Image)oldImage.Clone();
        }
        #endregion

        #region ### Crop ###
        /// <summary>
        /// Crops image from startpoint(x1,y1) to endpoint(x2,y2).
        /// </summary>
        /// <param name="x1">The x position of start point of cropping region.</param>
        /// <param name="y1">The y position of start point of cropping region.</param>
        /// <param name="x2">The x position of end point of cropping region.</param>
        /// <param name="y2">The y position of end point of cropping region.</param> 
        /// <returns>a new <see cref="Image"/> object  on which crop has been done .</returns>
        public Image Crop(int x1, int y1, int x2, int y2)
        {
            checkDispose();
            if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0)
            {
                throw new PhotoControllerException("Parameters must be larger than 0!");
            }
            // (x2, y2) is exclusive: (10, 10) to (110, 60) yields a 100x50 image. Any part of the
            // rectangle lying outside the source stays blank.
            int width = x2 - x1;
            int height = y2 - y1;
            if (width <= 0 || height <= 0)
            {
                throw new PhotoControllerException("The specified width or height of cropping image is less than zero!");
            }
            Bitmap newBitmap = this.BuildSameImage(width, height);
            Graphics gx1 = Graphics.FromImage(newBitmap);
            this.InitGraphics(ref gx1);
            Rectangle rectDestination = new Rectangle(0, 0, width, height);
            gx1.DrawImage(oldImage, rectDestination, x1, y1, width, height, GraphicsUnit.Pixel);
            oldImage.Dispose();
            oldImage = (Image)newBitmap.Clone();
            gx1.Dispose();
            newBitmap.Dispose();
            return (Image)oldImage.Clone();
        }

        /// <summary>
        /// Crops image from startpoint(x1,y1) to endpoint(x2,y2).
        /// </summary>
        /// <param name="ptBeg">The Point structure that represents start point of cropping region.</param>
        /// <param name="ptEnd">The Point structure that represents end point of cropping region.</param>
        /// <returns>a new <see cref="Image"/> object  on which crop has been done .</returns>
        public Image Crop(Point ptBeg, Point ptEnd)
        {
            return Crop(ptBeg.X, ptBeg.Y, ptEnd.X, ptEnd.Y);
        }
        #endregion

        #region ### CanvasSize ###
        /// <summary>
        /// Sets the image canvas size on the image.
        /// </summary>
        /// <param name="width">The new width of the canvas.</param>
        /// <param name="height">The new height of the canvas.</param>
        /// <param name="anchor">The anchor of canvas.<see cref="AnchorType"/>.</param>
        /// <param name="background">The background color of the new canvas.</param>
        /// <returns>a new <see cref="Image"/> object  on which canvas size has been done .</returns>
        public Image CanvasSize(int width, int height, AnchorType anchor, Color background)
        {
            checkDispose();
            if (width <= 0 || height <= 0)
            {
                throw new PhotoControllerException("Canvas size must be larger than zero!");
            }
            // The source keeps its size unscaled: growing the canvas adds background, shrinking it
            // cuts the picture.
            Bitmap newBitmap = this.BuildSameImage(width, height);
            Graphics gx = Graphics.FromImage(newBitmap);
            gx.Clear(background);
            this.InitGraphics(ref gx);
            DrawImageOnCanvas(anchor, gx, height, width);

            oldImage.Dispose();
            oldImage = (Image)newBitmap.Clone();
            gx.Dispose();
            newBitmap.Dispose();
            return (Image)oldImage.Clone();
        }

        /// <summary>
        /// Sets the image canvas size on the image.
        /// </summary>
        /// <param name="width">The new width of the canvas.</param>
        /// <param name="height">The new height of the canvas.</param>
        /// <param name="x">The x position of canvas on it's previous size.</param>
        /// <param name="y">The x position of canvas on it's previous size.</param>
        /// <param name="background">The background color of the new canvas.</param>
        /// <returns>a new <see cref="Image"/> object  on which canvas size has been done .</returns>
        public Image CanvasSize(int width, int height, int x, int y, Color background)
        {
            checkDispose();
            if (width <= 0 || height <= 0)
            {
                throw new PhotoControllerException("Canvas size must be larger than zero!");
            }
            Bitmap newBitmap = this.BuildSameImage(width, height);
            Graphics gx = Graphics.FromImage(newBitmap);
            gx.Clear(background);
            this.InitGraphics(ref gx);
            // (x, y) is where the old top-left corner lands on the new canvas; negative values cut
            // off the left or top.
            gx.DrawImage(oldImage, x, y, imageRect(), GraphicsUnit.Pixel);
            oldImage.Dispose();
            oldImage = (Image)newBitmap.Clone();
            gx.Dispose();
            newBitmap.Dispose();
            return (Image)oldImage.Clone();
        }

        /// <summary>
        /// For each anchor, an axis where the canvas is larger gets an offset into the canvas
        /// (pConverted). An axis where it is smaller gets an offset into the source (rectSrc), so
        /// the kept part lines up with the anchor. The parameters come in the order height, width.
        /// </summary>
        private void DrawImageOnCanvas(AnchorType anchor, Graphics g, int height, int width)
        {
            Point pConverted = new Point(0, 0);
            Rectangle rectSrc = imageRect();
            switch (anchor)
            {
                // Example: a 400-wide image on a 600-wide canvas is drawn at x = 300 - 200 = 100.
                // On a 300-wide canvas the source starts at x = 200 - 150 = 50. Each half is
                // divided separately, so odd sizes can land one pixel off.
                case AnchorType.TopCenter:
                    if (width > Width)
                        pConverted = new Point(width / 2 - Width / 2, 0);
                    else
                        rectSrc = new Rectangle(new Point(Width / 2 - width / 2, 0), new Size(width, Height));
                    break;

                case AnchorType.TopRight:
                    if (width > Width)
                        pConverted = new Point(width - Width, 0);
                    else
                        rectSrc = new Rectangle(new Point(Width - width, 0), new Size(width, height));
                    break;

                case AnchorType.MiddleLeft:
                    if (width > Width)
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height / 2 - Height / 2);
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(0, Height / 2 - height / 2), new Size(Width, height));
                        }
                    }
                    else
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height / 2 - Height / 2);
                            rectSrc = new Rectangle(new Point(0, 0), new Size(width, Height));
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(0, Height / 2 - height / 2), new Size(width, Height));
                        }
                    }

                    break;

                case AnchorType.MiddleCenter:
                    if (width > Width)
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(width / 2 - Width / 2, height / 2 - Height / 2);
                        }
                        else
                        {
                            pConverted = new Point(width / 2 - Width / 2, 0);
                            rectSrc = new Rectangle(new Point(0, Height / 2 - height / 2), new Size(Width, height));
                        }
                    }
                    else
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height / 2 - Height / 2);
                            rectSrc = new Rectangle(new Point(0, 0), new Size(Width, height));
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(Width / 2 - width / 2, Height / 2 - height / 2), new Size(width, height));
                        }
                    }
                    break;

                case AnchorType.MiddleRight:
                    if (width > Width)
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(width - Width, height / 2 - Height / 2);
                        }
                        else
                        {
                            pConverted = new Point(width - Width, 0);
                            rectSrc = new Rectangle(new Point(0, Height / 2 - height / 2), new Size(Width, height));
                        }
                    }
                    else
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height / 2 - Height / 2);
                            rectSrc = new Rectangle(new Point(Width - width, 0), new Size(width, Height));
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(Width - width, Height / 2 - height / 2), new Size(width, height));
                        }
                    }
                    break;

                case AnchorType.BottomLeft:
                    if (width > Width)
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height - Height);
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(0, Height - height), new Size(Width, height));
                        }
                    }

                    else
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height - Height);
                            rectSrc = new Rectangle(new Point(0, 0), new Size(width, Height));
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(0, Height - height), new Size(width, height));
                        }
                    }
                    break;

                case AnchorType.BottomCenter:
                    if (width > Width)
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(width / 2 - Width / 2, height - Height);
                        }
                        else
                        {
                            pConverted = new Point(width / 2 - Width / 2, 0);
                            rectSrc = new Rectangle(new Point(0, Height - height), new Size(Width, height));
                        }
                    }

                    else
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height - Height);
                            rectSrc = new Rectangle(new Point(Width / 2 - width / 2, 0), new Size(width, Height));
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(Width / 2 - width / 2, Height - height), new Size(width, height));
                        }
                    }
                    break;

                case AnchorType.BottomRight:
                    if (width > Width)
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(width - Width, height - Height);
                        }
                        else
                        {
                            pConverted = new Point(width - Width, 0);
                            rectSrc = new Rectangle(new Point(0, Height - height), new Size(Width, height));
                        }
                    }

                    else
                    {
                        if (height > Height)
                        {
                            pConverted = new Point(0, height - Height);
                            rectSrc = new Rectangle(new Point(Width - width, 0), new Size(width, Height));
                        }
                        else
                        {
                            rectSrc = new Rectangle(new Point(Width - width, Height - height), new Size(width, height));
                        }
                    }
                    break;

                // TopLeft needs no offsets: the whole image is drawn at the origin and the canvas
                // clips whatever does not fit.
                case AnchorType.TopLeft:
                default:
                    break;
            }
            // Draws unscaled, using only the part of the source given by rectSrc.
            g.DrawImage(oldImage, pConverted.X, pConverted.Y, rectSrc, GraphicsUnit.Pixel);
        }
        #endregion

        #region ### ColorAdjust ###
        /// <summary>
        /// Adjusts the color of image.
        /// </summary>
        /// <param name="color">The color will be adjusted.</param>
        /// <returns>a new <see cref="Image"/> object  on which color has been adjusted .</returns>
        public Image ColorAdjust(Color color)
        {
            // Each channel is multiplied by its component divided by 255, and alpha is kept.
            // Example: (255, 128, 0) keeps red, scales green by about 0.5 and removes blue.
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;
            float[][] mv = {
						   new float[] {r, 0, 0, 0, 0},
						   new float[] {0, g, 0, 0, 0},
						   new float[] {0, 0, b, 0, 0},
						   new float[] {0, 0, 0, 1, 0},
						   new float[] {0, 0, 0, 0, 1}
						   };
            ColorMatrix cm = new ColorMatrix(mv);
            return ColorAdjust(cm);
        }

        /// <summary>
        /// Adjusts the color of image according to the specified color matrix.
        /// </summary>
        /// <param name="colorMatrix">The specified color matrix.</param>
        /// <returns>a new <see cref="Image"/> object  on which color has been adjusted .</returns>
        public Image ColorAdjust(ColorMatrix colorMatrix)
        {
            checkDispose();
            ImageAttributes imageAttributes = new ImageAttributes();
            // Default applies the matrix to every colour, grays included; the Bitmap scope limits
            // it to bitmap drawing.
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            // Works on a copy, so indexed images are adjusted in 32bpp.
            Bitmap myBitmap = this.CopyImage();
            int bmpWidth = oldImage.Width;
            int bmpHeight = oldImage.Height;
            Graphics graph = Graphics.FromImage(myBitmap);
            this.InitGraphics(ref graph);
            graph.DrawImage(myBitmap, new Rectangle(0, 0, bmpWidth, bmpHeight),
                                  0, 0, bmpWidth, bmpHeight,
                                  GraphicsUnit.Pixel, imageAttributes);
            imageAttributes.Dispose();
            graph.Dispose();
            oldImage.Dispose();
            oldImage = (Image)myBitmap.Clone();
            myBitmap.Dispose();
            return (Image)oldImage.Clone();
        }
        #endregion

        #region ### Save Image ###
        /// <summary>
        /// Saves the image to specified file path.The default format is Jpeg.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        public void Save(string destFileName)
        {
            // Goes through the overload that passes transparent = true, which only the GIF path
            // reads.
            this.Save(destFileName, CompressionType.CompressionNone, 75, PhotoFormat.Jpeg);
        }

        /// <summary>
        /// Saves the image to specified file path with specified Jpeg quality.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        public void Save(string destFileName, int quality)
        {
            if (string.IsNullOrEmpty(destFileName))
            {
                throw new ArgumentNullException("destFileName", "The specified filename is null or empty!");
            }
            System.IO.FileInfo fileInfo = new FileInfo(destFileName);
            string ext = fileInfo.Extension.ToLower();
            // Only these five extensions pass; whichever one is used, the data is encoded with the
            // JPEG codec.
            if (ext != ".jpeg" && ext != ".jpg" && ext != ".tiff" && ext != ".tif" && ext != ".gif")
            {
                throw new PhotoControllerException("The destFileName has a invalid extension.");
            }
            // Deleted here so that a locked file gets the explanatory message. The overload called
            // next also deletes the file if it still exists.
            if (fileInfo.Exists)
            {
                try
                {
                    System.IO.File.Delete(fileInfo.FullName);
                }
                catch
                {
                    throw new PhotoControllerException("Cannot overwrite the file " + fileInfo.FullName + " because it is locked by another instance.");
                }
            }
            this.Save(destFileName, CompressionType.CompressionNone, quality, PhotoFormat.Jpeg, false);
        }

        /// <summary>
        /// Saves the image to specified file path with specified compression type.The default format is Tif.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        /// <param name="compressionType">The compression type <see cref="Compressiontype"/>.</param>
        public void Save(string destFileName, CompressionType compressionType)
        {
            this.Save(destFileName, compressionType, 75, PhotoFormat.Tif, true);
        }

        /// <summary>
        /// Saves the image to specified file path.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        /// <param name="compressionType">The compression type <see cref="Compressiontype"/>.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        /// <param name="photoFormat">The image format.<see cref="PhotoFormat"/></param>
        public void Save(string destFileName, CompressionType compressionType, int quality, PhotoFormat photoFormat)
        {
            Save(destFileName, compressionType, quality, photoFormat, true);
        }

        /// <summary>
        /// Saves the image to specified file path.The defalut image format is GIF.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        /// <param name="compressionType">The compression type <see cref="Compressiontype"/>.Should be GifOctreeQuantizer ,GifAdaptive, GifStandard256 or GifWebSafe</param>
        /// <param name="transparent">If true,the image will be transparented with the transparencyColor.</param>
        /// <param name="transparencyColor">The color that will be transparented</param>
        public void Save(string destFileName, CompressionType compressionType, bool transparent, Color transparencyColor)
        {
            // quality 255 reaches the GIF branch, where only the octree quantizer uses it.
            this.Save(destFileName, compressionType, 255, PhotoFormat.Gif, transparent, transparencyColor);
        }

        /// <summary>
        /// Saves the image to specified file path.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        /// <param name="compressionType">The compression type <see cref="Compressiontype"/>.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        /// <param name="photoFormat">The image format <see cref="PhotoFormat"/>.</param>
        /// <param name="transparent">If true,the image will be transparented with white color.</param>
        public void Save(string destFileName, CompressionType compressionType, int quality, PhotoFormat photoFormat, bool transparent)
        {
            Save(destFileName, compressionType, quality, photoFormat, transparent, Color.Transparent);
        }

        /// <summary>
        /// Saves the image to specified file path.The image format was specified.
        /// </summary>
        /// <param name="destFileName">The specified file path to save.</param>
        /// <param name="compressionType">The compression type <see cref="Compressiontype"/>.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.This property is only valid when save image as format of JPEG</param>
        /// <param name="photoFormat">The image format <see cref="PhotoFormat"/>.</param>
        /// <param name="transparent">If true,the image will be transparented with white color.This property is only valid when the photoFormat is gif</param>
        /// <param name="transparencyColor">The color which will be transparented.This property is only valid when the photoFormat is gif</param>
        public void Save(string destFileName, CompressionType compressionType, int quality, PhotoFormat photoFormat, bool transparent, Color transparencyColor)
        {
            checkDispose();
            // An existing file is deleted before anything is written. An exception from Delete
            // here propagates unwrapped.
            FileInfo fileInfo = new FileInfo(destFileName);
            if (fileInfo.Exists)
            {
                System.IO.File.Delete(fileInfo.FullName);
            }
            System.Drawing.Imaging.Encoder compressionEncoder = System.Drawing.Imaging.Encoder.Compression;
            System.Drawing.Imaging.Encoder qualityEncoder = System.Drawing.Imaging.Encoder.Quality;
            string mimeType = "image/jpeg";
            // Any format not listed keeps the image/jpeg default.
            switch (photoFormat)
            {
                case PhotoFormat.Jpeg:
                    mimeType = "image/jpeg";
                    break;
                case PhotoFormat.Tif:
                    mimeType = "image/tiff";
                    break;
                case PhotoFormat.Gif:
                    // Every GIF branch writes the file itself and returns, so the encoder
                    // parameters below are used only for JPEG and TIFF.
                    if (compressionType == CompressionType.GifOctreeQuantizer)
                    {
                        // Clamped to 2..255 before reaching the quantizer; the GIF convenience
                        // overloads pass 255.
                        if (quality < 2) quality = 2;
                        if (quality > 255) quality = 255;
                        GIFOctreeQuantizer octree = new GIFOctreeQuantizer(quality, 8, transparencyColor);
                        using (Bitmap newImg = octree.Quantize(oldImage, oldPixelFormat))
                        {
                            newImg.Save(destFileName, ImageFormat.Gif);
                        }
                        return;
                    }
                    else if (compressionType == CompressionType.GifWebSafe)
                    {
                        GIFPaletteQuantizer palettizer = new GIFPaletteQuantizer(GIFPaletteQuantizer.GeneratePalette(216), transparent, transparencyColor);
                        using (Bitmap newImg = palettizer.Quantize(oldImage, oldPixelFormat))
                        {
                            newImg.Save(destFileName, ImageFormat.Gif);
                        }
                        return;
                    }
                    else if (compressionType == CompressionType.GifStandard256)
                    {
                        // This branch passes neither transparent nor transparencyColor.
                        GIFPaletteQuantizer palettizer = new GIFPaletteQuantizer(GIFPaletteQuantizer.GeneratePalette(256));
                        using (Bitmap newImg = palettizer.Quantize(oldImage, oldPixelFormat))
                        {
                            newImg.Save(destFileName, ImageFormat.Gif);
                        }
                        return;
                    }
                    else if (compressionType == CompressionType.GifAdaptive)
                    {
                        GIFPaletteQuantizer palettizer = new GIFPaletteQuantizer(GIFPaletteQuantizer.Adaptive(oldImage), transparent, transparencyColor);
                        using (Bitmap newImg = palettizer.Quantize(oldImage, oldPixelFormat))
                        {
                            newImg.Save(destFileName, ImageFormat.Gif);
                        }
                        return;
                    }
                    else
                    {
                        throw new PhotoControllerException(compressionType + " doesnot support to save GIF format.");
                    }
                default:
                    break;
            }

            // CompressionNone is still sent as an explicit compression parameter. Both parameters
            // go to whichever encoder GetEncoderInfo found for the MIME type.
            EncoderValue compressionValue;
            CompressionTypeToEncoderValue(compressionType, out compressionValue);
            ImageCodecInfo CodecInfo = this.GetEncoderInfo(mimeType);
            EncoderParameters EncParams = new EncoderParameters(2);
            EncoderParameter CompParam = new EncoderParameter(compressionEncoder, (long)compressionValue);
            EncParams.Param[0] = CompParam;
            EncoderParameter myEncoderParameter = new EncoderParameter(qualityEncoder, (long)quality);
            EncParams.Param[1] = myEncoderParameter;
            oldImage.Save(destFileName, CodecInfo, EncParams);
            myEncoderParameter.Dispose();
            CompParam.Dispose();
            EncParams.Dispose();
        }

        /// <summary>
        /// Applies the format in the specified stream.
        /// </summary>
        /// <param name="compressionType">The compression type.<see cref="CompressionType"/>.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        /// <param name="photoFormat">The image format.<see cref="PhotoFormat"/>.</param>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save(CompressionType compressionType, int quality, PhotoFormat photoFormat)
        {
            return this.Save(compressionType, quality, photoFormat, false);
        }

        /// <summary>
        /// Applies the format in the specified stream.
        /// </summary>
        /// <param name="compressionType">The compression type.<see cref="CompressionType"/>.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        /// <param name="photoFormat">The image format.<see cref="PhotoFormat"/>.</param>
        /// <param name="transparent"> If true, the image will be transparented with white color.</param>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save(CompressionType compressionType, int quality, PhotoFormat photoFormat, bool transparent)
        {
            return this.Save(compressionType, quality, photoFormat, transparent, Color.Transparent);
        }

        /// <summary>
        /// Applies the format in the specified stream.
        /// </summary>
        /// <param name="compressionType">The compression type.<see cref="CompressionType"/>.Should be GifOctreeQuantizer ,GifAdaptive, GifStandard256 or GifWebSafe.</param>
        /// <param name="transparent"> If true, the image will be transparented with the transparencyColor </param>
        /// <param name="transparencyColor">The color which will be transparented.</param>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save(CompressionType compressionType, bool transparent, Color transparencyColor)
        {
            return this.Save(compressionType, 255, PhotoFormat.Gif, transparent, transparencyColor);
        }

        /// <summary>
        /// Applies the format and transparency value in the file path.
        /// </summary>
        /// <param name="compressionType">The compression type.<see cref="CompressionType"/>.</param>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        /// <param name="photoFormat">The image format.<see cref="PhotoFormat"/>.</param>
        /// <param name="transparent">If true, the image will be transparented with color transparencyColor.</param>
        /// <param name="transparencyColor">The specified color to be transparented.</param>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save(CompressionType compressionType, int quality, PhotoFormat photoFormat, bool transparent, Color transparencyColor)
        {
            // Unlike the file overloads, the GIF branches here replace the working image with the
            // quantized bitmap. Later edits therefore start from a palette image, which CopyImage
            // promotes back to 32bpp.
            checkDispose();
            System.Drawing.Imaging.Encoder compressionEncoder = System.Drawing.Imaging.Encoder.Compression;
            System.Drawing.Imaging.Encoder qualityEncoder = System.Drawing.Imaging.Encoder.Quality;
            String mimeType = "image/jpeg";
            switch (photoFormat)
            {
                case PhotoFormat.Jpeg:
                    mimeType = "image/jpeg";
                    break;
                case PhotoFormat.Tif:
                    mimeType = "image/tiff";
                    break;
                case PhotoFormat.Gif:
                    // The image that a quantizer replaces is released.
                    Image quantizedFrom = oldImage;
                    if (compressionType == CompressionType.GifOctreeQuantizer)
                    {
                        if (quality < 2) quality = 2;
                        if (quality > 255) quality = 255;
                        GIFOctreeQuantizer octree = new GIFOctreeQuantizer(quality, 8, transparencyColor);
                        oldImage = octree.Quantize(oldImage, oldPixelFormat);
                        quantizedFrom.Dispose();
                        return (Image)oldImage.Clone();
                    }
                    else if (compressionType == CompressionType.GifWebSafe)
                    {
                        GIFPaletteQuantizer palettizer = new GIFPaletteQuantizer(GIFPaletteQuantizer.GeneratePalette(216), transparent, transparencyColor);
                        oldImage = palettizer.Quantize(oldImage, oldPixelFormat);
                        quantizedFrom.Dispose();
                        return (Image)oldImage.Clone();
                    }
                    else if (compressionType == CompressionType.GifStandard256)
                    {
                        GIFPaletteQuantizer palettizer = new GIFPaletteQuantizer(GIFPaletteQuantizer.GeneratePalette(256));
                        oldImage = palettizer.Quantize(oldImage, oldPixelFormat);
                        quantizedFrom.Dispose();
                        return (Image)oldImage.Clone();
                    }
                    else if (compressionType == CompressionType.GifAdaptive)
                    {
                        GIFPaletteQuantizer palettizer = new GIFPaletteQuantizer(GIFPaletteQuantizer.Adaptive(oldImage), transparent, transparencyColor);
                        oldImage = palettizer.Quantize(oldImage, oldPixelFormat);
                        quantizedFrom.Dispose();
                        return (Image)oldImage.Clone();
                    }
                    else
                    {
                        throw new PhotoControllerException(compressionType + " doesnot support to save GIF format.");
                    }
                default:
                    break;
            }

            ImageCodecInfo CodecInfo = this.GetEncoderInfo(mimeType);
            EncoderValue compressionValue;
            CompressionTypeToEncoderValue(compressionType, out compressionValue);
            EncoderParameters EncParams = new EncoderParameters(2);
            EncoderParameter CompParam = new EncoderParameter(compressionEncoder, (long)compressionValue);
            EncParams.Param[0] = CompParam;
            EncoderParameter myEncoderParameter = new EncoderParameter(qualityEncoder, (long)quality);
            EncParams.Param[1] = myEncoderParameter;
            MemoryStream newStream = new MemoryStream();
            oldImage.Save(newStream, CodecInfo, EncParams);
            myEncoderParameter.Dispose();
            CompParam.Dispose();
            EncParams.Dispose();
            // The encoded image is handed back; the working image is left as it is.
            newStream.Position = 0;
            return Image.FromStream(newStream);
        }

        /// <summary>
        /// Applies the Jpeg format of the image.The default quality is 75
        /// </summary>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save()
        {
            return this.Save(CompressionType.CompressionNone, 75, PhotoFormat.Jpeg, false);
        }

        /// <summary>
        /// Applies the Tif format of the image with specified compression type.
        /// </summary>
        /// <param name="compressionType">The compression type.</param>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save(CompressionType compressionType)
        {
            return this.Save(compressionType, 75, PhotoFormat.Tif, false);
        }
        /// <summary>
        /// Applies the Jpeg formatt of the image with specified quality.
        /// </summary>
        /// <param name="quality">1 to 100, with 100 being the highest quality.</param>
        /// <returns>a new <see cref="Image"/> object .</returns>
        public Image Save(int quality)
        {
            return this.Save(CompressionType.CompressionNone, quality, PhotoFormat.Jpeg, false);
        }
        #endregion

        #region ### Transparent ###
        /// <summary>
        /// Sets the transparency level for this image.
        /// </summary>
        /// <param name="opacity">The value of the alpha component.Must be in [0,100].</param>
        /// <returns>a new <see cref="Image"/> object  on which transparency has been done .</returns>
        public Image Transparent(int opacity)
        {
            checkDispose();
            // Values above 100 return an unchanged copy.
            if (opacity > 100)
            {
                return (Image)oldImage.Clone();
            }
            // The alpha row scales the existing alpha: opacity 40 turns alpha 255 into 102 and
            // leaves colours untouched.
            float[][] output = {
									new float[]{1,0,0,0,0},
									new float[]{0,1,0,0,0},
									new float[]{0,0,1,0,0},
									new float[]{0,0,0,opacity/100.0f,0},
									new float[]{0,0,0,0,1}
								};
            ColorMatrix colormatrix = new ColorMatrix(output);
            ImageAttributes atr = new ImageAttributes();
            atr.SetColorMatrix(colormatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            // Always 32bpp ARGB, whatever the source format, because the result needs an alpha
            // channel.
            Bitmap newImg = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
            newImg.SetResolution(oldImage.HorizontalResolution, oldImage.VerticalResolution);
            Graphics g = Graphics.FromImage(newImg);
            this.InitGraphics(ref g);
            g.DrawImage(oldImage, imageRect(), 0, 0, this.Width, this.Height, GraphicsUnit.Pixel, atr);
            oldImage.Dispose();
            oldImage = (Image)newImg.Clone();
            g.Dispose();
            atr.Dispose();
            newImg.Dispose();
            return (Image)oldImage.Clone();
        }
        #endregion

        #region ### Gamma Adjust ###
        /// <summary>
        /// Sets the gamma of image
        /// </summary>
        /// <param name="red">Red  gamma value</param>
        /// <param name="green">Green gamma value</param>
        /// <param name="blue">Blue gamma value</param>
        /// <returns>a new <see cref="Image"/> object  on which gamma has been filtered.</returns>
        public Image SetGamma(double red, double green, double blue)
        {
            checkDispose();
            // Each gamma must lie in 0.2 to 5.0 inclusive. All three checks run before any change,
            // so a bad value leaves the image untouched.
            if (red < 0.2 || red > 5.0)
            {
                throw new PhotoControllerException("Gamma red is not valid");
            }
            if (green < 0.2 || green > 5.0)
            {
                throw new PhotoControllerException("Gamma green is not valid");
            }
            if (blue < 0.2 || blue > 5.0)
            {
                throw new PhotoControllerException("Gamma blue is not valid");
            }

            IXVONO.PhotoController.Filter.GammaAdjustFilter gammaFilter = new IXVONO.PhotoController.Filter.GammaAdjustFilter();
            gammaFilter.RedGamma = red;
            gammaFilter.BlueGamma = blue;
            gammaFilter.GreenGamma = green;
            return Filter(gammaFilter);
        }
        #endregion

        #region ### Filter ###

        /// <summary>
        /// Filters the image according to provided filter style <see cref="FilterStyle"/>.
        /// </summary>
        /// <param name="style">filter style <see cref="FilterStyle"/>.</param> 
        /// <returns>a new <see cref="Image"/> object  on which filter has been done.</returns>
        public Image Filter(FilterStyle style)
        {
            checkDispose();
            // Each style uses its filter's default settings. Glow, LeftToRight and unlisted values
            // fall through and return an unchanged copy.
            switch (style)
            {
                case FilterStyle.Smooth:
                    return Filter(new IXVONO.PhotoController.Filter.SmoothFilter());
                case FilterStyle.GaussianBlur:
                    return Filter(new IXVONO.PhotoController.Filter.GaussianBlurFilter());
                case FilterStyle.Sharpen:
                    return Filter(new IXVONO.PhotoController.Filter.SharpenFilter());
                case FilterStyle.MeanRemoval:
                    return Filter(new IXVONO.PhotoController.Filter.MeanRemovalFilter());
                case FilterStyle.Emboss:
                    return Filter(new IXVONO.PhotoController.Filter.EmbossFilter());
                case FilterStyle.Engrave:
                    return Filter(new IXVONO.PhotoController.Filter.EngraveFilter());
                case FilterStyle.EdgeDetectDifference:
                    return Filter(new IXVONO.PhotoController.Filter.EdgeDetectDifferenceFilter());
                case FilterStyle.EdgeDetectKirsh:
                    return Filter(new IXVONO.PhotoController.Filter.EdgeDetectKirshFilter());
                case FilterStyle.EdgeDetectPrewitt:
                    return Filter(new IXVONO.PhotoController.Filter.EdgeDetectPrewittFilter());
                case FilterStyle.EdgeDetectSobel:
                    return Filter(new IXVONO.PhotoController.Filter.EdgeDetectSobelFilter());
                case FilterStyle.EdgeDetectFreiChen:
                    return Filter(new IXVONO.PhotoController.Filter.EdgeDetectFreiChenFilter());
                case FilterStyle.EdgeDetectRoberts:
                    return Filter(new IXVONO.PhotoController.Filter.EdgeDetectRobertsFilter());
                case FilterStyle.Diffuse:
                    return Filter(new IXVONO.PhotoController.Filter.DiffuseFilter());
                case FilterStyle.GlassBorder:
                    return Filter(new IXVONO.PhotoController.Filter.GlassBorderFilter());
                case FilterStyle.Mosaic:
                    return Filter(new IXVONO.PhotoController.Filter.MosaicFilter());
                case FilterStyle.Dither:
                    return Filter(new IXVONO.PhotoController.Filter.DitherFilter());
                case FilterStyle.Water:
                    return Filter(new IXVONO.PhotoController.Filter.WaterFilter());
                case FilterStyle.WaterRipple:
                    return Filter(new IXVONO.PhotoController.Filter.WaterRippleFilter());
                case FilterStyle.Noise:
                    return Filter(new IXVONO.PhotoController.Filter.NoiseFilter());
                case FilterStyle.Sepia:
                    return Filter(new IXVONO.PhotoController.Filter.SepiaFilter());
                case FilterStyle.Glow:
                    break;
                case FilterStyle.Contrast:
                    return Filter(new IXVONO.PhotoController.Filter.ContrastFilter());
                case FilterStyle.Grey:
                    return Filter(new IXVONO.PhotoController.Filter.GreyColorFilter());
                case FilterStyle.GrayScale:
                    return Filter(new IXVONO.PhotoController.Filter.GrayScaleFilter());
                case FilterStyle.Invert:
                    return Filter(new IXVONO.PhotoController.Filter.InvertColorFilter());
                case FilterStyle.BlackWhite:
                    return Filter(new IXVONO.PhotoController.Filter.BlackWhiteFilter());
                case FilterStyle.Lightness:
                    return Filter(new IXVONO.PhotoController.Filter.LightnessFilter());
                case FilterStyle.Darkness:
                    return Filter(new IXVONO.PhotoController.Filter.DarknessFilter());
                case FilterStyle.DeepBlur:
                    return Filter(new IXVONO.PhotoController.Filter.DeepBlurFilter());
                case FilterStyle.Solarize:
                    return Filter(new IXVONO.PhotoController.Filter.SolarizeFilter());
                case FilterStyle.Twirl:
                    return Filter(new IXVONO.PhotoController.Filter.TwirlFilter());
                case FilterStyle.HSLAdjust:
                    return Filter(new IXVONO.PhotoController.Filter.HSLAdjustFilter());
                case FilterStyle.GammaAdjust:
                    return Filter(new IXVONO.PhotoController.Filter.GammaAdjustFilter());
                case FilterStyle.Shear:
                    return Filter(new IXVONO.PhotoController.Filter.ShearFilter());
                case FilterStyle.Sphere:
                    return Filter(new IXVONO.PhotoController.Filter.SphereFilter());
                case FilterStyle.Shake:
                    return Filter(new IXVONO.PhotoController.Filter.ShakeFilter());
                case FilterStyle.Marble:
                    return Filter(new IXVONO.PhotoController.Filter.MarbleFilter());
                case FilterStyle.LinearBlur:
                    return Filter(new IXVONO.PhotoController.Filter.LinearBlurFilter());
                case FilterStyle.ZoomBlur:
                    return Filter(new IXVONO.PhotoController.Filter.ZoomBlurFilter());
                case FilterStyle.RadialBlur:
                    return Filter(new IXVONO.PhotoController.Filter.RadialBlurFilter());
                case FilterStyle.LeftToRight:
                    break;
            }
            return (Image)oldImage.Clone();
        }

        /// <summary>
        /// Filters the image with customer defined filter.You should inherit the IC.PhotoController.Filter.BaseFilter .
        /// </summary>
        /// <param name="filter">The customer defined filter.</param>
        /// <returns>a new <see cref="Image"/> object  on which filter has been done.</returns>
        public Image Filter(IXVONO.PhotoController.Filter.BaseFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter", "filter is null");
            }
            // The filter gets a copy from CopyImage, so indexed images arrive as 32bpp.
            Bitmap newBmp = this.CopyImage();
            // Steps run in this order, load, apply, close, and only then is DestBitmap read.
            filter.LoadBitmap(newBmp);
            filter.ApplyFilter();
            filter.Close();
            // DestBitmap itself becomes the working image without a clone; the caller still
            // receives a clone. The copy handed to the filter and the old working image are
            // released.
            newBmp.Dispose();
            this.oldImage.Dispose();
            this.oldImage = filter.DestBitmap;
            return (Image)oldImage.Clone();
        }
        #endregion

        #region ### Border ###
        /// <summary>
        ///Sets a border on image. 
        /// </summary>
        /// <param name="builder">The border builder.<see cref="IC.PhotoController.Border.BorderBuilder"/>.</param>
        /// <returns>a new <see cref="Image"/> object  on which border has been done .</returns>
        public Image SetBorder(IXVONO.PhotoController.Border.BorderBuilder builder)
        {
            checkDispose();
            Bitmap newBmp = this.CopyImage();
            IXVONO.PhotoController.Border.BitmapBorder newOne = new IXVONO.PhotoController.Border.BitmapBorder(newBmp, builder);
            // Cloned before newOne is disposed, so the stored image is a separate copy from the
            // border's result. The image it replaces is released.
            Image replaced = this.oldImage;
            this.oldImage = (Image)newOne.Apply().Clone();
            replaced.Dispose();
            newBmp.Dispose();
            newOne.Dispose();
            return (Image)oldImage.Clone();
        }
        #endregion

        #region ### Feather ###
        /// <summary>
        /// Feathers the border of the image with the specified feather builder.
        /// </summary>
        /// <param name="builder">The feather builder.</param>
        /// <returns>a new <see cref="Image"/> object on which feather has been done.</returns>
        public Image Feather(FeatherBuilder builder)
        {
            checkDispose();
            Bitmap bmp = this.CopyImage();
            FeatherHelper helper = new FeatherHelper(builder, bmp);
            // DoFeather hands back a clone that this controller owns, so it outlives the helper.
            // The image it replaces and the copy given to the helper are released.
            Image replaced = this.oldImage;
            this.oldImage = helper.DoFeather();
            replaced.Dispose();
            helper.Dispose();
            bmp.Dispose();
            return (Image)oldImage.Clone();
        }
        #endregion
        #endregion

        #region ### Version message ###
        /// <summary>
        /// Gets the current version of PhotoController
        /// </summary>
        /// <returns><see cref="System.Version"/>.</returns>
        public System.Version GetVersion()
        {
            return Version.Value;
        }

        /// <summary>
        /// Gets the current version name of PhotoController
        /// </summary>
        public string VersionName
        {
            get { return Version.VersionDescription; }
        }
        #endregion
    }
}
