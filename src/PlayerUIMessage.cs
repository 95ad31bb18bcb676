using System.Collections;
using UnityEngine;

public class PlayerUIMessage : MonoBehaviour
{
	public string _currentMessage;
	public Networking_Plugin.AlertMessageType _messageType;

	[Header("Droprope")]
	public int _dropropeCost;
	public int _standardDropropeCost;

	public void Call_Msg(string _msg, float _duration, Networking_Plugin.AlertMessageType _type)
	{
		_currentMessage = _msg;
		_messageType = _type;

		Debug.Log($"{_type}: {_msg}");

		// A new message replaces the old one, so the old one's clear must not cut it short.
		StopAllCoroutines();
		StartCoroutine(Clear_Message());

		IEnumerator Clear_Message()
		{
			yield return new WaitForSeconds(_duration);

			_currentMessage = "";
		}
	}

	public void Init_UpdateDroprope()
	{
		_dropropeCost = _standardDropropeCost;
	}
}
