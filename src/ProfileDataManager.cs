using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

/// <summary>
/// Singleton that loads and saves character, item-storage, host-settings and tutorial JSON files,
/// in either _dataPath or Application.persistentDataPath.
/// </summary>
public class ProfileDataManager : MonoBehaviour
{
	public static ProfileDataManager _current;

	[SerializeField]
	public CharacterSelectManager _charSelectManager;

	[Header("Data Pathing / Selection")]
	[SerializeField]
	public string _dataPath;

	[SerializeField]
	public bool _usePersistantDataPath;
	[SerializeField]
	public bool _wipeOnStartup;

	public bool _isSaving;
	public int _selectedFileIndex;

	public int SelectedFileIndex
	{
        get => _selectedFileIndex;
        set => _selectedFileIndex = value;
	}

	[Header("Hosting Settings File")]
	public ServerHostSettings_Profile _hostSettingsProfile;

	[Header("Tutorial File")]
	public Tutorial_Profile _tutorialProfile;

	[Header("Item Storage File")]
	public ItemStorage_Profile _itemStorageProfile;
	public ItemStorage_Profile _itemStorageProfile_02;
	public ItemStorage_Profile _itemStorageProfile_03;

	[Header("Set Character File")]
	public CharacterDataContainer _characterFile;

	[Header("Saved Character Files")]
	public CharacterDataContainer[] _characterFiles;

	public void Awake()
	{
		// A duplicate removes only this component, not its GameObject.
		if(_current == null)
			_current = this;
		else
			GameObject.Destroy(this);
	}

	public void Start()
    {
        Cache_CharacterFiles();
    }

	public void Cache_CharacterFiles()
	{
		/// NOTE: 
		///		1. The save path will be different player-to-player depending what MacOS / Windows decides to do this time.
		///			This is why it's using Application.persistantDataPath.
		///
		///		- 	persistantDataPath (/Users/name/Library/Application Support/.../companyName/gameName/)
		///		-   consoleEntryPath   (/Documents/username/Library/Application Support/company/productname)
		///
		///		2. 
		///			The way to fix an error where the profile isn't loading is to backup the file and remove it from your path, or open 
		///			the file with an external text editor, not your terminal.
		///

        if (_usePersistantDataPath == false)
        {
            DirectoryInfo d = new DirectoryInfo($"{_dataPath}");

            if (d.Exists == false)
                return;

            // Each character file is loaded into the slot its name carries.
            foreach (var _file in d.GetFiles("characterdata*.backup"))
            {
                var _store = _file.FullName;
                Load_ProfileData(_store, int.Parse(Path.GetFileNameWithoutExtension(_store).Replace("characterdata", "")));
            }
        }
        else
        {
            // Set the directory..
            DirectoryInfo d = new DirectoryInfo(Application.persistentDataPath);

			// If the directory doesn't exist..
			if (d.Exists == false)
				return;

			// ..and cache the character files..
			foreach(var _file in d.GetFiles("characterdata*.backup"))
            {
                var _store = _file.FullName;
                Load_ProfileData(_store, int.Parse(Path.GetFileNameWithoutExtension(_store).Replace("characterdata", "")));
            }
        }
    }

    public void Set_FileIndex(int _i)
	{
		SelectedFileIndex = _i;
	}

	public async void LoadPlayerDataAsync(int _index)
	{
		// If we're not using the persistant data path..
		if (_usePersistantDataPath == false)
		{
			await AttemptLoadJSONTask($"{_dataPath}/characterdata{_index}.backup", _index);
		}
		else
		{
			// Get our persistant data path.
			string _persistantDataPath = Path.Combine(Application.persistentDataPath, $"characterdata{_index}.backup");

			// And load it.
			await AttemptLoadJSONTask(_persistantDataPath, _index);
		}
	}

