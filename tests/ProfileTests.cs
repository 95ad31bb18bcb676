using System.IO;
using UnityEngine;
using Xunit;

// Tests share one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProfileTests
{
	readonly string _dir = Directory.CreateTempSubdirectory().FullName;

	public ProfileTests() => Host.UnloadScene();

	[Fact]
	public void Save_WithoutMainPlayer_WritesDefaultContainerWithMapName()
	{
		new GameObject("Network").AddComponent<Networking_Plugin>()._mapName = "Village";
		var manager = new GameObject("Profiles").AddComponent<ProfileDataManager>();
		manager._dataPath = _dir;

		manager.Save_ProfileData();

		var saved = JsonUtility.FromJson<CharacterDataContainer>(File.ReadAllText(Path.Combine(_dir, "characterdata0.backup")));
		Assert.Equal("Village", saved._setSceneName);
	}
}
