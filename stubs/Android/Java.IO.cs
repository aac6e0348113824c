// Stand-in for Mono.Android's Java.IO.File: a path on the local disk.
using System;

namespace Java.IO
{
	/// <summary>A file or folder path, as Java.IO.File.</summary>
	public class File : Java.Lang.Object
	{
		/// <summary>The path as given.</summary>
		public string Path { get; }

		/// <summary>A file at PathName.</summary>
		public File(string PathName) { Path = PathName ?? ""; }

		/// <summary>A file named Child inside the folder Parent.</summary>
		public File(string Parent, string Child) { Path = string.IsNullOrEmpty(Parent) ? Child : System.IO.Path.Combine(Parent, Child); }

		/// <summary>The full path.</summary>
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);

		/// <summary>True if a file or folder exists at the path.</summary>
		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

		/// <summary>Creates an empty new file Prefix + random + Suffix (".tmp" if null) in the temp folder.</summary>
		public static File CreateTempFile(string Prefix, string Suffix)
		{
			string Name = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Prefix + Guid.NewGuid().ToString("N").Substring(0, 12) + (Suffix ?? ".tmp"));
			using (System.IO.File.Open(Name, System.IO.FileMode.CreateNew)) { }
			return new File(Name);
		}

		/// <summary>The path.</summary>
		public override string ToString() => Path;
	}
}
