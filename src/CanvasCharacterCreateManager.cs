/*
 * Character-creation canvas reached through _current; Client_EnableFormattingMenu shows the
 * formatting menu, and Set_DeleteIndex stores an index without checking its range.
 */
using UnityEngine;

public class CanvasCharacterCreateManager : MonoBehaviour
{
	public static CanvasCharacterCreateManager _current;

	public GameObject _invalidFormat;
	public GameObject _formattingMenu;
	public int _deleteIndex;

	public void Awake()
	{
		_current = this;
	}

	public void Client_EnableFormattingMenu()
	{
		_formattingMenu.SetActive(true);
	}

	public void Set_DeleteIndex(int _index)
	{
		_deleteIndex = _index;
	}
}
