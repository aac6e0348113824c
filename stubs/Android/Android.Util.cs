// Stand-in for Mono.Android's Android.Util namespace (units, display metrics).
using System;

namespace Android.Util
{
	/// <summary>Units for TypedValue.ApplyDimension and TextView.SetTextSize.</summary>
	public enum ComplexUnitType
	{
		Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5
	}

	/// <summary>The screen's size and density (a fixed 1080x1920 phone at density 3).</summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		/// <summary>Width in pixels.</summary>
		public int WidthPixels { get; set; } = 1080;
		/// <summary>Height in pixels.</summary>
		public int HeightPixels { get; set; } = 1920;
		/// <summary>Logical density (pixels per dp).</summary>
		public float Density { get; set; } = 3f;
		/// <summary>Font scaling density.</summary>
		public float ScaledDensity { get; set; } = 3f;
		/// <summary>Dots per inch.</summary>
		public int DensityDpi { get; set; } = 480;
	}

	/// <summary>Dimension conversions.</summary>
	public static class TypedValue
	{
		/// <summary>Converts a value in the given unit to pixels.</summary>
		public static float ApplyDimension(ComplexUnitType Unit, float Value, DisplayMetrics Metrics)
		{
			switch (Unit)
			{
				case ComplexUnitType.Dip: return Value * Metrics.Density;
				case ComplexUnitType.Sp: return Value * Metrics.ScaledDensity;
				case ComplexUnitType.Pt: return Value * Metrics.DensityDpi / 72f;
				case ComplexUnitType.In: return Value * Metrics.DensityDpi;
				case ComplexUnitType.Mm: return Value * Metrics.DensityDpi / 25.4f;
				default: return Value;
			}
		}
	}
}
