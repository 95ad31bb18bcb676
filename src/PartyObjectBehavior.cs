/*
 * On the server, Update runs Iterate_PartyPeerList while _beginListIteration is set. That pass
 * goes through every spawn region and every online non-dungeon map instance, and calls
 * Link_PartyPlayerToSpawns on each spawn that is unlinked, filled, online and not allowing local
 * player spawning. It then clears the flag, so each request triggers one pass.
 */
using System.Linq;
using Mirror;
using UnityEngine;

public class PartyObjectBehavior : NetworkBehaviour
{
	[Header("Party Object")]
	[SyncVar]
	public Player _partyLeaderPlayer;
	[SyncVar]
	public bool _inPatternInstance;
	[SyncVar]
	public int _maxPartyLimit;

	public readonly SyncList<Player> _syncPartyPeers = new SyncList<Player>();

	public bool _beginListIteration;
	public float _iterationBuffer;

	public void Update()
	{
		if (_beginListIteration && isServer)
		{
			Iterate_PartyPeerList();
		}
	}

	[ServerCallback]
	public void Iterate_PartyPeerList()
    {
        foreach (var region in SpawnManager._current._dictionarySpawns.Keys)
        {
			var mapInstances = MapInstanceManager._current._mapInstances.Where(x => x.IsMapOnline() == true && x._mapWorldType != MapInstance.MapWorldType.Dungeon).ToList();
        
			foreach(var mapInstance in mapInstances)
			{
				// This loop does not use mapInstance, so each region's spawns are checked once per
				// qualifying map.
				foreach(var spawn in SpawnManager._current._dictionarySpawns[region])
				{
					// If the spawn is not yet linked, the container is filled and is online.
					if(spawn._spawnLinked == false && spawn._spawnContainerFilled == true && spawn._playerSpawnContainer.isOnline == true && spawn._allowLocalPlayerSpawning == false)
						spawn.Link_PartyPlayerToSpawns();
				}
			}
		}

		_iterationBuffer -= 1f * Time.smoothDeltaTime;

		// Stop our iteration.
		Debug.Log("Network Has Called (SIKE) Events, network says party peer list iteration is over.");
		_beginListIteration = false;
    }
}
