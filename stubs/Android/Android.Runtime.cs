// Stand-in for Mono.Android's Android.Runtime namespace ([GeneratedEnum], ResourceIdManager).
using System;

namespace Android.Runtime
{
	/// <summary>Marks a parameter whose int was turned into an enum by the binding generator.</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	/// <summary>Resource id fix-up hook called by Resource.Designer.cs.</summary>
	public static class ResourceIdManager
	{
		/// <summary>Nothing to fix up: the designer's values are used as they are.</summary>
		public static void UpdateIdValues() { }
	}
}
