// Stand-in for the Unity engine: objects, components, lifecycle, frames, coroutines, scenes, PlayerPrefs and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool anull = !a, bnull = !b;
			if (anull || bnull) return anull && bnull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			if (original is Component c)
			{
				GameObject copy = Engine.Clone(c.gameObject);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			return Engine.Clone((GameObject)original);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }
		public static void DontDestroyOnLoad(Object o) { (o as GameObject ?? ((Component)o).gameObject).dontDestroy = true; }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			// Only the object's own active flag is checked here, unlike Unity, which also skips
			// objects under an inactive parent.
			return Engine.objects.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.components)
				.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
		}
		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool dontDestroy;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			// As Unity's serializer does, public list and array fields start empty rather than null.
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type ft = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
			}
			Attach(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			// No OnEnable is ever called here, while Unity sends OnEnable to an enabled behaviour
			// right after Awake.
			if (activeSelf) Engine.Awake(c);
		}
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) foreach (Component c in components.ToList()) Engine.Awake(c);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			if (routine.MoveNext()) Engine.coroutines.Add(co);
			return co;
		}
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(co => ReferenceEquals(co.owner, this)); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
		}
		// Keeps the world position, as Unity's parent setter does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
				position = world;
			}
		}
	}

	public class AsyncOperation
	{
		internal int scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	/// <summary>Runs frames for the host: the part of the engine that calls the scripts.</summary>
	public static class Engine
	{
		/// <summary>Scene names by build index, set by the host.</summary>
		public static string[] scenes = new string[0];
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Drops every object, load, coroutine and scene handler, as a fresh start of the program.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			loads.Clear();
			SceneManager.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, scene activation, then destroys.</summary>
		public static void Frame()
		{
			// Whatever is made or activated during the frame has not started, so it waits for the next frame's list.
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live)
				if (!b.started && b.enabled) { b.started = true; Call(b, "Start"); Call(b, "OnBecameVisible"); }
			// Exactly one FixedUpdate per frame here, while Unity runs it zero or more times a
			// frame depending on elapsed time.
			foreach (MonoBehaviour b in live) if (b.started && Running(b)) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in live) if (b.started && Running(b)) Call(b, "Update");
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!coroutines.Contains(co)) continue;
				// Only WWW and AsyncOperation waits hold a coroutine; any other yielded value,
				// such as WaitForSeconds, resumes on the next frame, unlike Unity.
				object wait = co.routine.Current;
				if (co.owner.destroyed) coroutines.Remove(co);
				else if ((wait is WWW www && !www.isDone) || (wait is AsyncOperation op && !op.isDone)) continue;
				else if (!co.routine.MoveNext()) coroutines.Remove(co);
			}
			foreach (AsyncOperation op in loads.ToList())
			{
				// Progress rises 0.3 a frame here whatever the scene: 0.3, 0.6, 0.9, then
				// activation on the fourth frame if allowed.
				if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.allowSceneActivation)
				{
					loads.Remove(op);
					SceneManager.Activate(op.scene);
					op.progress = 1;
					op.isDone = true;
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Kill(o);
			}
		}
		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		static List<MonoBehaviour> Live()
		{
			return objects.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.components)
				.OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed).ToList();
		}
		static bool Running(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeSelf; }

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static void Call(Component c, string name)
		{
			Type t = c.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo m))
			{
				for (Type b = t; b != null && m == null; b = b.BaseType)
					m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(t, name)] = m;
			}
			if (m == null) return;
			// An IEnumerator Start is only created, never stepped, here; Unity runs such a Start
			// as a coroutine.
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
				foreach (Component c in g.components.ToList())
				{
					if (c.awoken) Call(c, "OnDestroy");
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
				g.transform.parent = null;
			}
			else
			{
				Component c = (Component)o;
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		internal static bool Persists(GameObject g)
		{
			Transform t = g.transform;
			while (!ReferenceEquals(t.parent, null)) t = t.parent;
			return t.gameObject.dontDestroy;
		}

		/// <summary>Copies the object and its components; references to its own parts point at the copy's.</summary>
		internal static GameObject Clone(GameObject original)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.SetActive(false);
			copy.tag = original.tag;
			copy.transform.localPosition = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance) { { original, copy }, { original.transform, copy.transform } };
			// Child objects are not copied here, unlike Unity, which clones the whole hierarchy.
			foreach (Component c in original.components.Skip(1))
			{
				Component k = (Component)c.Copy();
				k.awoken = k.started = k.destroyed = false;
				map[c] = k;
				copy.Attach(k);
			}
			foreach (Component k in copy.components.Skip(1))
				for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(k) is Object v && map.TryGetValue(v, out Object mine)) f.SetValue(k, mine);
			// The copy ends active even when the original is inactive; Unity's copy keeps the
			// original's active state.
			copy.SetActive(true);
			return copy;
		}
	}

	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, int>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int eq = line.LastIndexOf('=');
							prefs[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
						}
				}
				return prefs;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		/// <summary>
		/// Nothing reaches the file unless Save is called; Unity also writes PlayerPrefs when the
		/// application quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	/// <summary>A real GET of an http(s) or file address, done in the background.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<byte[]> download;

		public WWW(string url) { download = Task.Run(() => Fetch(url)); }
		static async Task<byte[]> Fetch(string url)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
			using (HttpResponseMessage response = await http.GetAsync(uri))
			{
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsByteArrayAsync();
			}
		}
		public bool isDone { get { return download.IsCompleted; } }
		byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : null; } }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }
		public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (bytes == null) return;
			ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
			tex.width = image.Width;
			tex.height = image.Height;
			tex.pixels = image.Data;
		}
		public void Dispose() { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// Fixed at 16:9 here; Unity derives aspect from the screen or viewport.
		/// </summary>
		public float aspect = 16f / 9f;
		public float nearClipPlane = 0.3f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Makes no sound, and isPlaying stays true until Stop even for a clip that does not loop;
		/// Unity clears it when such a clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// pivot and pixelsPerUnit are dropped here; Unity's sprite keeps both.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public enum TextureFormat { RGB24, RGBA32 }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture2D : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		internal byte[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		/// <summary>
		/// Always 0.02 here; in Unity, outside FixedUpdate, it is the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}
}