	public async Task AttemptLoadJSONTask(String filePath, int _index)
	{
		// The background task only logs; the file read runs later on the main thread through the
		// dispatcher, because Unity APIs need it.
		await Task.Factory.StartNew(() =>
		{
			Debug.LogWarning("Thread safety is in progress.");
		});

		UnityMainThreadDispatcher.Instance().Enqueue(() =>
		{
			// If the file exists..
			if (File.Exists(filePath) == true)
			{
				// ..initiate the loading procedures.
				Load_ProfileData(filePath, _index);
			}
			else
			{
				Debug.LogError("Unable to load didn't exist.");
			}
		});
	}

    [ContextMenu("Save Character Profile")]
    public void Save_ProfileData()
    {
        if(_usePersistantDataPath == false)
        {
            // .. initialize the file path to point to our folder with a file named "characterdata.backup".
            string filePath = Path.Combine($"{_dataPath}", $"characterdata{SelectedFileIndex}.backup");

            // .. if the folder doesn't already exist..
            if (!Directory.Exists(_dataPath))
            {
                // .. build the folder.
                Directory.CreateDirectory(_dataPath);
            }

            // With no main player, or when not the local server, an empty default container is
            // saved that carries only the scene name.
            if (Player._mainPlayer == null || Networking_Plugin._current._localServer == false)
            {
                Player.Data_ShopPlayerInteraction _shopInteraction = new Player.Data_ShopPlayerInteraction();
                Player.Data_ShopPlayerInteractionPostTutorial _shopPostInteraction = new Player.Data_ShopPlayerInteractionPostTutorial();
                Player.Data_QuestPlayerInteraction _questPlayerInteraction = new Player.Data_QuestPlayerInteraction();
                Player.Data_QuestNPCTracker _questPlayerTracker = new Player.Data_QuestNPCTracker();
                Player.CrypticNotebook _notebookPlayerTracker = new Player.CrypticNotebook();
                Player.GemForge _forgePlayerTracker = new Player.GemForge();

				// Construct the container to store our serialized object.
				CharacterDataContainer newContainer = new CharacterDataContainer
				{
					_shopPlayerInteractions = _shopInteraction,
					_shopPostTutorialPlayerInteractions = _shopPostInteraction,
					_questPlayerInteractions = _questPlayerInteraction,
					_questPlayerTrack = _questPlayerTracker,
					_notebookPlayerTracker = _notebookPlayerTracker,
					_forgePlayerTracker = _forgePlayerTracker,
					_setSceneName = Networking_Plugin._current._mapName
				};

				// Convert the object to json.
				string characterData = JsonUtility.ToJson(newContainer);

				// Write the file to the path with all of our current character file container information.
				File.WriteAllText(filePath, characterData);
            }
            else
            {
                if (_isSaving)
                {
                    Debug.LogError("Your character is already saving. Please wait a second.");
                    return;
                }

                // Saving moves your character out of the world while it is stored.
                Vector3 _lastPosition = Player._mainPlayer.transform.position;
                Player._mainPlayer.transform.position = new Vector3(0f, -99f, 0f);
                Player._mainPlayer._playerController.enabled = false;

                // The coroutine only holds _isSaving for 1 second; the player is restored at once,
                // before that second passes.
                StartCoroutine(WaitForSavingSecs());

                IEnumerator WaitForSavingSecs()
                {
                    _isSaving = true;

                    yield return new WaitForSeconds(1f);

                    _isSaving = false;
                }

                // The player is returned to where they stood before saving.
                Player._mainPlayer.transform.position = _lastPosition;
                Player._mainPlayer._playerController.enabled = true;

                // Convert the object to json.
                string characterData = JsonUtility.ToJson(Player._mainPlayer._playerContainer);
                // Write the file to the path with all of our current character file container information.
                File.WriteAllText(filePath, characterData);
            }
        }
        else
        {
            // .. initialize the file path to point to our folder with a file named "characterdata.backup".
            string filePath = Path.Combine(Application.persistentDataPath, $"characterdata{SelectedFileIndex}.backup");

            if (Player._mainPlayer == null || Networking_Plugin._current._localServer == false)
            {
                Player.Data_ShopPlayerInteraction _shopInteraction = new Player.Data_ShopPlayerInteraction();
                Player.Data_ShopPlayerInteractionPostTutorial _shopPostInteraction = new Player.Data_ShopPlayerInteractionPostTutorial();
                Player.Data_QuestPlayerInteraction _questPlayerInteraction = new Player.Data_QuestPlayerInteraction();
                Player.Data_QuestNPCTracker _questPlayerTracker = new Player.Data_QuestNPCTracker();
                Player.CrypticNotebook _notebookPlayerTracker = new Player.CrypticNotebook();
                Player.GemForge _forgePlayerTracker = new Player.GemForge();

                // Construct the container to store our serialized object.
                CharacterDataContainer newContainer = new CharacterDataContainer
                {
                    _shopPlayerInteractions = _shopInteraction,
                    _shopPostTutorialPlayerInteractions = _shopPostInteraction,
                    _questPlayerInteractions = _questPlayerInteraction,
                    _questPlayerTrack = _questPlayerTracker,
                    _notebookPlayerTracker = _notebookPlayerTracker,
                    _forgePlayerTracker = _forgePlayerTracker,
                    _setSceneName = Networking_Plugin._current._mapName
                };

                // Convert the object to json.
                string characterData = JsonUtility.ToJson(newContainer);

                // Write the file to the path with all of our current character file container information.
                File.WriteAllText(filePath, characterData);
            }
            else
            {
                if (_isSaving)
                {
                    Debug.LogError("Your character is already saving. Please wait a second.");
                    return;
                }

                // Saving moves your character out of the world while it is stored.
                Vector3 _lastPosition = Player._mainPlayer.transform.position;
                Player._mainPlayer.transform.position = new Vector3(0f, -99f, 0f);
                Player._mainPlayer._playerController.enabled = false;

                StartCoroutine(WaitForSavingSecs());

                IEnumerator WaitForSavingSecs()
                {
                    _isSaving = true;

                    yield return new WaitForSeconds(1f);

                    _isSaving = false;
                }

                Player._mainPlayer.transform.position = _lastPosition;
                Player._mainPlayer._playerController.enabled = true;

                // Convert the object to json.
                string characterData = JsonUtility.ToJson(Player._mainPlayer._playerContainer);

                // Write the file to the path with all of our current character file container information.
                File.WriteAllText(filePath, characterData);
            }
        }
    }

