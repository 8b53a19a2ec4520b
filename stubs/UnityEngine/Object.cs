// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = (object)a == null || a.destroyed;
			bool bGone = (object)b == null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static GameObject Instantiate(GameObject original)
		{
			return Host.Copy(original);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float seconds)
		{
			Host.Destroy(obj, seconds);
		}

		/// <summary>
		/// The components of type T on the active objects of the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T>()
		{
			return Host.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		internal bool inScene = true;

		private bool active = true;

		public Transform transform;

		public GameObject() : this("GameObject")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.scene.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Unity sends OnEnable and OnDisable here; this stub only sets the flag.
			active = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			// Unity delays Awake on an inactive GameObject until it is first activated; this stub
			// sends it at once for any object in the scene.
			if (inScene)
			{
				Host.Send(component, "Awake");
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The first T on this object or, depth first, on its active children.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found == null && child.gameObject.activeSelf)
				{
					found = child.GetComponentInChildren<T>();
				}
			}
			return found;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Position in the world; a child keeps its offset from its parent (translation only).
	/// </summary>
	public class Transform : Component
	{
		private Vector3 localPosition;

		private Transform parentTransform;

		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
			}
		}
	}
}
