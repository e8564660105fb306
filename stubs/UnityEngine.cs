// Stand-in for the Unity engine: a scene of GameObjects, their components and the frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Bounds {
		public Vector3 min, max;
		public Bounds(Vector3 center, Vector3 size) { min = center - size / 2; max = center + size / 2; }
		public bool Contains(Vector3 p) { return Intersects(new Bounds(p, Vector3.zero)); }
		public bool Intersects(Bounds b) {
			return min.x <= b.max.x && b.min.x <= max.x && min.y <= b.max.y && b.min.y <= max.y && min.z <= b.max.z && b.min.z <= max.z;
		}
	}

	public class Object {
		public string name;
		public static void Destroy(Object o) { Engine.doomed.Add(o); }
		public static T FindObjectOfType<T>() { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() {
			return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
		/// <summary>
		/// Copies only names, local positions, angles and children, unlike Unity, which clones the
		/// components too.
		/// </summary>
		public static Object Instantiate(Object original) { return Copy((GameObject)original, null); }
		static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			foreach(Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public List<Component> components = new List<Component>();
		public Transform transform;
		bool active = true;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			// Awake waits for the next Engine.Frame here, unlike Unity, which calls Awake inside
			// AddComponent on an active object.
			if(c is MonoBehaviour) {
				Engine.fresh.Add((MonoBehaviour)c);
			}
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		Transform _parent;
		public List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles;
		public Transform parent {
			get { return _parent; }
			set {
				if(_parent != null) _parent.children.Remove(this);
				_parent = value;
				if(value != null) value.children.Add(this);
			}
		}
		public Vector3 position {
			// Adds parent positions only, unlike Unity, which also applies parent rotation and
			// scale.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		/// <summary>
		/// Sums angles component by component, unlike Unity, which composes rotations.
		/// </summary>
		Vector3 eulerAngles { get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; } }
		public Vector3 forward {
			get {
				Vector3 a = eulerAngles * (float)(Math.PI / 180);
				return new Vector3((float)(Math.Sin(a.y) * Math.Cos(a.x)), (float)-Math.Sin(a.x), (float)(Math.Cos(a.y) * Math.Cos(a.x)));
			}
		}
		public Transform FindChild(string name) { return children.Find(c => c.gameObject.name == name); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Returns nothing here, unlike Unity, which returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Run(routine); }
	}
	public abstract class Collider : Component {
		public bool enabled = true;
		public abstract Bounds bounds { get; }
	}
	public class BoxCollider : Collider {
		public Vector3 center, size;
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}
	public class Rigidbody : Component { public bool useGravity = true; }

	public static class Network { public static bool isClient; }
	public enum RPCMode { Server }
	public enum NetworkStateSynchronization { ReliableDeltaCompressed }
	public class NetworkView : Behaviour {
		public NetworkStateSynchronization stateSynchronization;
		// One process plays both sides, so the call runs here at once.
		public void RPC(string name, RPCMode mode, params object[] args) {
			foreach(MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				Engine.Send(script, name, args);
			}
		}
	}

	/// <summary>
	/// Prints to standard output, which the tests capture, whereas Unity writes to its console and
	/// log.
	/// </summary>
	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }
	public static class Time { public static float time, deltaTime; }
	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public static class Resources {
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>
		/// A missing path throws KeyNotFoundException here, where Unity's Resources.Load returns
		/// null.
		/// </summary>
		public static Object Load(string path) { return assets[path]; }
	}

	public class SerializeField : Attribute {}
	public class RPC : Attribute {}
	public class ContextMenu : Attribute { public ContextMenu(string name) {} }
	public class RequireComponent : Attribute { public RequireComponent(Type type) {} }

	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		internal static List<Object> doomed = new List<Object>();
		static List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static void Reset() {
			scene.Clear(); fresh.Clear(); doomed.Clear(); routines.Clear(); touching.Clear();
			Time.time = 0;
			Network.isClient = false;
		}

		internal static object Send(object script, string method, params object[] args) {
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(script, args);
		}

		internal static void Run(IEnumerator routine) {
			if(routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add(new KeyValuePair<IEnumerator, float>(routine, wait == null ? 0 : Time.time + wait.seconds));
			}
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			while(fresh.Count > 0) {
				MonoBehaviour[] started = fresh.ToArray();
				fresh.Clear();
				foreach(MonoBehaviour b in started) Send(b, "Awake");
				foreach(MonoBehaviour b in started) {
					IEnumerator routine = Send(b, "Start") as IEnumerator;
					if(routine != null) Run(routine);
				}
			}
			foreach(MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				if(b.enabled) Send(b, "Update");
			}
			var resumed = routines.ToArray();
			routines.Clear();
			foreach(var r in resumed) {
				if(Time.time >= r.Value) Run(r.Key); else routines.Add(r);
			}
			// Any pair of enabled colliders whose axis-aligned bounds newly overlap gets
			// OnTriggerEnter on both sides, with no Rigidbody or isTrigger needed, unlike Unity.
			Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			for(int i = 0; i < colliders.Length; i++) {
				for(int j = i + 1; j < colliders.Length; j++) {
					var pair = Tuple.Create(colliders[i], colliders[j]);
					if(!colliders[i].bounds.Intersects(colliders[j].bounds)) {
						touching.Remove(pair);
					} else if(touching.Add(pair)) {
						Contact(colliders[i], colliders[j]);
						Contact(colliders[j], colliders[i]);
					}
				}
			}
			foreach(Object o in doomed) {
				if(o is Component) ((Component)o).gameObject.components.Remove((Component)o);
				else scene.RemoveAll(g => Within(g.transform, ((GameObject)o).transform));
			}
			doomed.Clear();
		}

		static void Contact(Collider self, Collider other) {
			foreach(MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				Send(script, "OnTriggerEnter", other);
			}
		}

		static bool Within(Transform t, Transform root) { return t != null && (t == root || Within(t.parent, root)); }
	}
}
