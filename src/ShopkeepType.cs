/// <summary>
/// The two kinds of shopkeeper, gear or consumable; gear is first and so the default.
/// </summary>
public enum ShopkeepType
{
	GearShopkeep,
	ConsumableShopkeep
}
