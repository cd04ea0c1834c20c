// The host: not Unity's, it does the engine's part for the stand-in in UnityEngine.cs. It runs one
// frame at a time (input for that frame, the lifecycle calls, coroutines, the two tween stand-ins,
// sounds and destroys), presses and releases the pointer at a screen point, presses a key for a
// frame, keeps the quit flag, and names the PlayerPrefs file and the Resources folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace EngineHost
{
	public class Host
	{
		// Where Debug.Log, print, sound and URL lines go.
		public static TextWriter Output = Console.Out;

		private bool pressNext, releaseNext;
		private KeyCode keyNext;
		private Vector3 pointerNext;

		// Starts a fresh world: objects of an earlier one are destroyed.
		public Host(string prefsFile, string resourcesFolder)
		{
			World.Reset();
			PlayerPrefs.Load(prefsFile);
			Resources.folder = resourcesFolder;
			DG.Tweening.DOTween.Clear();
			Holoville.HOTween.HOTween.Clear();
			AdmobManager.Clear();
		}

		public static void Print(string line) { Output.WriteLine(line); }

		public bool QuitRequested { get { return World.quitRequested; } }

		// The live objects, prefabs included, in the order they were made.
		public static GameObject[] Objects { get { return World.objects.ToArray(); } }

		// An object kept out of the scene: no lifecycle, no raycast; its clones join the scene.
		public static GameObject Prefab(string name)
		{
			GameObject o = new GameObject(name);
			o.isPrefab = true;
			return o;
		}

		public void Press(Vector2 screenPoint) { pointerNext = screenPoint; pressNext = true; }
		public void Release(Vector2 screenPoint) { pointerNext = screenPoint; releaseNext = true; }
		public void PressKey(KeyCode key) { keyNext = key; }

		public void Step(float deltaTime)
		{
			World.time += deltaTime;
			Time.deltaTime = deltaTime;
			Input.pointer = pointerNext;
			Input.down = pressNext;
			Input.up = releaseNext;
			Input.held = (Input.held || pressNext) && !releaseNext;
			Input.key = keyNext;
			pressNext = releaseNext = false;
			keyNext = KeyCode.None;

			foreach (MonoBehaviour b in World.Behaviours())
				if (!b.started && World.Running(b))
				{
					b.started = true;
					World.Call(b, "Start");
				}
			foreach (MonoBehaviour b in World.Behaviours())
				if (b.started && World.Running(b))
					World.Call(b, "Update");

			foreach (Coroutine c in World.coroutines.ToArray())
			{
				bool keep = c.owner != null && c.owner.gameObject.activeInHierarchy;
				try
				{
					if (keep && c.Due)
						keep = c.Advance();
				}
				catch (Exception e)
				{
					World.Report(e);
					keep = false;
				}
				if (!keep)
					World.coroutines.Remove(c);
			}

			DG.Tweening.DOTween.Step(deltaTime);
			Holoville.HOTween.HOTween.Step(deltaTime);

			foreach (GameObject o in World.objects)
				foreach (Component c in o.components)
				{
					AudioSource s = c as AudioSource;
					if (s != null && s.isPlaying && o.activeInHierarchy)
						s.Advance(deltaTime);
				}

			foreach (KeyValuePair<UnityEngine.Object, double> d in World.destroys.ToArray())
				if (d.Value <= World.time + 1e-6)
				{
					World.destroys.Remove(d);
					World.DestroyNow(d.Key);
				}

			Input.down = Input.up = false;
			Input.key = KeyCode.None;
		}

		// As the engine quits: OnApplicationQuit on every script, then the prefs are written.
		public void Quit()
		{
			// Unlike Unity, OnDisable and OnDestroy do not follow OnApplicationQuit here.
			foreach (MonoBehaviour b in World.Behaviours())
				if (b.awoken)
					World.Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	internal static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<UnityEngine.Object, double>> destroys = new List<KeyValuePair<UnityEngine.Object, double>>();
		internal static double time;
		internal static bool quitRequested;

		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// The old world is unloaded as a scene is: its scripts get OnDisable.
		internal static void Reset()
		{
			// Scripts get only OnDisable when the old world is dropped, while Unity's scene unload
			// also calls OnDestroy.
			foreach (GameObject o in objects.ToArray())
				if (o.transform.parent == null && o.activeInHierarchy)
					ChangeActive(o, false);
			foreach (GameObject o in objects)
			{
				o.destroyed = true;
				foreach (Component c in o.components)
					c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			time = 0;
			quitRequested = false;
			Input.down = Input.up = Input.held = false;
			Input.key = KeyCode.None;
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
				foreach (Component c in o.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		internal static bool Running(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Call(MonoBehaviour b, string method)
		{
			string key = b.GetType().FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null)
				return;
			try
			{
				object result = m.Invoke(b, null);
				if (result is IEnumerator)
					b.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		// As the engine's console does, an exception in a script is printed and the frame goes on.
		internal static void Report(Exception e)
		{
			// Only the exception's first stack line is printed, while Unity's console logs the
			// full stack trace.
			string[] stack = (e.StackTrace ?? "").Split('\n');
			Host.Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + stack[0].Trim());
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
				Call(b, "OnEnable");
		}

		// Awake and OnEnable, or OnDisable, down the part of the tree whose activity changed.
		internal static void ChangeActive(GameObject o, bool activating, bool root = true)
		{
			if (!root && !o.activeSelf)
				return;
			foreach (Component c in o.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (activating)
					Wake(c);
				else if (b != null && b.awoken && b.enabled)
					Call(b, "OnDisable");
			}
			foreach (Transform child in o.transform.children.ToArray())
				ChangeActive(child.gameObject, activating, false);
		}

		internal static void Collect<T>(GameObject o, List<T> found) where T : class
		{
			if (o.activeInHierarchy)
				foreach (Component c in o.components)
					if (c is T)
						found.Add(c as T);
			foreach (Transform child in o.transform.children)
				Collect(child.gameObject, found);
		}

		/// <summary>
		/// Destroying here calls OnDisable but never OnDestroy, while Unity also calls OnDestroy on
		/// each awoken script of a destroyed object or component.
		/// </summary>
		internal static void DestroyNow(UnityEngine.Object target)
		{
			GameObject o = target as GameObject;
			Component component = target as Component;
			if (target.destroyed)
				return;
			if (o == null)
			{
				if (component is MonoBehaviour && ((MonoBehaviour)component).awoken && Running((MonoBehaviour)component))
					Call((MonoBehaviour)component, "OnDisable");
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				return;
			}
			if (o.activeInHierarchy)
				ChangeActive(o, false);
			if (o.transform.parent != null)
				o.transform.parent.children.Remove(o.transform);
			MarkDestroyed(o);
		}

		private static void MarkDestroyed(GameObject o)
		{
			o.destroyed = true;
			objects.Remove(o);
			foreach (Component c in o.components)
				c.destroyed = true;
			foreach (Transform child in o.transform.children)
				MarkDestroyed(child.gameObject);
		}

		// Copies an object with its children and components; references inside the original point
		// into the copy. Scripts keep their public fields, as the engine's serializer does.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<UnityEngine.Object, UnityEngine.Object> map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
			List<Component> copied = new List<Component>();
			GameObject copy = CloneTree(original, null, map, copied);
			copy.name = original.name + "(Clone)";
			foreach (Component c in copied)
				CopyFields(c, map[c], map);
			if (copy.activeInHierarchy)
				ChangeActive(copy, true);
			return copy;
		}

		private static GameObject CloneTree(GameObject o, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map, List<Component> copied)
		{
			GameObject c = new GameObject(o.name);
			c.layer = o.layer;
			c.SetActive(o.activeSelf);
			map[o] = c;
			map[o.transform] = c.transform;
			if (parent != null)
			{
				c.transform.parent = parent;
			}
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localRotation = o.transform.localRotation;
			c.transform.localScale = o.transform.localScale;
			foreach (Component oc in o.components)
			{
				if (oc is Transform)
					continue;
				Component nc = (Component)Activator.CreateInstance(oc.GetType(), true);
				nc.go = c;
				c.components.Add(nc);
				map[oc] = nc;
				copied.Add(oc);
			}
			foreach (Transform child in o.transform.children)
				CloneTree(child.gameObject, c.transform, map, copied);
			return c;
		}

		private static void CopyFields(Component from, UnityEngine.Object to, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			bool script = from.GetType().Assembly != typeof(Component).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private script fields marked SerializeField are skipped here, though Unity's
					// Instantiate copies them. Plain class instances are shared with the original,
					// where Unity copies Serializable ones by value.
					if ((script && !f.IsPublic) || typeof(IDictionary).IsAssignableFrom(f.FieldType))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		private static object Remap(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			UnityEngine.Object o = value as UnityEngine.Object;
			UnityEngine.Object mapped;
			if ((object)o != null && map.TryGetValue(o, out mapped))
				return mapped;
			IList list = value as IList;
			if (list == null)
				return value;
			IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				if (value is Array)
					copy[i] = Remap(list[i], map);
				else
					copy.Add(Remap(list[i], map));
			}
			return copy;
		}
	}
}