	public void CopyTo_BackupProfile()
	{
		string filePath = Application.persistentDataPath + string.Format("/saveOverWriteFile{0}.backup", _selectedFileIndex);

		string _directoryPath = CharacterSelectManager._current._dataPath + "/" + CharacterSelectManager._current._fileName;
		DirectoryInfo d = new DirectoryInfo(_directoryPath);

		if (d.Exists == false)
			return;

		// Every character file under the folder is loaded into its slot before slot
		// _selectedFileIndex is written out.
		foreach (var _file in d.GetFiles("characterdata*.backup"))
		{
			//.. store that file to call between methods later
			string _store = _file.FullName;

			// Load that file into the slot its name carries.
			Load_ProfileData(_store, int.Parse(Path.GetFileNameWithoutExtension(_store).Replace("characterdata", "")));
		}

		// Convert the object to json.
		string characterData = JsonUtility.ToJson(_characterFiles[_selectedFileIndex]);
		// Write the file to the path with all of our current character file container information.
		File.WriteAllText(filePath, characterData);
	}

	[ContextMenu("Load Character Profile")]
	public void Load_ProfileData(string _filePath, int _index)
    {
        if (_usePersistantDataPath == false)
        {
            CharacterDataContainer container;
			
			if(string.IsNullOrWhiteSpace(_filePath) == true)
			{
				Debug.LogError("File path: " + _filePath + " was null.");
				return;
			}
			
			if(_filePath.Contains("characterdata"))
			{
				Debug.Log("Loading character data, file path is " + _filePath + " and index is " + _index);
			}
			else
			{
				if(Build_Scene_Behavior._current.SceneData != Build_Scene_Behavior.TypeOfScene.BuildScene_CharCreate)
				{
					Debug.LogError("File path was not the character container. The file path was " + _filePath + " .. the directory is " + ConsoleEntryPath._current._directoryPath);
				}
			}

			// If the path, and we're not in the character create scene, load the file.
            if (_filePath != null && Build_Scene_Behavior._current._sceneState != Build_Scene_Behavior.SceneState.CharacterCreate)
				_charSelectManager._container = container = JsonUtility.FromJson<CharacterDataContainer>(File.ReadAllText(_filePath));
			else 
				_charSelectManager._container =  container = JsonUtility.FromJson<CharacterDataContainer>(File.ReadAllText($"{_dataPath}/characterdata{SelectedFileIndex}.backup"));

			if (_filePath.Contains("backup"))
			{
				// .. construct array of these backup files and call each one in the scene.

				_characterFiles[_index] = _charSelectManager._container;
			}
			else
			{
				Debug.LogWarning("We didn't load in a container, did we?");
			}

			// Select our character file..
			if (_characterFiles[SelectedFileIndex] != null)
			{
				_charSelectManager._container = _characterFiles[SelectedFileIndex];
			}
		}
        else
        {
            // If we're using the persistant data path for the folder object..
            // Check if the backup file path is valid..
            string filePath = Path.Combine(Application.persistentDataPath, $"characterdata{SelectedFileIndex}.backup");

            // "Scene Transition" is a sentinel path: with slot 0 empty, _appSettings becomes 0 and
            // nothing is read.
            if(_filePath == "Scene Transition")
            {
                // .. .. and we have no profile data for this scene transition, set our char app settings value to zero
                // to note that we're in the singular index and using OnApplicationQuit.

                if (_characterFiles[0] == null)
                {
                    _charSelectManager._appSettings = 0;
                    return;
                }
                // ... otherwise set it to the transition state.
                else
                {
                    // .. and read the selected file, as the sentinel is not a path.
                    _charSelectManager._appSettings = -1;
                    _filePath = null;
                }
            }

            // Load the container.
            CharacterDataContainer container;

            // .. .. and we have any files for data container..
            if (_filePath != null && Build_Scene_Behavior._current._sceneState != Build_Scene_Behavior.SceneState.CharacterCreate)
                // .. set it to the container sent over to load this path.
                _charSelectManager._container = container = JsonUtility.FromJson<CharacterDataContainer>(File.ReadAllText(_filePath));
            else // otherwise, select the file automatically.
                _charSelectManager._container = container = JsonUtility.FromJson<CharacterDataContainer>(File.ReadAllText(filePath));

            // If there's anything to read from our character file container..
            if (container != null)
            {
                // .. and the file is our character datamanager file..
                if (_filePath != null && _filePath.Contains("characterdata"))
                {
                    // .. construct array of these backup files and call each one in the scene.
                    _characterFiles[_index] = _charSelectManager._container;
                }
                else
                {
                    // .. or let us know it's not valid.
                    Debug.LogWarning("File path was not the character container. The file path was " + _filePath + " .. the directory is " + ConsoleEntryPath._current._directoryPath);
                }
            }

			// Select our character file..
			if (_characterFiles[SelectedFileIndex] != null)
			{
				_charSelectManager._container = _characterFiles[SelectedFileIndex];
				//.. and toggle the menu drop to the character selection.
				FindObjectOfType<CanvasCharacterCreateManager>().Client_EnableFormattingMenu();
			}
			else
			{
				// .. and if the container we load in the index is null..
				if (container == null)
				{
					// Sync the data displays to toggle off.
					_charSelectManager.Select_FileIndex(_index);
				}
			}
		}
    }

