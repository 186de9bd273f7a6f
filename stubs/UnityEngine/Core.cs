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
		/// <summary>
		/// The type name carries no namespace here, as in "Box (GameObject)", while Unity prints
		/// "Box (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = false) where T : Object => (T)Scene.Clone(original, parent, worldPositionStays);
		public static void Destroy(Object obj) => Scene.s_Doomed.Add(obj);
		public static T FindObjectOfType<T>() where T : Object => Scene.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>()).FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_Asset = Scene.s_Loading > 0;
		public GameObject(string name)
		{
			this.name = name;
			Scene.s_Objects.Add(this);
			// Every transform is a RectTransform, so a UI object's is one whatever its components.
			Add(new RectTransform());
		}
		public Transform transform => (Transform)m_Components[0];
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
		public static GameObject Find(string name) => Scene.Find(name, true);
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in m_GameObject.m_Components.ToArray()) Scene.Call(c, methodName, value);
		}
		// The line `show` prints after the object's name.
		internal virtual string Describe() => null;
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool m_Awake, m_Started;
		/// <summary>
		/// Setting enabled only stores the flag in this stub; Unity also calls OnEnable or
		/// OnDisable on an active object.
		/// </summary>
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { m_Owner = this, m_Routine = routine, m_Frame = Time.frameCount };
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
		internal IEnumerator m_Routine;
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;
	}

	// Positions add up through parents; rotation and scale stay local.
	public class Transform : Component
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		/// <summary>
		/// The parent's rotation and scale are left out here, unlike Unity: a child at local (1, 0,
		/// 0) under a parent at (5, 0, 0) with scale 2 is at (6, 0, 0), where Unity gives (7, 0,
		/// 0).
		/// </summary>
		public Vector3 position
		{
			get => m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
			set => m_LocalPosition = m_Parent is null ? value : value - m_Parent.position;
		}
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		/// <summary>
		/// rotation is just the local rotation in this stub, and eulerAngles follows it; Unity
		/// combines both with the rotation of every parent.
		/// </summary>
		public Quaternion rotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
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
		/// <summary>
		/// A root object keeps its place here; Unity moves it last among the scene's root objects.
		/// </summary>
		public void SetAsLastSibling() { if (!(m_Parent is null)) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); } }
	}

	// anchoredPosition is the local position (anchors and pivot at the parent's centre).
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
	}
}
