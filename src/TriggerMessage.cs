/*
 * A message string and a duration, carried together as one value.
 */
using System;

[Serializable]
public struct TriggerMessage
{
	public string _message;
	public float _msgDuration;
}
