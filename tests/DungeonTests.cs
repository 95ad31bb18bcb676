/*
 * Checks dungeon setup on the host's frame loop. The constructor clears the scene and rebuilds it,
 * then each test spawns maps with NetworkServer.Spawn and advances time with Host.RunFrame or
 * RunFrames before asserting. The asserts cover which pattern is chosen and which arenas stay
 * active, the minimap icon under the CanvasMap, linking the spawner to the party, map events,
 * checkpoint timing and when the portal is shown. Every test shares Host's static object and
 * coroutine lists, so the scene is unloaded first.
 */
using System;
using System.IO;
using Mirror;
using UnityEngine;
using Xunit;

public class DungeonTests
{
	MapInstance _world, _dungeon;
	CreepArena _arenaA, _arenaB, _arenaC;
	InstancePattern _chosen, _other;
	PatternInstanceManager _manager;
	CanvasMap _canvas;
	PartyObjectBehavior _party;
	Player _player;
	PlayerSpawner _spawner;
	Portal _portal;
	/// <summary>
	/// Counted by the listeners that Build_Scene attaches to the two _onBeginIteration events. The
	/// setting-pattern test expects each to be exactly 1 after four frames.
	/// </summary>
	int _mirrorEvents, _creepEvents;

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs per test. UnloadScene empties the
	/// static Host lists and resets time and frame before the scene is built again.
	/// </summary>
	public DungeonTests()
	{
		Host.UnloadScene();
		Build_Scene();
	}

