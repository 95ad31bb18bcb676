/*
 * Networked player holding keys, equipment, quests, a save container and its instance data. Start
 * marks it online and makes it the static _mainPlayer only when its identity is owned.
 * Rpc_InitPortal sets difficulty and the global map name for the matching traveller; OwnerInstance
 * reaches the map through the spawner that PlayerSpawner.Link_PartyPlayerToSpawns assigns.
 */
using System;
using System.Linq;
using Mirror;
using UnityEngine;

public class Player : NetworkBehaviour
{
	public static Player _mainPlayer;

	public bool isOnline;
	public int dungeonKeyCount;

	public CharacterController _playerController;
	public CharacterDataContainer _playerContainer = new CharacterDataContainer();

	[Header("Equipment")]
	public EquippedItemStruct _equippedItemsStruct;
	public NetworkBehaviour _equippedItem;

	[Header("Quests")]
	public readonly SyncList<PlayerQuest> _syncQuestList = new SyncList<PlayerQuest>();

	[Header("Instance")]
	public MapInstance _mapInstance;
	public PlayerSpawner _playerSpawner;
	public ZoneDifficulty _zoneDifficulty;
	public Vector3 _dungeonCheckpoint;

	[Serializable]
	public class Data_ShopPlayerInteraction { }
	[Serializable]
	public class Data_ShopPlayerInteractionPostTutorial { }
	[Serializable]
	public class Data_QuestPlayerInteraction { }
	[Serializable]
	public class Data_QuestNPCTracker { }
	[Serializable]
	public class CrypticNotebook { }
	[Serializable]
	public class GemForge { }

	public void Start()
	{
		isOnline = true;

		if (isOwned)
			_mainPlayer = this;
	}

	[ClientRpc]
	public void Rpc_SyncPlayerData(string _json)
	{
		// An empty string only asks the client to refresh; there is nothing to overwrite.
		if (string.IsNullOrEmpty(_json))
			return;

		// Only fields named in the JSON change; for example {"_setSceneName":"Village"} replaces
		// the scene name and leaves the trackers as they were.
		JsonUtility.FromJsonOverwrite(_json, _playerContainer);
	}

	public NetworkBehaviour Return_EquippedItem()
	{
		return _equippedItem;
	}

	public PlayerUIMessage DispatchUIMessage()
	{
		return GetComponent<PlayerUIMessage>();
	}

	[ClientRpc]
	public void Rpc_InitPortal(ScenePortalData _portal, NetworkIdentity _netID, bool _travel, ZoneDifficulty _difficulty)
	{
		// The RPC may arrive on any player; only the one with that identity travels.
		Player _traveller = FindObjectsOfType<Player>().FirstOrDefault(x => x.netIdentity == _netID);

		if (_traveller == null || _travel == false)
			return;

		// The difficulty goes to the matched traveller, which need not be the Player receiving the
		// call, while _mapName is one shared value.
		_traveller._zoneDifficulty = _difficulty;
		Networking_Plugin._current._mapName = _portal._sceneName;
	}

	public MapInstance OwnerInstance()
	{
		// Needs a linked spawner: _playerSpawner stays null until Link_PartyPlayerToSpawns sets
		// it.
		return _playerSpawner._mapInstance;
	}

	public void Init_HandlePartyDungeonState()
	{
		// Vector3 is a struct, so this keeps a copy; later moves leave the checkpoint where it
		// was.
		_dungeonCheckpoint = transform.position;
	}
}
