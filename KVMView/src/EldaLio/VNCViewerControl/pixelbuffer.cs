/*
 * Holds the remote desktop image in a GDI+ bitmap whose memory layout matches the VNC pixel format
 * in use, and writes received updates straight into that memory. A static constructor detects the
 * host byte order and builds the table that maps bitmap formats to VNC pixel formats. It keeps
 * only the formats GDI+ can actually lock and write, and makes the first one that works the
 * default. Instances are created for one format and size, or resized from another buffer. They
 * then receive image, copy and fill rectangles and colour map changes. Each write locks the
 * bitmap, copies bytes row by row using the bitmap stride, and then asks the owning control to
 * repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using EldaLio.VNCViewerSDK;

namespace EldaLio.VNCViewerControl
{
    /// <summary>
    /// The VNCViewerControl class doesn't deal directly with bitmaps but stores
    /// the server's framebuffer in an instance of this class.  We can control
    /// exactly the pixel format of the live VNC session this way.
    /// </summary>
    class PixelBuffer : IDisposable
    {
        /// <summary>
        /// Stays Undefined until the static constructor finds a working format. It then holds the
        /// first probed format that succeeded.
        /// </summary>
        private static readonly PixelFormat defaultPixelFormat = PixelFormat.Undefined;
        /// <summary>
        /// Receives a repaint request after every change to the bitmap; it is set once at
        /// construction.
        /// </summary>
        private readonly VNCViewerControl control = null;
        private Bitmap bitmap = null;
        /// <summary>
        /// Taken from the table entry's bits per pixel divided by 8: 2 for both 16-bit formats, 4
        /// for the 32-bit one and 1 for the 8-bit one. All row arithmetic in this class depends on
        /// it.
        /// </summary>
        private readonly int bytesPerPixel;
        /// <summary>
        /// Shared by all instances and filled only in the static constructor. Entries that GDI+
        /// cannot handle are removed there, so the remaining keys are exactly the formats the
        /// constructor accepts.
        /// </summary>
        private static readonly IDictionary<PixelFormat, VNCPixelFormat> supportedPixelFormats =
            new Dictionary<PixelFormat, VNCPixelFormat>();

        unsafe static PixelBuffer()
        {
            // Determine endianness of the host, then build the map
            Byte[] endianTest = new Byte[4];

            bool bigEndianHost;
            // Writing the integer 1 puts a 1 in the lowest-address byte on a little-endian host
            // and a 0 there on a big-endian host. Reading that first byte back gives the host
            // order, which every format entry records.
            fixed (byte* endianArray = &endianTest[0])
            {
                IntPtr endian = new IntPtr((void*)endianArray);
                Marshal.WriteInt32(endian, 1);
                bigEndianHost = (Marshal.ReadByte(endian) == 0);
            }

            // Initialise the table of formats that we know GDI+ and .NET have good
            // native support for
            supportedPixelFormats[PixelFormat.Format8bppIndexed]  = new VNCPixelFormat(8,  8, bigEndianHost, false, 0, 0, 0, 0, 0, 0);
            // For 16-bit 555, red sits at shift 10, green at 5 and blue at 0, each with a maximum
            // of 31. The 565 entry differs by giving green six bits (maximum 63) and moving red to
            // shift 11.
            supportedPixelFormats[PixelFormat.Format16bppRgb555]  = new VNCPixelFormat(16, 15, bigEndianHost, true, 31, 31, 31, 10, 5, 0);
            supportedPixelFormats[PixelFormat.Format16bppRgb565]  = new VNCPixelFormat(16, 16, bigEndianHost, true, 31, 63, 31, 11, 5, 0);
            // The 32-bit entry uses 8 bits per channel at shifts 16, 8 and 0 with depth 24,
            // leaving the top byte of each pixel unused.
            supportedPixelFormats[PixelFormat.Format32bppRgb]     = new VNCPixelFormat(32, 24, bigEndianHost, true, 255, 255, 255, 16, 8, 0);

            // Now check against GDI+ to figure out which formats are actually supported
            foreach (PixelFormat pixelFormat in new PixelFormat[] {
                                                    PixelFormat.Format16bppRgb565,
                                                    PixelFormat.Format32bppRgb,
                                                    PixelFormat.Format16bppRgb555,
                                                    PixelFormat.Format8bppIndexed })
            {
                // The probe order sets the preference for the default: 565 first, then 32-bit,
                // then 555, then 8-bit indexed. Any exception from creating or locking the test
                // bitmap removes that format from the table.
                try
                {
                    // Try allocating a Bitmap.  Often PixelFormat.Format16bppRgb555
                    // and PixelFormat.Format8bppIndexed are not supported.
                    using (Bitmap testBitmap = new Bitmap(1, 1, pixelFormat))
                    {
                        // Try locking the image, and do a test write through the
                        // BitmapData structure.  If we get away with that then the
                        // format is probably truly supported.
                        BitmapData bits =
                            testBitmap.LockBits(new Rectangle(0, 0, 1, 1),
                                                ImageLockMode.WriteOnly,
                                                pixelFormat);
                        testBitmap.UnlockBits(bits);
                    }
                    // Only the first format to pass becomes the default; later passes leave it
                    // unchanged.
                    if (defaultPixelFormat == PixelFormat.Undefined)
                        defaultPixelFormat = pixelFormat;
                }
                catch
                {
                    supportedPixelFormats.Remove(pixelFormat);
                }
            }

            // With no working format the type initializer fails, so every later use of PixelBuffer
            // raises a TypeInitializationException that wraps this exception.
            if (defaultPixelFormat == PixelFormat.Undefined)
                throw new NoSupportedPixelFormatsException();
        }

        /// <summary>
        /// A format missing from the table makes the lookup throw (a KeyNotFoundException from the
        /// dictionary), and that is wrapped in UnsupportedPixelFormatException. The bitmap is
        /// allocated only after this check passes.
        /// </summary>
        public PixelBuffer(VNCViewerControl control,
                           PixelFormat pixelFormat,
                           Size size)
        {
            this.control = control;
            try
            {
                this.bytesPerPixel = supportedPixelFormats[pixelFormat].bitsPerPixel / 8;
            }
            catch (Exception e)
            {
                throw new UnsupportedPixelFormatException(pixelFormat, e);
            }
            this.bitmap = new Bitmap(size.Width, size.Height, pixelFormat);
        }

        /// <summary>
        /// Builds a buffer of a new size in the same pixel format and copies the overlapping
        /// top-left area. Going from 800x600 to 1024x768 copies 800x600 pixels and leaves the rest
        /// as newly allocated.
        /// </summary>
        public PixelBuffer(VNCViewerControl control,
                           PixelBuffer other,
                           Size size)
            : this(control, other.Image.PixelFormat, size)
        {
            // Copy the pixels from the other pixel buffer
            Rectangle area = new Rectangle(0, 0,
                                           Math.Min(this.Image.Size.Width,
                                                    other.Image.Size.Width),
                                           Math.Min(this.Image.Size.Height,
                                                    other.Image.Size.Height));
            unsafe
            {
                BitmapData bitsSource =
                    other.bitmap.LockBits(area, ImageLockMode.ReadOnly,
                                          other.bitmap.PixelFormat);
                BitmapData bitsTarget =
                    this.bitmap.LockBits(area, ImageLockMode.WriteOnly,
                                         this.bitmap.PixelFormat);
                byte *pixelSource = (byte*)bitsSource.Scan0.ToPointer();
                byte *pixelTarget = (byte*)bitsTarget.Scan0.ToPointer();
                // Only the pixel bytes of each row are copied. Each pointer then moves by its own
                // bitmap's stride, because the stride includes row padding and can differ between
                // the two bitmaps.
                int rowBytes = area.Width * this.bytesPerPixel;
                for (int line = 0; line < area.Height; ++line)
                {
                    for (int x = 0; x < rowBytes; ++x)
                        pixelTarget[x] = pixelSource[x];
                    pixelTarget += bitsTarget.Stride;
                    pixelSource += bitsSource.Stride;
                }
                this.bitmap.UnlockBits(bitsTarget);
                other.bitmap.UnlockBits(bitsSource);
                // The pixel bytes of an indexed bitmap are palette indices, so the palette is
                // copied as well for those indices to keep their colours.
                if ((this.bitmap.PixelFormat & PixelFormat.Indexed) != 0)
                    this.bitmap.Palette = other.bitmap.Palette;
            }
        }

        /// <summary>
        /// After the first call the bitmap field is null, so later calls do nothing and Image
        /// returns null.
        /// </summary>
        public void Dispose()
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
        }

        public Image Image { get { return bitmap; } }

        public int BytesPerPixel { get { return bytesPerPixel; } }

        /// <summary>
        /// Convert a VNC pixel format to its GDI+ equivalent.  Returns
        /// <code>PixelFormat.Undefined</code> if none could be found.
        /// </summary>
        public static PixelFormat ConvertPixelFormat(VNCPixelFormat vncPixelFormat)
        {
            // Compares with the == operator, so every field must match, including the byte order
            // flag, which every entry sets to the host order. A format whose order flag differs
            // from the host's matches no entry and yields Undefined.
            foreach (KeyValuePair<PixelFormat, VNCPixelFormat> entry in
                     SupportedPixelFormats)
            {
                if (entry.Value == vncPixelFormat)
                    return entry.Key;
            }
            return PixelFormat.Undefined;
        }

        public static IDictionary<PixelFormat, VNCPixelFormat> SupportedPixelFormats
        {
            get { return supportedPixelFormats; }
        }

        public static PixelFormat DefaultPixelFormat
        {
            get { return defaultPixelFormat; }
        }

        /// <summary>
        /// Process received colour map data
        /// </summary>
        internal void colorMapChanged(Color[] colorMap)
        {
            // Palette changes apply only to indexed bitmaps; for any other format the method just
            // requests a full repaint.
            if (bitmap != null &&
                (bitmap.PixelFormat & PixelFormat.Indexed) != 0 &&
                bitmap.Palette != null)
            {
                ColorPalette palette = bitmap.Palette;
                // Copies as many colours as the shorter of the two arrays holds. A 300-entry map
                // fills a 256-entry palette and the extra colours are ignored, while a shorter map
                // leaves the remaining entries unchanged.
                Array.Copy(colorMap, palette.Entries,
                           Math.Min(colorMap.Length, palette.Entries.Length));
                // To get GDI+ to notice we have to set the same object again
                bitmap.Palette = palette;
            }
            control.InvalidateServerDesktop();
        }

        /// <summary>
        /// Copy a rectangle of pixel data from a buffer using the host's byte order and pixel format
        /// </summary>
        internal unsafe void imageRectangle(Rectangle rectangle, Byte[] pixelData)
        {
            if (pixelData == null)
                throw new ArgumentNullException("pixelData");
            // The long cast keeps width times height times bytes per pixel from overflowing int
            // before the comparison. A 100x50 rectangle at 4 bytes per pixel needs at least 20000
            // bytes; any data beyond that is ignored.
            if ((long)rectangle.Width * rectangle.Height * bytesPerPixel > pixelData.Length)
                throw new ArgumentException("Pixel data is smaller than the rectangle", "pixelData");

            BitmapData bits = bitmap.LockBits(rectangle, ImageLockMode.WriteOnly, bitmap.PixelFormat);

            byte *pixelTarget = (byte*)bits.Scan0.ToPointer();
            // pixelData is read as tightly packed rows with no padding. The source offset runs on
            // continuously, while the target pointer jumps by the bitmap stride at each row.
            int rowBytes = rectangle.Width * bytesPerPixel;
            int offset = 0;

            fixed (Byte *pixelSource = &pixelData[0])
            {
                for (int line = 0; line < rectangle.Height; ++line)
                {
                    for (int x = 0; x < rowBytes; ++x)
                        pixelTarget[x] = pixelSource[offset++];
                    pixelTarget += bits.Stride;
                }
            }

            // The bitmap is unlocked before the control repaints from it, and the repaint is
            // limited to the updated rectangle.
            bitmap.UnlockBits(bits);
            control.InvalidateServerDesktop(rectangle);
        }

        /// <summary>
        /// Copy a region of the Bitmap from another location
        /// </summary>
        internal unsafe void copyRectangle(Rectangle destination, Point source)
        {
            // The whole source area is copied into a temporary buffer before any pixel is written.
            // Source and destination can therefore overlap without reading pixels that were
            // already overwritten: moving a region down by 10 lines works because all the old rows
            // are saved first.
            Byte[] buffer = new Byte[destination.Height * destination.Width * bytesPerPixel];
            int offset = 0;

            // The source area is the destination's size placed at the source point.
            BitmapData bits = bitmap.LockBits(new Rectangle(source, destination.Size), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            byte *pixelSource = (byte*)bits.Scan0.ToPointer();
            int rowBytes = destination.Width * bytesPerPixel;
            fixed (Byte *pixelTarget = &buffer[0])
            {
                for (int line = 0; line < destination.Height; ++line)
                {
                    for (int x = 0; x < rowBytes; ++x)
                        pixelTarget[offset++] = pixelSource[x];
                    pixelSource += bits.Stride;
                }
            }
            bitmap.UnlockBits(bits);
            // This second pass writes the saved rows into the destination, again advancing by
            // stride at each row. Here pixelSource points into the destination bitmap and
            // pixelTarget into the saved buffer.
            bits = bitmap.LockBits(destination, ImageLockMode.WriteOnly, bitmap.PixelFormat);
            pixelSource = (byte*)bits.Scan0.ToPointer();
            offset = 0;
            fixed (Byte *pixelTarget = &buffer[0])
            {
                for (int line = 0; line < destination.Height; ++line)
                {
                    for (int x = 0; x < rowBytes; ++x)
                        pixelSource[x] = pixelTarget[offset++];
                    pixelSource += bits.Stride;
                }
            }
            bitmap.UnlockBits(bits);
            control.InvalidateServerDesktop(destination);
        }

        /// <summary>
        /// Fills the rectangle with one pixel value by repeating the first bytesPerPixel bytes of
        /// pixel across each row; any extra bytes in pixel are ignored.
        /// </summary>
        internal unsafe void fillRectangle(Rectangle rectangle, Byte[] pixel)
        {
            if (pixel == null)
                throw new ArgumentNullException("pixel");
            if (pixel.Length < bytesPerPixel)
                throw new ArgumentException("Pixel value is smaller than one pixel", "pixel");

            BitmapData bits = bitmap.LockBits(rectangle, ImageLockMode.WriteOnly, bitmap.PixelFormat);
            byte *pixelTarget = (byte*)bits.Scan0.ToPointer();
            int rowBytes = rectangle.Width * bytesPerPixel;

            fixed (Byte *pixelSource = &pixel[0])
            {
                for (int line = 0; line < rectangle.Height; ++line)
                {
                    // The byte index restarts on each row and wraps every bytesPerPixel bytes.
                    // With 2 bytes per pixel and a width of 3, rowBytes is 6 and the row receives
                    // bytes 0,1,0,1,0,1 of pixel.
                    int offset = 0;
                    for (int x = 0; x < rowBytes; ++x)
                    {
                        pixelTarget[x] = pixelSource[offset];
                        if (++offset == bytesPerPixel)
                            offset = 0;
                    }
                    pixelTarget += bits.Stride;
                }
            }

            bitmap.UnlockBits(bits);
            control.InvalidateServerDesktop(rectangle);
        }
    }
}
