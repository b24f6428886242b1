// Stands in for Android.Graphics (Color, PorterDuff, Drawable, Bitmap, BitmapFactory) and
// ZXing.Mobile.BarcodeWriter (Android): pixels, scaling and PNG coding are done by SkiaSharp; the barcode matrix by ZXing.Net.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb) => this.argb = argb;

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((alpha & 255) << 24 | (red & 255) << 16 | (green & 255) << 8 | blue & 255);

        public static Color Black => Argb(255, 0, 0, 0);
        public static Color White => Argb(255, 255, 255, 255);
        public static Color Gray => Argb(255, 128, 128, 128);
        public static Color DarkGreen => Argb(255, 0, 100, 0);

        public int ToArgb() => argb;
        public static implicit operator int(Color color) => color.argb;
        public override string ToString() => "#" + argb.ToString("X8");
    }

    public class PorterDuff
    {
        public enum Mode
        {
            SrcIn, SrcAtop, Multiply,
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap pixels) => Pixels = pixels;

        internal SKBitmap Pixels { get; }
        public int Width => Pixels.Width;
        public int Height => Pixels.Height;

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(Pixels))
            using (var data = image.Encode(format.Format, quality))
            {
                if (data == null) return false;
                data.SaveTo(stream);
                return true;
            }
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0) throw new ArgumentException("width and height must be > 0");
            return new Bitmap(src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None));
        }

        protected override void Dispose(bool disposing)
        {
            Pixels.Dispose();
            base.Dispose(disposing);
        }

        public sealed class CompressFormat
        {
            CompressFormat(SKEncodedImageFormat format) => Format = format;

            internal SKEncodedImageFormat Format { get; }

            /// <summary>
            /// Only PNG is offered in this stub; Android's CompressFormat also has JPEG and WEBP.
            /// </summary>
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);
        }
    }

    /// <summary>Decoders answer null for data that is not an image, as Android does.</summary>
    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var pixels = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return pixels == null ? null : new Bitmap(pixels);
        }

        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length) => Task.Run(() => DecodeByteArray(data, offset, length));

        public static Bitmap DecodeResource(Resources res, int id)
        {
            var bytes = res.GetDrawableBytes(id);
            return DecodeByteArray(bytes, 0, bytes.Length);
        }

        public static Task<Bitmap> DecodeResourceAsync(Resources res, int id) => Task.Run(() => DecodeResource(res, id));
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// An empty body in this stub, so the drawable's look never changes; Android tints the
        /// drawable with the color in the given mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }

        /// <summary>
        /// Also empty here; on Android it removes a color filter set earlier.
        /// </summary>
        public void ClearColorFilter() { }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) => Color = color;
        public Color Color { get; }
    }
}

namespace ZXing.Mobile
{
    using Android.Graphics;
    using ZXing.Common;
    using ZXing.Rendering;

    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter() => Renderer = new BitmapRenderer();
    }

    /// <summary>One black or white pixel per matrix module; the matrix already has the requested size and margin.</summary>
    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var pixels = new SKColor[matrix.Width * matrix.Height];
            SKColor fore = (uint)Color.Black.ToArgb(), back = (uint)Color.White.ToArgb();
            for (var y = 0; y < matrix.Height; y++)
                for (var x = 0; x < matrix.Width; x++)
                    pixels[y * matrix.Width + x] = matrix[x, y] ? fore : back;
            return new Bitmap(new SKBitmap(matrix.Width, matrix.Height) { Pixels = pixels });
        }
    }
}
