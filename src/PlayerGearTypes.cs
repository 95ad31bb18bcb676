/// <summary>
/// Gear types for an equipped item; None is first and so the default.
/// </summary>
public enum PlayerGearTypes
{
	None,
	Discount
}
