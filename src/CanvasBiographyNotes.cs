/*
 * Holds a notes field and a pin-note input, reachable through _current.
 */
using TMPro;
using UnityEngine;

public class CanvasBiographyNotes : MonoBehaviour
{
	public static CanvasBiographyNotes _current;

	public GameObject _notesField;
	public TMP_InputField _pinNote;

	public void Awake()
	{
		_current = this;
	}
}
