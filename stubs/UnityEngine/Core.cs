// Stand-in for UnityEngine (Unity engine) objects: Object, GameObject, Component, Transform, RectTransform, MonoBehaviour, coroutines
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public class Object
	{
		string m_Name;
		internal bool m_Dead;
		public string name
		{
			get => this is Component c ? c.gameObject.m_Name : m_Name;
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}
		static bool Alive(Object o) => !(o is null) && !o.m_Dead;
		// Unity's fake null: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => a is null ? !Alive(b) : b is null ? !Alive(a) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => o is Object x ? this == x : o is null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Scene.Clone(original, null, true);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Scene.Clone(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
		{
			var o = (T)Scene.Clone(original, parent, true);
			var t = o is GameObject g ? g.transform : ((Component)(Object)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}
		public static void Destroy(Object obj, float t = 0) => Scene.s_Doomed.Add((obj, Time.time + t));
		public static void DestroyImmediate(Object obj) => Scene.DestroyNow(obj);
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Scene.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>().Prepend(g as T)).Where(o => !(o is null)).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_Asset = Scene.s_Loading > 0;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Scene.s_Objects.Add(this);
			// Every transform is a RectTransform, so a UI object's is one whatever its components.
			Add(new RectTransform());
			foreach (var t in components) AddComponent(t);
		}
		public Transform transform => (Transform)m_Components[0];
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);
		internal bool InScene => !m_Dead && !transform.root.gameObject.m_Asset;
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			Scene.Refresh(this);
		}
		internal Component Add(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour b) Scene.s_Behaviours.Add(b);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = Add((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour b) Scene.Wake(b, activeInHierarchy && InScene);
			return c;
		}
		public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeInHierarchy) return;
				list.AddRange(g.m_Components.OfType<T>());
				foreach (var t in g.transform.m_Children) Walk(t.gameObject);
			}
			Walk(this);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; !(t is null); t = t.m_Parent)
				if (t.gameObject.GetComponent<T>() is T c) return c;
			return default;
		}
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in m_Components.ToArray())
				if (value != null && Scene.Method(c.GetType(), methodName, 1) != null) Scene.Call(c, methodName, value);
				else Scene.Call(c, methodName);
		}
		public static GameObject Find(string name) => Scene.Find(name, true);
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => m_GameObject.SendMessage(methodName, value);
		// The line `show` prints after the object's name.
		internal virtual string Describe() => null;
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool m_Awake, m_OnEnabled, m_Started;
		public bool enabled
		{
			get => m_Enabled;
			set { m_Enabled = value; if (this is MonoBehaviour b) Scene.Wake(b, gameObject.activeInHierarchy && gameObject.InScene); }
		}
		public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { m_Owner = this, m_Frame = Time.frameCount };
			c.m_Stack.Push(routine);
			Scene.Step(c);
			if (!c.m_Done) Scene.s_Coroutines.Add(c);
			return c;
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;
		internal Coroutine m_Wait;
	}

	// Positions add up through parents; rotation and scale stay local.
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Vector3 position
		{
			get => m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
			set => m_LocalPosition = m_Parent is null ? value : value - m_Parent.position;
		}
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Quaternion rotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 forward => m_LocalRotation * Vector3.forward;
		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root => m_Parent is null ? this : m_Parent.root;
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public Transform Find(string path)
		{
			var t = this;
			foreach (var n in path.Split('/'))
				if ((t = t.m_Children.Find(c => c.name == n)) is null) return null;
			return t;
		}
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var world = position;
			Attach(p);
			if (worldPositionStays) position = world;
			Scene.Refresh(gameObject);
		}
		internal void Attach(Transform p)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
		}
		public void SetAsLastSibling() { if (!(m_Parent is null)) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); } }
		public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();
	}

	// anchoredPosition is the local position (anchors and pivot at the parent's centre).
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
		public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
	}
}
