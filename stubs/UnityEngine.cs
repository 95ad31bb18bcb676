// Plain stand-in for the Unity engine's object model: objects, components, behaviours, coroutines,
// and the host's part (Host.RunFrame, Host.UnloadScene) that drives the scene's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool _destroyed;

		public virtual string name { get => _name; set => _name = value; }

		/// <summary>
		/// Destroys at once, so the object tests false on the very next line. Unity only marks it
		/// here and destroys it after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				obj.Destroy_Now();
		}

		internal virtual void Destroy_Now() => _destroyed = true;

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = source.Copy_Object(null);

			if (original is GameObject)
				return copy as T;
			return copy._components[source._components.IndexOf(original as Component)] as T;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Host._objects.Where(x => x && x.activeInHierarchy).SelectMany(x => x._components).OfType<T>().ToArray();

		public static implicit operator bool(Object obj) => obj is not null && obj._destroyed == false;

		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object obj && this == obj;

		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host._objects.Add(this);
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			_components.Add(component);
		}

		/// <summary>
		/// Runs only Awake. Unity also calls OnEnable on a newly added enabled behaviour.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Host.Call(component, "Awake");
			return component;
		}

		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Only sets the flag. Unity also calls OnEnable or OnDisable on the object's behaviours
		/// when its active state changes.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		// A copy of this object, its components (field by field) and its children, Awake run on each copy.
		internal GameObject Copy_Object(Transform parent)
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			copy.transform.position = transform.position;
			copy.transform.forward = transform.forward;
			copy.transform.SetParent(parent, true);

			foreach (Component component in _components.Skip(1))
			{
				copy.Attach(component.Clone());
			}
			foreach (Transform child in transform._children.ToList())
				child.gameObject.Copy_Object(copy.transform);
			foreach (Component clone in copy._components.Skip(1))
				Host.Call(clone, "Awake");
			return copy;
		}

		internal override void Destroy_Now()
		{
			base.Destroy_Now();
			foreach (Component component in _components.ToList())
				component.Destroy_Now();
			foreach (Transform child in transform._children.ToList())
				child.gameObject.Destroy_Now();
			transform.SetParent(null, true);
			Host._objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		// Itself and every active object below it.
		public T[] GetComponentsInChildren<T>()
		{
			var found = gameObject._components.OfType<T>().ToList();
			foreach (Transform child in transform._children.Where(x => x.gameObject.activeSelf))
				found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		/// <summary>
		/// A shallow memberwise copy, so reference fields still point at the original's objects.
		/// Unity's Instantiate instead repoints references inside the copied hierarchy to the
		/// copies.
		/// </summary>
		internal Component Clone() => (Component)MemberwiseClone();

		internal override void Destroy_Now()
		{
			base.Destroy_Now();
			gameObject._components.Remove(this);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 position;
		public Vector3 forward = Vector3.forward;

		public Transform parent { get; private set; }
		public Transform root => parent == null ? this : parent.root;

		/// <summary>
		/// worldPositionStays is ignored, and position stays a plain field unrelated to the parent.
		/// In Unity, position is world space and the flag decides whether it is kept.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			parent?._children.Remove(this);
			parent = newParent;
			newParent?._children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) => _seconds = seconds;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal bool _done;
		internal double _resumeAt;
		internal int _yieldFrame;

		// Runs the routine to its next yield and notes what it waits for.
		internal void Step()
		{
			if (_routine.MoveNext() == false)
			{
				_done = true;
				return;
			}
			_yieldFrame = Host._frame;
			_resumeAt = _routine.Current is WaitForSeconds wait ? Host._time + wait._seconds : 0;
		}

		internal bool Is_Ready() => _routine.Current switch
		{
			Coroutine inner => inner._done,
			WaitForSeconds => Host._time + 1e-6 >= _resumeAt,
			_ => _yieldFrame < Host._frame,
		};
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { _owner = this, _routine = routine };
			Host._coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopAllCoroutines() => Host._coroutines.RemoveAll(x => x._owner == this);
	}

	public class ScriptableObject : Object
	{
	}

	/// <summary>
	/// The host's part, not Unity API: runs frames of the scene and unloads it.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
		internal static double _time;
		internal static int _frame;

		// One frame of the given seconds: Start once, then Update of every enabled behaviour on an
		// active object, then the coroutines that are due.
		public static void RunFrame(float seconds)
		{
			_frame += 1;
			_time += seconds;
			Time.deltaTime = Time.smoothDeltaTime = seconds;

			var behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(x => x.enabled).ToList();
			foreach (var behaviour in behaviours.Where(x => _started.Add(x)))
				Call(behaviour, "Start");
			foreach (var behaviour in behaviours.Where(x => x))
				Call(behaviour, "Update");

			foreach (var coroutine in _coroutines.ToList())
			{
				if (!coroutine._owner)
					_coroutines.Remove(coroutine);
				else if (_coroutines.Contains(coroutine) && coroutine.Is_Ready())
					coroutine.Step();
			}
			_coroutines.RemoveAll(x => x._done);
		}

		// Runs seconds of frames, each of the given length.
		public static void RunFrames(float seconds, float frameSeconds = 0.1f)
		{
			for (float passed = 0f; passed < seconds - 1e-4f; passed += frameSeconds)
				RunFrame(frameSeconds);
		}

		// Destroys every object of the scene and starts time again.
		public static void UnloadScene()
		{
			foreach (var obj in _objects.ToList())
				Object.Destroy(obj);
			_objects.Clear();
			_coroutines.Clear();
			_started.Clear();
			_time = 0;
			_frame = 0;
		}

		internal static void Call(object target, string method) =>
			target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)?.Invoke(target, null);
	}
}
