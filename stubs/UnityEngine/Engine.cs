// Stand-in for the Unity engine's player loop: the scene's objects, the script messages found by
// name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnTriggerEnter, OnLevelWasLoaded), coroutines, cloning, deferred destruction, scene loads and the
// fixed-step physics (rigidbody motion and trigger overlaps). Host (Host.cs) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float FixedStep = 0.02f;

		internal class CoroutineState
		{
			public IEnumerator routine;
			public float resumeAt = -1;
			public int yieldedFrame = -1;
			public bool endOfFrame;
		}

		internal static List<GameObject> s_sceneObjects = new List<GameObject>();
		internal static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static List<string> s_sceneOrder = new List<string>();
		internal static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
		internal static string s_loadedLevelName = string.Empty;
		internal static string s_pendingLevel;
		internal static int s_suspend = 1;
		internal static float s_time;
		internal static float s_realTime;
		internal static float s_deltaTime;
		internal static float s_timeScale = 1;
		/// <summary>
		/// Each frame advances time by this same step, times the time scale. At scale 1, dt is 0.02
		/// and the accumulator reaches 0.02, so each frame runs exactly one FixedUpdate. In Unity,
		/// the frame time follows the real time a frame took.
		/// </summary>
		internal static float s_frameTime = FixedStep;
		internal static int s_frameCount;
		static float s_fixedAccumulator;
		static int s_nextId;
		static List<Object> s_toDestroy = new List<Object>();
		static HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Reset()
		{
			// The last start's objects are gone: they compare equal to null from now on.
			foreach (GameObject go in s_sceneObjects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
			}
			s_sceneObjects.Clear();
			s_scenes.Clear();
			s_sceneOrder.Clear();
			s_resources.Clear();
			s_toDestroy.Clear();
			s_overlaps.Clear();
			s_loadedLevelName = string.Empty;
			s_pendingLevel = null;
			s_suspend = 1;
			s_time = s_realTime = s_deltaTime = s_fixedAccumulator = 0;
			s_timeScale = 1;
			s_frameTime = FixedStep;
			s_frameCount = 0;
		}

		internal static void AddToScene(GameObject go)
		{
			go.m_id = ++s_nextId;
			go.m_inScene = true;
			s_sceneObjects.Add(go);
		}

		internal static void RemoveFromScene(GameObject go)
		{
			go.m_inScene = false;
			s_sceneObjects.Remove(go);
			foreach (Transform child in go.transform.m_children)
				RemoveFromScene(child.gameObject);
		}

		static bool isLive(GameObject go) { return go.m_inScene && !go.m_destroyed && s_suspend == 0; }

		// ---- messages

		static MethodInfo findMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					int count = m.GetParameters().Length;
					if (count == argCount)
					{
						found = m;
						break;
					}
					if (count == 0 && found == null)
						found = m;
				}
			}
			s_methods[key] = found;
			return found;
		}

		internal static object Send(Behaviour b, string name, params object[] args)
		{
			if (!(b is MonoBehaviour) || b.m_destroyed)
				return null;
			MethodInfo m = findMethod(b.GetType(), name, args.Length);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Host.Log("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		static List<Behaviour> behaviours(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (Component c in go.m_components)
				if (c is Behaviour)
					list.Add((Behaviour)c);
			return list;
		}

		/// <summary>Awake once, then OnEnable, for a component that comes alive.</summary>
		static void wake(Behaviour b)
		{
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Send(b, "Awake");
			}
			if (!b.m_destroyed && b.enabled && !b.m_onEnableCalled && b.gameObject.activeInHierarchy)
			{
				b.m_onEnableCalled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void WakeHierarchy(GameObject go)
		{
			if (!isLive(go) || !go.activeInHierarchy)
				return;
			foreach (Behaviour b in behaviours(go))
				wake(b);
			foreach (Transform child in new List<Transform>(go.transform.m_children))
				WakeHierarchy(child.gameObject);
		}

		static void disable(Behaviour b)
		{
			if (b.m_onEnableCalled)
			{
				b.m_onEnableCalled = false;
				Send(b, "OnDisable");
			}
			if (b is MonoBehaviour)
				((MonoBehaviour)b).m_coroutines.Clear();
		}

		static void sleepHierarchy(GameObject go)
		{
			foreach (Behaviour b in behaviours(go))
				disable(b);
			foreach (Transform child in new List<Transform>(go.transform.m_children))
				if (child.gameObject.m_activeSelf)
					sleepHierarchy(child.gameObject);
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (!isLive(go))
				return;
			if (active)
				WakeHierarchy(go);
			else
				sleepHierarchy(go);
		}

		internal static void OnParentChanged(GameObject go, bool wasActive)
		{
			if (wasActive != go.activeInHierarchy)
				OnActiveChanged(go, !wasActive);
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is Behaviour && isLive(c.gameObject) && c.gameObject.activeInHierarchy)
				wake((Behaviour)c);
		}

		internal static void OnBehaviourEnabledChanged(Behaviour b)
		{
			if (!isLive(b.gameObject) || !b.m_awoken || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				wake(b);
			else
				disable(b);
		}

		// ---- cloning

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<Component> sources = new List<Component>();
			s_suspend++;
			GameObject clone = cloneHierarchy(source, null, map, sources);
			clone.name = source.name + " (Clone)";
			clone.transform.m_localPosition = source.transform.position;
			clone.transform.m_localRotation = source.transform.rotation;
			foreach (Component c in sources)
				copyFields(c, (Component)map[c], map);
			s_suspend--;
			WakeHierarchy(clone);
			return map[original];
		}

		static GameObject cloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.m_activeSelf = source.m_activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.m_localPosition = source.transform.m_localPosition;
			clone.transform.m_localRotation = source.transform.m_localRotation;
			clone.transform.m_localScale = source.transform.m_localScale;
			if (parent != null)
			{
				clone.transform.m_parent = parent;
				parent.m_children.Add(clone.transform);
			}
			for (int i = 1; i < source.m_components.Count; i++)
			{
				Component c = source.m_components[i];
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in source.transform.m_children)
				cloneHierarchy(child.gameObject, clone.transform, map, sources);
			return clone;
		}

		/// <summary>Serialized fields (public, or any field of an engine type) are copied; references
		/// into the cloned hierarchy point into the clone.</summary>
		static void copyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || t.Assembly == typeof(Engine).Assembly))
						continue;
					f.SetValue(target, cloneValue(f.GetValue(source), map));
				}
			}
		}

		static object cloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(cloneValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(cloneValue(item, map));
				return copy;
			}
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = Activator.CreateInstance(type, true);
				copyFields(value, copy, map);
				return copy;
			}
			// A value of any other type is shared by reference with the original, such as a
			// dictionary or an object of a class not marked Serializable. Unity does not serialize
			// such a field, so its clone keeps whatever the new object's constructor set.
			return value;
		}

		class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		// ---- destruction

		internal static void Destroy(Object obj)
		{
			if (obj && !s_toDestroy.Contains(obj))
				s_toDestroy.Add(obj);
		}

		static void collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_children)
				collect(child.gameObject, list);
		}

		internal static void ProcessDestroys()
		{
			while (s_toDestroy.Count > 0)
			{
				List<Object> batch = new List<Object>(s_toDestroy);
				s_toDestroy.Clear();
				foreach (Object obj in batch)
				{
					if (obj.m_destroyed)
						continue;
					// Destroying a Transform is skipped silently here; Unity refuses it with an
					// error.
					if (obj is GameObject)
						destroyGameObject((GameObject)obj);
					else if (!(obj is Transform) && obj is Component)
						destroyComponent((Component)obj);
					else if (!(obj is Component))
						obj.m_destroyed = true;
				}
			}
		}

		static void destroyGameObject(GameObject go)
		{
			List<GameObject> hierarchy = new List<GameObject>();
			collect(go, hierarchy);
			foreach (GameObject g in hierarchy)
			{
				foreach (Behaviour b in behaviours(g))
				{
					disable(b);
					if (b.m_awoken && g.m_inScene)
						Send(b, "OnDestroy");
				}
			}
			if (go.transform.m_parent != null)
				go.transform.m_parent.m_children.Remove(go.transform);
			foreach (GameObject g in hierarchy)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components)
					c.m_destroyed = true;
				s_sceneObjects.Remove(g);
			}
		}

		static void destroyComponent(Component c)
		{
			if (c is Behaviour)
			{
				Behaviour b = (Behaviour)c;
				disable(b);
				if (b.m_awoken)
					Send(b, "OnDestroy");
			}
			c.m_destroyed = true;
			c.gameObject.m_components.Remove(c);
		}

		internal static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in s_sceneObjects)
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				if (go is T)
					found.Add(go as T);
				foreach (Component c in go.m_components)
					if (c is T)
						found.Add(c as T);
			}
			return found.ToArray();
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			CoroutineState state = new CoroutineState();
			state.routine = routine;
			if (advance(b, state))
				b.m_coroutines.Add(state);
			return new Coroutine();
		}

		static bool advance(MonoBehaviour b, CoroutineState state)
		{
			try
			{
				if (!state.routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Host.Log("Exception in coroutine of " + b.GetType().Name + ": " + e);
				return false;
			}
			// A nested coroutine, WaitForFixedUpdate or any other value besides WaitForSeconds and
			// WaitForEndOfFrame resumes on the next frame after Update. Unity waits for a nested
			// coroutine to finish and resumes WaitForFixedUpdate after a physics step.
			object current = state.routine.Current;
			state.resumeAt = -1;
			state.endOfFrame = current is WaitForEndOfFrame;
			state.yieldedFrame = s_frameCount;
			if (current is WaitForSeconds)
				state.resumeAt = s_time + ((WaitForSeconds)current).m_seconds;
			return true;
		}

		static void stepCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour b in running<MonoBehaviour>())
			{
				foreach (CoroutineState state in new List<CoroutineState>(b.m_coroutines))
				{
					if (state.endOfFrame != endOfFrame || !b.m_coroutines.Contains(state))
						continue;
					bool due = endOfFrame || (state.resumeAt >= 0 ? s_time >= state.resumeAt - 1e-5f : state.yieldedFrame < s_frameCount);
					if (due && !advance(b, state))
						b.m_coroutines.Remove(state);
				}
			}
		}

		// ---- the frame

		static List<T> running<T>() where T : Behaviour
		{
			List<T> list = new List<T>();
			foreach (GameObject go in new List<GameObject>(s_sceneObjects))
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components)
					if (c is T && ((T)c).enabled && ((T)c).m_started)
						list.Add((T)c);
			}
			return list;
		}

		static void callStarts()
		{
			foreach (GameObject go in new List<GameObject>(s_sceneObjects))
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				foreach (Behaviour b in behaviours(go))
				{
					if (b.m_started || !b.m_awoken || !b.enabled || b.m_destroyed || !go.activeInHierarchy)
						continue;
					b.m_started = true;
					IEnumerator routine = Send(b, "Start") as IEnumerator;
					if (routine != null)
						StartCoroutine((MonoBehaviour)b, routine);
				}
			}
		}

		static void sendAll(string message)
		{
			foreach (MonoBehaviour b in running<MonoBehaviour>())
				if (!b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy)
					Send(b, message);
		}

		internal static void Frame()
		{
			s_frameCount++;
			float dt = s_frameTime * s_timeScale;
			s_realTime += s_frameTime;
			s_time += dt;
			callStarts();
			s_fixedAccumulator += dt;
			while (s_fixedAccumulator >= FixedStep - 1e-6f)
			{
				s_fixedAccumulator -= FixedStep;
				s_deltaTime = FixedStep;
				sendAll("FixedUpdate");
				physicsStep();
				callStarts();
			}
			s_deltaTime = dt;
			sendAll("Update");
			stepCoroutines(false);
			sendAll("LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour b in running<MonoBehaviour>())
			{
				if (b.m_destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
					continue;
				GUI.BeginScript();
				// OnGUI runs once per frame here; Unity calls it once for each GUI event, at least
				// a layout and a repaint pass per frame.
				Send(b, "OnGUI");
				GUI.EndScript();
			}
			GUI.EndFrame();
			stepCoroutines(true);
			ProcessDestroys();
			if (s_pendingLevel != null)
				LoadLevelNow(s_pendingLevel);
			Input.EndFrame();
		}

		/// <summary>Destroys every object that was not kept, builds the named scene, wakes it, then
		/// tells the survivors.</summary>
		internal static void LoadLevelNow(string name)
		{
			s_pendingLevel = null;
			Action build;
			if (!s_scenes.TryGetValue(name, out build))
			{
				Host.Log("Error: scene '" + name + "' is not registered");
				return;
			}
			s_suspend = 0;
			foreach (GameObject go in new List<GameObject>(s_sceneObjects))
				if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
					Destroy(go);
			ProcessDestroys();
			List<GameObject> survivors = new List<GameObject>(s_sceneObjects);
			s_loadedLevelName = name;
			s_suspend++;
			build();
			s_suspend--;
			foreach (GameObject go in new List<GameObject>(s_sceneObjects))
				if (go.transform.m_parent == null)
					WakeHierarchy(go);
			int index = s_sceneOrder.IndexOf(name);
			foreach (GameObject go in survivors)
				if (!go.m_destroyed && go.activeInHierarchy)
					foreach (Behaviour b in behaviours(go))
						if (b.enabled)
							Send(b, "OnLevelWasLoaded", index);
		}

		// ---- physics

		static bool hasRigidbody(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() != null)
					return true;
			return false;
		}

		static void physicsStep()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in new List<GameObject>(s_sceneObjects))
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null)
					go.transform.position += rb.velocity * FixedStep;
				foreach (Component c in go.m_components)
					if (c is Collider && ((Collider)c).enabled)
						colliders.Add((Collider)c);
			}
			HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || !(hasRigidbody(a) || hasRigidbody(b)) || !a.Overlaps(b))
						continue;
					overlaps.Add((a, b));
					if (!s_overlaps.Contains((a, b)) && !s_overlaps.Contains((b, a)))
						entered.Add((a, b));
				}
			}
			// Only entry is reported: a pair that stays overlapped or separates sends nothing,
			// unlike Unity, which also sends OnTriggerStay and OnTriggerExit.
			s_overlaps = overlaps;
			foreach ((Collider a, Collider b) in entered)
			{
				foreach (Behaviour behaviour in behaviours(a.gameObject))
					if (behaviour.enabled)
						Send(behaviour, "OnTriggerEnter", b);
				foreach (Behaviour behaviour in behaviours(b.gameObject))
					if (behaviour.enabled)
						Send(behaviour, "OnTriggerEnter", a);
			}
		}
	}
}
