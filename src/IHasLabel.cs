using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* IHasLabel */
	/* ------------------------------------ */
	/// <summary>
	/// An item that can be grouped under a label (e.g. the first letter of its name).
	/// </summary>
	public interface IHasLabel
	{
		/// <summary>
		/// Gets the label the item is grouped under.
		/// </summary>
		string Label { get; }
	}
}
