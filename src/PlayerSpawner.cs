/*
 * Each spawner registers under its region in SpawnManager on Start, creating the region's list the
 * first time, so SpawnManager must be awake first. Link_PartyPlayerToSpawns finds a party listing
 * the spawn's player and, if one exists, records it and points the player's _playerSpawner here.
 */
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;

public class PlayerSpawner : NetworkBehaviour
{
	public string _spawnRegion = "";
	public MapInstance _mapInstance;

	[Header("Spawn State")]
	public bool _spawnLinked;
	public bool _spawnContainerFilled;
	public bool _allowLocalPlayerSpawning;

	public Player _playerSpawnContainer;
	public PartyObjectBehavior _currentSpawnParty;

	public void Start()
	{
		var _spawns = SpawnManager._current._dictionarySpawns;

		if (_spawns.ContainsKey(_spawnRegion) == false)
			_spawns[_spawnRegion] = new List<PlayerSpawner>();

		_spawns[_spawnRegion].Add(this);
	}

	public void Link_PartyPlayerToSpawns()
	{
		PartyObjectBehavior _party = FindObjectsOfType<PartyObjectBehavior>()
			.FirstOrDefault(x => x._syncPartyPeers.Contains(_playerSpawnContainer));

		if (_party == null)
			return;

		_currentSpawnParty = _party;
		_playerSpawnContainer._playerSpawner = this;
		_spawnLinked = true;
	}
}
