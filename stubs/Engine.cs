// Stands in for the Unity engine: the player loop. Keeps every game object, sends the lifecycle
// messages by name, runs Invoke and coroutines on scaled time, destroys at the end of a frame and
// loads scenes. Its public face for the host is EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal sealed class PendingInvoke
	{
		public MonoBehaviour target;
		public string method;
		public float due;
		public float repeat;
		public long order;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> toWake = new List<Component>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building;
		internal static string sceneToLoad;
		internal static string sceneName = string.Empty;
		static long invokeCounter;
		static float fixedTime;

		internal static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			toWake.Clear();
			building = false;
			sceneToLoad = null;
			sceneName = string.Empty;
			fixedTime = 0f;
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the named method (any visibility, on the class or its bases); a method
		/// that returns IEnumerator is started as a coroutine. What it throws is logged, as Unity
		/// does, and the caller goes on.</summary>
		internal static bool Call(MonoBehaviour target, string name, object argument)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { argument } : null;
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine)
			{
				target.StartCoroutine(routine);
			}
			return true;
		}

		internal static void Send(Behaviour b, string message, object argument = null)
		{
			if (b is MonoBehaviour mb)
			{
				Call(mb, message, argument);
			}
		}

		static bool Receives(Component c)
		{
			return c is MonoBehaviour b && !b.destroyed && b.enabled && b.awoken && b.owner.live;
		}

		/// <summary>Sends a message to the behaviours of a live object: the enabled ones, or all
		/// of them for the physics messages, as Unity does.</summary>
		internal static void SendTo(GameObject go, string message, object argument, bool evenDisabled = false)
		{
			foreach (Component c in go.GetComponents())
			{
				if (Receives(c) || (evenDisabled && c is MonoBehaviour b && !b.destroyed && b.awoken && b.owner.live))
				{
					Call((MonoBehaviour)c, message, argument);
				}
			}
		}

		internal static void Added(Component c)
		{
			if (!c.owner.live)
			{
				return;
			}
			if (building)
			{
				toWake.Add(c);
			}
			else
			{
				Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (c.destroyed || !(c is Behaviour b))
			{
				return;
			}
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed)
			{
				Send(b, "OnEnable");
			}
		}

		/// <summary>Awake and OnEnable for what was built while loading, in the order it was added.</summary>
		internal static void FinishBuilding()
		{
			building = false;
			List<Component> list = new List<Component>(toWake);
			toWake.Clear();
			foreach (Component c in list)
			{
				Wake(c);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.live)
				{
					continue;
				}
				foreach (Component c in go.GetComponents())
				{
					if (c is MonoBehaviour b)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && Receives(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Receives(b))
				{
					Call(b, message, null);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + Math.Max(time, 0f), repeat = repeat, order = invokeCounter++ });
		}

		static void RunInvokes()
		{
			while (true)
			{
				PendingInvoke next = null;
				foreach (PendingInvoke i in invokes)
				{
					if (i.due <= Time.time + 1E-06f && (next == null || i.due < next.due || (i.due == next.due && i.order < next.order)))
					{
						next = i;
					}
				}
				if (next == null)
				{
					return;
				}
				if (next.repeat > 0f)
				{
					next.due += next.repeat;
				}
				else
				{
					invokes.Remove(next);
				}
				if (next.target.destroyed)
				{
					invokes.Remove(next);
					continue;
				}
				if (!Call(next.target, next.method, null))
				{
					Debug.Log("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
				}
			}
		}

		/// <summary>Runs a coroutine to its next yield; one that throws is logged and ends.</summary>
		internal static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = !c.owner.destroyed && c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			c.lastFrame = Time.frameCount;
			object yielded = c.routine.Current;
			// Only WaitForSeconds delays by time; any other yielded value, such as a nested
			// coroutine, WaitForEndOfFrame or WaitForFixedUpdate, resumes on the next frame,
			// whereas Unity waits for the nested routine or the named point.
			c.wakeAt = yielded is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed)
				{
					c.done = true;
				}
				else if (!c.done && c.lastFrame < Time.frameCount && c.wakeAt <= Time.time + 1E-06f)
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(delay, 0f)));
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = doomed.FindAll(d => d.Value <= Time.time + 1E-06f);
			doomed.RemoveAll(d => d.Value <= Time.time + 1E-06f);
			foreach (KeyValuePair<Object, float> d in due)
			{
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			// A Transform passed here is silently left alone, unlike Unity, which logs an error
			// that a transform can't be destroyed.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				bool wasLive = go.live;
				foreach (Component c in go.GetComponents())
				{
					// Only OnDestroy is sent; Unity also sends OnDisable first to each enabled
					// behaviour it destroys.
					if (wasLive && c is MonoBehaviour b && b.awoken)
					{
						Send(b, "OnDestroy");
					}
					c.destroyed = true;
				}
				if (!ReferenceEquals(go.transform.parent, null))
				{
					go.transform.parent.children.Remove(go.transform);
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour b && b.awoken && c.owner.live)
				{
					Send(b, "OnDestroy");
				}
				c.destroyed = true;
				c.owner.RemoveComponent(c);
			}
			else if (!(obj is Transform))
			{
				obj.destroyed = true;
			}
			invokes.RemoveAll(i => i.target.destroyed);
		}

		/// <summary>Copies a game object and its children: every component's fields are copied
		/// and references into the copied hierarchy point at the copies.</summary>
		internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component original && !(original is Transform))
				{
					CopyFields(original, (Component)pair.Value, map);
				}
			}
			if (!wasBuilding)
			{
				FinishBuilding();
			}
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform.SetParent(parent);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.GetComponents())
			{
				if (!(c is Transform))
				{
					Component made = (Component)Activator.CreateInstance(c.GetType(), true);
					made.owner = go;
					map[c] = made;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		static void CopyFields(Component original, Component made, Dictionary<Object, Object> map)
		{
			for (Type t = original.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				// Every instance field is copied, private and unserialized ones too, whereas
				// Unity's Instantiate copies only serialized fields and leaves the rest at their
				// defaults.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "awoken" || f.Name == "started" || f.Name == "destroyed")
					{
						continue;
					}
					f.SetValue(made, Remap(f.GetValue(original), map));
				}
			}
			made.owner.AddExisting(made);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object copy))
			{
				return copy;
			}
			if (value is Array array && !(value is string))
			{
				Array clone = (Array)array.Clone();
				for (int i = 0; i < clone.Length; i++)
				{
					clone.SetValue(Remap(clone.GetValue(i), map), i);
				}
				return clone;
			}
			if (value is IDictionary dictionary)
			{
				IDictionary clone = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry entry in dictionary)
				{
					clone[entry.Key] = entry.Value;
				}
				return clone;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList clone = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					clone.Add(Remap(item, map));
				}
				return clone;
			}
			return value;
		}

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			internal static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		/// <summary>One frame: starts, fixed steps with physics, Update, due invokes and coroutines,
		/// LateUpdate, OnGUI, then destroys and a pending scene load.</summary>
		internal static void Frame(float dt)
		{
			RunStarts();
			Time.deltaTime = dt * Time.timeScale;
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// The catch-up has no cap, where Unity limits it by Time.maximumDeltaTime, and
			// Time.time is not advanced per step, so FixedUpdate reads the last frame's time where
			// Unity gives Time.fixedTime.
			while (fixedTime >= Time.fixedDeltaTime - 1E-06f && Time.timeScale > 0f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				RunStarts();
			}
			Time.deltaTime = frameDelta;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.SendMouseEvents();
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame();
			RunDestroys();
			Input.EndFrame();
			if (sceneToLoad != null)
			{
				LoadNow();
			}
		}

		internal static void LoadNow()
		{
			string name = sceneToLoad;
			sceneToLoad = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (ReferenceEquals(go.transform.parent, null) && !go.keptOnLoad && !go.isPrefab)
				{
					DestroyNow(go);
				}
			}
			doomed.RemoveAll(d => d.Key.destroyed);
			sceneName = name;
			// Objects that a sceneLoaded handler creates get Awake and OnEnable only after every
			// handler returns, whereas Unity wakes a scene's objects before it raises sceneLoaded.
			building = true;
			try
			{
				SceneManager.RaiseLoaded(new Scene(name));
			}
			finally
			{
				FinishBuilding();
			}
		}
	}

}
