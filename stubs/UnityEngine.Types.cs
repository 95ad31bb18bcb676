// Plain stand-in for the Unity engine's components, math and utilities that the game's scripts use:
// physics and animation parts keep what they are told; JsonUtility hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class Header : Attribute { public Header(string header) { } }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class Space : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class Range : Attribute { public Range(float min, float max) { } }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class CharacterController : Collider { }

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only stored: no physics step changes it here, unlike Unity, where the simulation moves
		/// the body and updates its velocity.
		/// </summary>
		public Vector3 velocity;
	}

	public class Renderer : Component { }

	public class AudioSource : Behaviour { }

	public class AudioClip : Object { }

	public struct Ray { }

	public struct RaycastHit { }

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();
		readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

		// The state the last CrossFadeInFixedTime or Play went to.
		public string stateName { get; private set; }

		public void SetLayerWeight(int layerIndex, float weight) => _layerWeights[layerIndex] = weight;

		public float GetLayerWeight(int layerIndex) => _layerWeights.GetValueOrDefault(layerIndex);

		public void SetBool(string name, bool value) => _bools[name] = value;

		public bool GetBool(string name) => _bools.GetValueOrDefault(name);

		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) => this.stateName = stateName;

		public void Play(string stateName) => this.stateName = stateName;
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

	public class ParticleSystem : Component
	{
		public bool isStopped { get; private set; } = true;

		public void Play() => isStopped = false;

		public void Stop() => isStopped = true;

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isStopped = true;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta || distance == 0f)
				return target;
			return current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time => (float)Host._time;
	}

	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		/// <summary>
		/// NextDouble stays below 1, so maxInclusive itself is never returned, while Unity's float
		/// Range may return either end.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application
	{
		// The host may point it at a folder of its own.
		public static string persistentDataPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) => ToJson(obj, false);

		/// <summary>
		/// Newtonsoft also writes public properties and skips private [SerializeField] fields,
		/// unlike Unity's JsonUtility, which writes serializable fields only.
		/// </summary>
		public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None);

		static readonly JsonSerializerSettings _settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, _settings);

		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, _settings);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// There is no inspector here: listeners added with AddListener are the persistent ones.
	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => _listeners.Add(call);

		public int GetPersistentEventCount() => _listeners.Count;

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
