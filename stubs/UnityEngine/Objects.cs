// Part of the stand-in for the Unity engine (UnityEngine): the scene's objects and their components,
// with the members that the game's scripts call and those that the example needs to build the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		// Removes the object from the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only GameObjects can be destroyed in this stub, and a component throws an invalid
			// cast, while Unity removes just that component.
			Player.Destroy((GameObject)obj);
		}

		// Clones a prefab object with its components and their field values; the clone's Awake runs now, its Start next frame.
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			// The clone keeps the source's name and gets no children, unlike Unity, which appends
			// "(Clone)" and copies the hierarchy.
			GameObject clone = new GameObject(source.name);
			clone.layer = source.layer;
			clone.transform.position = source.transform.position;
			clone.transform.localScale = source.transform.localScale;
			List<Component> added = new List<Component>();
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component copy = clone.Attach(c.GetType());
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					// Copies every field, private and unserialized ones too, unlike Unity, which
					// copies serialized fields only.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						Array array = value as Array;
						f.SetValue(copy, array != null ? array.Clone() : value);
					}
				}
				added.Add(copy);
			}
			foreach (Component c in added)
				Player.Awake(c);
			return clone;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public bool active = true;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Player.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// Adds a component; a script's Awake runs at once.
		public T AddComponent<T>() where T : Component
		{
			Component c = Attach(typeof(T));
			Player.Awake(c);
			return (T)c;
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform)
				child.gameObject.SetActiveRecursively(state);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_transform;

		/// <summary>
		/// Unlike Unity, position stays a plain world value, so children do not follow their
		/// parent's moves.
		/// </summary>
		public Transform parent {
			get { return parent_transform; }
			set {
				if (parent_transform != null)
					parent_transform.children.Remove(this);
				parent_transform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Player.StartCoroutine(this, routine);
		}

		public void StartCoroutine_Auto(IEnumerator routine)
		{
			Player.StartCoroutine(this, routine);
		}
	}

	public class Texture2D : Object
	{
		internal Texture2D(string name)
		{
			this.name = name;
		}
	}

	public class Material
	{
		public Texture2D mainTexture;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Collider : Component
	{
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// A source that does not loop stops by itself once its clip's length has played.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing;
		double started;

		public bool isPlaying {
			get { return playing && (loop || clip == null || Player.now - started < clip.length); }
		}

		public void Play()
		{
			playing = true;
			started = Player.now;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	// An orthographic camera looking along +z.
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main {
			get {
				// The first camera on an active object, where Unity picks the one tagged
				// MainCamera.
				foreach (GameObject go in Player.objects) {
					Camera c = (Camera)go.GetComponent(typeof(Camera));
					if (c != null && go.active)
						return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position;
			float half_w = orthographicSize * Screen.width / Screen.height;
			return new Ray(new Vector3(p.x + (position.x / Screen.width * 2 - 1) * half_w,
			                           p.y + (position.y / Screen.height * 2 - 1) * orthographicSize, p.z),
			               new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float half_w = orthographicSize * Screen.width / Screen.height;
			return new Vector3(((position.x - p.x) / half_w + 1) / 2 * Screen.width,
			                   ((position.y - p.y) / orthographicSize + 1) / 2 * Screen.height, position.z - p.z);
		}
	}
}
