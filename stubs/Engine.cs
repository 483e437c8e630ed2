// Stand-in for the Unity engine: the members the game and the start call, drawing nothing. Engine is the host's side.
// Only root objects move in world space; SetParent keeps local places.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public struct Vector2 { public float x, y; }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 V => new(x, y, z);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 down => new(0, -1, 0);
		public float magnitude => V.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.V + b.V);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.V - b.V);
		public static Vector3 operator *(Vector3 a, float f) => new(a.V * f);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new(N.Vector3.Transform(v.V, q.q));
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(N.Vector3.Lerp(a.V, b.V, t));
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) => this.q = q;
		/// <summary>
		/// Degrees are divided by 57.3 here, slightly more than Unity's exact factor, so turns come
		/// out a little smaller.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y / 57.3f, x / 57.3f, z / 57.3f));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Lerp(a.q, b.q, t));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, t));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
		public static Color white => new(1, 1, 1, 1);
		public static Color gray => new(0.5f, 0.5f, 0.5f, 1);
	}

	public class Object
	{
		public string name;
		internal bool dead;
		public static implicit operator bool(Object o) => o != null && !o.dead;
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
		/// <summary>
		/// Only a GameObject is accepted; Unity also takes a component and keeps its object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
		public static T FindObjectOfType<T>(bool includeInactive = false) => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) => Engine.scene.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();

		/// <summary>
		/// Destruction is immediate and a component argument throws; Unity destroys at the end of
		/// the frame and, given a component, removes only that component.
		/// </summary>
		public static void Destroy(Object o)
		{
			Transform t = ((GameObject)o).transform;
			t.p?.children.Remove(t);
			foreach (Component c in Engine.Tree(t.gameObject).SelectMany(g => g.comps).Where(c => !c.dead).ToList())
			{
				Engine.scene.Remove(c.gameObject);
				c.dead = c.gameObject.dead = true;
				Engine.Send(c, "OnDestroy");
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new();
		internal bool kept, active = true;
		public string tag;
		public int layer;
		public Transform transform;
		public GameObject(string name) { this.name = name; Engine.scene.Add(this); transform = AddComponent<Transform>(); }
		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (!transform.p || transform.p.gameObject.activeInHierarchy);
		/// <summary>
		/// No OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => active = value;
		public bool CompareTag(string t) => tag == t;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// Awake is sent even on an inactive object; Unity waits until it is activated.
		/// </summary>
		public Component AddComponent(Type type) => Engine.Send(Engine.Attach(this, type), "Awake");
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Engine.Tree(this).SelectMany(g => g.comps).OfType<T>().ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal List<(IEnumerator r, float at, int frame)> invokes = new(), routines = new();
		public void Invoke(string m, float delay) => InvokeRepeating(m, delay, -1);
		public void InvokeRepeating(string m, float delay, float rate) => Engine.Step(invokes, Call(m, delay, rate));
		public void CancelInvoke() => invokes.Clear();
		public void StartCoroutine(IEnumerator r) => Engine.Step(routines, r);

		IEnumerator Call(string m, float delay, float rate)
		{
			yield return new WaitForSeconds(delay);
			do
			{
				Engine.Send(this, m);
				yield return new WaitForSeconds(rate);
			}
			while (rate >= 0);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Euler(0, 0, 0);
		internal Transform p;
		internal List<Transform> children = new();
		public Transform parent => p;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public Vector3 up => rotation * Vector3.up;
		public Vector3 position { get => p ? p.position + p.rotation * localPosition : localPosition; set => localPosition = value; }
		public Quaternion rotation { get => p ? p.rotation * localRotation : localRotation; set => localRotation = value; }
		/// <summary>
		/// The old parent keeps this child in its list, unlike Unity, which removes it.
		/// </summary>
		public void SetParent(Transform parent) => (p = parent).children.Add(this);
	}

	public class ScriptableObject : Object { }
	public class Sprite : Object { }
	public class Material : Object { }
	public class TextAsset : Object { public string text; }
	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float s) => seconds = s; }
	public class Renderer : Component { public Material material; }
	public class Collider : Component { }
	public class SphereCollider : Collider { public Vector3 center; public float radius; internal Vector3 World => transform.position + transform.rotation * center; }
	public struct RaycastHit { public Transform transform; }
	/// <summary>
	/// Play and Stop do nothing.
	/// </summary>
	public class AudioSource : Component { public void Play() { } public void Stop() { } }
	/// <summary>
	/// Every frame lasts exactly 0.02 seconds, unlike Unity's measured frame time.
	/// </summary>
	public static class Time { public static float time { get; internal set; } public static float deltaTime => 0.02f; }

	public static class Debug
	{
		public static void Log(object m) => Console.WriteLine(m);
		public static void LogFormat(string f, params object[] a) => Log(string.Format(f, a));
		public static void LogError(object m, Object context = null) => Log("Error: " + m);
	}

	/// <summary>
	/// Reads a .txt file beside the program and throws when it is absent; Unity returns null for a
	/// missing resource.
	/// </summary>
	public static class Resources { public static T Load<T>(string path) where T : Object => (T)(Object)new TextAsset { text = File.ReadAllText(AppContext.BaseDirectory + "Resources/" + path + ".txt") }; }

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new();
		/// <summary>
		/// Values live only in memory for this run; Unity keeps them on disk.
		/// </summary>
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new() { "Default" };
		public static int GetMask(string name) => 1 << NameToLayer(name);

		/// <summary>
		/// Unknown names are added as new layers; Unity returns -1.
		/// </summary>
		public static int NameToLayer(string name)
		{
			if (!layers.Contains(name)) layers.Add(name);
			return layers.IndexOf(name);
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Object.FindObjectsOfType<SphereCollider>().Where(c =>
		{
			N.Vector3 to = (c.World - origin).V;
			float along = N.Vector3.Dot(to, N.Vector3.Normalize(direction.V)), enter = along - MathF.Sqrt(c.radius * c.radius - to.LengthSquared() + along * along);
			return (layerMask & 1 << c.gameObject.layer) != 0 && enter >= 0 && enter <= maxDistance;
		}).Select(c => new RaycastHit { transform = c.transform }).ToArray();
	}

	public static class Engine
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> scene = new();
		static int frame;
		public static readonly Dictionary<string, Action> Scenes = new();

		public static void Reset() { scene.ToList().ForEach(Object.Destroy); PlayerPrefs.DeleteAll(); }

		public static T Prefab<T>(T c) where T : Component { scene.RemoveAll(Tree(c.gameObject).Contains); return c; }

		public static void Run(float seconds) { for (float end = Time.time + seconds; Time.time < end;) Frame(); }

		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			var active = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var b in active.Where(b => !b.started)) Send(b, "Start").started = true;
			foreach (var b in active.Where(b => b)) Send(b, "Update");
			var colliders = Object.FindObjectsOfType<SphereCollider>();
			foreach (var a in colliders)
				foreach (var o in colliders.Where(o => o.gameObject != a.gameObject && Vector3.Distance(a.World, o.World) < a.radius + o.radius))
					a.gameObject.comps.ToList().ForEach(c => Send(c, "OnTriggerStay", o));
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour>(true))
				foreach (var list in new[] { b.invokes, b.routines })
					foreach (var r in list.ToList().Where(r => r.frame < frame && r.at <= Time.time && b && list.Remove(r))) Step(list, r.r);
		}

		internal static void Step(List<(IEnumerator, float, int)> list, IEnumerator r)
		{
			if (r.MoveNext()) list.Add((r, Time.time + ((r.Current as WaitForSeconds)?.seconds ?? 0), frame));
		}

		internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(g);

		internal static Component Attach(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			g.comps.Add(c);
			c.gameObject = g;
			return c;
		}

		internal static T Send<T>(T c, string m, params object[] args) where T : Component
		{
			c.GetType().GetMethod(m, Members)?.Invoke(c, args);
			return c;
		}

		internal static Object Clone(Object original)
		{
			Dictionary<object, object> map = new();
			if (original is ScriptableObject) map[original] = Activator.CreateInstance(original.GetType());
			else
				foreach (GameObject g in Tree((original as Component)?.gameObject ?? (GameObject)original))
				{
					GameObject n = new(g.name) { active = g.active };
					if (map.Count > 0) n.transform.SetParent((Transform)map[g.transform.p]);
					map[g] = n;
					map[g.transform] = n.transform;
					g.comps.Skip(1).ToList().ForEach(c => map[c] = Attach(n, c.GetType()));
				}
			foreach (var pair in map.ToList())
				foreach (FieldInfo f in pair.Key.GetType().GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
				{
					object v = f.GetValue(pair.Key);
					f.SetValue(pair.Value, v is Array a ? a.Clone() : v != null && map.ContainsKey(v) ? map[v] : v);
				}
			map.Values.OfType<Component>().ToList().ForEach(c => Send(c, "Awake"));
			return (Object)map[original];
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }
	public class Image : MonoBehaviour { public Color color = Color.white; public Sprite sprite; }
	public class Button : MonoBehaviour { public bool interactable = true; public ButtonClickedEvent onClick { get; } = new(); }
	/// <summary>
	/// Invoking with no listeners throws here; Unity does nothing.
	/// </summary>
	public class ButtonClickedEvent { Action listeners; public void AddListener(Action a) => listeners += a; public void Invoke() => listeners(); }
}

namespace UnityEngine.EventSystems
{
	public interface IDragHandler { void OnDrag(PointerEventData e); }
	public class PointerEventData { public Vector2 delta; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string name)
		{
			// The new scene is built at once; Unity finishes loading it in the next frame.
			Engine.scene.Where(g => !g.transform.p && !g.kept).ToList().ForEach(Object.Destroy);
			Engine.Scenes.GetValueOrDefault(name)?.Invoke();
		}
	}
}
