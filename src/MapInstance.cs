/*
 * Marks a world or dungeon map online once OnStartServer runs at spawn; until then IsMapOnline
 * returns false.
 */
using Mirror;
using UnityEngine;

public class MapInstance : NetworkBehaviour
{
	public enum MapWorldType
	{
		World,
		Dungeon
	}

	public MapWorldType _mapWorldType;
	public GameObject _mapInstanceRegistrar;

	bool _isMapOnline;

	public override void OnStartServer()
	{
		_isMapOnline = true;
	}

	public bool IsMapOnline()
	{
		return _isMapOnline;
	}
}
