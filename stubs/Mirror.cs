// Small working replacement for Mirror, the networking library: one process is server and client at
// once, as a host is, so an Rpc or a Command is a plain local call and a sync collection is a local one.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute { public string hook; }

	[AttributeUsage(AttributeTargets.Method)]
	public class ServerCallbackAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientCallbackAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }

	public class NetworkConnectionToClient { }

	// Set by the host: a host's objects are server and client; ownership is the host's to give.
	public class NetworkIdentity : MonoBehaviour
	{
		public bool isServer = true;
		public bool isClient = true;
		public bool isOwned;
		public NetworkConnectionToClient connectionToClient;
	}

	public class NetworkBehaviour : MonoBehaviour
	{
		public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
		public bool isServer => netIdentity?.isServer == true;
		public bool isClient => netIdentity?.isClient == true;
		public bool isClientOnly => isClient && !isServer;
		public bool isOwned => netIdentity?.isOwned == true;

		public virtual void OnValidate() { }
		public virtual void OnStartServer() { }
		public virtual void OnStartClient() { }
	}

	public static class NetworkServer
	{
		/// <summary>
		/// Spawns even with no server running, unlike Mirror, which logs an error and refuses; no
		/// netId or spawn message is made either.
		/// </summary>
		public static void Spawn(GameObject obj)
		{
			NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
			foreach (NetworkBehaviour behaviour in obj.transform.GetComponentsInChildren<NetworkBehaviour>())
			{
				if (identity.isServer)
					behaviour.OnStartServer();
				if (identity.isClient)
					behaviour.OnStartClient();
			}
		}

		public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
	}

	/// <summary>
	/// A plain List: changes raise no callbacks and reach no client, unlike Mirror's SyncList.
	/// </summary>
	public class SyncList<T> : List<T> { }

	public class SyncIDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		public enum Operation : byte { OP_ADD, OP_SET, OP_REMOVE }

		readonly Dictionary<TKey, TValue> _objects = new Dictionary<TKey, TValue>();

		public event Action<Operation, TKey, TValue> Callback;

		public int Count => _objects.Count;

		public TValue this[TKey key]
		{
			get => _objects[key];
			set
			{
				Operation op = _objects.ContainsKey(key) ? Operation.OP_SET : Operation.OP_ADD;
				_objects[key] = value;
				Callback?.Invoke(op, key, value);
			}
		}

		public void Add(TKey key, TValue value)
		{
			_objects.Add(key, value);
			Callback?.Invoke(Operation.OP_ADD, key, value);
		}

		public bool Remove(TKey key)
		{
			if (_objects.Remove(key, out TValue value) == false)
				return false;
			Callback?.Invoke(Operation.OP_REMOVE, key, value);
			return true;
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _objects.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class SyncDictionary<TKey, TValue> : SyncIDictionary<TKey, TValue> { }
}
