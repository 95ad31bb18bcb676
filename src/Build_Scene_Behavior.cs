/*
 * Holds which kind of scene is built, world or character creation, reachable through the static
 * _current once Awake has run.
 */
using UnityEngine;

public class Build_Scene_Behavior : MonoBehaviour
{
	public enum SceneState
	{
		InWorld,
		CharacterCreate
	}

	public enum TypeOfScene
	{
		BuildScene_World,
		BuildScene_CharCreate
	}

	public static Build_Scene_Behavior _current;

	public SceneState _sceneState;

	public TypeOfScene SceneData
	{
		get;
		set;
	}

	public void Awake()
	{
		_current = this;
	}
}
