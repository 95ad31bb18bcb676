/*
 * Groups arenas under a pattern ID; Init_InitDisplay activates every listed arena, reversing
 * CreepArena.Server_DeactivateArena, and does nothing when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstancePattern : MonoBehaviour
{
	public int _patternID;
	public float _patternChance;
	public bool _usePatternFiltering;

	public List<CreepArena> _instanceArenas = new List<CreepArena>();

	public void Init_InitDisplay()
	{
		foreach (var _arena in _instanceArenas)
			_arena.gameObject.SetActive(true);
	}
}
