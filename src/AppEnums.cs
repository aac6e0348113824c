using System;

namespace BelroDex
{
	static partial class App
	{
		#region App-level enums

		/// <summary>
		/// The records of the licence store; a value is the record's field count (the first argument of Utility.WriteState).
		/// </summary>
		public enum StateTable { Trial = 7 }

		/// <summary>
		/// The TYPE of a message exchanged with the server (same numbers as Web.Intents).
		/// </summary>
		public enum MessageTypes
		{
			Broadcast = 1, AppNotification = 2, DeviceReportProcessed = 3, DeviceKey = 14,
			ServiceResponse = 16, AppPurchase = 21, EventLogging = 22, DeviceReport = 23
		}

		/// <summary>
		/// Text appearances of dialog fonts (values are TextAppearances codes, read by UpdateTextAppearance).
		/// </summary>
		public enum FontTypes
		{
			Header_SemiBold = (int)TextAppearances.MediumBlueBold,
			Body_Regular = (int)TextAppearances.MediumBlack,
			Menu_SemiBold = (int)TextAppearances.SmallBlueBold
		}

		/// <summary>
		/// Text appearances of tabs and topics (TextAppearances codes). Constants rather than an enum,
		/// so that both "" + ColorTypes.X and ((int)ColorTypes.X).ToString() give the code.
		/// </summary>
		public static class ColorTypes
		{
			public const int HighlightA = (int)TextAppearances.MediumBlueBold;
			public const int HighlightB = (int)TextAppearances.SmallWhiteBold;
			public const int HighlightC = (int)TextAppearances.LargeGreenBold;
			public const int NormalB = (int)TextAppearances.SmallOffWhiteBold;
			public const int NormalC = (int)TextAppearances.MediumBlack;
			public const int ButtonB = (int)TextAppearances.SmallBlueBold;
		}

		/// <summary>
		/// Text appearances of the parts of information dialogs (TextAppearances codes).
		/// </summary>
		public enum TextDecoration
		{
			Key1 = (int)TextAppearances.LargeGreenBold,
			Key2 = (int)TextAppearances.MediumBlueBold,
			Paragraph = (int)TextAppearances.MediumBlack,
			Button = (int)TextAppearances.SmallBlueBold
		}

		#endregion
	}
}
