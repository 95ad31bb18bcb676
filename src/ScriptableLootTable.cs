/*
 * Loot table asset type that declares no fields of its own.
 */
using UnityEngine;

public class ScriptableLootTable : ScriptableObject
{
}
