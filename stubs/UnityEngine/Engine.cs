// Stand-in for the Unity engine's player loop: the host (the example or a test) registers level
// builders and runs frames with a time step. Not part of Unity's API; it does the engine's part
// for the game's scripts and no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<Routine> s_routines = new List<Routine>();
		static readonly List<KeyValuePair<GameObject, float>> s_destroys = new List<KeyValuePair<GameObject, float>>();
		static readonly HashSet<Tuple<Collider, Collider>> s_touching = new HashSet<Tuple<Collider, Collider>>();
		static string s_pendingLevel;

		/// <summary>The lines the stand-ins wrote (sounds, links, ads, log, levels), oldest first.</summary>
		public static readonly List<string> Lines = new List<string>();

		public static string LevelName { get; private set; }

		public static bool QuitRequested { get; internal set; }

		public static void Write(string line) { Lines.Add(line); }

		public static void RegisterLevel(string name, Action builder) { s_levels[name] = builder; }

		/// <summary>Takes an object and its children out of the running scene, to be instantiated later.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.m_prefab = true;
			return go;
		}

		/// <summary>Empties the scene and the engine's state, as at the start of a run.</summary>
		public static void Reset()
		{
			Clear();
			s_levels.Clear();
			Lines.Clear();
			Time.time = 0;
			QuitRequested = false;
			Input.Clear();
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		static void Clear()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.inScene && go.transform.parent == null)
					DestroyNow(go);
			s_objects.Clear();
			s_invokes.Clear();
			s_routines.Clear();
			s_destroys.Clear();
			s_touching.Clear();
		}

		/// <summary>Replaces the scene with the level built by the builder registered under name.</summary>
		public static void LoadLevel(string name)
		{
			Clear();
			LevelName = name;
			Write("level loaded: " + name);
			s_levels[name]();
		}

		internal static void RequestLevel(string name) { s_pendingLevel = name; }

		internal static List<GameObject> Live() { return s_objects.FindAll(g => g.inScene && g.activeInHierarchy); }

		static List<MonoBehaviour> Behaviours()
		{
			return Live().SelectMany(g => g.m_components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		/// <summary>Whether the behaviour's object is still in the scene and active, this far into the frame.</summary>
		static bool Running(MonoBehaviour b) { return b.gameObject.inScene && b.gameObject.activeInHierarchy; }

		/// <summary>Runs frames of step seconds for the given time.</summary>
		public static void Run(float seconds, float step)
		{
			for (float t = 0; t < seconds - step / 2; t += step)
				Frame(step);
		}

		public static void Frame(float deltaTime)
		{
			try
			{
				Time.deltaTime = deltaTime;
				Time.time += deltaTime;
				Time.frameCount++;
				List<MonoBehaviour> behaviours = Behaviours();
				foreach (MonoBehaviour b in behaviours)
					if (!b.m_enableCalled) { b.m_enableCalled = true; Call(b, "OnEnable", null); }
				foreach (MonoBehaviour b in behaviours)
				{
					if (b.m_started || !Running(b))
						continue;
					b.m_started = true;
					IEnumerator routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null)
						b.StartCoroutine(routine);
				}
				foreach (MonoBehaviour b in behaviours)
					if (Running(b))
						Call(b, "Update", null);
				RunInvokes();
				RunRoutines();
				Physics.Step(s_touching);
				foreach (var d in s_destroys.ToArray())
					if (d.Value <= Time.time) { s_destroys.Remove(d); DestroyNow(d.Key); }
			}
			finally
			{
				Input.Clear();
			}
			if (s_pendingLevel != null && !QuitRequested)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadLevel(level);
			}
		}

		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls a method by name, private ones too, with value as its one argument when it takes one.</summary>
		internal static object Call(object target, string methodName, object value)
		{
			string key = target.GetType().FullName + "." + methodName;
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
				s_methods[key] = m;
			}
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		class Invocation
		{
			public MonoBehaviour m_target;
			public string m_method;
			public float m_time;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			s_invokes.Add(new Invocation { m_target = target, m_method = method, m_time = Time.time + delay });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.OrderBy(x => x.m_time).ToList())
			{
				if (i.m_time > Time.time + 1e-4f || !s_invokes.Contains(i))
					continue;
				s_invokes.Remove(i);
				if (i.m_target)
					Call(i.m_target, i.m_method, null);
			}
		}

		class Routine
		{
			public MonoBehaviour m_owner;
			public IEnumerator m_routine;
			public int m_frame;
			public float m_wakeTime;
			public WWW m_www;
		}

		internal static void AddCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { m_owner = owner, m_routine = routine };
			if (Advance(r))
				s_routines.Add(r);
		}

		/// <summary>Runs the routine to its next yield; false once it has ended.</summary>
		static bool Advance(Routine r)
		{
			if (!r.m_routine.MoveNext())
				return false;
			r.m_frame = Time.frameCount;
			WaitForSeconds wait = r.m_routine.Current as WaitForSeconds;
			r.m_wakeTime = wait == null ? 0 : Time.time + wait.m_seconds;
			r.m_www = r.m_routine.Current as WWW;
			return true;
		}

		static void RunRoutines()
		{
			foreach (Routine r in s_routines.ToArray())
			{
				if (!r.m_owner || !Running(r.m_owner))
				{
					s_routines.Remove(r);
					continue;
				}
				if (r.m_frame == Time.frameCount || r.m_wakeTime > Time.time + 1e-4f || (r.m_www != null && !r.m_www.isDone))
					continue;
				if (!Advance(r))
					s_routines.Remove(r);
			}
		}

		internal static void ScheduleDestroy(GameObject go, float delay)
		{
			if (go)
				s_destroys.Add(new KeyValuePair<GameObject, float>(go, Time.time + delay));
		}

		/// <summary>OnDisable for the behaviours that had OnEnable, here and in the children.</summary>
		internal static void Disable(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_active)
					Disable(child.gameObject);
			foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>())
				if (b.m_enableCalled) { b.m_enableCalled = false; Call(b, "OnDisable", null); }
		}

		/// <summary>OnDisable or OnEnable at once for a behaviour whose object is running.</summary>
		internal static void SetEnabled(MonoBehaviour b, bool enabled)
		{
			if (enabled == b.m_enableCalled || !Running(b))
				return;
			b.m_enableCalled = enabled;
			Call(b, enabled ? "OnEnable" : "OnDisable", null);
		}

		static void DestroyNow(GameObject go)
		{
			if (!go)
				return;
			if (go.inScene && go.activeInHierarchy)
				Disable(go);
			foreach (Transform child in go.transform.m_children.ToArray())
				DestroyNow(child.gameObject);
			foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>())
				if (b.m_started || b.m_enableCalled)
					Call(b, "OnDestroy", null);
			go.transform.parent = null;
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			s_objects.Remove(go);
			s_invokes.RemoveAll(i => i.m_target.gameObject == go);
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "OnApplicationQuit", null);
			QuitRequested = true;
		}

		/// <summary>Copies go and its children; public fields of scripts and all fields of engine
		/// components are copied, and references into the copied hierarchy point at the copies.</summary>
		internal static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map, null);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject go = new GameObject { name = source.name, tag = source.tag, m_active = source.m_active };
			s_objects.Add(go);
			map[source] = go;
			foreach (Component c in source.m_components)
				map[c] = go.AddComponent(c.GetType());
			go.transform.position = source.transform.position;
			go.transform.rotation = source.transform.rotation;
			go.transform.localScale = source.transform.localScale;
			go.transform.parent = parent;
			foreach (Transform child in source.transform.m_children)
				CopyTree(child.gameObject, map, go.transform);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((script && !f.IsPublic) || f.IsNotSerialized)
						continue;
					object value = f.GetValue(from);
					Array array = value as Array;
					if (array != null)
					{
						Array a = (Array)array.Clone();
						for (int i = 0; i < a.Length; i++)
							a.SetValue(Map(a.GetValue(i), map), i);
						value = a;
					}
					f.SetValue(to, Map(value, map));
				}
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			return !ReferenceEquals(o, null) && map.TryGetValue(o, out mapped) ? mapped : value;
		}
	}
}
