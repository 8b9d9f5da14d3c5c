// Stand-in for the game engine's player loop: keeps every object and behaviour, sends Awake, Start,
// Update, OnGUI and OnDisable, steps coroutines and Invoke on simulated time, destroys objects at the
// end of a frame and loads scenes from the host's scene list. The host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace StandIn
{
	public static class Engine
	{
		internal class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float at;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<UnityEngine.Object> pendingDestroy = new List<UnityEngine.Object>();
		internal static readonly List<WWW> pendingRequests = new List<WWW>();
		static readonly FrameScheduler scheduler = new FrameScheduler();

		/// <summary>The scene list in build order: each a name and the code that builds it.</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		public static int LoadedLevel { get; private set; } = -1;
		public static string LoadedLevelName { get { return LoadedLevel < 0 ? "" : Scenes[LoadedLevel].Key; } }
		static int requestedLevel = -1;

		public static float FrameStep = 1f / 60f;
		public static int Frame { get; private set; }
		public static bool QuitRequested;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static string CurrentGuiOwner = "";
		public static readonly List<KeyValuePair<string, string>> GuiLabels = new List<KeyValuePair<string, string>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Forgets every object and timer: a fresh engine for a new run or test.</summary>
		public static void Reset()
		{
			objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear();
			pendingDestroy.Clear(); pendingRequests.Clear(); OpenedUrls.Clear(); Log.Clear(); Errors.Clear(); GuiLabels.Clear();
			LoadedLevel = -1; requestedLevel = -1; Frame = 0; QuitRequested = false;
			Time.time = 0; Time.deltaTime = 0;
			Input.Clear();
			Application.targetFrameRate = -1;
			// Seeds the generator with a fixed value, so every run repeats; Unity seeds it
			// differently on each run.
			UnityEngine.Random.Seed(1);
		}

		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed && !o.isPrefab); } }

		public static void LoadLevel(int index) { requestedLevel = index; }

		public static void LoadLevel(string name)
		{
			int i = Scenes.FindIndex(s => s.Key == name);
			// An unknown name throws here, where Unity's LoadLevel logs an error for a scene
			// missing from the build settings and goes on.
			if (i < 0) throw new ArgumentException("Scene not in the scene list: " + name);
			requestedLevel = i;
		}

		/// <summary>Loads a scene at once: the old scene's objects go, those kept on load stay.</summary>
		public static void LoadNow(int index)
		{
			requestedLevel = -1;
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null && !go.keepOnLoad && !go.isPrefab) DestroyNow(go);
			foreach (GameObject go in objects.ToList())
				if (go.isPrefab && !go.keepOnLoad) DestroyNow(go);
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			LoadedLevel = index;
			Run(() => Scenes[index].Value());
		}

		/// <summary>Marks an object as a prefab: kept out of the scene, only cloned.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in Walk(go.transform)) t.gameObject.isPrefab = true;
			return go;
		}

		static IEnumerable<Transform> Walk(Transform t)
		{
			yield return t;
			foreach (Transform c in t.children.ToList())
				foreach (Transform d in Walk(c)) yield return d;
		}

		/// <summary>Runs one frame of simulated time.</summary>
		public static void RunFrame()
		{
			// Each open request is waited for in full before the frame starts, so it is done when
			// any script next checks it; Unity's WWW downloads across frames.
			WaitForRequests();
			// Time moves by a fixed step per frame, whatever real time passes; in Unity,
			// targetFrameRate only caps the rate and deltaTime is measured.
			float step = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : FrameStep;
			Time.deltaTime = step;
			Time.time += step;
			Frame++;
			Run(FrameBody);
			Input.EndFrame();
			if (requestedLevel >= 0) LoadNow(requestedLevel);
		}

		/// <summary>
		/// No FixedUpdate or LateUpdate is sent, and OnGUI runs once per frame, where Unity calls
		/// it once per GUI event, at least for Layout and Repaint.
		/// </summary>
		static void FrameBody()
		{
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && !mb.started && mb.awoken && Live(mb))
				{
					mb.started = true;
					SendMessageTo(mb, "Start");
				}
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && mb.started && Live(mb)) SendMessageTo(mb, "Update");
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.waitingOn != null && Ready(co)) Step(co);
			foreach (PendingInvoke inv in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (!inv.target.destroyed) SendMessageTo(inv.target, inv.method);
			}
			GuiLabels.Clear();
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && mb.started && Live(mb))
				{
					CurrentGuiOwner = mb.gameObject.name;
					SendMessageTo(mb, "OnGUI");
				}
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.waitingOn is WaitForEndOfFrame) Step(co);
			DestroyPending();
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.isPrefab;
		}

		/// <summary>Errors thrown by scripts: the engine logs them and goes on, as the engine does.</summary>
		public static readonly List<string> Errors = new List<string>();

		internal static void Fail(Exception e)
		{
			string where = e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(" in "))?.Trim() ?? "";
			Errors.Add(e.GetType().Name + ": " + e.Message + " " + where);
			Log.Add(e.ToString());
		}

		/// <summary>Runs code as engine code: Task continuations it schedules run within the frame loop.</summary>
		public static void Run(Action body)
		{
			Task t = new Task(body);
			t.RunSynchronously(scheduler);
			scheduler.Drain();
			if (t.IsFaulted) Fail(t.Exception.InnerException is TargetInvocationException tie ? tie.InnerException : t.Exception.InnerException);
		}

		public static bool Busy { get { return coroutines.Any(c => !c.done) || pendingRequests.Count > 0; } }

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f && !QuitRequested) RunFrame();
		}

		// Coroutines ---------------------------------------------------------------------------

		static bool Ready(Coroutine co)
		{
			object w = co.waitingOn;
			if (w is WWW www) return www.isDone;
			if (w is Coroutine inner) return inner.done;
			if (w is WaitForEndOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f && Frame > co.resumeFrame;
			return Frame > co.resumeFrame;
		}

		internal static void Step(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
			co.waitingOn = null;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more) { Finish(co); return; }
			object y = co.routine.Current;
			co.resumeFrame = Frame;
			if (y is IEnumerator nested) y = co.owner.StartCoroutine(nested);
			if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
			co.waitingOn = y ?? (object)"next frame";
			if (y is Coroutine c2 && c2.done) co.waitingOn = "next frame";
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		// Messages -----------------------------------------------------------------------------

		internal static void SendMessageTo(MonoBehaviour mb, string method)
		{
			MethodInfo m = FindMethod(mb.GetType(), method);
			if (m == null) return;
			object result;
			try { result = m.Invoke(mb, null); }
			catch (TargetInvocationException ex) { Fail(ex.InnerException); return; }
			if (result is IEnumerator e && (method == "Start" || method == "Awake")) mb.StartCoroutine(e);
		}

		/// <summary>Sends a message by name to every behaviour on the object, as the engine does.</summary>
		public static void SendMessage(GameObject go, string method)
		{
			// A message no behaviour answers is dropped silently; Unity's GameObject.SendMessage
			// by default requires a receiver and logs an error when none answers.
			Run(() =>
			{
				foreach (Component c in go.AllComponents().ToList())
					if (c is MonoBehaviour mb && !mb.destroyed) SendMessageTo(mb, method);
			});
		}

		/// <summary>Calls a public method by name on a behaviour or an object (an editor-set call).</summary>
		internal static void Invoke(UnityEngine.Object target, string method)
		{
			MethodInfo m = target.GetType().GetMethod(method, Type.EmptyTypes);
			try { m.Invoke(target, null); }
			catch (TargetInvocationException ex) { Fail(ex.InnerException); }
		}

		public static bool HasMethod(GameObject go, string method)
		{
			return go.AllComponents().Any(c => c is MonoBehaviour && FindMethod(c.GetType(), method) != null);
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			if (byName.TryGetValue(name, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
				if (found != null) break;
			}
			byName[name] = found;
			return found;
		}

		/// <summary>
		/// Only Awake is sent, where Unity also sends OnEnable right after Awake to each enabled
		/// behaviour on an active object.
		/// </summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.gameObject.isPrefab) return;
			mb.awoken = true;
			SendMessageTo(mb, "Awake");
		}

		internal static void Activated(GameObject go)
		{
			if (go.isPrefab) return;
			foreach (Transform t in Walk(go.transform))
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.AllComponents().ToList())
					if (c is MonoBehaviour mb) Wake(mb);
			}
		}

		internal static void Deactivated(GameObject go)
		{
			if (go.isPrefab) return;
			foreach (Transform t in Walk(go.transform))
				foreach (Component c in t.gameObject.AllComponents().ToList())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
					{
						SendMessageTo(mb, "OnDisable");
						foreach (Coroutine co in coroutines.Where(co => co.owner == mb).ToList()) Finish(co);
					}
		}

		// Destroy and clone ----------------------------------------------------------------------

		static void DestroyPending()
		{
			foreach (UnityEngine.Object o in pendingDestroy.ToList())
			{
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else o.destroyed = true;
			}
			pendingDestroy.Clear();
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			// This sends OnDisable but never OnDestroy, which Unity sends to each behaviour that
			// was awoken.
			if (go.activeInHierarchy) Deactivated(go);
			foreach (Transform t in Walk(go.transform).ToList())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.AllComponents()) c.destroyed = true;
			}
			go.transform.parent?.children.Remove(go.transform);
			foreach (Coroutine co in coroutines.Where(co => co.owner.destroyed).ToList()) Finish(co);
		}

		internal static GameObject CloneObject(GameObject original)
		{
			var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
			GameObject copy = CloneTree(original, null, map);
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			if (copy.activeInHierarchy) Activated(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			// The copy keeps the original's name; Unity's Instantiate adds "(Clone)" to the root's
			// name.
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.activeSelfFlag = original.activeSelfFlag;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.rotation = original.transform.rotation;
			if (original.transform is RectTransform rt) ((RectTransform)copy.transform).sizeDelta = rt.sizeDelta;
			if (parent != null) copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			foreach (Component c in original.AllComponents())
			{
				if (c is Transform) continue;
				// Every field is copied, references shared; Unity's Instantiate copies only
				// serialized fields, and the others get their initial values.
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				if (cc is ICloneState cs) cs.AfterClone();
				copy.components.Add(cc);
				components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children.ToList())
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is UnityEngine.Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
					else if (v is UnityEngine.Events.UnityEvent ue)
						f.SetValue(c, ue.CloneCalls(t => map.TryGetValue(t, out var nt) ? nt : t));
					else if (v is Array a && typeof(UnityEngine.Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array copy = (Array)a.Clone();
						bool changed = false;
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is UnityEngine.Object e && map.TryGetValue(e, out var ne)) { copy.SetValue(ne, i); changed = true; }
						if (changed) f.SetValue(c, copy);
					}
				}
		}

		// Requests --------------------------------------------------------------------------------

		static void WaitForRequests()
		{
			foreach (WWW r in pendingRequests.ToList())
			{
				r.Wait();
				pendingRequests.Remove(r);
			}
		}

		sealed class FrameScheduler : TaskScheduler
		{
			readonly List<Task> queued = new List<Task>();

			protected override void QueueTask(Task task) { lock (queued) queued.Add(task); }
			protected override bool TryExecuteTaskInline(Task task, bool wasPreviouslyQueued) { return TryExecuteTask(task); }
			protected override IEnumerable<Task> GetScheduledTasks() { lock (queued) return queued.ToList(); }

			public void Drain()
			{
				while (true)
				{
					Task next;
					lock (queued)
					{
						if (queued.Count == 0) return;
						next = queued[0];
						queued.RemoveAt(0);
					}
					TryExecuteTask(next);
				}
			}
		}
	}

	/// <summary>A component whose copy must not share mutable state with its original.</summary>
	internal interface ICloneState
	{
		void AfterClone();
	}
}
