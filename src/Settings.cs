using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* Settings: names shared by the settings (the values themselves live in App.Settings) */
	/* ------------------------------------ */
	/// <summary>
	/// Names of the setting codes read outside App (App.Settings holds the values).
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Codes of App.Settings.TrialStatus.
		/// </summary>
		public enum FreeTrialStatus { App_purchased = 4 }
	}
}
