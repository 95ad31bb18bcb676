/*
 * One serializable storage slot: whether it holds a card, and that card's name.
 */
using System;

[Serializable]
public class ItemStorageSlot
{
	public bool hasCard;
	public string cardName;
}
