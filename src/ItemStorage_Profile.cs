/*
 * Keeps three parallel lists per storage kind (gear, consumable, tradable): slots, got-item flags
 * and stored names, plus two biography notes. Each Set_Max method reads its kind's limit from
 * PlayerStorage._current and pads that kind's three lists to it, so they line up by index;
 * PlayerStorage must be awake first. Nothing here removes an entry.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ItemStorage_Profile
{
	public string _filePathOfStoragePrimary;

	public List<ItemStorageSlot> _gearSlotPrimary = new List<ItemStorageSlot>();
	public List<ItemStorageSlot> _consumableSlotPrimary = new List<ItemStorageSlot>();
	public List<ItemStorageSlot> _tradeSlotPrimary = new List<ItemStorageSlot>();

	public List<bool> _gotItemsGearSlotPrimary = new List<bool>();
	public List<bool> _gotItemsConsSlotPrimary = new List<bool>();
	public List<bool> _gotItemsTradeSlotPrimary = new List<bool>();

	public List<string> _storeNameGearSlotPrimary = new List<string>();
	public List<string> _storeNameConsSlotPrimary = new List<string>();
	public List<string> _storeNameTradeSlotPrimary = new List<string>();

	public string _biographyNote;
	public string _biographyPinNote;

	public void Set_MaxGearStorage()
	{
		// Read once so all three gear lists pad to one limit; a limit of zero or below adds
		// nothing.
		int _limit = PlayerStorage._current._gearStorageLimit;

		// The factory runs per entry, so each slot is its own ItemStorageSlot; with a limit of 4
		// and two slots, indices 2 and 3 get fresh slots, false flags and empty names.
		Pad_List(_gearSlotPrimary, _limit, () => new ItemStorageSlot());
		Pad_List(_gotItemsGearSlotPrimary, _limit, () => false);
		Pad_List(_storeNameGearSlotPrimary, _limit, () => "");
	}

	public void Set_MaxConsumableStorage()
	{
		int _limit = PlayerStorage._current._consumableStorageLimit;

		Pad_List(_consumableSlotPrimary, _limit, () => new ItemStorageSlot());
		Pad_List(_gotItemsConsSlotPrimary, _limit, () => false);
		Pad_List(_storeNameConsSlotPrimary, _limit, () => "");
	}

	public void Set_MaxTradableStorage()
	{
		int _limit = PlayerStorage._current._tradableStorageLimit;

		Pad_List(_tradeSlotPrimary, _limit, () => new ItemStorageSlot());
		Pad_List(_gotItemsTradeSlotPrimary, _limit, () => false);
		Pad_List(_storeNameTradeSlotPrimary, _limit, () => "");
	}

	// Adds fresh entries until the list holds _limit of them; a longer list is left as it is.
	private static void Pad_List<T>(List<T> _list, int _limit, Func<T> _newEntry)
	{
		while (_list.Count < _limit)
			_list.Add(_newEntry());
	}
}
