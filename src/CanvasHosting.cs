/*
 * Holds the hosting inputs for server name, address, port and password plus a lock toggle, all
 * reachable through _current.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasHosting : MonoBehaviour
{
	public static CanvasHosting _current;

	[Header("Server Fields")]
	public TMP_InputField _setServerName;
	public TMP_InputField _setServerIP;
	public TMP_InputField _setServerPort;
	public TMP_InputField _setServerPass;

	public Toggle _toggleServerLock;

	public void Awake()
	{
		_current = this;
	}
}
