/// <summary>
/// Difficulty levels for a zone; Normal is first, so it is the default value.
/// </summary>
public enum ZoneDifficulty
{
	Normal,
	Hard
}
