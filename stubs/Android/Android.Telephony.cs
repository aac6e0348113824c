// Stand-in for Mono.Android's Android.Telephony (TelephonyManager) with fixed phone identities.
using System;

namespace Android.Telephony
{
	/// <summary>The phone's telephony details, as Android.Telephony.TelephonyManager.</summary>
	public class TelephonyManager : Java.Lang.Object
	{
		/// <summary>Creates the manager (Context.GetSystemService(Context.TelephonyService) returns one).</summary>
		public TelephonyManager() { }

		/// <summary>The phone number of line 1.</summary>
		public string Line1Number => "+15550100";

		/// <summary>The device's IMEI.</summary>
		public string DeviceId => "358240051111110";

		/// <summary>The SIM card's serial number.</summary>
		public string SimSerialNumber => "89014103211118510720";
	}
}
