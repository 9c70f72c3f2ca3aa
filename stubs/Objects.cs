// Stand-in for the Unity engine (UnityEngine): objects, components and the transform hierarchy.
// Only the members that src/ calls, written from those callers; the player loop is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// The resource path a placeholder was loaded under, shown by the screen command.
		internal string resourcePath;

		internal bool destroyed;

		internal virtual bool IsDestroyed()
		{
			return destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.IsDestroyed();
			bool bNull = (object)b == null || b.IsDestroyed();
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Takes effect at the end of the frame, children with their parent.</summary>
		public static void Destroy(Object o)
		{
			// Passing a component here destroys its whole GameObject, while Unity removes only
			// that component.
			GameObject g = o is Component ? ((Component)o).gameObject : o as GameObject;
			if ((object)g != null)
			{
				Player.destroyQueue.Add(g);
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component ? ((Component)o).gameObject : o as GameObject;
			if ((object)g != null)
			{
				g.keepOnLoad = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Player.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Awake runs at once, as the engine does.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
			{
				Player.behaviours.Add((MonoBehaviour)(object)component);
				Player.Invoke(component, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return c as T;
				}
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			return Player.objects.Find(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Player.objects.FindAll(g => g.tag == tag).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshRenderer>().materials = new Material[] { new Material(Shader.Find("Diffuse")) };
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool IsDestroyed()
		{
			return (object)gameObject != null && gameObject.destroyed;
		}

		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Camera camera { get { return gameObject.camera; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public object StartCoroutine(IEnumerator routine)
		{
			Player.StartCoroutine(this, routine);
			// This always returns null, while Unity returns a Coroutine that another coroutine can
			// yield to wait for its end.
			return null;
		}

		public object StartCoroutine(string methodName)
		{
			MethodInfo method = Player.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Vector3 localEulerAngles;

		/// <summary>The world position: the local one composed with the parent's.</summary>
		public Vector3 position
		{
			// Positions compose by addition only, so the parent's rotation and scale are ignored,
			// unlike Unity's transform.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Keeps the world position; a parent set to itself is ignored.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == this)
				{
					return;
				}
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

		public Vector3 eulerAngles
		{
			// Angles are added per axis, while Unity composes the parent and child rotations.
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
			set { eulerAngles = value.euler; }
		}

		public void Rotate(Vector3 eulers)
		{
			localEulerAngles = localEulerAngles + eulers;
		}
	}
}
