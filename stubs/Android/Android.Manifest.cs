// Stand-in for Mono.Android's root namespace Android: Manifest.Permission names and the framework
// resources (android.R) that the app names: Resource.Id.Title, Resource.Style.Animation*.
namespace Android
{
	/// <summary>The manifest constants, as Android.Manifest.</summary>
	public sealed class Manifest
	{
		private Manifest() { }

		/// <summary>Permission names.</summary>
		public static class Permission
		{
			/// <summary>android.permission.INTERNET.</summary>
			public const string Internet = "android.permission.INTERNET";
			/// <summary>android.permission.READ_PHONE_STATE.</summary>
			public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
			/// <summary>android.permission.ACCESS_NETWORK_STATE.</summary>
			public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
			/// <summary>android.permission.READ_EXTERNAL_STORAGE.</summary>
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			/// <summary>android.permission.WRITE_EXTERNAL_STORAGE.</summary>
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			/// <summary>android.permission.CAMERA.</summary>
			public const string Camera = "android.permission.CAMERA";
		}
	}

	/// <summary>Framework resources (android.R), with Android's values.</summary>
	public sealed class Resource
	{
		private Resource() { }

		/// <summary>Framework view ids; a layout names them "@android:id/Name".</summary>
		public sealed class Id
		{
			private Id() { }
			/// <summary>android.R.id.title.</summary>
			public const int Title = 16908310;
		}

		/// <summary>Framework styles.</summary>
		public sealed class Style
		{
			private Style() { }
			/// <summary>android.R.style.Animation_Dialog.</summary>
			public const int AnimationDialog = 16973826;
			/// <summary>android.R.style.Animation_Toast.</summary>
			public const int AnimationToast = 16973828;
		}
	}
}
