// Stand-in for the Unity engine's object model (UnityEngine namespace): Object, GameObject,
// Component, Transform, Behaviour and MonoBehaviour. A plain stand-in that lets the game's
// scripts run, not a rebuilt engine; Engine.cs drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		/// <summary>As in Unity, a destroyed object counts as null.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		/// <summary>Copies a GameObject, or a component's GameObject, with its children into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component c = original as Component;
			GameObject copy = Engine.Clone(c != null ? c.gameObject : (GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return c != null ? copy.GetComponent(c.GetType()) : copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		/// <summary>The object goes at the end of the frame in which the delay has passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			Component c = obj as Component;
			Engine.ScheduleDestroy(c != null ? c.gameObject : obj as GameObject, t);
		}

		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		/// <summary>The components of that type on the active objects of the running scene.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Live().SelectMany(g => g.m_components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool m_active = true;
		internal bool m_prefab;
		internal readonly List<Component> m_components = new List<Component>();

		/// <summary>A new object joins the running scene.</summary>
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.s_objects.Add(this);
		}

		internal GameObject() { }

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool inScene { get { return !m_destroyed && !Root().m_prefab; } }

		internal GameObject Root() { return transform.parent == null ? this : transform.parent.gameObject.Root(); }

		public void SetActive(bool value)
		{
			if (!value && m_active)
				Engine.Disable(this);
			m_active = value;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_components.Find(c => type.IsInstanceOfType(c)); }

		/// <summary>Calls the method of that name, private ones too, on every behaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour)
					Engine.Call(c, methodName, value);
		}

		/// <summary>Active objects of the running scene only, as in Unity.</summary>
		public static GameObject Find(string name) { return Engine.Live().Find(g => g.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().Find(g => g.tag == tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().FindAll(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		/// <summary>The name of the component's object, as in Unity.</summary>
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
	}

	/// <summary>Position and rotation are kept in world space; children move with their parent.</summary>
	public class Transform : Component
	{
		Vector3 m_position;
		Quaternion m_rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 position
		{
			get { return m_position; }
			set
			{
				if (float.IsNaN(value.x) || float.IsNaN(value.y) || float.IsNaN(value.z))
				{
					Debug.Log(name + ": a position that holds NaN is refused; the old one stays");
					return;
				}
				Vector3 delta = value - m_position;
				m_position = value;
				foreach (Transform child in m_children)
					child.position = child.position + delta;
			}
		}

		public Quaternion rotation { get { return m_rotation; } set { m_rotation = value; } }

		/// <summary>The scale with every parent's scale applied.</summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 p = m_parent == null ? Vector3.one : m_parent.lossyScale;
				return new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
			}
		}

		/// <summary>Keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : m_rotation * translation);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			if (Vector3.Distance(worldPosition, m_position) > 0)
				m_rotation = Quaternion.LookRotation(worldPosition - m_position, worldUp);
		}
	}

	public enum Space { World, Self }

	public class Behaviour : Component
	{
		bool m_enabled = true;

		/// <summary>As in Unity, a running script gets OnDisable when disabled and OnEnable when enabled again.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled)
					return;
				m_enabled = value;
				if (this is MonoBehaviour)
					Engine.SetEnabled((MonoBehaviour)this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		internal bool m_enableCalled;

		/// <summary>Calls the method of that name, private ones too, after time seconds.</summary>
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
		}

		/// <summary>Runs the routine up to its first yield now; the engine resumes it each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.AddCoroutine(this, routine);
			return new Coroutine();
		}
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
