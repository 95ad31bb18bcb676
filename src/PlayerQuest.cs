/*
 * Serializable quest entry: a name and whether it has started and completed.
 */
using System;

[Serializable]
public class PlayerQuest
{
	public string questName;
	public bool isComplete;
	public bool questStarted;
}
