/*
 * Shopkeeper asset holding string-keyed shop items, a buyback pool of strings, a
 * _seperateBuybackAndConsumables flag and a _maximumBuybacks count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptableShopkeep : ScriptableObject
{
	public Dictionary<string, ShopkeepItemStruct> _shopkeepList = new Dictionary<string, ShopkeepItemStruct>();
	public List<string> _buybackItemPool = new List<string>();

	public bool _seperateBuybackAndConsumables;
	public int _maximumBuybacks;
}
