/*
 * Quest asset holding only a card name.
 */
using UnityEngine;

public class ScriptableQuest : ScriptableObject
{
	public string cardName;
}
