/*
 * Stand-in of the Unity engine's player loop, for Host, the example and the tests. The scene's
 * objects are all made first; Begin then sends Awake and OnEnable in the project's script order,
 * then Start, and Frame runs one frame of Start, Update and LateUpdate. Objects made later get
 * Awake and OnEnable at once and Start before their first Update. Messages reach methods of any
 * access level on active objects only, and an exception in one is logged and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 1.0f / 60.0f;

		static List<GameObject> s_Objects = new List<GameObject>();
		static Dictionary<Type, int> s_Order = new Dictionary<Type, int>();
		static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Called at the end of every frame, for the Java side's timers.</summary>
		internal static event Action FrameEnded;

		public static bool IsRunning { get; private set; }

		/// <summary>Starts the scene: Awake and OnEnable, with the given scripts first, then Start.</summary>
		public static void Begin(params Type[] runFirst)
		{
			s_Order = runFirst.Select((t, i) => new { t, i }).ToDictionary(p => p.t, p => p.i);
			IsRunning = true;
			foreach (Component c in Components())
			{
				if (c.m_GameObject.m_Active && !c.m_Awoken) Enable(c);
			}
			StartNew();
		}

		/// <summary>Runs one frame of 1/60 second.</summary>
		public static void Frame()
		{
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			StartNew();
			foreach (Component c in Components()) if (c.m_Started) SendIfActive(c, "Update");
			foreach (Component c in Components()) if (c.m_Started) SendIfActive(c, "LateUpdate");
			if (FrameEnded != null) FrameEnded();
		}

		/// <summary>Runs frames for the given seconds of engine time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; ++i) Frame();
		}

		/// <summary>Sends a message such as OnApplicationPause or OnApplicationQuit to every active object.</summary>
		public static void Broadcast(string methodName, object value = null)
		{
			foreach (Component c in Components()) SendIfActive(c, methodName, value);
		}

		/// <summary>Takes an object and its children out of the scene, as an asset that Instantiate copies.</summary>
		public static GameObject ToPrefab(GameObject go)
		{
			go.m_InScene = false;
			s_Objects.Remove(go);
			foreach (Transform child in go.transform.m_Children) ToPrefab(child.gameObject);
			return go;
		}

		/// <summary>Destroys every object (OnDisable first) and stops the loop, for a new scene.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) Destroy(go);
			IsRunning = false;
			Time.time = 0;
			Time.deltaTime = 0;
		}

		internal static IEnumerable<GameObject> Objects() { return s_Objects.ToArray(); }

		/// <summary>The components of active scene objects, in script order, then in the order made.</summary>
		internal static Component[] Components()
		{
			return s_Objects.Where(go => go.m_Active)
				.SelectMany(go => go.m_Components)
				.OrderBy(c => s_Order.TryGetValue(c.GetType(), out int i) ? i : s_Order.Count)
				.ToArray();
		}

		internal static void Add(GameObject go)
		{
			go.m_InScene = true;
			s_Objects.Add(go);
		}

		/// <summary>Awake on first activation, then OnEnable.</summary>
		internal static void Enable(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Send(c, "Awake", null);
			}
			if (c.m_GameObject.m_Active) Send(c, "OnEnable", null);
		}

		static void StartNew()
		{
			foreach (Component c in Components())
			{
				if (c.m_Awoken && !c.m_Started && c.m_GameObject.m_Active)
				{
					c.m_Started = true;
					Send(c, "Start", null);
				}
			}
		}

		static void SendIfActive(Component c, string methodName, object value = null)
		{
			if (!c.m_Destroyed && c.m_GameObject.m_Active && c.m_GameObject.m_InScene) Send(c, methodName, value);
		}

		/// <summary>Calls the method if the component has it; true when it has.</summary>
		internal static bool Send(Component c, string methodName, object value)
		{
			Type type = c.GetType();
			(Type, string) key = (type, methodName);
			if (!s_Methods.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				}
				s_Methods[key] = method;
			}
			if (method == null) return false;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		/// <summary>Leaves the scene: OnDisable on active objects, then gone, with its children.</summary>
		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			Component component = obj as Component;
			if (component != null && !(component is Transform))
			{
				if (component.m_GameObject.m_Active && IsRunning) Send(component, "OnDisable", null);
				component.m_GameObject.m_Components.Remove(component);
				component.m_Destroyed = true;
				return;
			}
			GameObject go = component != null ? component.gameObject : obj as GameObject;
			if (go == null) { obj.m_Destroyed = true; return; }
			foreach (Transform child in go.transform.m_Children.ToArray()) Destroy(child.gameObject);
			if (go.m_Active && go.m_InScene && IsRunning)
			{
				foreach (Component c in go.m_Components.ToArray()) Send(c, "OnDisable", null);
			}
			if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
			s_Objects.Remove(go);
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
		}

		/// <summary>A copy of a game object and its children, outside the scene until Enter.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, map);
			clone.name = original.name + "(Clone)";
			// References to parts of the original point to the same parts of the copy.
			foreach (Component c in map.Values.OfType<Component>())
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(c) as Object;
						if (value != null && map.TryGetValue(value, out Object mapped)) f.SetValue(c, mapped);
					}
				}
			}
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			ToPrefab(go);
			go.m_Active = source.m_Active;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components.Where(c => !(c is Transform)))
			{
				Component copy = c.Copy();
				copy.m_GameObject = go;
				copy.m_Awoken = false;
				copy.m_Started = false;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParentKeepLocal(go.transform);
			}
			return go;
		}

		/// <summary>Puts a cloned object and its children into the running scene.</summary>
		internal static void Enter(GameObject go)
		{
			Add(go);
			foreach (Transform child in go.transform.m_Children) Enter(child.gameObject);
			if (IsRunning && go.m_Active)
			{
				foreach (Component c in go.m_Components.ToArray()) Enable(c);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
}
