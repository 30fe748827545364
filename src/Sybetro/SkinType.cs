namespace Sybetro
{
	/// <summary>
	/// The level skins: the tutorial one for the first run ever, and the one the characters use.
	/// </summary>
	public enum SkinType
	{
		Tutorial,
		Classic
	}
}
