using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* YesNoNull */
	/* ------------------------------------ */
	/// <summary>
	/// A tri-state answer to a consultation question; persisted as its int value, so the values stay fixed.
	/// </summary>
	public enum YesNoNull
	{
		Null = 0,
		Yes = 1,
		No = 2
	}
}
