/*
 * Checks ProfileDataManager writing and reading character, item storage, host settings and
 * tutorial profiles as files. Each test gets two fresh temp directories: _dir for the manager's
 * data path and _persist for Application.persistentDataPath, both removed in Dispose. Build_Scene
 * puts the singletons, UI fields and a CharacterSelectManager on one Canvas object and can add an
 * owned main player. Saves are read back with Read, and async loads are awaited with Poll, which
 * keeps running frames so the dispatcher's Update executes queued actions.
 */
using System;
using System.IO;
using System.Threading;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Tests share one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProfileTests : IDisposable
{
	readonly string _dir = Directory.CreateTempSubdirectory().FullName;
	readonly string _persist = Directory.CreateTempSubdirectory().FullName;

	public ProfileTests() => Host.UnloadScene();

	/// <summary>
	/// The deletes are recursive, so files written in subfolders go too.
	/// </summary>
	public void Dispose() { Directory.Delete(_dir, true); Directory.Delete(_persist, true); }

	[Fact]
	public void Save_WithoutMainPlayer_WritesDefaultContainerWithMapName()
	{
		new GameObject("Network").AddComponent<Networking_Plugin>()._mapName = "Village";
		var manager = new GameObject("Profiles").AddComponent<ProfileDataManager>();
		manager._dataPath = _dir;

		manager.Save_ProfileData();

		// With no main player, the saved container still takes its scene name from
		// Networking_Plugin's map name, and it is expected in slot 0's file.
		var saved = JsonUtility.FromJson<CharacterDataContainer>(File.ReadAllText(Path.Combine(_dir, "characterdata0.backup")));
		Assert.Equal("Village", saved._setSceneName);
	}

	[Fact]
	public void Save_WithMainPlayer_WritesItsContainerAndKeepsItsPlace()
	{
		// An unowned guest Player sits beside the owned one, and the file is expected to hold the
		// owned player's "Dungeon" container.
		new GameObject("Guest").AddComponent<NetworkIdentity>().gameObject.AddComponent<Player>();
		var manager = Build_Scene(player: true);
		// A non-recursive delete throws unless _dir is still empty, so the save itself must create
		// the directory again.
		Directory.Delete(_dir);
		Player._mainPlayer.transform.position = new Vector3(5f, 0f, 5f);
		manager.Save_ProfileData();
		Assert.Equal("Dungeon", Read<CharacterDataContainer>(_dir, "characterdata0.backup")._setSceneName);
		Assert.Equal(new Vector3(5f, 0f, 5f), Player._mainPlayer.transform.position);
	}

	[Fact]
	public void Load_SavedProfile_AtStartAndAsync()
	{
		var manager = Build_Scene();
		manager.Set_FileIndex(1);
		manager.Save_ProfileData();
		Host.RunFrame(0.1f);
		// One frame after slot 1 is saved, slot 1 holds the saved container and slot 0 stays
		// empty.
		Assert.Equal("Village", manager._characterFiles[1]?._setSceneName);
		Assert.Null(manager._characterFiles[0]);
		manager._characterFiles[1] = null;
		manager.LoadPlayerDataAsync(1);
		// Poll runs frames until the slot fills or 3 s pass. The loaded container must also be the
		// one handed to CharacterSelectManager.
		Poll(() => manager._characterFiles[1] != null);
		Assert.Same(manager._characterFiles[1], manager._charSelectManager._container);
	}

	[Fact]
	public void Delete_EmptiesSlot_OnPersistentPathReloads()
	{
		var manager = Build_Scene(persistent: true);
		manager.Save_ProfileData();
		manager.Set_FileIndex(1);
		manager.Save_ProfileData();
		manager._characterFiles[1] = new CharacterDataContainer();
		manager.Delete_ProfileData(1);
		// Deleting slot 1 removes its persistent file and clears the slot, while slot 0 is
		// expected to be reloaded with its saved scene.
		Assert.False(File.Exists(Path.Combine(_persist, "characterdata1.backup")));
		Assert.Null(manager._characterFiles[1]);
		Assert.Equal("Village", manager._characterFiles[0]?._setSceneName);

		// The same delete on the plain data path is only expected to clear the slot.
		manager._usePersistantDataPath = false;
		manager.Save_ProfileData();
		manager._characterFiles[1] = new CharacterDataContainer();
		manager.Delete_ProfileData(1);
		Assert.Null(manager._characterFiles[1]);
	}

	[Fact]
	public void CopyToBackup_WritesSelectedSlot()
	{
		var manager = Build_Scene();
		// CreateDirectory returns the new folder's info, so _fileName becomes "profiles" and that
		// folder exists under _dir.
		manager._charSelectManager._fileName = Directory.CreateDirectory(Path.Combine(_dir, "profiles")).Name;
		manager.Set_FileIndex(2);
		manager._characterFiles[2] = new CharacterDataContainer { _setSceneName = "Castle" };
		manager.CopyTo_BackupProfile();
		Assert.Equal("Castle", Read<CharacterDataContainer>(_persist, "saveOverWriteFile2.backup")._setSceneName);
	}

	[Fact]
	public void ItemStorage_FromPlayerStorage_LoadsBackUpToItsLimit()
	{
		var manager = Build_Scene(persistent: true);
		var storage = new GameObject("Storage").AddComponent<PlayerStorage>();
		storage._gearSlotPrimary.Add(new ItemStorageSlot { hasCard = true, cardName = "Sword" });
		storage._gearStorageLimit = 3;
		manager.Save_ItemStorageData();
		// A fresh profile keeps only the file path, so anything loaded back must come from the
		// file. Host settings and tutorial use the same reset.
		manager._itemStorageProfile = new ItemStorage_Profile { _filePathOfStoragePrimary = manager._itemStorageProfile._filePathOfStoragePrimary };
		manager.Load_ItemStorageData();
		var loaded = manager._itemStorageProfile;
		Assert.Equal(("Sword", "Met the smith", "Pinned"), (loaded._storeNameGearSlotPrimary[0], loaded._biographyNote, loaded._biographyPinNote));
		// One saved slot comes back padded to the storage limit of 3. The biography texts come
		// from the CanvasBiographyNotes fields.
		Assert.Equal(3, loaded._storeNameGearSlotPrimary.Count);
	}

	[Fact]
	public void HostSettings_FromCanvas_LoadBack()
	{
		var manager = Build_Scene();
		CanvasHosting._current._toggleServerLock.isOn = true;
		manager.Save_HostSettingsData();
		manager._hostSettingsProfile = new ServerHostSettings_Profile { _filePathOfSettingsPrimary = manager._hostSettingsProfile._filePathOfSettingsPrimary };
		manager.Load_HostSettingsData();
		var loaded = manager._hostSettingsProfile;
		// Server name and password are expected from the hosting input fields, and the lock from
		// the toggle set above.
		Assert.Equal(("Den", "secret", true), (loaded._nameOfSavedServer, loaded._passOfSavedServer, loaded._toggleServerLocking));
	}

	[Fact]
	public void Tutorial_FromMonitor_LoadsBack()
	{
		var manager = Build_Scene();
		Tutorial_Monitor._current._characterBasicsComplete = Tutorial_Monitor._current._hasCompletedBonfire4Exploration = true;
		manager.Save_TutorialData();
		manager._tutorialProfile = new Tutorial_Profile { _filePathOfSettingsPrimary = manager._tutorialProfile._filePathOfSettingsPrimary };
		manager.Load_TutorialData();
		var loaded = manager._tutorialProfile;
		Assert.Equal((true, true, false), (loaded._hasCompletedCharacterBasics, loaded._hasCompletedBonfire4Exploration, loaded._hasCompletedLabPrompts));
	}

	[Fact]
	public void Save_Persistent_WritesThere_SecondSaveInASecondRefused()
	{
		var manager = Build_Scene(persistent: true, player: true);
		manager.Save_ProfileData();
		Assert.Equal("Dungeon", Read<CharacterDataContainer>(_persist, "characterdata0.backup")._setSceneName);
		Assert.Empty(Directory.GetFiles(_dir));
		File.Delete(Path.Combine(_persist, "characterdata0.backup"));
		// Half a second of frames later, a second save is expected to write nothing at all.
		Host.RunFrame(0.5f);
		manager.Save_ProfileData();
		Assert.Empty(Directory.GetFiles(_persist));
	}

	[Fact]
	public void Load_NothingToReadOrSceneTransition_KeepsState()
	{
		var manager = Build_Scene(persistent: true);
		var (output, stdout) = (new StringWriter(), Console.Out);
		Console.SetOut(output);
		manager.LoadPlayerDataAsync(2);
		// Console is redirected so Poll can wait for the error line from the async load of empty
		// slot 2. The finally block restores it even if Poll throws.
		try { Poll(() => output.ToString().Contains("Error: Unable")); }
		finally { Console.SetOut(stdout); }
		Assert.Contains("Error: Unable", output.ToString());
		Assert.Null(manager._characterFiles[2]);
		manager._charSelectManager._appSettings = 3;
		// With slot 1 empty, a "Scene Transition" load resets _appSettings from 3 to 0.
		manager.Load_ProfileData("Scene Transition", 1);
		Assert.Equal(0, manager._charSelectManager._appSettings);
		manager.Save_ProfileData();
		manager._characterFiles[0] = new CharacterDataContainer();
		manager.Load_ProfileData("Scene Transition", 1);
		// Once slot 0 holds a container, the same call sets _appSettings to -1 and hands that
		// container to CharacterSelectManager.
		Assert.Equal(-1, manager._charSelectManager._appSettings);
		Assert.Same(manager._characterFiles[0], manager._charSelectManager._container);
		var settings = manager._hostSettingsProfile;
		manager.Load_HostSettingsData();
		// With no host settings file written, loading keeps the very same profile object.
		Assert.Same(settings, manager._hostSettingsProfile);
	}

	[Fact]
	public void ItemStorage_WithoutPlayerStorage_SavesOwnSlots()
	{
		var manager = Build_Scene();
		manager._itemStorageProfile._gearSlotPrimary.Add(new ItemStorageSlot { hasCard = true, cardName = "Axe" });
		manager.Save_ItemStorageData();
		// Without a PlayerStorage, the manager's own profile slots are saved, along with the
		// canvas biography note.
		var saved = Read<ItemStorage_Profile>(_dir, "storage", "items.json");
		Assert.Equal(("Axe", true, "Met the smith"), (saved._storeNameGearSlotPrimary[0], saved._gotItemsGearSlotPrimary[0], saved._biographyNote));
	}

	/// <summary>
	/// Points Application.persistentDataPath at _persist before anything is built. The manager gets
	/// three empty character slots and profile paths in subfolders of _dir that do not exist yet,
	/// so saving must create them.
	/// </summary>
	ProfileDataManager Build_Scene(bool persistent = false, bool player = false)
	{
		Application.persistentDataPath = _persist;
		var canvas = new GameObject("Canvas");
		canvas.AddComponent<Networking_Plugin>()._mapName = "Village";
		canvas.AddComponent<Build_Scene_Behavior>();
		canvas.AddComponent<ConsoleEntryPath>();
		canvas.AddComponent<Tutorial_Monitor>();
		canvas.AddComponent<UnityMainThreadDispatcher>();
		var create = canvas.AddComponent<CanvasCharacterCreateManager>();
		(create._invalidFormat, create._formattingMenu) = (new GameObject("InvalidFormat"), new GameObject("FormattingMenu"));
		create._invalidFormat.AddComponent<Animator>();
		var notes = canvas.AddComponent<CanvasBiographyNotes>();
		(notes._notesField, notes._pinNote) = (Field("Met the smith").gameObject, Field("Pinned"));
		var hosting = canvas.AddComponent<CanvasHosting>();
		(hosting._setServerName, hosting._setServerIP, hosting._setServerPort, hosting._setServerPass) = (Field("Den"), Field("10.0.0.2"), Field("7777"), Field("secret"));
		hosting._toggleServerLock = canvas.AddComponent<Toggle>();
		var manager = new GameObject("Profiles").AddComponent<ProfileDataManager>();
		manager.transform.position = new Vector3(1f, 2f, 3f);
		(manager._dataPath, manager._usePersistantDataPath, manager._characterFiles) = (_dir, persistent, new CharacterDataContainer[3]);
		(manager._charSelectManager = canvas.AddComponent<CharacterSelectManager>())._dataPath = _dir;
		// These collection initializers call Add on the lists the profile already holds, which
		// gives it one empty gear slot that is not yet got.
		manager._itemStorageProfile = new ItemStorage_Profile { _filePathOfStoragePrimary = Path.Combine(_dir, "storage", "items.json"), _gotItemsGearSlotPrimary = { false }, _storeNameGearSlotPrimary = { "" } };
		manager._hostSettingsProfile = new ServerHostSettings_Profile { _filePathOfSettingsPrimary = Path.Combine(_dir, "host", "host.json") };
		manager._tutorialProfile = new Tutorial_Profile { _filePathOfSettingsPrimary = Path.Combine(_dir, "tutorial", "tutorial.json") };
		if (player)
		{
			Networking_Plugin._current._localServer = true;
			var hero = new GameObject("Player");
			hero.AddComponent<NetworkIdentity>().isOwned = true;
			var main = hero.AddComponent<Player>();
			(main._playerController, main._playerContainer._setSceneName) = (hero.AddComponent<CharacterController>(), "Dungeon");
			// One frame runs Start and the first Update of the new player before the manager is
			// returned.
			Host.RunFrame(0.1f);
		}
		return manager;
	}

	static TMP_InputField Field(string text) { var field = new GameObject(text).AddComponent<TMP_InputField>(); field.text = text; return field; }

	static T Read<T>(params string[] path) => JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(path)));

	static void Poll(Func<bool> done)
	{
		// Runs 20 ms frames with 10 ms sleeps until done is true or 3 s of wall-clock time pass.
		// It never fails on its own, so the assert that follows reports a timeout.
		for (var end = DateTime.Now.AddSeconds(3); !done() && DateTime.Now < end; Thread.Sleep(10))
			Host.RunFrame(0.02f);
	}
}
