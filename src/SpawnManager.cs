/*
 * Maps each spawn region name to its registered spawners, reachable through _current;
 * PlayerSpawner.Start fills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
	public static SpawnManager _current;

	public Dictionary<string, List<PlayerSpawner>> _dictionarySpawns = new Dictionary<string, List<PlayerSpawner>>();

	public void Awake()
	{
		_current = this;
	}
}
