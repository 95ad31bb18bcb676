/*
 * Keeps the list of map instances, reachable through _current after Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapInstanceManager : MonoBehaviour
{
	public static MapInstanceManager _current;

	public List<MapInstance> _mapInstances = new List<MapInstance>();

	public void Awake()
	{
		_current = this;
	}
}
