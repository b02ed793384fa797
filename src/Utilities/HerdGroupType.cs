namespace Utilities
{
	/// <summary>
	/// The generic (grazing) groups, numbered after a herd's own groups 1 to 45
	/// </summary>
	public enum HerdGroupType
	{
		V1 = 46,
		V2 = 47,
		V3 = 48,
		V4 = 49,
		V5 = 50,
		V6 = 51
	}
}
