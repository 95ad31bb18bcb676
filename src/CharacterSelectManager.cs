/*
 * Forwards file selection and character loading to ProfileDataManager._current, which must already
 * be set before either call; it also holds a container and path fields.
 */
using UnityEngine;

public class CharacterSelectManager : MonoBehaviour
{
	public static CharacterSelectManager _current;

	public CharacterDataContainer _container;
	public int _appSettings;

	[Header("Data Pathing")]
	public string _dataPath;
	public string _fileName;

	public void Awake()
	{
		_current = this;
	}

	public void Select_FileIndex(int _index)
	{
		ProfileDataManager._current.Set_FileIndex(_index);
	}

	public void Load_CharacterFiles()
	{
		ProfileDataManager._current.Cache_CharacterFiles();
	}
}
