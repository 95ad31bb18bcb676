/*
 * Minimap icon component recording which map instance it is connected to.
 */
using UnityEngine;

public class MinimapIconIdentifier : MonoBehaviour
{
	public MapInstance _instanceConnection;
}
