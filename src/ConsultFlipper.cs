namespace BelroDex.ConsultFlipper
{
	/// <summary>
	/// Anchor of the namespace named by a using in Consult.cs (nothing else lives here).
	/// </summary>
	static class NamespaceAnchor { }
}