    [ContextMenu("Delete Character Profile")]
    public void Delete_ProfileData(int _index)
    {
        if(_usePersistantDataPath == false)
        {
            Debug.Log("Tried to delete: " + _index);

            // .. initialize the file path to point to our folder with a file named "characterdata.backup".
            string filePath = Path.Combine($"{_dataPath}", $"characterdata{_index}.backup");

            // If our container is null..
            if(_characterFiles[_index] == null)
            {
                // .. we have not loaded to it until we load from dataPath, so we record it as null and not some random number...
                _charSelectManager._container = _characterFiles[_index] = null;
            }
            // .. make sure there is a file existing to load..
            if (File.Exists(filePath))
            {   // .. then delete the file.
                File.Delete(filePath);
                _characterFiles[_index] = null;
                Debug.Log("Character Profile Deleted.");
            }
            else
            {
                Debug.Log("Character Profile does not exist yet.");
                return;
            }
        }
        else
        {
            Debug.Log("Tried to delete: " + _index);

            // .. initialize the file path to point to our folder with a file named "characterdata.backup".
            string filePath = Path.Combine(Application.persistentDataPath, $"characterdata{_index}.backup");

            // If our container is null..
            if (_characterFiles[_index] == null)
            {
                // .. we have not loaded to it until we load from dataPath, so we record it as null and not some random number...
                _charSelectManager._container = _characterFiles[_index] = null;
            }

            // .. make sure there is a file existing to load..
            if (File.Exists(filePath))
            {   // .. then delete the file.
                File.Delete(filePath);

                // Null-conditional: when no create manager exists the animation and reset are
                // skipped, but the slot is still cleared.
                if (Build_Scene_Behavior._current._sceneState != Build_Scene_Behavior.SceneState.CharacterCreate)
                    CanvasCharacterCreateManager._current?._invalidFormat.GetComponent<Animator>().Play("FormatDeleted");

                // Set the container to null.
                _characterFiles[_index] = null;

                // Begin the refresh procedure for the loading end file.
                _charSelectManager.Load_CharacterFiles();
                CanvasCharacterCreateManager._current?.Set_DeleteIndex(0);
                return;
            }
            else
            {
                Debug.Log("Character Profile does not exist yet.");
                return;
            }
        }
    }

