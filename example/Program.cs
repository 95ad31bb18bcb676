// Unity's part, which cannot be had here: one scene built in code, its network objects spawned, its frames run.
using System;
using System.IO;
using Mirror;
using UnityEngine;
using UnityEngine.Events;

// A fresh temporary folder per run; the profile file read back at the end is looked up under it,
// so no file from an earlier run can be found instead.
Application.persistentDataPath = Directory.CreateTempSubdirectory("example").FullName;

// Managers the scripts read.
var network = new GameObject("Networking_Plugin").AddComponent<Networking_Plugin>();
// Player.Rpc_InitPortal rewrites _mapName with a portal's scene name, so this starting "Crypt" is
// what the last print shows unless a travel reaches that call.
network._localServer = true;
network._mapName = "Crypt";
// Added before any spawner: PlayerSpawner.Start registers into
// SpawnManager._current._dictionarySpawns, and _current is set by Awake, which AddComponent runs
// at once here.
new GameObject("SpawnManager").AddComponent<SpawnManager>();
var maps = new GameObject("MapInstanceManager").AddComponent<MapInstanceManager>();
new GameObject("CanvasMap").AddComponent<CanvasMap>();
new GameObject("ProfileDataManager").AddComponent<ProfileDataManager>()._usePersistantDataPath = true;

// The world map the portal leads to, and the dungeon map with two arena patterns.
var world = Net("Village").AddComponent<MapInstance>();
var dungeon = Net("Crypt").AddComponent<MapInstance>();
dungeon._mapWorldType = MapInstance.MapWorldType.Dungeon;
// The registrar must exist before Pattern is called below, since each arena is parented under it;
// false keeps the local transform rather than the world one.
dungeon._mapInstanceRegistrar = new GameObject("Arenas");
dungeon._mapInstanceRegistrar.transform.SetParent(dungeon.transform, false);
maps._mapInstances.AddRange(new[] { world, dungeon });
var patterns = dungeon.gameObject.AddComponent<PatternInstanceManager>();
patterns._instancePatterns = new[] { Pattern(0, 5), Pattern(1, 8) };
patterns._minimapDeathSpotIcon = new GameObject("DeathSpotIcon");
patterns._minimapDeathSpotIcon.AddComponent<MinimapIconIdentifier>();
// Tied to the dungeon, so Server_BeginIteration runs these listeners only when handed this same
// MapInstance, and only the first time.
var mirrorEvents = Net("MirrorEvents").AddComponent<NetworkMirrorEvents>();
mirrorEvents._mapInstance = dungeon;
mirrorEvents._onBeginIteration.AddListener(() => Debug.Log("Mirror events of the Crypt begin."));
var creepEvents = Net("CreepEvents").AddComponent<RunTimeCreepEvents>();
creepEvents._mapInstance = dungeon;
creepEvents._onBeginIteration.AddListener(() => Debug.Log("Creep events of the Crypt begin."));

// The owned player in the dungeon, with two dungeon keys and a discount card equipped.
var playerObject = Net("Player");
// Set on the identity before Player exists: Player.isOwned reads it, and Player.Start makes only
// an owned player the static _mainPlayer.
playerObject.GetComponent<NetworkIdentity>().isOwned = true;
playerObject.transform.position = new Vector3(2f, 0f, 2f);
var player = playerObject.AddComponent<Player>();
player._playerController = playerObject.AddComponent<CharacterController>();
playerObject.AddComponent<Rigidbody>();
// Player.DispatchUIMessage finds this component; _dropropeCost stays 0 until Init_UpdateDroprope
// copies this 50 into it.
playerObject.AddComponent<PlayerUIMessage>()._standardDropropeCost = 50;
var discount = playerObject.AddComponent<PlayerDiscount>();
discount._cardUses = 5;
player._equippedItem = discount;
player._equippedItemsStruct = new EquippedItemStruct { itemType = PlayerGearTypes.Discount, cardName = "Guild Discount" };
player.dungeonKeyCount = 2;
player._mapInstance = dungeon;
player._playerContainer._setSceneName = "Crypt";

// The party the player is in, and the spawn that holds the player.
var party = Net("Party").AddComponent<PartyObjectBehavior>();
party._partyLeaderPlayer = player;
// Link_PartyPlayerToSpawns looks for the party whose _syncPartyPeers holds the spawner's player,
// so this Add is what lets the spawner link; being leader alone would not.
party._syncPartyPeers.Add(player);
patterns._instanceParty = party;
var spawner = Net("PlayerSpawner").AddComponent<PlayerSpawner>();
spawner._spawnRegion = "Crypt";
spawner._mapInstance = dungeon;
spawner._playerSpawnContainer = player;
spawner._spawnContainerFilled = true;

// A key-locked loot trigger (re-armed after 2 seconds) and a jump pad, both where the player stands.
var triggerObject = Net("LootTrigger");
triggerObject.transform.position = playerObject.transform.position;
var triggerZone = triggerObject.AddComponent<Collider>();
triggerZone.isTrigger = true;
var trigger = triggerObject.AddComponent<NetTrigger>();
trigger._triggerCollider = triggerZone;
trigger._OnTriggerEvent = new UnityEvent();
trigger._OnTriggerEvent.AddListener(() => Debug.Log("Loot trigger event: the chest opens."));
trigger._requireDungeonKey = true;
trigger._resetTimer = 2;
trigger._maxCounter = 1;
trigger._triggerMessage = new TriggerMessage { _message = "You found 20 gold.", _msgDuration = 1.5f };
trigger._deactiveVisualContainer = new GameObject("ChestVisual");
trigger._deactiveVisualContainer.transform.SetParent(triggerObject.transform, false);
trigger.Awake(); // Unity runs Awake after the inspector fields are set; AddComponent here ran it before.
var pad = new GameObject("JumpPad").AddComponent<PlayerJumpCollider>();
pad.transform.position = playerObject.transform.position;
pad._upwardsForce = 10f;
pad._forwardForce = 5f;

