// Small replacement for the outside UnityMainThreadDispatcher script: actions queued from any thread
// run in the dispatcher's Update, on the thread that runs the frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
	static UnityMainThreadDispatcher _instance;
	readonly Queue<Action> _executionQueue = new Queue<Action>();

	public static UnityMainThreadDispatcher Instance() => _instance;

	public void Awake() => _instance = this;

	public void Enqueue(Action action)
	{
		lock (_executionQueue)
			_executionQueue.Enqueue(action);
	}

	public void Update()
	{
		while (true)
		{
			Action action;
			lock (_executionQueue)
			{
				if (_executionQueue.Count == 0)
					return;
				action = _executionQueue.Dequeue();
			}
			action();
		}
	}
}