	/// <summary>
	/// The NetworkIdentity is added before T, so it already exists when AddComponent runs T's
	/// Awake. A null parent leaves the object at the root.
	/// </summary>
	static T Net<T>(string name, Transform parent = null) where T : Component, new()
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<NetworkIdentity>();
		return go.AddComponent<T>();
	}

	void Build_Scene()
	{
		new GameObject("Network").AddComponent<Networking_Plugin>();
		new GameObject("Spawns").AddComponent<SpawnManager>();
		var maps = new GameObject("Maps").AddComponent<MapInstanceManager>();
		_canvas = new GameObject("CanvasMap").AddComponent<CanvasMap>();

		_world = Net<MapInstance>("World");
		_dungeon = Net<MapInstance>("Dungeon");
		_dungeon._mapWorldType = MapInstance.MapWorldType.Dungeon;
		// The three arenas become children of this registrar, and Allocate_PatternData is expected
		// to collect them in child order A, B, C.
		_dungeon._mapInstanceRegistrar = new GameObject("Registrar");
		var registrar = _dungeon._mapInstanceRegistrar.transform;
		registrar.SetParent(_dungeon.transform, false);
		_arenaA = Net<CreepArena>("ArenaA", registrar);
		// Arena A is the only arena with a formatted count. The spawn test expects its
		// _idleCreepCount to become this 4.
		_arenaA._setFormattedCreepCount = 4;
		_arenaB = Net<CreepArena>("ArenaB", registrar);
		_arenaC = Net<CreepArena>("ArenaC", registrar);
		maps._mapInstances.AddRange(new[] { _world, _dungeon });

		_chosen = new GameObject("Pattern0").AddComponent<InstancePattern>();
		_chosen._usePatternFiltering = true;
		_chosen._instanceArenas.Add(_arenaA);
		_other = new GameObject("Pattern1").AddComponent<InstancePattern>();
		_other._patternID = 1;
		_other._usePatternFiltering = true;
		_other._instanceArenas.AddRange(new[] { _arenaB, _arenaC });

		_party = Net<PartyObjectBehavior>("Party");
		_manager = _dungeon.gameObject.AddComponent<PatternInstanceManager>();
		_manager._instanceParty = _party;
		// The array index matches _other's _patternID of 1. The PatternID test relies on this when
		// it sets _instancePatternID to 1 and expects _other back.
		_manager._instancePatterns = new[] { _chosen, _other };
		// The icon prefab stays outside the CanvasMap.
		_manager._minimapDeathSpotIcon = new GameObject("DeathSpotIcon");
		_manager._minimapDeathSpotIcon.AddComponent<MinimapIconIdentifier>();

		_player = Net<Player>("Player");
		_player.netIdentity.isOwned = true;
		// The drop rope cost of 3 is what DispatchUIMessage is expected to report once the party
		// players have been set.
		_player.gameObject.AddComponent<PlayerUIMessage>()._standardDropropeCost = 3;
		_player.transform.position = new Vector3(4f, 0f, 2f);
		_player._mapInstance = _dungeon;
		_party._syncPartyPeers.Add(_player);
		_spawner = Net<PlayerSpawner>("Spawner");
		_spawner._spawnRegion = "Gate";
		_spawner._mapInstance = _dungeon;
		_spawner._spawnContainerFilled = true;
		_spawner._playerSpawnContainer = _player;

		var mirror = Net<NetworkMirrorEvents>("MirrorEvents");
		mirror._mapInstance = _dungeon;
		mirror._onBeginIteration.AddListener(() => _mirrorEvents++);
		var creeps = Net<RunTimeCreepEvents>("CreepEvents");
		creeps._mapInstance = _dungeon;
		creeps._onBeginIteration.AddListener(() => _creepEvents++);

		_portal = Net<Portal>("Portal");
		_portal._scenePortal = new ScenePortalData { _sceneName = "Crypt" };
		_portal._portalVisualContainer = new GameObject("Visual");
		_portal._portalVisualContainer.transform.SetParent(_portal.transform, false);
		_portal._portalEffect = _portal.gameObject.AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// The world is spawned before the dungeon. Tests that only need the list-iteration path spawn
	/// the world alone.
	/// </summary>
	void Spawn_Maps()
	{
		NetworkServer.Spawn(_world.gameObject);
		NetworkServer.Spawn(_dungeon.gameObject);
	}

	[Fact]
	public void ListIteration_LinksFilledOnlineSpawnToParty()
	{
		NetworkServer.Spawn(_world.gameObject);
		_party._beginListIteration = true;

		Host.RunFrame(0.1f);

		Assert.True(_spawner._spawnLinked);
		Assert.Same(_party, _spawner._currentSpawnParty);
		Assert.False(_party._beginListIteration);
	}

	[Fact]
	public void DungeonSpawn_SetsPatternAndIconThenPartyPlayers()
	{
		Spawn_Maps();
		// RunFrames(0.4f) at the default 0.1 s per frame runs four frames (passed 0, 0.1, 0.2,
		// 0.3). The later RunFrames(0.2f) adds two more, so the checkpoint must still be unset
		// after four frames and set after six.
		Host.RunFrames(0.4f);

		Assert.False(_arenaB.gameObject.activeSelf || _arenaC.gameObject.activeSelf);
		Assert.True(_arenaA.gameObject.activeSelf);
		Assert.Equal(4, _arenaA._idleCreepCount);
		// GetComponentsInChildren covers the canvas and its active children, so exactly one icon,
		// linked to the dungeon, must end up there. The icon prefab lies outside the canvas and is
		// not counted.
		Assert.Same(_dungeon, Assert.Single(_canvas.GetComponentsInChildren<MinimapIconIdentifier>())._instanceConnection);
		Assert.Equal(Vector3.zero, _player._dungeonCheckpoint);

		Host.RunFrames(0.2f);

		Assert.Equal(_player.transform.position, _player._dungeonCheckpoint);
		Assert.Equal(3, _player.DispatchUIMessage()._dropropeCost);
		Assert.False(_manager._generatingPattern || _manager._isSettingPattern);
	}

	[Fact]
	public void SettingPattern_InvokesMapEventsOnceAndLinksSpawnBeforeSetup()
	{
		Spawn_Maps();
		Host.RunFrames(0.4f);

		Assert.True(_manager._isSettingPattern);
		Assert.Equal((1, 1), (_mirrorEvents, _creepEvents));
		Assert.Same(_spawner, _player._playerSpawner);
		Assert.Same(_party, _spawner._currentSpawnParty);
		Assert.Equal(Vector3.zero, _player._dungeonCheckpoint);
	}

	[Fact]
	public void LikelyChancePattern_IsChosenBeforeItsArenasAreSet()
	{
		_manager._setInstancePattern = _other;
		// A chance just below 1, with _other preset, makes the test expect pattern ID 1 with only
		// B and C left active.
		_other._patternChance = 0.99999f;
		Spawn_Maps();
		Host.RunFrames(0.4f);

		Assert.Equal(1, _manager._instancePatternID);
		Assert.True(_arenaB.gameObject.activeSelf && _arenaC.gameObject.activeSelf);
		Assert.False(_arenaA.gameObject.activeSelf);
	}

	[Fact]
	public void PatternID_WithoutSetPattern_TakesThePatternAtThatID()
	{
		_manager._instancePatternID = 1;
		Spawn_Maps();
		Host.RunFrames(0.4f);

		Assert.Same(_other, _manager._setInstancePattern);
		Assert.True(_arenaB.gameObject.activeSelf && !_arenaA.gameObject.activeSelf);
	}

	[Fact]
	public void AllocatePatternData_FillsCurrentPatternWithRegistrarArenas()
	{
		// Called directly, with no frames run. _chosen's list, which holds only A, is expected to
		// be replaced by every arena under the registrar, in child order.
		_manager.Allocate_PatternData();

		Assert.Equal(new[] { _arenaA, _arenaB, _arenaC }, _chosen._instanceArenas);
	}

	[Fact]
	public void PortalUpdate_ShowsVisualOnlyWhenOpenAndNotSolo()
	{
		// Shown needs both the visual active and the effect playing, and Hidden needs both off, so
		// a half-updated portal fails either check.
		bool Shown() => _portal._portalVisualContainer.activeSelf && !_portal._portalEffect.isStopped;
		bool Hidden() => !_portal._portalVisualContainer.activeSelf && _portal._portalEffect.isStopped;

		_portal._isPortalOpen = true;
		// Each flag change is followed by one frame, so the portal's Update has run before the
		// check.
		Host.RunFrame(0.1f);
		Assert.True(Shown());
		_portal._disableIfSoloMode = true;
		Host.RunFrame(0.1f);
		Assert.True(Hidden());
		_portal._disableIfSoloMode = false;
		Host.RunFrame(0.1f);
		Assert.True(Shown());
		_portal._isPortalOpen = false;
		Host.RunFrame(0.1f);
		Assert.True(Hidden());

		// A quest override hides the open portal while the player's quest matches it.
		_portal._isPortalOpen = _portal._openPortalIfQuestComplete = true;
		_portal._scriptQuestOverride = new ScriptableQuest { cardName = "Crypt Key" };
		var quest = new PlayerQuest { questName = "Crypt Key", isComplete = true };
		_player._syncQuestList.Add(quest);
		Host.RunFrame(0.1f);
		Assert.True(Hidden());
		quest.isComplete = false;
		Host.RunFrame(0.1f);
		Assert.True(Shown());
	}

	[Fact]
	public void InteractPortal_SendsPlayerToPortalScene()
	{
		// Called without frames. The scene name is expected to come from _scenePortal, and the
		// difficulty argument is expected to land on the player.
		_portal.Server_InteractPortal(_player.netIdentity, ZoneDifficulty.Hard);

		Assert.Equal("Crypt", Networking_Plugin._current._mapName);
		Assert.Equal(ZoneDifficulty.Hard, _player._zoneDifficulty);
	}

	[Fact]
	public void NonDungeonMap_GetsNoPattern()
	{
		_dungeon._mapWorldType = MapInstance.MapWorldType.World;
		Spawn_Maps();
		// Seven frames (passed 0 to 0.6) give more time than the four the dungeon tests use, so a
		// pattern applied late would still show.
		Host.RunFrames(0.7f);

		Assert.Null(_manager._setInstancePattern);
		Assert.True(_arenaB.gameObject.activeSelf);
		Assert.Empty(_canvas.GetComponentsInChildren<MinimapIconIdentifier>());
	}

	[Fact]
	public void PatternWithoutFiltering_IsDeactivatedWhole()
	{
		// Without filtering, arena A is expected to be inactive and never given creeps, unlike the
		// filtered case where it gets 4.
		_chosen._usePatternFiltering = false;
		Spawn_Maps();
		Host.RunFrames(0.4f);

		Assert.False(_arenaA.gameObject.activeSelf);
		Assert.Equal(0, _arenaA._idleCreepCount);
	}

	[Fact]
	public void AllocatePatternData_WithoutArenas_LogsAndKeepsPattern()
	{
		// An empty registrar with no arena children. Console output is captured and restored in
		// finally, so stdout comes back even if the call throws.
		_dungeon._mapInstanceRegistrar = new GameObject("EmptyFloor");
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try { _manager.Allocate_PatternData(); }
		finally { Console.SetOut(console); }

		Assert.Contains("Error: You have no arenas on this floor", log.ToString());
		// When no arenas are found, the pattern keeps its single arena A.
		Assert.Equal(new[] { _arenaA }, _chosen._instanceArenas);
	}

	[Fact]
	public void ListIteration_SkipsUnfilledOrOfflineSpawn()
	{
		NetworkServer.Spawn(_world.gameObject);
		_spawner._spawnContainerFilled = false;
		_party._beginListIteration = true;
		Host.RunFrame(0.1f);
		Assert.False(_spawner._spawnLinked);

		_spawner._spawnContainerFilled = true;
		// The second case fills the spawn again but takes the player offline. The spawner must
		// still stay unlinked, with no party.
		_player.isOnline = false;
		_party._beginListIteration = true;
		Host.RunFrame(0.1f);
		Assert.False(_spawner._spawnLinked);
		Assert.Null(_spawner._currentSpawnParty);
	}
}