    [ContextMenu("Save Item Storage Profile")]
	public void Save_ItemStorageData()
	{
		string _storageDirectory = Path.GetDirectoryName(_itemStorageProfile._filePathOfStoragePrimary);

		if (!string.IsNullOrEmpty(_storageDirectory) && !Directory.Exists(_storageDirectory))
		{
			// .. build the folder.
			Directory.CreateDirectory(_storageDirectory);
		}

		// Without a live PlayerStorage, the slots held in the profile itself are copied; otherwise
		// the live storage's slots are.
		if (FindObjectOfType<PlayerStorage>() == null)
		{
			int i = 0;
			foreach (var _obj in _itemStorageProfile._gearSlotPrimary)
			{
				// The name and flag arrays must be at least as long as the slot list, or indexing
				// throws.
				_itemStorageProfile._gotItemsGearSlotPrimary[i] = _obj.hasCard;
				_itemStorageProfile._storeNameGearSlotPrimary[i] = _obj.cardName;

				i += 1;
			}

			i = 0;
			foreach (var _obj in _itemStorageProfile._consumableSlotPrimary)
			{
				_itemStorageProfile._gotItemsConsSlotPrimary[i] = _obj.hasCard;
				_itemStorageProfile._storeNameConsSlotPrimary[i] = _obj.cardName;

				i += 1;
			}

			i = 0;
			foreach (var _obj in _itemStorageProfile._tradeSlotPrimary)
			{
				_itemStorageProfile._gotItemsTradeSlotPrimary[i] = _obj.hasCard;
				_itemStorageProfile._storeNameTradeSlotPrimary[i] = _obj.cardName;

				i += 1;
			}

			_itemStorageProfile._biographyNote = CanvasBiographyNotes._current._notesField.GetComponent<TMP_InputField>().text;
			_itemStorageProfile._biographyPinNote = CanvasBiographyNotes._current._pinNote.text;

			// Pretty-printed JSON, in the folder built above.
			string _itemStorageData = JsonUtility.ToJson(_itemStorageProfile, true);

			File.WriteAllText(_itemStorageProfile._filePathOfStoragePrimary, _itemStorageData);
		}
		else
		{
			int i = 0;
			foreach (var _obj in FindObjectOfType<PlayerStorage>()._gearSlotPrimary)
			{
				_itemStorageProfile._gotItemsGearSlotPrimary[i] = _obj.hasCard;
				_itemStorageProfile._storeNameGearSlotPrimary[i] = _obj.cardName;

				i += 1;
			}

			i = 0;
			foreach (var _obj in FindObjectOfType<PlayerStorage>()._consumableSlotPrimary)
			{
				_itemStorageProfile._gotItemsConsSlotPrimary[i] = _obj.hasCard;
				_itemStorageProfile._storeNameConsSlotPrimary[i] = _obj.cardName;

				i += 1;
			}

			i = 0;
			foreach (var _obj in FindObjectOfType<PlayerStorage>()._tradeSlotPrimary)
			{
				_itemStorageProfile._gotItemsTradeSlotPrimary[i] = _obj.hasCard;
				_itemStorageProfile._storeNameTradeSlotPrimary[i] = _obj.cardName;

				i += 1;
			}

			_itemStorageProfile._biographyNote = CanvasBiographyNotes._current._notesField.GetComponent<TMP_InputField>().text;
			_itemStorageProfile._biographyPinNote = CanvasBiographyNotes._current._pinNote.text;

			string _itemStorageData = JsonUtility.ToJson(_itemStorageProfile, true);

			File.WriteAllText(_itemStorageProfile._filePathOfStoragePrimary, _itemStorageData);
		}
	}

