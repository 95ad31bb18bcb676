/*
 * Holds one directory path, reachable through the static _current.
 */
using UnityEngine;

public class ConsoleEntryPath : MonoBehaviour
{
	public static ConsoleEntryPath _current;

	public string _directoryPath;

	public void Awake()
	{
		_current = this;
	}
}
