/*
 * Holds three slot lists and a size limit per storage kind through _current; ItemStorage_Profile
 * pads its own lists to these limits, so set them before those calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStorage : MonoBehaviour
{
	public static PlayerStorage _current;

	[Header("Storage Slots")]
	public List<ItemStorageSlot> _gearSlotPrimary = new List<ItemStorageSlot>();
	public List<ItemStorageSlot> _consumableSlotPrimary = new List<ItemStorageSlot>();
	public List<ItemStorageSlot> _tradeSlotPrimary = new List<ItemStorageSlot>();

	[Header("Storage Limits")]
	public int _gearStorageLimit;
	public int _consumableStorageLimit;
	public int _tradableStorageLimit;

	public void Awake()
	{
		_current = this;
	}
}
