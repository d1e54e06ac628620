// Stand-in for the Unity engine's player loop, and the host driver that a real engine does not
// have: the host builds scenes and prefabs, runs frames on simulated time, taps objects, says that
// two objects touch, and resets all engine state between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Unscaled seconds that one frame advances.</summary>
		public const float FrameStep = 0.02f;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle = new Coroutine();
			public object wait;
			public double resumeAt;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> built = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static bool building;
		internal static string pendingLevel;
		internal static readonly List<WWW> pendingRequests = new List<WWW>();

		/// <summary>Scene names in build order, as Application.LoadLevel(index) reads them.</summary>
		public static readonly List<string> Levels = new List<string>();
		/// <summary>What the scripts printed.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by the scripts; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Clears every object, routine, setting and record; seeds Random.</summary>
		public static void Reset(int seed = 1)
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); built.Clear(); routines.Clear(); destroyQueue.Clear(); sceneBuilders.Clear();
			pendingLevel = null; pendingRequests.Clear(); Levels.Clear(); Log.Clear(); Errors.Clear();
			building = false;
			Time.now = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			Random.source = new System.Random(seed);
			PlayerPrefs.values.Clear();
			Application.loadedLevelName = string.Empty; Application.quit = false; Application.runInBackground = false;
			Application.openedURLs.Clear();
			Screen.orientation = ScreenOrientation.Unknown; Screen.sleepTimeout = -2;
			Handheld.vibrations = 0;
			TouchScreenKeyboard.last = null;
			AdsManager.Instance = new AdsManager();
		}

		/// <summary>
		/// Builds objects as a scene does: fields are set inside build, and Awake/OnEnable run only
		/// when it has finished.
		/// </summary>
		public static void Build(Action build)
		{
			bool outer = !building;
			building = true;
			try { build(); }
			finally { if (outer) building = false; }
			if (!outer) return;
			List<GameObject> made = built.ToList();
			built.Clear();
			foreach (GameObject go in made) if (!go.isAsset) Wake(go);
		}

		/// <summary>Makes a built object and its children an asset: outside the scene, never updated.</summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (GameObject go in Tree(root)) { go.isAsset = true; objects.Remove(go); }
			return root;
		}

		/// <summary>Names a scene and what builds it when it is loaded.</summary>
		public static void AddScene(string name, Action build)
		{
			if (!Levels.Contains(name)) Levels.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Loads a scene at once, as the player does on start.</summary>
		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			EndOfFrame();
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(go => !go.destroyed).ToList(); }

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building) built.Add(go);
		}

		static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (GameObject go in Tree(child.gameObject)) yield return go;
		}

		static void Wake(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			SendMessage(mb, "Awake");
			if (mb.enabled) SendMessage(mb, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && !building && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void Activate(GameObject root)
		{
			if (building || root.isAsset) return;
			foreach (GameObject go in Tree(root).Where(g => g.activeInHierarchy).ToList())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (!mb.awoken) Wake(mb);
					else if (mb.enabled) SendMessage(mb, "OnEnable");
				}
		}

		/// <summary>
		/// Unity calls OnDisable on each enabled script of a tree that goes inactive; this stub
		/// only drops the tree's coroutines and sends no OnDisable.
		/// </summary>
		internal static void Deactivate(GameObject root)
		{
			var tree = Tree(root).ToList();
			routines.RemoveAll(r => tree.Contains(r.owner.gameObject));
		}

		/// <summary>Calls a message method by name, public or not; one that returns IEnumerator runs as a coroutine.</summary>
		public static void SendMessage(MonoBehaviour target, string method, params object[] args)
		{
			string key = target.GetType().FullName + "." + method + "/" + args.Length;
			if (!messages.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = target.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				messages[key] = m;
			}
			if (m == null) return;
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Errors.Add(e.InnerException); return; }
			if (result is IEnumerator routine) StartCoroutine(target, routine);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			Step(r);
			if (!r.handle.done) routines.Add(r);
			return r.handle;
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Errors.Add(e); more = false; }
			if (!more) { r.handle.done = true; return; }
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.resumeAt = Time.now + w.seconds;
		}

		static bool Ready(Routine r)
		{
			switch (r.wait)
			{
				case WaitForSeconds _: return Time.now >= r.resumeAt - 1e-5;
				case Coroutine c: return c.done;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, destroys, a pending load.</summary>
		public static void Frame()
		{
			var requests = pendingRequests.Where(w => !w.isDone).Select(w => w.task).ToArray();
			pendingRequests.Clear();
			if (requests.Length > 0) Task.WaitAll(requests, TimeSpan.FromSeconds(15));
			Time.now += FrameStep * Time.timeScale;
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live.Where(m => !m.started)) { mb.started = true; SendMessage(mb, "Start"); }
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it once per elapsed
			// fixed time step, so zero, one or several times a frame.
			foreach (MonoBehaviour mb in Live()) SendMessage(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in Live()) SendMessage(mb, "Update");
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || r.owner.gameObject.destroyed) { routines.Remove(r); continue; }
				if (!Ready(r)) continue;
				Step(r);
				if (r.handle.done) routines.Remove(r);
			}
			EndOfFrame();
		}

		static List<MonoBehaviour> Live()
		{
			return SceneObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken && !m.destroyed).ToList()).ToList();
		}

		static void EndOfFrame()
		{
			foreach (var pair in destroyQueue.Where(p => Time.now >= p.Value - 1e-5).ToList())
			{
				destroyQueue.Remove(pair);
				DestroyNow(pair.Key);
			}
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
			Application.loadedLevelName = name;
			if (sceneBuilders.TryGetValue(name, out Action build)) Build(build);
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
		/// <summary>Runs frames for that many unscaled seconds.</summary>
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameStep - 1e-4)); }
		/// <summary>Runs frames until the condition holds, for at most that many unscaled seconds; says whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30)
		{
			for (int i = 0; !condition(); i++)
			{
				if (i * FrameStep >= maxSeconds) return false;
				Frame();
			}
			return true;
		}

		/// <summary>A player's tap: OnMouseDown then OnMouseUp, if the object is active and has an enabled collider.</summary>
		public static bool Tap(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			if (!go.components.Any(c => (c is Collider || c is Collider2D) && ((Behaviour)c).enabled)) return false;
			// Unity also sends OnMouseUpAsButton when the release is over the same collider, and
			// reaches only the collider under the pointer; this tap sends just these two messages
			// to the given object.
			foreach (string message in new[] { "OnMouseDown", "OnMouseUp" })
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.enabled && !m.destroyed).ToList())
					SendMessage(mb, message);
			EndOfFrame();
			return true;
		}

		/// <summary>Two objects touch: each gets OnTriggerEnter2D with the other's 2D collider.</summary>
		public static void Touch(GameObject a, GameObject b)
		{
			// Unity raises OnTriggerEnter2D only when one collider is a trigger and a Rigidbody2D
			// is involved; this stub sends it whatever the colliders and bodies are.
			foreach (var (self, other) in new[] { (a, b), (b, a) })
				foreach (MonoBehaviour mb in self.components.OfType<MonoBehaviour>().Where(m => m.enabled && !m.destroyed).ToList())
					SendMessage(mb, "OnTriggerEnter2D", other.collider2D);
			EndOfFrame();
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		/// <summary>
		/// Destroying here sends neither OnDisable nor OnDestroy, both of which Unity calls on the
		/// destroyed scripts.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject root)
			{
				if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
				foreach (GameObject go in Tree(root).ToList())
				{
					go.destroyed = true;
					foreach (Component c in go.components) c.destroyed = true;
					objects.Remove(go);
				}
				routines.RemoveAll(r => r.owner.destroyed);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => r.owner == (object)c);
			}
			else obj.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localEulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : source.transform.eulerAngles;
			foreach (Component c in map.Values.OfType<MonoBehaviour>()) Remap(c, map);
			if (!building) foreach (GameObject go in Tree(clone).ToList()) Wake(go);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag };
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)c.CloneShallow();
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
				copy.OnCloned();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Fields that point into the copied hierarchy point into the copy; arrays are copied.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (value is System.Array array)
					{
						var copy = (System.Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
				}
		}
	}
}