	[ContextMenu("Load Item Storage Profile")]
	public void Load_ItemStorageData()
	{
		// ..if the file exists..
		if (File.Exists(_itemStorageProfile._filePathOfStoragePrimary))
		{
			// .. read from the file into your file container..
			var _container = JsonUtility.FromJson<ItemStorage_Profile>(File.ReadAllText(_itemStorageProfile._filePathOfStoragePrimary));

			// .. if the container exists..
			if (_container != null)
			{
				// .. assign it to our global file container..
				_itemStorageProfile = _container;
			}

			// .. and we're under our player storage limit on our profile data load..
			if (_itemStorageProfile._gearSlotPrimary.Count < PlayerStorage._current._gearStorageLimit)
			{
				// .. set the profile to the intended gear storage limit. 
				_itemStorageProfile.Set_MaxGearStorage();
			}

			// .. and we're under our player storage limit on our profile data load..
			if (_itemStorageProfile._gotItemsConsSlotPrimary.Count < PlayerStorage._current._consumableStorageLimit)
			{
				// .. set the profile to the intended consumable storage limit. 
				_itemStorageProfile.Set_MaxConsumableStorage();
			}

			// .. and we're under our player storage limit on our profile data load..
			if (_itemStorageProfile._gotItemsTradeSlotPrimary.Count < PlayerStorage._current._tradableStorageLimit)
			{
				// .. set the profile to the intended tradable storage limit. 
				_itemStorageProfile.Set_MaxTradableStorage();
			}
		}
	}

	[ContextMenu("Save Host Settings Profile")]
	public void Save_HostSettingsData()
	{
		string _settingsDirectory = Path.GetDirectoryName(_hostSettingsProfile._filePathOfSettingsPrimary);

		if(!string.IsNullOrEmpty(_settingsDirectory) && !Directory.Exists(_settingsDirectory))
        {
			// .. build the folder.
			Directory.CreateDirectory(_settingsDirectory);
		}

		_hostSettingsProfile._nameOfSavedServer = CanvasHosting._current._setServerName.text;
		_hostSettingsProfile._ipOfSavedServer = CanvasHosting._current._setServerIP.text;
		_hostSettingsProfile._portOfSavedServer = CanvasHosting._current._setServerPort.text;
		_hostSettingsProfile._passOfSavedServer = CanvasHosting._current._setServerPass.text;

		_hostSettingsProfile._toggleServerLocking = CanvasHosting._current._toggleServerLock.isOn;

		// The password is written to the JSON in plain text together with the other host fields.
		string _hostSettingsData = JsonUtility.ToJson(_hostSettingsProfile);

		File.WriteAllText(_hostSettingsProfile._filePathOfSettingsPrimary, _hostSettingsData);
	}

