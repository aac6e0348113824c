// Stand-in for Mono.Android's Java.Lang namespace (Object, String, Math, ICharSequence only).
using System;

namespace Java.Lang
{
	/// <summary>Base of every Java-side object: disposable, converts from string and int, keeps its text.</summary>
	public class Object : IDisposable
	{
		/// <summary>Creates an empty object.</summary>
		public Object() { }

		/// <summary>Nothing to release in the stand-in.</summary>
		public virtual void Dispose() { }

		/// <summary>A string becomes a Java.Lang.String holding that text.</summary>
		public static implicit operator Object(string Value) { return Value == null ? null : new String(Value); }

		/// <summary>An int becomes a Java.Lang.String holding its digits.</summary>
		public static implicit operator Object(int Value) { return new String(Value.ToString()); }
	}

	/// <summary>Character sequence (the text of spans and strings).</summary>
	public interface ICharSequence
	{
	}

	/// <summary>A Java string: value equality and ToString gives the text back.</summary>
	public sealed class String : Object, ICharSequence
	{
		readonly string Value;

		/// <summary>Wraps a text.</summary>
		public String(string Value) { this.Value = Value ?? ""; }

		/// <summary>The text.</summary>
		public override string ToString() { return Value; }

		/// <summary>Equal to another Java string or System string with the same text.</summary>
		public override bool Equals(object Other)
		{
			if (Other is String) return ((String)Other).Value == Value;
			if (Other is string) return (string)Other == Value;
			return false;
		}

		/// <summary>Hash of the text.</summary>
		public override int GetHashCode() { return Value.GetHashCode(); }
	}

	/// <summary>java.lang.Math.</summary>
	public static class Math
	{
		static readonly System.Random Rng = new System.Random();

		/// <summary>A random double in [0,1).</summary>
		public static double Random() { lock (Rng) return Rng.NextDouble(); }
	}
}
