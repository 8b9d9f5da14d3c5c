// Stand-in for the game engine's object model (UnityEngine): objects, components, behaviours and
// their messages, coroutines, Invoke, transforms and scene loading, run by StandIn.Engine's frame
// loop on simulated time. Only what the game's scripts and the host use; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool destroyPending;
		string objectName;

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : objectName; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			GameObject copy = StandIn.Engine.CloneObject(go);
			if (original is GameObject) return copy as T;
			// When the original is a component, this returns the first live component of its type
			// on the clone, which need not be the copy of the original when the object holds two
			// of that type; Unity returns the clone of the very component passed.
			return copy.GetComponent(original.GetType()) as T;
		}

		public static void Destroy(Object o)
		{
			if (o == null) return;
			o.destroyPending = true;
			StandIn.Engine.pendingDestroy.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component c in StandIn.Engine.components)
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab) return t;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object starts with a RectTransform in this stub, while Unity gives a plain
			// Transform to objects made in code.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			StandIn.Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (!was && now) StandIn.Engine.Activated(this);
			if (was && !now) StandIn.Engine.Deactivated(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			StandIn.Engine.components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb) StandIn.Engine.Wake(mb);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		internal IEnumerable<Component> AllComponents() { return components; }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in StandIn.Engine.objects.ToList())
					if (root.transform.parent == null && root.name == parts[0] && root.activeInHierarchy && !root.isPrefab)
					{
						Transform t = root.transform.FindChild(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in StandIn.Engine.objects)
				if (go.name == name && go.activeInHierarchy && !go.isPrefab) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return StandIn.Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy && !go.isPrefab).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				// Only disabling sends a message here: setting enabled back to true calls no
				// OnEnable, unlike Unity, which calls it when the object is active.
				if (!value && this is MonoBehaviour mb && gameObject.activeInHierarchy) StandIn.Engine.SendMessageTo(mb, "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitingOn;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
		internal Coroutine parent;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			StandIn.Engine.coroutines.Add(c);
			StandIn.Engine.Step(c);
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			StandIn.Engine.invokes.Add(new StandIn.Engine.PendingInvoke { target = this, method = methodName, at = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			StandIn.Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// World position is the parent's position plus the local offset, so the parent's
			// rotation and scale are ignored, unlike Unity, which applies both.
			get { return parentT == null ? localPos : parentT.position + localPos; }
			set { localPos = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			position = world;
			bool now = gameObject.activeInHierarchy;
			if (!was && now) StandIn.Engine.Activated(gameObject);
			if (was && !now) StandIn.Engine.Deactivated(gameObject);
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void Translate(Vector3 v, Space space)
		{
			position = position + (space == Space.World ? v : rotation * v);
		}

		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }

		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler.x, euler.y, euler.z);
			rotation = space == Space.Self ? rotation * q : q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is dropped in this stub, so AddComponent adds no required component, unlike
		/// Unity, which adds it.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}

namespace UnityEngine.SceneManagement
{
	// Only the namespace is used by the game's scripts.
	internal static class SceneManager { }
}
