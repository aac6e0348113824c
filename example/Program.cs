/*
 * Drives the app from the console: it finds the activity marked as main launcher, starts it
 * through Phone, then reads steps line by line from standard input and passes each one to Perform.
 * After every step the visible screen is printed. Perform turns a command word and its arguments
 * into one Phone call, then lets the UI settle for 500 ms. The loop ends at end of input, on
 * "quit", or once no activity is left. A failing step prints its message, and the loop goes on.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using AndroidHost;

namespace BelroDex.Launcher
{
	/// <summary>
	/// Does the phone's part: starts the app's MainLauncher activity through the Android stand-in,
	/// relays the user's steps from standard input and prints the visible screen after each step.
	/// </summary>
	public static class Program
	{
		#region Commands

		private const string HELP =
			"Steps, one a line:\n" +
			"  tap ID [N]         tap the (N-th) view with that id\n" +
			"  longtap ID [N]     long-press it\n" +
			"  type ID TEXT       type text into a view\n" +
			"  enter ID           press Enter in a view\n" +
			"  pick ID N|TEXT     pick an item of a list or spinner, by position or text\n" +
			"  menu TITLE|ID      choose an item of the open menu\n" +
			"  swipe left|right [ID]  swipe the screen, or the view with that id\n" +
			"  file PATH          answer the next camera, gallery or file pick with that file\n" +
			"  back               press back\n" +
			"  wait N             wait N seconds\n" +
			"  show               show the screen\n" +
			"  quit               leave";

		#endregion

		#region Main

		/// <summary>
		/// Starts the app and runs the user's steps.
		/// </summary>
		public static int Main(string[] Args)
		{
			// Takes the first type in Screen_Splash's assembly whose ActivityAttribute has
			// MainLauncher set; this is null if no type has it.
			Type Launcher = typeof(BelroDex.Screen_Splash).Assembly.GetTypes().FirstOrDefault(T => T.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(A => A.MainLauncher));

			Console.WriteLine(HELP);
			Phone.Start(Launcher);
			Phone.Idle(500);
			Console.WriteLine(Phone.Screen());

			string Line;

			while ((Line = Console.ReadLine()) != null)
			{
				Line = Line.Trim();
				if (Line.Length == 0 || Line.StartsWith("#")) continue;

				Console.WriteLine("> " + Line);
				// Splits into at most three parts, so the last part keeps its spaces: "type Name
				// hello world" gives "type", "Name", "hello world".
				string[] Parts = Line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				string Command = Parts[0].ToLowerInvariant();

				if (Command == "quit") break;

				try
				{
					Perform(Command, Parts);
				}
				catch (Exception Ex)
				{
					// A bad step, such as an unparsable number, only reports its error.
					Console.WriteLine("! " + Ex.Message);
				}

				Console.WriteLine(Phone.Screen());
				if (Phone.CurrentActivity == null)
				{
					Console.WriteLine("(the app has closed)");
					break;
				}
			}

			// Environment.Exit ends the process even if other foreground threads are still
			// running.
			Environment.Exit(0);
			return 0;
		}

		/// <summary>
		/// Performs one step of the user's.
		/// </summary>
		private static void Perform(string Command, string[] Parts)
		{
			string Argument = Parts.Length > 1 ? Parts[1] : "";
			string Rest = Parts.Length > 2 ? Parts[2] : "";

			switch (Command)
			{
				// With no N the index is 0; a non-numeric N throws, and Main reports it.
				case "tap": Phone.Tap(Argument, Rest == "" ? 0 : int.Parse(Rest)); break;
				case "longtap": Phone.LongTap(Argument, Rest == "" ? 0 : int.Parse(Rest)); break;
				case "type": Phone.TypeText(Argument, Rest); break;
				case "enter": Phone.PressEnter(Argument); break;
				case "pick":
					// Text made only of digits is always taken as a position.
					if (int.TryParse(Rest, out int Position)) Phone.PickItem(Argument, Position);
					else Phone.PickItem(Argument, Rest);
					break;
				// Rejoins the split words so that a title or path containing spaces stays whole.
				case "menu": Phone.PickMenuItem(Parts.Length > 2 ? Argument + " " + Rest : Argument); break;
				case "swipe": Phone.Swipe(Argument.ToLowerInvariant() == "left", Rest == "" ? null : Rest); break;
				case "file": Phone.PickFile = Parts.Length > 2 ? Argument + " " + Rest : Argument; break;
				case "back": Phone.Back(); break;
				// Fractional seconds work: "wait 1.5" sleeps 1500 ms.
				case "wait": Thread.Sleep((int)(double.Parse(Argument) * 1000)); break;
				// Does nothing here, because Main prints the screen after every step.
				case "show": break;
				default: Console.WriteLine(HELP); break;
			}

			Phone.Idle(500);
		}

		#endregion
	}
}
