/*
 * Shares a local-server flag and the current map name through _current; Player.Rpc_InitPortal
 * overwrites that name on travel.
 */
using UnityEngine;

public class Networking_Plugin : MonoBehaviour
{
	public enum AlertMessageType
	{
		Loot
	}

	public static Networking_Plugin _current;

	public bool _localServer;
	public string _mapName;

	public void Awake()
	{
		_current = this;
	}

	public WaitForSeconds WaitForSecs(float _seconds)
	{
		return new WaitForSeconds(_seconds);
	}
}
