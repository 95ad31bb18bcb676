/*
 * Serializable pair naming the equipped item's gear type and card name.
 */
using System;

[Serializable]
public struct EquippedItemStruct
{
	public PlayerGearTypes itemType;
	public string cardName;
}
