using UnityEngine;

public class ScenePortalData : ScriptableObject
{
	// The scene this portal leads to.
	public string _sceneName;
}
