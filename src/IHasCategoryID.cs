using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* IHasCategoryID */
	/* ------------------------------------ */
	/// <summary>
	/// An item that belongs to a named category (e.g. "Viral", "Bacterial").
	/// </summary>
	public interface IHasCategoryID
	{
		/// <summary>
		/// Gets the name of the item's category.
		/// </summary>
		string CategoryID { get; }
	}
}