// A friendly NPC that looks at the player and walks two waypoints.
var npc = Net("Innkeeper").AddComponent<NetNPC>();
// The final print reads layer 1's weight, and this Animator returns 0 for a layer nobody has set.
npc._animator = npc.gameObject.AddComponent<Animator>();
npc._moveSpeed = 2f;
npc._hasNavigation = true;
npc._navigationWaypoints = new[] { Waypoint(4f, 0f), Waypoint(4f, 2f) };
npc._lookAtInteractedPeer = true;
npc._netSyncPlayerInteraction = player;

// An open portal back to the Village, and the mouse indicator.
var portal = Net("Portal").AddComponent<Portal>();
portal._scenePortal = new ScenePortalData { name = "VillagePortal", _sceneName = "Village" };
portal._isPortalOpen = true;
portal._portalVisualContainer = new GameObject("PortalVisual");
portal._portalVisualContainer.transform.SetParent(portal.transform, false);
portal._portalEffect = portal.gameObject.AddComponent<ParticleSystem>();
var mouse = new GameObject("MouseIndicator").AddComponent<MouseWorldPosition>();
mouse._displayObj = new GameObject("IndicatorDisplay").transform;
mouse._objRend = mouse._displayObj.gameObject.AddComponent<Renderer>();
mouse._IP = new SkillIndicator_Parameters();

// Only objects made with Net carry the NetworkIdentity that Spawn reads, so the jump pad and mouse
// indicator stay out; Spawn runs OnStartServer, after which each MapInstance reports itself
// online.
foreach (var netObject in new Component[] { world, dungeon, mirrorEvents, creepEvents, party, spawner, player, trigger, npc, portal })
	NetworkServer.Spawn(netObject.gameObject);

// Five seconds of frames; physics reports the player inside the trigger and on the jump pad.
for (int frame = 0; frame < 50; frame++)
{
	Host.RunFrame(0.1f);
	// Unity sends no trigger callbacks for a disabled collider, so a stay is reported only while
	// the zone is enabled.
	if (triggerZone.enabled)
		trigger.OnTriggerStay(player._playerController);
	pad.OnTriggerStay(player._playerController);
}

Console.WriteLine($"Player velocity: {player.GetComponent<Rigidbody>().velocity}, dungeon keys left: {player.dungeonKeyCount}, discount uses left: {discount._cardUses}");
// _spawnLinked is true only if Link_PartyPlayerToSpawns found the party; _dungeonCheckpoint stays
// (0, 0, 0) until Init_HandlePartyDungeonState copies the player's position.
Console.WriteLine($"Player spawn linked: {spawner._spawnLinked}, dungeon checkpoint: {player._dungeonCheckpoint}, droprope cost: {player.GetComponent<PlayerUIMessage>()._dropropeCost}");
foreach (var pattern in patterns._instancePatterns)
	Console.WriteLine($"Pattern {pattern._patternID}: arena active {pattern._instanceArenas[0].gameObject.activeSelf}, idle creeps {pattern._instanceArenas[0]._idleCreepCount}");
Console.WriteLine($"NPC position: {npc.transform.position}, navigation stopped: {npc._stopNavigation}, look layer weight: {npc._animator.GetLayerWeight(1)}");
Console.WriteLine($"Portal visual shown: {portal._portalVisualContainer.activeSelf}, effect playing: {!portal._portalEffect.isStopped}");

ProfileDataManager._current.Save_ProfileData();
// The path is built from the folder set at the start; File.ReadAllText throws
// FileNotFoundException if nothing of that name was written.
string saved = Path.Combine(Application.persistentDataPath, "characterdata0.backup");
Console.WriteLine($"Profile saved to {saved}, player now at {player.transform.position}: {File.ReadAllText(saved)}");

portal.Server_InteractPortal(player.netIdentity, ZoneDifficulty.Normal);
Console.WriteLine($"Map after the portal: {network._mapName}");

// Every networked object is made here so it carries a NetworkIdentity; NetworkBehaviour reads
// isServer, isClient and isOwned from it, and without one all three read false.
GameObject Net(string name) => new GameObject(name).AddComponent<NetworkIdentity>().gameObject;

// Builds one pattern with a single arena of the given creep count; it reads dungeon, so it may
// only run once the dungeon's registrar exists.
InstancePattern Pattern(int id, int creeps)
{
	var pattern = new GameObject($"Pattern{id}").AddComponent<InstancePattern>();
	pattern._patternID = id;
	pattern._usePatternFiltering = true;
	var arena = Net($"Arena{id}").AddComponent<CreepArena>();
	arena._setFormattedCreepCount = creeps;
	arena.transform.SetParent(dungeon._mapInstanceRegistrar.transform, false);
	pattern._instanceArenas.Add(arena);
	return pattern;
}

FriendlyNPCNavigationPoint Waypoint(float x, float z)
{
	var point = new GameObject("Waypoint").AddComponent<FriendlyNPCNavigationPoint>();
	point.transform.position = new Vector3(x, 0f, z);
	point._navigationDistance = 0.1f;
	point._bufferTimeOnArrival = 0.5f;
	return point;
}
