/*
 * Declares value types that mirror VNC wire structures. The sequential-layout point and rectangle
 * types convert implicitly to System.Drawing Point and Rectangle. An immutable pixel format
 * description compares field by field. PixelBuffer keys its table of bitmap formats by these pixel
 * format values, and its ConvertPixelFormat matches an incoming format against them with the ==
 * operator defined here.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace EldaLio.VNCViewerSDK
{
	/// <summary>
	/// Sequential layout keeps x then y as two consecutive 16-bit fields, the same order as a
	/// native pair of Int16 values.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
    public struct VNCPoint
    {
        public Int16 x, y;

        static public implicit operator Point(VNCPoint p)
        {
            return new Point(p.x, p.y);
        }
    }

	[StructLayout(LayoutKind.Sequential)]
    public struct VNCRectangle
    {
        public VNCPoint topLeft, bottomRight;

        /// <summary>
        /// bottomRight is treated as the corner just past the area. A topLeft of (10,20) and a
        /// bottomRight of (110,70) give a Rectangle at (10,20) with width 100 and height 50. If
        /// bottomRight lies left of or above topLeft, the width or height comes out negative.
        /// </summary>
        static public implicit operator Rectangle(VNCRectangle r)
        {
            return new Rectangle(r.topLeft.x, r.topLeft.y,
                                 r.bottomRight.x - r.topLeft.x,
                                 r.bottomRight.y - r.topLeft.y);
        }
    }

    /// <summary>
    /// Wrapper class representing the VNC pixel format structure.
    /// </summary>
    public struct VNCPixelFormat
    {
        public readonly byte bitsPerPixel, depth,
                                   bigEndianFlag, trueColorFlag;
        public readonly ushort redMax, greenMax, blueMax;
        public readonly byte redShift, greenShift, blueShift;

        /// <summary>
        /// Each argument is narrowed by a cast, so in an unchecked context an out-of-range value is
        /// truncated: a shift of 256 is stored as 0. The two flags are stored as byte 1 or 0.
        /// </summary>
        public VNCPixelFormat(int bitsPerPixel, int depth,
                                  bool bigEndianFlag, bool trueColorFlag,
                                  int redMax, int greenMax, int blueMax,
                                  int redShift, int greenShift, int blueShift)
        {
            this.bitsPerPixel = (byte)bitsPerPixel;
            this.depth = (byte)depth;
            this.bigEndianFlag = (byte)(bigEndianFlag ? 1 : 0);
            this.trueColorFlag = (byte)(trueColorFlag ? 1 : 0);
            this.redMax = (ushort)redMax;
            this.greenMax = (ushort)greenMax;
            this.blueMax = (ushort)blueMax;
            this.redShift = (byte)redShift;
            this.greenShift = (byte)greenShift;
            this.blueShift = (byte)blueShift;
        }

        public VNCPixelFormat(VNCPixelFormat other)
        {
            this.bitsPerPixel = other.bitsPerPixel;
            this.depth = other.depth;
            this.bigEndianFlag = other.bigEndianFlag;
            this.trueColorFlag = other.trueColorFlag;
            this.redMax = other.redMax;
            this.greenMax = other.greenMax;
            this.blueMax = other.blueMax;
            this.redShift = other.redShift;
            this.greenShift = other.greenShift;
            this.blueShift = other.blueShift;
        }

        /// <summary>
        /// Two formats are equal only when all ten fields match, so formats that differ only in the
        /// byte order flag are distinct.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is VNCPixelFormat))
                return false;
            VNCPixelFormat other = (VNCPixelFormat)obj;
            return this.bitsPerPixel == other.bitsPerPixel
                && this.depth == other.depth
                && this.bigEndianFlag == other.bigEndianFlag
                && this.trueColorFlag == other.trueColorFlag
                && this.redMax == other.redMax
                && this.greenMax == other.greenMax
                && this.blueMax == other.blueMax
                && this.redShift == other.redShift
                && this.greenShift == other.greenShift
                && this.blueShift == other.blueShift;
        }

        /// <summary>
        /// Combines only the bits per pixel and the three colour maxima. Formats that are equal
        /// under Equals therefore always hash alike, while formats that differ only in depth, flags
        /// or shifts collide. Maxima above 255 spill into the neighbouring bit ranges.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.bitsPerPixel << 24
                                | (int)this.redMax << 16
                                | (int)this.blueMax << 8
                                | (int)this.greenMax;
        }

          /// <summary>
          /// Both operators defer to Equals(object), which boxes the right-hand operand on each
          /// comparison.
          /// </summary>
          public static bool operator == (VNCPixelFormat lhs, VNCPixelFormat rhs)
          {
              return lhs.Equals(rhs);
          }

          public static bool operator != (VNCPixelFormat lhs, VNCPixelFormat rhs)
          {
              return !lhs.Equals(rhs);
          }
    }
}
