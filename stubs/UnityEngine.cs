// Stand-in for the Unity engine (UnityEngine): objects, components and their lifecycle, the camera,
// input, point physics, sprites, sound, PlayerPrefs and Resources. No renderer, no sound device:
// a clip that starts playing prints a line. Only the members that src/, the player and the tests
// call. EngineHost.Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using EngineHost;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be cloned here, so a component passed in fails the cast; Unity
			// clones that component's object and returns the matching component.
			return (T)(Object)World.Clone((GameObject)(Object)original);
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			World.destroys.Add(new KeyValuePair<Object, double>(obj, World.time + t));
		}

		/// <summary>
		/// Does nothing here, while Unity marks the object to survive scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		/// <summary>
		/// Gives the bare name, while Unity's ToString also adds the type in brackets.
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		private bool active = true;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			World.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed)
					return false;
				Transform parent = transform.parent;
				return parent == null ? !isPrefab : parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				World.ChangeActive(this, value);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T)
					return c as T;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			World.Collect(this, found);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy)
				World.Wake(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script != null && script.awoken && go.activeInHierarchy)
					World.Call(script, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			if (c.Advance())
				World.coroutines.Add(c);
			return c;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		private IEnumerator routine;
		private double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Due { get { return World.time >= resumeAt - 1e-6; } }

		// Runs to the next yield; false once the routine has ended.
		internal bool Advance()
		{
			if (routine == null || !routine.MoveNext())
				return false;
			// Any other yielded value, a nested Coroutine included, gets no wait at all, while
			// Unity waits for a yielded coroutine to end.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = World.time + (wait != null ? wait.seconds : 0);
			return true;
		}
	}

	public class Transform : Component
	{
		private Vector3 local;
		private Quaternion localRot = Quaternion.Euler(0, 0, 0);
		private Vector3 scale = Vector3.one;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.TransformPoint(local); }
			set { local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 p = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
			}
		}

		public Transform FindChild(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName)
					return child;
			return null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = Vector3.Scale(lossyScale, p);
			return position + Turn(s, rotation.eulerAngles.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = Turn(p - position, -rotation.eulerAngles.z);
			Vector3 s = lossyScale;
			return new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
		}

		private static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
	}

	public class Sprite : Object
	{
		private Bounds spriteBounds;
		// Made by the host's scene: a blank sprite with a name and a size in world units.
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			spriteBounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
		}
		public Bounds bounds { get { return spriteBounds; } }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;

		public Bounds bounds
		{
			get
			{
				// The box is centred on the transform and ignores its rotation. Unity's renderer
				// bounds follow the sprite's pivot and grow to hold a turned sprite.
				Vector3 size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// Keeps its parameters; it animates nothing.
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetBool(string key, bool value) { parameters[key] = value; }
		public void SetTrigger(string key) { parameters[key] = true; }
		public bool GetBool(string key) { bool v; return parameters.TryGetValue(key, out v) && v; }
	}

	public class ParticleSystem : Component
	{
		private bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class AudioClip : Object
	{
		private float clipLength;
		// Made by the host's scene or by Resources.Load.
		public AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}
		public float length { get { return clipLength; } }
	}

	// The speaker's stand-in: a clip that starts playing with a volume above 0 prints a line.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		private bool playing, paused;
		internal float playTime;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			paused = false;
			playTime = 0;
			if (volume > 0)
				Host.Print("Sound: " + clip.name);
		}

		public void Pause() { paused |= playing; playing = false; }
		// Resumes a paused clip where it stopped; one that had finished or was stopped stays silent.
		public void UnPause() { playing = paused; paused = false; }
		public void Stop() { playing = paused = false; }

		internal void Advance(float dt)
		{
			playTime += dt;
			if (!loop && playTime >= clip.length)
				playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			// Only prints a line, while Unity makes a temporary object with an AudioSource that
			// plays the clip and then removes itself.
			if (clip != null && volume > 0)
				Host.Print("Sound: " + clip.name);
		}
	}

	// An orthographic camera.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				// Takes the first active, enabled camera among all objects, while Unity's
				// Camera.main is the first enabled camera tagged MainCamera.
				foreach (GameObject o in World.objects)
					if (o.activeInHierarchy)
					{
						Camera c = o.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) * Screen.width / 2, ((p.y - c.y) / orthographicSize + 1) * Screen.height / 2, p.z - c.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	// Axis-aligned; with no size set it fits the sprite of its object.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		public Vector2 offset;

		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 s = size;
			SpriteRenderer r = GetComponent<SpriteRenderer>();
			if (s.x == 0 && s.y == 0 && r != null && r.sprite != null)
				s = r.sprite.bounds.size;
			Vector3 scale = transform.lossyScale;
			Vector3 centre = transform.TransformPoint(offset);
			return Math.Abs(point.x - centre.x) <= Math.Abs(s.x * scale.x) / 2 && Math.Abs(point.y - centre.y) <= Math.Abs(s.y * scale.y) / 2;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		// Only the zero direction is used: the enabled collider under the point, in the mask,
		// nearest the camera (the lowest z).
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			hit.point = origin;
			foreach (GameObject o in World.objects)
			{
				if (!o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
					continue;
				Collider2D c = o.GetComponent<Collider2D>();
				if (c != null && c.enabled && c.OverlapPoint(origin) && (hit.collider == null || o.transform.position.z < hit.collider.transform.position.z))
					hit.collider = c;
			}
			return hit;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// Mouse input, fed by the host; there are never touches.
	public static class Input
	{
		internal static bool down, held, up;
		internal static Vector3 pointer;
		internal static KeyCode key;

		public static Vector3 mousePosition { get { return pointer; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode code) { return code != KeyCode.None && key == code; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)World.time; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 that any code can assign, while in Unity these are read-only
		/// properties of the real window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		// Set by the host's scene, as the project settings do.
		public static string identifier = "";

		public static void Quit() { World.quitRequested = true; }
		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("Open URL: " + url); }
	}

	// Kept in the file that the host names; Save writes it.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s; int v;
			return values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string s; float v;
			// Values are stored without a type, so a key set with SetInt reads back here as a
			// float, and a whole-number float reads back through GetInt. Unity keeps the types
			// apart and returns the default.
			return values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void Save()
		{
			if (file == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('=');
				if (i > 0)
					values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}
	}

	// Reads WAV files under the folder that the host names; null when there is none.
	public static class Resources
	{
		internal static string folder;

		public static T Load<T>(string path) where T : Object
		{
			string file = folder == null ? null : Path.Combine(folder, path + ".wav");
			if (typeof(T) != typeof(AudioClip) || file == null || !File.Exists(file))
				return null;
			byte[] wav = File.ReadAllBytes(file);
			int byteRate = 0, dataSize = 0;
			for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
			{
				string chunk = System.Text.Encoding.ASCII.GetString(wav, i, 4);
				if (chunk == "fmt ")
					byteRate = BitConverter.ToInt32(wav, i + 16);
				if (chunk == "data")
				{
					dataSize = BitConverter.ToInt32(wav, i + 4);
					break;
				}
			}
			return new AudioClip(Path.GetFileName(path), byteRate == 0 ? 0 : (float)dataSize / byteRate) as T;
		}
	}
}

// Named by using lines in src/; the scripts take nothing from them.
namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
namespace UnityEngine.UI { internal static class Placeholder { } }
