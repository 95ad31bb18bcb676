/*
 * Waypoint marker placed by its transform, holding _navigationDistance and _bufferTimeOnArrival
 * for the NPC that walks it.
 */
using UnityEngine;

public class FriendlyNPCNavigationPoint : MonoBehaviour
{
	public float _navigationDistance;
	public float _bufferTimeOnArrival;
}
