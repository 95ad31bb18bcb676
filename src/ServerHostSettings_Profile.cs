/*
 * Serializable saved-server settings: file path, name, address, port and password, all strings,
 * plus a lock flag.
 */
using System;

[Serializable]
public class ServerHostSettings_Profile
{
	public string _filePathOfSettingsPrimary;

	public string _nameOfSavedServer;
	public string _ipOfSavedServer;
	public string _portOfSavedServer;
	public string _passOfSavedServer;

	public bool _toggleServerLocking;
}
