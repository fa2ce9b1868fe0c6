// Part of the stand-in for the Unity engine (UnityEngine): the player loop, Unity's own part. It keeps
// the scene's objects and runs frames at a fixed step: Start once, Update, the coroutines whose wait has
// passed, OnGUI, then the objects destroyed during the frame. The example feeds it input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const float STEP = 1 / 60f;

		public class Drawn
		{
			public Texture2D texture;
			public Rect rect;
			public float alpha;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double at;
		}

		public static bool quit;
		public static readonly List<GameObject> objects = new List<GameObject>();
		// The GUI textures that the last frame drew.
		public static readonly List<Drawn> drawn = new List<Drawn>();
		internal static double now;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<GameObject> destroyed = new List<GameObject>();

		// An empty scene at time 0; the saved progress is read anew.
		public static void Reset()
		{
			quit = false;
			now = 0;
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyed.Clear();
			drawn.Clear();
			Resources.assets.Clear();
			PlayerPrefs.path = PlayerPrefs.path;
			RenderSettings.ambientLight = new Color(1, 1, 1, 1);
			Input.down = Input.held = Input.up = false;
			Input.key_up = null;
		}

		public static void Frame()
		{
			now += STEP;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started) {
					mb.started = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in Live())
				if (mb.started)
					Call(mb, "Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && now >= r.at - 1e-6)
					Step(r);
			drawn.Clear();
			GUI.color = new Color(1, 1, 1, 1);
			foreach (MonoBehaviour mb in Live())
				if (mb.started)
					Call(mb, "OnGUI");
			foreach (GameObject go in destroyed.ToArray())
				Remove(go);
			destroyed.Clear();
			Input.held = Input.down || Input.held;
			Input.down = Input.up = false;
			Input.key_up = null;
		}

		// Runs frames for that many seconds of game time, or until the player quits.
		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / STEP) && !quit; i++)
				Frame();
		}

		// Presses mouse button 0 at a pixel (from the bottom left) for one frame and releases it on the next.
		public static void Tap(Vector3 position)
		{
			Input.mousePosition = position;
			Input.down = true;
			Frame();
			if (quit)
				return;
			Input.held = false;
			Input.up = true;
			Frame();
		}

		// A key released on this frame.
		public static void KeyUp(KeyCode key)
		{
			Input.key_up = key;
			Frame();
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				behaviours.Add(mb);
				if (mb.gameObject.active)
					Call(mb, "Awake");
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		internal static void Destroy(GameObject go)
		{
			destroyed.Add(go);
		}

		// Takes an object and its children out of the scene, with their coroutines.
		internal static void Remove(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			behaviours.RemoveAll(mb => mb.gameObject == go);
			routines.RemoveAll(r => r.owner.gameObject == go);
			foreach (Transform child in go.transform)
				Remove(child.gameObject);
			go.transform.parent = null;
		}

		static List<MonoBehaviour> Live()
		{
			return behaviours.FindAll(mb => mb.gameObject.active && !mb.gameObject.destroyed);
		}

		static void Step(Routine r)
		{
			bool more = false;
			try {
				more = r.body.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
			}
			if (more) {
				WaitForSeconds wait = r.body.Current as WaitForSeconds;
				r.at = now + (wait != null ? wait.seconds : STEP);
			} else
				routines.Remove(r);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a script's message (Awake, Start, Update, OnGUI) if it has one; an error is printed, as Unity logs it.
		static void Call(MonoBehaviour mb, string message)
		{
			string key = mb.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null)
				return;
			try {
				m.Invoke(mb, null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
