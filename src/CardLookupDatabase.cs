/*
 * Treats a card as consumable only when its UID is in _consumableCardUIDs, by exact,
 * case-sensitive match; any other UID gives false.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardLookupDatabase : MonoBehaviour
{
	public static CardLookupDatabase _current;

	public List<string> _consumableCardUIDs = new List<string>();

	public void Awake()
	{
		_current = this;
	}

	public bool Return_ConsumableType(string _cardUID)
	{
		return _consumableCardUIDs.Contains(_cardUID);
	}
}
