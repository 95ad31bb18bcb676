using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Chooses the active arena layout of a dungeon, deactivates the other arenas, and links the
/// party's players once the party object has peers.
/// </summary>
public class PatternInstanceManager : NetworkBehaviour
{
    public MapInstance _mapInstance;

    [Header("Pattern Parameters")]
    [SyncVar]
    public PartyObjectBehavior _instanceParty;
    [SyncVar]
    public int _instancePatternID;
    [SyncVar]
    public ZoneDifficulty _setDungeonDifficulty;
    [SyncVar]
    public bool _allArenasBeaten;
    [SyncVar]
    public bool _isBossEngaged;
    [SyncVar]
    public bool _isBossDefeated;

    [Space]
    public InstancePattern _setInstancePattern;
    public InstancePattern[] _instancePatterns;

    public ScriptableLootTable[] _difficultyChestLootTables;
    public ScriptableLootTable[] _difficultyBreakableLootTables;


    [Space]
	[SyncVar]
    public bool _generatingPattern;
    public bool _isSettingPattern;
    public bool _hostIterateObjects;

	[Header("Instance Boss")]
	public GameObject _normalBossLightOverride;
	public GameObject _hardBossLightOverride;

	public BossRoomTeleporter _bossRoomTeleporter;

	[Space]
	public CreepSpawner _bossSpawner;
	public CreepSpawner _normalBossSpawner;
	public CreepSpawner _hardBossSpawner;

	[Space]
	public ItemDropEntity_Chest _bossLootChest;
	public ScriptableLootTable _normalBossLootTable;
	public ScriptableLootTable _hardBossLootTable;

	[Space]
    public List<CreepArena> _setInstanceCreepArenas;

    [Header("Interface")]
    [SerializeField]
    public GameObject _minimapDeathSpotIcon;

    [Header("Dungeon Parameters")]
    [SyncVar(hook = nameof(On_DungeonKeyChange))]
    public int _dungeonKeysAquired;

	[Header("Instance Music")]
	public AudioSource _muAmbienceSrc;
	public AudioSource _muActionSrc;
	public AudioSource _muBossSrc;
	public AudioClip _clearMusic;


    public void Awake()
    {
        _mapInstance = this.GetComponent<MapInstance>();
    }

	public override void OnValidate()
	{
		// Runs in the editor; _instancePatterns must be assigned, or .Length throws.
		if (_instancePatterns.Length <= 0 && _setInstancePattern == null)
			Debug.LogError("You have no instance patterns assigned to this map. Please ensure you have one or many assigned.");
	}

	[ContextMenu("Allocate Pattern Data")]
	public void Allocate_PatternData()
	{
		var iteratedChildren = _mapInstance._mapInstanceRegistrar.transform.GetComponentsInChildren<CreepArena>();

		if(iteratedChildren.Length <= 0)
		{
			Debug.LogError("You have no arenas on this floor. Please ensure you have one or many assigned for each pattern you require.");
			return;
		}
		else
		{
			// Replaces the arena list of the pattern at _instancePatternID with every CreepArena
			// under the registrar.
			_instancePatterns[_instancePatternID]._instanceArenas.Clear();

			foreach(var _arena in iteratedChildren)
			{
				_instancePatterns[_instancePatternID]._instanceArenas.Add(_arena);
			}
		}
	}

	public void On_DungeonKeyChange(int _old, int _new)
	{
		// If the value was reinit back to zero from a quest finish, ignore this event all together.
		if (_new <= 0)
			return;
	}

	public override void OnStartServer()
    {
        // Ignore if this isn't a dungeon..
        if (_mapInstance._mapWorldType != MapInstance.MapWorldType.Dungeon)
            return;

        // ... we have no map of an assigned pattern..
        if(_setInstancePattern == null)
        {
            // .. and it's zero..
            if(_instancePatternID == 0)
            {
                // .. assign the first one on the list.
                _setInstancePattern = _instancePatterns[0];
            }
            // .. otherwise assign the one at that ID.
            else
                _setInstancePattern = _instancePatterns[_instancePatternID];
        }

        // Set up the instance displays for the patterns.
        foreach (var _pattern in _instancePatterns)
        {
            _pattern.Init_InitDisplay();
        }

        // Set our generatiion to true.
        // If _isSettingPattern becomes true by method call after
        // party has loaded in we will finish pattern.
        _generatingPattern = true;
    }

    public override void OnStartClient()
    {
        if (_minimapDeathSpotIcon == null)
            return;


    }