	[ContextMenu("Load Host Settings Profile")]
	public void Load_HostSettingsData()
	{
		if (!File.Exists(_hostSettingsProfile._filePathOfSettingsPrimary))
			return;

		var _container = JsonUtility.FromJson<ServerHostSettings_Profile>(File.ReadAllText(_hostSettingsProfile._filePathOfSettingsPrimary));

		// A failed parse leaves the current profile in place; malformed JSON throws from FromJson.
		if (_container != null)
			_hostSettingsProfile = _container;
	}
	
	[ContextMenu("Save Tutorial Profile")]
	public void Save_TutorialData()
	{
		string _tutorialDirectory = Path.GetDirectoryName(_tutorialProfile._filePathOfSettingsPrimary);

		if (!string.IsNullOrEmpty(_tutorialDirectory) && !Directory.Exists(_tutorialDirectory))
		{
			// .. build the folder.
			Directory.CreateDirectory(_tutorialDirectory);
		}

		_tutorialProfile._hasCompletedCharacterBasics = Tutorial_Monitor._current._characterBasicsComplete;
		_tutorialProfile._hasCompletedExplorationBasics = Tutorial_Monitor._current._explorationBasicsComplete;

		_tutorialProfile._hasCompletedVillagePrompts = Tutorial_Monitor._current._hasCompletedVillagePrompts;
		_tutorialProfile._hasCompletedMuseumPrompts = Tutorial_Monitor._current._hasCompletedMuseumPrompts;
		_tutorialProfile._hasCompletedLabPrompts = Tutorial_Monitor._current._hasCompletedLabPrompts;

		_tutorialProfile._hasCompletedBonfire1Prompts = Tutorial_Monitor._current._hasCompletedBonfire1Prompts;
		_tutorialProfile._hasCompletedBonfire2Prompts = Tutorial_Monitor._current._hasCompletedBonfire2Prompts;
		_tutorialProfile._hasCompletedBonfire3Prompts = Tutorial_Monitor._current._hasCompletedBonfire3Prompts;
		_tutorialProfile._hasCompletedBonfire4Prompts = Tutorial_Monitor._current._hasCompletedBonfire4Prompts;

		_tutorialProfile._hasCompletedVillageExploration = Tutorial_Monitor._current._hasCompletedVillageExploration;
		_tutorialProfile._hasCompletedMuseumExploration = Tutorial_Monitor._current._hasCompletedMuseumExploration;
		_tutorialProfile._hasCompletedLabExploration = Tutorial_Monitor._current._hasCompletedLabExploration;

		_tutorialProfile._hasCompletedBonfire1Exploration = Tutorial_Monitor._current._hasCompletedBonfire1Exploration;
		_tutorialProfile._hasCompletedBonfire2Exploration = Tutorial_Monitor._current._hasCompletedBonfire2Exploration;
		_tutorialProfile._hasCompletedBonfire3Exploration = Tutorial_Monitor._current._hasCompletedBonfire3Exploration;
		_tutorialProfile._hasCompletedBonfire4Exploration = Tutorial_Monitor._current._hasCompletedBonfire4Exploration;

		string _tutorialData = JsonUtility.ToJson(_tutorialProfile);

		File.WriteAllText(_tutorialProfile._filePathOfSettingsPrimary, _tutorialData);
	}

	[ContextMenu("Load Tutorial Profile")]
	public void Load_TutorialData()
	{
		// Check to see if the file exists, if it doesn't return.
		if (!File.Exists(_tutorialProfile._filePathOfSettingsPrimary))
			return;

		// Create a non-MonoBehaviour instance of the container for the data to input from the path.
		var _container = JsonUtility.FromJson<Tutorial_Profile>(File.ReadAllText(_tutorialProfile._filePathOfSettingsPrimary));

		// If the container isn't null..
		if (_container != null)
			// .. set the profile tracker to contain the data.
			_tutorialProfile = _container;
	}
}
