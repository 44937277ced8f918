// Stand-in for the Unity engine, written from how this game's scripts call it:
// objects, components, the hierarchy and the scene, as the scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate here casts to GameObject, so passing a component throws, where Unity clones the
	/// component's whole object and returns the copied component.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool Alive => !destroyed;

		public static Object Instantiate(Object original)
		{
			GameObject clone = ((GameObject)original).Clone();
			clone.name += "(Clone)";
			clone.Enter();
			return clone;
		}

		/// <summary>
		/// Destroy here acts at once and takes the whole GameObject, calling neither OnDisable nor
		/// OnDestroy. Unity destroys only a component when given one, defers the destruction to the
		/// end of the frame, and calls both messages.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent?.children.Remove(gameObject.transform);
			gameObject.Leave(true);
		}

		public static implicit operator bool(Object obj) => (object)obj != null && obj.Alive;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !(bool)a && !(bool)b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object obj && this == obj;
		public override int GetHashCode() => base.GetHashCode();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool Alive => !destroyed && gameObject.Alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		// Awake and OnEnable, when the component comes alive on an active object
		internal virtual void Wake() { }

		// a copy for Instantiate: public fields copied, lists into new lists
		internal Component Copy()
		{
			Component copy = (Component)Activator.CreateInstance(GetType(), true);
			// Only public fields are copied, lists get new lists, and other references stay
			// shared. Unity also copies serialized private fields and points references inside the
			// cloned hierarchy at the clones.
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				object value = field.GetValue(this);
				if (value is IList && value.GetType().IsGenericType) {
					value = Activator.CreateInstance(value.GetType(), value);
				}
				field.SetValue(copy, value);
			}
			return copy;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started;

		internal override void Wake()
		{
			if (!awoken) {
				awoken = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		// a message found by name, private or public, declared here or in a base class
		internal void Call(string message)
		{
			if (!methods.TryGetValue((GetType(), message), out MethodInfo method)) {
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
					method = type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(GetType(), message)] = method;
			}
			try {
				method?.Invoke(this, null);
			} catch (TargetInvocationException e) { // as in Unity, logged and the frame goes on
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		public int layer;
		public string tag;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			this.inScene = inScene;
			if (inScene) {
				scene.Add(this);
			}
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool Live => inScene && !destroyed && activeInHierarchy;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (Live) {
				component.Wake();
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Subtree(true).SelectMany(o => o.components.OfType<T>()).ToArray();

		// this object and its descendants, depth first
		internal IEnumerable<GameObject> Subtree(bool activeOnly)
		{
			if (activeOnly && !activeSelf) {
				yield break;
			}
			yield return this;
			foreach (Transform child in transform.children.ToList()) {
				foreach (GameObject descendant in child.gameObject.Subtree(activeOnly)) {
					yield return descendant;
				}
			}
		}

		/// <summary>
		/// Deactivating never calls OnDisable here, unlike Unity, and reactivating calls OnEnable
		/// again through Wake.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf == value) {
				return;
			}
			activeSelf = value;
			if (Live) {
				WakeAll();
			}
		}

		public void SendMessage(string message)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				behaviour.Call(message);
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			return scene.FirstOrDefault(o => o.activeInHierarchy && o.Matches(path, path.Length - 1));
		}

		bool Matches(string[] path, int i) => name == path[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.Matches(path, i - 1));

		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name, false) { layer = layer, tag = tag, activeSelf = activeSelf };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			foreach (Component component in components.Where(c => c != transform)) {
				Component clone = component.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children) {
				Transform childCopy = child.gameObject.Clone().transform;
				childCopy.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		// into the scene, with Awake and OnEnable for what is active
		internal void Enter()
		{
			foreach (GameObject o in Subtree(false)) {
				o.inScene = true;
				scene.Add(o);
			}
			if (Live) {
				WakeAll();
			}
		}

		void WakeAll()
		{
			foreach (GameObject o in Subtree(true).ToList()) {
				foreach (Component component in o.components.ToList()) {
					component.Wake();
				}
			}
		}

		// out of the scene: destroyed, or kept aside as a prefab
		internal void Leave(bool destroy)
		{
			foreach (GameObject o in Subtree(false).ToList()) {
				o.inScene = false;
				o.destroyed = destroy;
				scene.Remove(o);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// World position is only the sum of the local positions up the chain, with the parent's
		/// rotation and scale ignored, unlike Unity's Transform.
		/// </summary>
		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform FindChild(string path)
		{
			Transform found = this;
			foreach (string name in path.Split('/')) {
				found = found.children.FirstOrDefault(c => c.name == name);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 point)
		{
			Vector3 d = point - position;
			rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0f);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) => prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;

		// the host's prefab: taken out of the scene, loaded by its path
		public static void Register(string path, GameObject prefab)
		{
			prefab.Leave(false);
			prefabs[path] = prefab;
		}

		internal static void Clear() => prefabs.Clear();
	}

	// The engine's loop, run by the host: one frame at a time, and a clean scene for a new game.
	public static class EngineLoop
	{
		static IEnumerable<MonoBehaviour> Behaviours() => GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		public static void Frame(float length)
		{
			Input.NextFrame();
			Time.deltaTime = length * Time.timeScale;
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour behaviour in fresh) {
					behaviour.started = true;
					if (behaviour.gameObject.Live) {
						behaviour.Call("Start");
					}
				}
			}
			foreach (string message in new[] { "Update", "LateUpdate" }) {
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
					if (behaviour.gameObject.Live) {
						behaviour.Call(message);
					}
				}
			}
		}

		public static void Clear()
		{
			foreach (GameObject root in GameObject.scene.Where(o => o.transform.parent == null).ToList()) {
				Object.Destroy(root);
			}
			Resources.Clear();
			Time.timeScale = 1f;
			Input.Clear();
			Application.quitCalled = false;
		}
	}
}
