// Stand-in for Xamarin.Android's bitmaps, on SkiaSharp: decodes, scales and encodes for real.
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap
    {
        public enum CompressFormat { Jpeg, Png }
        readonly SKBitmap bitmap;
        internal Bitmap(SKBitmap bitmap) { this.bitmap = bitmap; }
        internal static Bitmap Of(SKBitmap bitmap) => bitmap == null ? null : new Bitmap(bitmap);

        public int Width => bitmap.Width;
        public int Height => bitmap.Height;

        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            bitmap.Encode(stream, format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality);

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.bitmap.Resize(new SKImageInfo(dstWidth, dstHeight), new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest)));
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Bitmap.Of(SKBitmap.Decode(new System.ReadOnlySpan<byte>(data, offset, length)));
        public static Bitmap DecodeFile(string pathName) => Bitmap.Of(SKBitmap.Decode(pathName));
        public static Bitmap DecodeStream(Stream stream) => Bitmap.Of(SKBitmap.Decode(stream));
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
}
