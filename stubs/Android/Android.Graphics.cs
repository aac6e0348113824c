// Stand-in for Mono.Android's Android.Graphics (Color, Point, PointF, Bitmap, BitmapFactory) and
// Android.Graphics.Drawables (Drawable). Bitmaps hand on to System.Drawing (libgdiplus under Mono).
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Android.Graphics
{
	#region Color

	/// <summary>An ARGB colour value, as Android.Graphics.Color.</summary>
	public struct Color
	{
		private readonly int _Argb;

		/// <summary>Creates a colour from a packed 0xAARRGGBB value.</summary>
		public Color(int Argb) { _Argb = Argb; }

		/// <summary>Creates an opaque colour from its red, green and blue parts.</summary>
		public Color(byte R, byte G, byte B) : this(R, G, B, 255) { }

		/// <summary>Creates a colour from its red, green, blue and alpha parts.</summary>
		public Color(byte R, byte G, byte B, byte A) { _Argb = (A << 24) | (R << 16) | (G << 8) | B; }

		/// <summary>Alpha part (0-255).</summary>
		public byte A => (byte)(_Argb >> 24);
		/// <summary>Red part (0-255).</summary>
		public byte R => (byte)(_Argb >> 16);
		/// <summary>Green part (0-255).</summary>
		public byte G => (byte)(_Argb >> 8);
		/// <summary>Blue part (0-255).</summary>
		public byte B => (byte)_Argb;

		/// <summary>The packed 0xAARRGGBB value.</summary>
		public int ToArgb() => _Argb;

		/// <summary>Parses "#RGB", "#RRGGBB" or "#AARRGGBB"; throws ArgumentException otherwise.</summary>
		public static Color ParseColor(string ColorString)
		{
			string Hex = ColorString?.Trim() ?? "";
			if (Hex.StartsWith("#")) Hex = Hex.Substring(1);
			if (Hex.Length == 3) Hex = string.Concat(Hex.Select(c => new string(c, 2)));
			if (Hex.Length == 6) Hex = "FF" + Hex;
			if (Hex.Length != 8 || !uint.TryParse(Hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint Value))
				throw new ArgumentException("Unknown color: " + ColorString);
			return new Color(unchecked((int)Value));
		}

		/// <summary>An opaque colour from red, green and blue (0-255).</summary>
		public static Color Rgb(int Red, int Green, int Blue) => Argb(255, Red, Green, Blue);

		/// <summary>A colour from alpha, red, green and blue (0-255).</summary>
		public static Color Argb(int Alpha, int Red, int Green, int Blue) => new Color((byte)Red, (byte)Green, (byte)Blue, (byte)Alpha);

		#region Named colours
		/// <summary>Fully transparent black.</summary>
		public static Color Transparent => new Color(0);
		/// <summary>#FF000000.</summary>
		public static Color Black => new Color(unchecked((int)0xFF000000));
		/// <summary>#FFFFFFFF.</summary>
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		/// <summary>#FFFF0000.</summary>
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		/// <summary>#FF00FF00.</summary>
		public static Color Green => new Color(unchecked((int)0xFF00FF00));
		/// <summary>#FF0000FF.</summary>
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
		/// <summary>#FF888888.</summary>
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		#endregion

		/// <summary>True when both colours have the same ARGB value.</summary>
		public static bool operator ==(Color Left, Color Right) => Left._Argb == Right._Argb;
		/// <summary>True when the colours differ.</summary>
		public static bool operator !=(Color Left, Color Right) => Left._Argb != Right._Argb;
		/// <summary>Value equality.</summary>
		public override bool Equals(object Other) => Other is Color C && C._Argb == _Argb;
		/// <summary>Hash of the ARGB value.</summary>
		public override int GetHashCode() => _Argb;
		/// <summary>"#AARRGGBB".</summary>
		public override string ToString() => "#" + _Argb.ToString("X8");
	}

	#endregion

	#region Point, PointF

	/// <summary>An integer point, as Android.Graphics.Point.</summary>
	public class Point : Java.Lang.Object
	{
		/// <summary>The x coordinate.</summary>
		public int X;
		/// <summary>The y coordinate.</summary>
		public int Y;

		/// <summary>The point (0,0).</summary>
		public Point() { }
		/// <summary>The point (X,Y).</summary>
		public Point(int X, int Y) { this.X = X; this.Y = Y; }

		/// <summary>Sets both coordinates.</summary>
		public void Set(int X, int Y) { this.X = X; this.Y = Y; }

		/// <summary>"Point(X, Y)".</summary>
		public override string ToString() => "Point(" + X + ", " + Y + ")";
	}

	/// <summary>A floating-point point, as Android.Graphics.PointF.</summary>
	public class PointF : Java.Lang.Object
	{
		/// <summary>The x coordinate.</summary>
		public float X;
		/// <summary>The y coordinate.</summary>
		public float Y;

		/// <summary>The point (0,0).</summary>
		public PointF() { }
		/// <summary>The point (X,Y).</summary>
		public PointF(float X, float Y) { this.X = X; this.Y = Y; }
	}

	#endregion

	#region Bitmap

	/// <summary>An image in memory, as Android.Graphics.Bitmap, held as a System.Drawing bitmap.</summary>
	public class Bitmap : Java.Lang.Object
	{
		/// <summary>Encodings accepted by <see cref="Compress"/>.</summary>
		public enum CompressFormat { Jpeg, Png, Webp }

		/// <summary>The System.Drawing image behind this bitmap.</summary>
		public System.Drawing.Bitmap Image { get; private set; }

		/// <summary>Wraps a System.Drawing bitmap.</summary>
		public Bitmap(System.Drawing.Bitmap Image) { this.Image = Image; }

		/// <summary>Width in pixels.</summary>
		public int Width => Image.Width;
		/// <summary>Height in pixels.</summary>
		public int Height => Image.Height;

		/// <summary>Writes the image to Stream in Format; Quality (0-100) applies to JPEG.</summary>
		public bool Compress(CompressFormat Format, int Quality, Stream Stream)
		{
			if (Image == null || Stream == null) return false;
			if (Format == CompressFormat.Jpeg)
			{
				ImageCodecInfo Codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
				using (EncoderParameters Parameters = new EncoderParameters(1))
				{
					Parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Max(0, Math.Min(100, Quality)));
					Image.Save(Stream, Codec, Parameters);
				}
			}
			else
				Image.Save(Stream, ImageFormat.Png);
			return true;
		}

		/// <summary>A new bitmap of Source scaled to DstWidth x DstHeight.</summary>
		public static Bitmap CreateScaledBitmap(Bitmap Source, int DstWidth, int DstHeight, bool Filter)
		{
			System.Drawing.Bitmap Scaled = new System.Drawing.Bitmap(Math.Max(1, DstWidth), Math.Max(1, DstHeight));
			using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(Scaled))
			{
				G.InterpolationMode = Filter ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
				G.DrawImage(Source.Image, 0, 0, Scaled.Width, Scaled.Height);
			}
			return new Bitmap(Scaled);
		}

		/// <summary>Frees the pixels.</summary>
		public void Recycle() { Image?.Dispose(); Image = null; }

		/// <summary>Frees the pixels.</summary>
		public override void Dispose() { Recycle(); }
	}

	/// <summary>Decodes images into bitmaps, as Android.Graphics.BitmapFactory; null when undecodable.</summary>
	public static class BitmapFactory
	{
		/// <summary>Decodes the image file at PathName, or null.</summary>
		public static Bitmap DecodeFile(string PathName)
		{
			if (!File.Exists(PathName)) return null;
			try { byte[] Data = File.ReadAllBytes(PathName); return DecodeByteArray(Data, 0, Data.Length); }
			catch (Exception) { return null; }
		}

		/// <summary>Decodes an image from a stream, or null.</summary>
		public static Bitmap DecodeStream(Stream Stream)
		{
			if (Stream == null) return null;
			using (MemoryStream Buffer = new MemoryStream())
			{
				Stream.CopyTo(Buffer);
				return DecodeByteArray(Buffer.ToArray(), 0, (int)Buffer.Length);
			}
		}

		/// <summary>Decodes Length bytes of Data from Offset, or null.</summary>
		public static Bitmap DecodeByteArray(byte[] Data, int Offset, int Length)
		{
			try
			{
				using (MemoryStream Buffer = new MemoryStream(Data, Offset, Length))
				using (System.Drawing.Image Decoded = System.Drawing.Image.FromStream(Buffer))
					return new Bitmap(new System.Drawing.Bitmap(Decoded));
			}
			catch (Exception) { return null; }
		}
	}

	#endregion
}

namespace Android.Graphics.Drawables
{
	/// <summary>Something drawable, as Android.Graphics.Drawables.Drawable (only passed as null).</summary>
	public abstract class Drawable : Java.Lang.Object
	{
	}
}
