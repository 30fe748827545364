// Stand-in for Unity's engine (UnityEngine): the player loop — lifecycle by reflection, Instantiate, Destroy, coroutines, Invoke and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a Unity-style player loop: added components register here and get Awake and OnEnable
	/// once their object is active in a scene, Step drives one frame in a fixed order, and
	/// destruction and scene loads queued during the frame are carried out at its end by
	/// EndOfFrame. Message methods are found by reflection and cached per type, name and parameter
	/// count.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class EngineLoop
	{
		class Invoked { public MonoBehaviour owner; public string method; public float time; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invoked> invokes = new List<Invoked>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		static List<Behaviour> loading;
		static bool loadPending;

		/// <summary>Builds scene 0; set by the host and called again by Application.LoadLevel(0).</summary>
		public static Action sceneBuilder;

		/// <summary>Builds scene 0; the Awake and OnEnable of its objects run once it is whole, in creation order.</summary>
		public static void LoadScene()
		{
			loading = new List<Behaviour>();
			sceneBuilder();
			List<Behaviour> list = loading;
			loading = null;
			foreach (Behaviour b in list) Wake(b);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }

		internal static void Created(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			Physics.Added(c);
			if (c is Camera) cameras.Add((Camera)c);
			Behaviour b = c as Behaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (loading != null) loading.Add(b);
			else if (c.gameObject.inScene) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || !b.gameObject.inScene) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene) return;
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
			{
				if (nowActive && !b.gameObject.activeInHierarchy) continue;
				if (!b.awoken) { if (nowActive) Wake(b); continue; }
				if (b.enabled) Call(b, nowActive ? "OnEnable" : "OnDisable", null);
			}
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on one component if it has it; with a value, a method of one parameter is preferred.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = value != null ? Find(c.GetType(), name, 1) ?? Find(c.GetType(), name, 0) : Find(c.GetType(), name, 0) ?? Find(c.GetType(), name, 1);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		/// <summary>Clones the hierarchy: new components, public and [SerializeField] fields copied, references inside the clone pointing at the clone.</summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Behaviour> wasLoading = loading;
			loading = new List<Behaviour>();
			GameObject clone = CloneObject(source.transform, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localRotation = rotation ?? source.transform.rotation;
			List<Behaviour> woken = loading;
			loading = wasLoading;
			if (loading != null) loading.AddRange(woken);
			else foreach (Behaviour b in woken) Wake(b);
			return (Object)map[original];
		}

		static GameObject CloneObject(Transform src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { layer = src.gameObject.layer, tag = src.gameObject.tag };
			go.SetActive(src.gameObject.activeSelf);
			map[src.gameObject] = go;
			map[src] = go.transform;
			go.transform.SetParentLocal(parent);
			go.transform.localPosition = src.localPosition;
			go.transform.localRotation = src.localRotation;
			go.transform.localScale = src.localScale;
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				map[c] = copy;
			}
			foreach (Transform child in src.children.ToArray())
				CloneObject(child, go.transform, map);
			foreach (Component c in src.gameObject.components)
				if (map.ContainsKey(c) && !(c is Transform)) { go.components.Add((Component)map[c]); Added((Component)map[c]); }
			return go;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// Delegates are handed to the clone as they are, whereas Unity does not serialize
			// delegate fields, so its clone keeps what the constructor gave.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v.GetType().IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v) copy.Add(CopyValue(item, map));
				return copy;
			}
			// An instance of a class without [Serializable] is shared by reference between
			// original and clone; Unity does not serialize such fields, so its clone gets a
			// separate value from its own field initializers.
			if (!v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
			object obj = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, obj, map);
			return obj;
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.isActiveAndEnabled && c.gameObject.inScene) Call(b, "OnDisable", null);
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Forget(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			bool inScene = go.inScene, active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && inScene && active && b.enabled) Call(b, "OnDisable", null);
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
				Forget(c);
			}
			go.destroyed = true;
			go.transform.SetParentLocal(null);
			objects.Remove(go);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			coroutines.RemoveAll(c => c.owner == owner && c.routine == routine);
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (co.routine.MoveNext())
				{
					co.wait = co.routine.Current;
					if (co.wait is WaitForSeconds) co.wait = Time.time + ((WaitForSeconds)co.wait).seconds;
				}
				else co.done = true;
			}
			catch (Exception e) { co.done = true; Debug.LogException(e); }
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invoked { owner = owner, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && i.method == method);
		}

		static void Each(string message, bool startFirst = false)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (startFirst ? b.started : !b.started || Find(b.GetType(), message, 0) == null) continue;
				if (!b.awoken || !b.isActiveAndEnabled || !b.gameObject.inScene) continue;
				b.started = true;
				Call(b, startFirst ? "Start" : message, null);
			}
		}

		/// <summary>One frame of dt seconds: Start, FixedUpdate, trigger enters, Update, Invoke and coroutines, LateUpdate, then the end of the frame.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Each("Start", true);
			if (Time.timeScale > 0)
			{
				// FixedUpdate and the physics step run exactly once per Step whatever dt is, and
				// not at all while timeScale is 0, whereas Unity runs FixedUpdate zero or more
				// times per frame on a fixed timestep.
				Each("FixedUpdate");
				Physics.Simulate();
			}
			Each("Update");
			foreach (Invoked i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.owner != null && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method, null);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (co.wait is float && (float)co.wait > Time.time) continue;
				if (co.wait is Coroutine && !((Coroutine)co.wait).done) continue;
				Advance(co);
				if (co.done) coroutines.Remove(co);
			}
			Each("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (!loadPending) return;
			loadPending = false;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.destroyed && !go.isPrefab && !go.dontDestroy) DestroyNow(go);
			coroutines.RemoveAll(c => c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			LoadScene();
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			foreach (Behaviour b in behaviours.ToArray())
				if (b.awoken && !b.destroyed && b.gameObject.inScene) Call(b, "OnLevelWasLoaded", 0);
		}

		internal static void RequestLoad() { loadPending = true; }

		/// <summary>Sends OnApplicationFocus to every live component.</summary>
		public static void Focus(bool focus)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.awoken && b.isActiveAndEnabled && b.gameObject.inScene) Call(b, "OnApplicationFocus", focus);
		}

		static void Forget(Component c)
		{
			if (c is Behaviour) behaviours.Remove((Behaviour)c);
			if (c is Camera) cameras.Remove((Camera)c);
			Physics.Removed(c);
		}
	}
}
