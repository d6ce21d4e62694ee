// Stand-in for Unity's player loop (lifecycle, messages, Instantiate, Invoke, coroutines, trigger
// physics, scene loading): written for this project, not Unity's code. The host drives it through
// Engine: it registers a builder per scene name, loads scenes and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		public const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly HashSet<GameObject> pendingRefresh = new HashSet<GameObject>();
		static readonly List<GameObject> pendingOrder = new List<GameObject>();
		static int deferDepth;
		static float fixedAccumulator;
		internal static bool buildingPrefab;
		internal static string pendingScene;

		public static string loadedScene = string.Empty;
		public static bool quitRequested;
		public static readonly List<string> errors = new List<string>();
		public static event Action<string> SceneLoaded;

		internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }

		// Replies of plug-ins that answer asynchronously (saved games): run on the next frame.
		static readonly List<KeyValuePair<Object, Action>> replies = new List<KeyValuePair<Object, Action>>();
		internal static void Reply(Object target, Action reply) { replies.Add(new KeyValuePair<Object, Action>(target, reply)); }

		public static void Register(string scene, Action builder) { builders[scene] = builder; }

		// Builds objects outside any scene (prefabs): no lifecycle calls, never found by tag or name.
		public static GameObject Prefab(string name, Action<GameObject> fill)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			GameObject go = new GameObject(name);
			try { fill(go); } finally { buildingPrefab = was; }
			return go;
		}

		// Runs a builder with Awake/OnEnable held back until all of its objects and values are set,
		// the way a Unity scene is deserialised before its scripts wake.
		public static void Build(Action builder)
		{
			deferDepth++;
			try { builder(); }
			finally { deferDepth--; if (deferDepth == 0) FlushRefresh(); }
		}

		public static void Load(string scene)
		{
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && !g.IsPrefab && g.transform.parentTransform == null && !g.keepOnLoad) DestroyNow(g);
			pendingScene = null;
			loadedScene = scene;
			Time.levelLoadTime = Time.time;
			if (SceneLoaded != null) SceneLoaded(scene);
			Action builder;
			// A scene name with no registered builder leaves an empty scene here, with the old
			// objects already destroyed; Unity refuses to load a scene that is not in the build,
			// logs an error and keeps the current scene.
			if (builders.TryGetValue(scene, out builder)) Build(builder);
			ProcessDestroys();
		}

		// Ends every object, prefab and pending call, as a fresh start of the program.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) if (!g.destroyed && g.transform.parentTransform == null) DestroyNow(g);
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); errors.Clear(); replies.Clear();
			pendingScene = null; quitRequested = false; loadedScene = string.Empty; fixedAccumulator = 0f;
			Time.Reset(); Input.Clear(); Random.InitState(0);
		}

		public static void Step()
		{
			Time.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= FixedStep)
			{
				fixedAccumulator -= FixedStep;
				Time.inFixedStep = true;
				foreach (Behaviour b in Live()) if (b.live) Messages.Call(b, "FixedUpdate", null);
				Physics.Step();
				Time.inFixedStep = false;
			}
			RunStarts();
			foreach (Behaviour b in Live()) if (b.live) Messages.Call(b, "Update", null);
			RunInvokes();
			RunCoroutines();
			foreach (var r in replies.ToList()) { replies.Remove(r); try { r.Value(); } catch (Exception e) when (r.Key != null) { Report(e, r.Key, "reply"); } }
			// A behaviour made during this frame waits for its Start before its first LateUpdate.
			foreach (Behaviour b in Live()) if (b.live && b.started) Messages.Call(b, "LateUpdate", null);
			ProcessDestroys();
			if (pendingScene != null) Load(pendingScene);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameTime - 0.001f);
			for (int i = 0; i < frames && !quitRequested; i++) Step();
		}

		public static void SendToAll(string message, object value)
		{
			foreach (GameObject g in SceneObjects().ToList())
				if (g.activeInHierarchy) Messages.Send(g, message, value, false);
		}

		// Finds a scene object by name or by a path "root/child/…" (inactive ones too); "name#N" is
		// the N-th object of that name in scene order.
		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			string[] named = parts[0].Split('#');
			IEnumerable<GameObject> found = SceneObjects().Where(o => o.name == named[0]);
			found = named.Length > 1 ? found.Skip(int.TryParse(named[1], out int n) ? n - 1 : int.MaxValue).Take(1) : found.OrderBy(o => o.activeInHierarchy ? 0 : 1);
			foreach (GameObject g in found)
			{
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		// Every live component of a type in the scene, active or not.
		public static T[] FindAll<T>() { return SceneObjects().SelectMany(g => g.GetComponents<T>()).ToArray(); }

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.IsPrefab); }

		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed)
					foreach (Component c in g.components)
						if (c is Behaviour b && b.live) list.Add(b);
			return list;
		}

		static void RunStarts()
		{
			foreach (Behaviour b in Live())
				if (b.live && !b.started) { b.started = true; Messages.Call(b, "Start", null); }
		}

		internal static void Refresh(GameObject go)
		{
			if (deferDepth > 0) { if (pendingRefresh.Add(go)) pendingOrder.Add(go); return; }
			foreach (GameObject g in go.transform.Hierarchy().ToList())
			{
				foreach (Component c in g.components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed) continue;
					bool active = g.activeInHierarchy;
					if (active && !b.awoken) { b.awoken = true; Messages.Call(b, "Awake", null); }
					bool run = g.activeInHierarchy && b.enabledFlag && !b.destroyed;
					if (run && !b.live) { b.live = true; Messages.Call(b, "OnEnable", null); }
					else if (!run && b.live) { b.live = false; Messages.Call(b, "OnDisable", null); }
				}
				if (!g.activeInHierarchy) StopCoroutines(c => c.owner.gameObject == g);
			}
		}

		static void FlushRefresh()
		{
			deferDepth++;
			while (pendingOrder.Count > 0)
			{
				List<GameObject> batch = pendingOrder.ToList();
				pendingOrder.Clear(); pendingRefresh.Clear();
				deferDepth--;
				foreach (GameObject g in batch) if (!g.destroyed) Refresh(g);
				deferDepth++;
			}
			deferDepth--;
		}

		internal static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = destroyQueue.Where(d => d.Value <= Time.time + 1e-5f).ToList();
			foreach (var d in due)
			{
				destroyQueue.Remove(d);
				if (Object.IsNull(d.Key)) continue;
				// A Transform queued for Destroy is dropped here without a message, while Unity
				// logs an error telling the caller to destroy the game object instead.
				if (d.Key is GameObject g) DestroyNow(g);
				else if (d.Key is Component c && !(c is Transform)) DestroyComponent(c);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.live) { b.live = false; Messages.Call(b, "OnDisable", null); }
				if (b.awoken) Messages.Call(b, "OnDestroy", null);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			invokes.RemoveAll(i => i.target == c);
			StopCoroutines(r => r.owner == c);
		}

		static void DestroyNow(GameObject go)
		{
			List<GameObject> all = go.transform.Hierarchy().ToList();
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToList())
					if (c is Behaviour b && b.live) { b.live = false; Messages.Call(b, "OnDisable", null); }
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToList())
					if (c is Behaviour b && b.awoken && !b.destroyed) Messages.Call(b, "OnDestroy", null);
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			}
			invokes.RemoveAll(i => i.target.destroyed);
			StopCoroutines(c => c.owner.destroyed);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.OrderBy(i => i.due).ToList())
			{
				if (!invokes.Contains(inv) || inv.due > Time.time + 1e-5f) continue;
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (inv.repeat >= 0f) inv.due += Math.Max(inv.repeat, FrameTime * 0.5f); else invokes.Remove(inv);
				Messages.Call(inv.target, inv.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return c; }
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.Where(x => match(x)).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e, c.owner, c.name ?? "coroutine"); more = false; }
			if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			c.wait = y;
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			else if (y is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested, null);
			c.frame = Time.frameCount;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c) || c.frame == Time.frameCount) continue;
				if (c.wait is WaitForSeconds && Time.time + 1e-5f < c.resumeAt) continue;
				if (c.wait is Coroutine inner && !inner.done) continue;
				Advance(c);
			}
		}

		internal static void Report(Exception e, Object target, string method)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string text = "Exception in " + target.GetType().Name + "." + method + " (" + (Object.IsNull(target) ? "destroyed" : target.name) + "): " + e.GetType().Name + ": " + e.Message;
			errors.Add(text + "\n" + e.StackTrace);
			Console.Error.WriteLine(text);
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
			found = list.ToArray();
			cache[key] = found;
			return found;
		}

		internal static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

		// Calls a message method on one component: with the value when it takes one, else without.
		internal static object Call(Component target, string name, object value)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo m = value != null ? methods.FirstOrDefault(x => x.GetParameters().Length == 1) ?? methods[0] : methods.FirstOrDefault(x => x.GetParameters().Length == 0) ?? methods[0];
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object v = value;
				if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, pt);
				if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
				args = new[] { v };
			}
			try { return m.Invoke(target, args); }
			catch (Exception e) { Engine.Report(e, target, name); return null; }
		}

		internal static bool Send(GameObject go, string name, object value, bool includeDisabled)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				if (!includeDisabled && !((Behaviour)c).enabledFlag) continue;
				if (!Has(c, name)) continue;
				received = true;
				Call(c, name, value);
			}
			return received;
		}
	}

	// Instantiate as Unity serialises: public and [SerializeField] fields are copied ([Serializable]
	// classes, arrays and lists deep), references into the cloned hierarchy point at the clones.
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = null;
			Engine.Build(() =>
			{
				bool was = Engine.buildingPrefab;
				Engine.buildingPrefab = false;
				try { clone = CloneObject(source, map); }
				finally { Engine.buildingPrefab = was; }
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = position ?? source.transform.position;
				clone.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (var pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, typeof(Component), 0);
				Engine.Refresh(clone);
			});
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag; g.layer = source.layer; g.activeFlag = source.activeFlag;
			Transform st = source.transform, t = g.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[source] = g; map[st] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = g;
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				if (c is Collider col) ((Collider)n).enabledFlag = col.enabledFlag;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children)
			{
				if (child.destroyed) continue;
				GameObject cg = CloneObject(child.gameObject, map);
				cg.transform.parentTransform = t;
				t.children.Add(cg.transform);
			}
			return g;
		}

		static FieldInfo[] Fields(Type type, Type stop)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)) list.Add(f);
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			// Arrays of arrays and lists of lists pass this check and are deep-copied here, though
			// Unity's serializer skips such nested collections and leaves the field at its default
			// in the clone.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			// Any struct passes here, marked [Serializable] or not, and CloneValue hands it over
			// unchanged, so Object references inside it keep pointing at the originals; Unity
			// copies only its built-in structs and [Serializable] ones, and remaps references held
			// in them to the clones.
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, Type stop, int depth)
		{
			foreach (FieldInfo f in Fields(source.GetType(), stop))
				f.SetValue(target, CloneValue(f.GetValue(source), map, depth));
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (depth > 7) return null;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			object target = Activator.CreateInstance(t, true);
			CopyFields(v, target, map, typeof(object), depth + 1);
			return target;
		}
	}

	// The project's layer collision matrix: layers set to ignore each other never touch.
	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		internal static void Step()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject g in Engine.SceneObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider col && col.enabledFlag && !col.destroyed) colliders.Add(col);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Vector3 ci; float ri;
				colliders[i].WorldSphere(out ci, out ri);
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (colliders[i].gameObject == colliders[j].gameObject) continue;
					int li = colliders[i].gameObject.layer, lj = colliders[j].gameObject.layer;
					if (ignoredLayers.Contains(Math.Min(li, lj) * 32 + Math.Max(li, lj))) continue;
					Vector3 cj; float rj;
					colliders[j].WorldSphere(out cj, out rj);
					// Every enabled collider is tested as a sphere from WorldSphere, and any
					// overlapping pair counts; Unity tests the real shapes and sends trigger
					// messages only when one collider is a trigger and one side has a Rigidbody.
					if ((ci - cj).sqrMagnitude < (ri + rj) * (ri + rj)) now.Add(new KeyValuePair<Collider, Collider>(colliders[i], colliders[j]));
				}
			}
			// Only enter and exit are sent here; Unity also sends OnTriggerStay on every physics
			// step while a pair keeps overlapping.
			foreach (var pair in now)
				if (!touching.Contains(pair)) Notify(pair, "OnTriggerEnter");
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Key && pair.Value && pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy)
					Notify(pair, "OnTriggerExit");
			touching = now;
		}

		static void Notify(KeyValuePair<Collider, Collider> pair, string message)
		{
			if (!pair.Key || !pair.Value) return;
			if (pair.Key.gameObject.activeInHierarchy) Messages.Send(pair.Key.gameObject, message, pair.Value, true);
			if (pair.Key && pair.Value && pair.Value.gameObject.activeInHierarchy) Messages.Send(pair.Value.gameObject, message, pair.Key, true);
		}
	}
}