    public void Update()
    {
        // .. if we've generated the pattern and are setting it now..
        if(_isSettingPattern)
        {
            // if the instance pattern manager exists and 
            // we have an instance party assigned..
            if(FindObjectOfType<PartyObjectBehavior>() &&
                FindObjectOfType<PartyObjectBehavior>()._syncPartyPeers.Count > 0)
            {
                // check for events, animators, and other mono scripts to begin an auto invoke.
                Server_IterateHostObjects();
            }
        }
        else
        {
            // Runs on every frame while _isSettingPattern is false, so a new Server_InitPatterns
            // coroutine starts each frame; after the first run only _generatingPattern stops the
            // work from repeating.
            if (FindObjectOfType<PartyObjectBehavior>() &&
                FindObjectOfType<PartyObjectBehavior>()._syncPartyPeers.Count > 0)
            {
                // If the instance pattern manager exists and 
                // we have an instance party assigned..
                StartCoroutine(Server_InitPatterns());
            }
        }
    }

    [ServerCallback]
    public void Server_IterateHostObjects()
    {
        FindObjectOfType<NetworkMirrorEvents>().Server_BeginIteration(_mapInstance);
        FindObjectOfType<RunTimeCreepEvents>().Server_BeginIteration(_mapInstance);

        FindObjectOfType<PartyObjectBehavior>()._beginListIteration = true;
    }

    [ServerCallback]
    public IEnumerator Server_InitPatterns()
    {
        // Assign our pattern manager to our party object.
        _instanceParty._inPatternInstance = true;

        // Validate and begin to set the pattern.
        if (_generatingPattern == true && _mapInstance._mapWorldType == MapInstance.MapWorldType.Dungeon)
        {
            // Begin by setting a non-random int based on random selection..
            Iterate_InstancePattern(_setInstancePattern);

            // .. then set the pattern.
            _isSettingPattern = true;
            yield return this.StartCoroutine(Init_SetPattern());
        } 
    }

    [ServerCallback]
    public void Iterate_InstancePattern(InstancePattern _setPattern)
    {    
        // If the array has a set pattern chance.
        if(_setPattern._patternChance > 0.05 && _setPattern._patternChance < 1.0f)
        {
            // If the pattern chance is valid..
            if(_setPattern._patternChance > Random.Range(0.05f, 1.0f))
            {
                // ...assign the intended pattern to be the one intended.
                _instancePatternID = _setPattern._patternID;
            }
        }
    }
    public IEnumerator Init_SetPattern()
    {
        // Set the base and dynamic pattern data for all arenas assigned.
        foreach (var instance in _instancePatterns)
        {
            // If there are no arenas assigned on our manager client..
            if (instance._instanceArenas.Count <= 0)
            {
                // .. log this message.
                Debug.LogError($"You have no creep arenas assigned to the {instance.name} - this pattern needs a creep arena assigned to deploy creeps.");
            }

            foreach (var _arena in instance._instanceArenas)
            {
                // If we are NOT using the random function or our 
                // instance pattern is NOT the correct ID..
                if(instance._usePatternFiltering == false || instance._patternID != _instancePatternID)
                {
                    // .. deactivate them.
                    _arena.Server_DeactivateArena();               
                }
                else
                {
                    // Set it's starting creep count.
                    _arena._idleCreepCount = _arena._setFormattedCreepCount;
                }
            }
        }

        // Add instanceing to any minimap icons.
        GameObject minimapIcon = Instantiate(_minimapDeathSpotIcon);

        // Set minimap icon to the minimap spot. 
        if(FindObjectOfType<CanvasMap>() != null)
            minimapIcon.transform.SetParent(FindObjectOfType<CanvasMap>().transform, false);

        // Set it to a parent of the death and dungrope systems so that it
        // automatically dissapears and reappears on instance.
        minimapIcon.GetComponent<MinimapIconIdentifier>()._instanceConnection = _mapInstance;

        // Wait before linking the party to the instance.
        yield return Networking_Plugin._current.WaitForSecs(0.5f);

        Debug.Log($"Dungeon Pattern Generated. Status: {_generatingPattern}");

        // Set the checkpoints / reset positions for all instancing players on a party.
        foreach ( var player in FindObjectsOfType<Player>() 
            .Where(x => x._mapInstance == _mapInstance &&
                x.OwnerInstance() == _mapInstance &&
                x._playerSpawner._currentSpawnParty == this._instanceParty
            )
        )
        {        
            // This begins the instance linking players to the death system, the teleporters
            // and the reset method, this is NOT the first step of the instance
            // as we need our pattern instance to load.
            player.Init_HandlePartyDungeonState();

            // .. and set the droprope to it's standard cost.
            player.DispatchUIMessage().Init_UpdateDroprope();
        }

        // .. set both flags to false when finished.
        _generatingPattern = false;
        _isSettingPattern = false;

        yield break;
    }
}
