/*
 * Stand-in for Android.Graphics and Android.Graphics.Drawables: the values the app keeps (colours,
 * rectangles, typefaces, bitmaps' sizes) and drawing calls that draw nothing.
 */
using System;

namespace Android.Graphics
{
	public struct Color
	{
		private readonly int argb;

		private Color(int argb)
		{
			this.argb = argb;
		}

		public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
		public static Color Gray { get { return new Color(unchecked((int)0xFF888888)); } }
		public static Color Transparent { get { return new Color(0); } }
		public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
		public static Color WhiteSmoke { get { return new Color(unchecked((int)0xFFF5F5F5)); } }

		public static Color Argb(int alpha, int red, int green, int blue)
		{
			return new Color((alpha << 24) | (red << 16) | (green << 8) | blue);
		}
	}

	public enum TypefaceStyle { Normal, Bold }

	public enum Format { Unknown }

	[Flags]
	public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2 }

	public class Typeface : Java.Lang.Object
	{
		/// <summary>Opens the font asset, so a missing one throws as on the device.</summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			mgr.Open(path).Dispose();
			return new Typeface();
		}
	}

	public class Rect
	{
		public int Left, Top, Right, Bottom;

		public Rect()
		{
		}

		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Width() { return Right - Left; }
		public int Height() { return Bottom - Top; }
		/// <summary>
		/// Divides with truncation, so an odd negative sum rounds toward zero (Left -3, Right 0
		/// gives -1), unlike Android's Rect, which shifts right and gives -2.
		/// </summary>
		public int CenterX() { return (Left + Right) / 2; }
		public int CenterY() { return (Top + Bottom) / 2; }
	}

	public class RectF
	{
		public float Left, Top, Right, Bottom;

		public RectF()
		{
		}

		public RectF(float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	public class Xfermode : Java.Lang.Object
	{
	}

	public class PorterDuff
	{
		public enum Mode { Clear }
	}

	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode(PorterDuff.Mode mode)
		{
		}
	}

	public class Paint : Java.Lang.Object
	{
		public Paint()
		{
		}

		/// <summary>
		/// The flags are ignored here, unlike Android, where they set the paint's flags such as
		/// anti-aliasing.
		/// </summary>
		public Paint(PaintFlags flags)
		{
		}

		public Color Color { get; set; }
		public bool FilterBitmap { get; set; }

		public Xfermode SetXfermode(Xfermode xfermode)
		{
			return xfermode;
		}
	}

	public class Matrix : Java.Lang.Object
	{
		public Matrix()
		{
		}

		public Matrix(Matrix src)
		{
		}

		public bool PostScale(float sx, float sy)
		{
			return true;
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		public class Config
		{
			public static readonly Config Argb4444 = new Config();
		}

		public int Width { get; private set; }
		public int Height { get; private set; }

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			return new Bitmap { Width = width, Height = height };
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			return new Bitmap { Width = dstWidth, Height = dstHeight };
		}

		public void EraseColor(Color color)
		{
		}
	}

	public static class BitmapFactory
	{
		public class Options
		{
			public bool InJustDecodeBounds;
			public bool InMutable;
			public int InSampleSize;
			public int OutHeight;
			public int OutWidth;
		}

		/// <summary>Finds the drawable, which throws where it is missing; the placeholder art has no pixels.</summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts = null)
		{
			res.GetDrawable(id);
			// The bitmap is 0 x 0 and opts is ignored, unlike Android, which with
			// InJustDecodeBounds set returns null and fills in OutWidth and OutHeight.
			return new Bitmap();
		}
	}

	/// <summary>Nothing is drawn here.</summary>
	public class Canvas : Java.Lang.Object
	{
		public Canvas(Bitmap bitmap)
		{
		}

		public Matrix Matrix { get { return new Matrix(); } }

		public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
		public int Save() { return 1; }
		public void Restore() { }
		public void Translate(float dx, float dy) { }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Drawable Mutate()
		{
			return this;
		}

		public void SetAlpha(int alpha)
		{
		}
	}
}
