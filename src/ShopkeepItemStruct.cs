/*
 * Serializable shop entry: card UID, buyer, item type and category strings, three integer amounts,
 * the shop kind and seven flags; all start null, zero or false.
 */
using System;

[Serializable]
public struct ShopkeepItemStruct
{
	public string cardUID;
	public string playerPurchasedBy;
	public string itemType;
	public string shopkeepCategory;

	public int boughtForXAmount;
	public int quantityPurchasable;
	public int customGoldPrice;

	public ShopkeepType shopkeepType;

	public bool refreshableStock;
	public bool useBaseGoldPrice;
	public bool useBaseShardPrice;
	public bool buyBacksBehaveDifferently;
	public bool lastBuyback;
	public bool hiddenEntry;
	public bool boughtOut;
}
