// Stand-in for the Unity player's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): lifecycle messages, activation, coroutines, Instantiate and Destroy.
// It is not Unity: it holds only what the game's scripts and the start program call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		string objectName;
		internal bool destroyed;
		internal bool keepOnClear;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull (Object o) {
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o) {
			return !IsNull (o);
		}

		public static bool operator == (Object a, Object b) {
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		public override string ToString () {
			return name;
		}

		/// <summary>
		/// Clones the original's whole hierarchy with its serialized fields and returns the clone's
		/// counterpart of the original.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = GameObjectOf (original);
			var map = new Dictionary<Object, Object> ();
			GameObject copy = GameObject.CloneTree (source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList ()) {
				if (pair.Key is Component from) {
					CopySerialized (from, (Component)pair.Value, map);
				}
			}
			// Unity names a clone with "(Clone)" right after the original's name, as
			// "Cube(Clone)", but this stub puts a space before it.
			copy.name = source.name + " (Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			copy.SetActive (source.activeSelf);
			return (T)map [original];
		}

		static GameObject GameObjectOf (Object o) {
			return o as GameObject ?? ((Component)o).gameObject;
		}

		static void CopySerialized (Component from, Component to, Dictionary<Object, Object> map) {
			for (Type type = from.GetType (); type != typeof (Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = field.IsPublic || field.IsDefined (typeof (SerializeField), false);
					if (serialized && !field.IsInitOnly && !typeof (Delegate).IsAssignableFrom (field.FieldType)) {
						// A serialized field that holds a List, a Dictionary or another class
						// instance is copied here as a reference, so the clone shares that object
						// with the original. Unity copies serializable lists and classes by value
						// and does not copy types it cannot serialize. Here only arrays get a
						// fresh copy, with the Object references inside them remapped to the
						// clone's counterparts.
						field.SetValue (to, Remap (field.GetValue (from), map));
					}
				}
			}
			if (from is Behaviour b) {
				((Behaviour)to).enabledSelf = b.enabledSelf;
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			if (value is Object o) {
				return !ReferenceEquals (o, null) && map.TryGetValue (o, out Object inside) ? inside : o;
			}
			if (value is Array array) {
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue (Remap (array.GetValue (i), map), i);
				}
				return copy;
			}
			return value;
		}

		/// <summary>
		/// The object goes at the end of the frame.
		/// </summary>
		public static void Destroy (Object o) {
			if (o) {
				Player.destroyQueue.Add (o);
			}
		}

		public static void DontDestroyOnLoad (Object o) {
			GameObjectOf (o).transform.root.gameObject.keepOnClear = true;
		}
	}

	public sealed class GameObject : Object {

		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public Transform transform { get; private set; }
		/// <summary>
		/// This field takes any int. Unity's layer property takes only 0 to 31 and logs an error
		/// for any other value.
		/// </summary>
		public int layer;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Player.objects.Add (this);
		}

		void Attach (Component c) {
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour mb) {
				Player.behaviours.Add (mb);
			}
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active != value) {
				bool was = activeInHierarchy;
				active = value;
				Changed (was);
			}
		}

		/// <summary>
		/// Sends OnEnable or OnDisable (and Awake the first time) after activeInHierarchy may have
		/// changed.
		/// </summary>
		internal void Changed (bool was) {
			if (!was && activeInHierarchy) {
				Activate ();
			} else if (was && !activeInHierarchy) {
				Deactivate ();
			}
		}

		void Activate () {
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour mb && activeInHierarchy) {
					mb.Wake ();
				}
			}
			// Each child is checked when it is reached: an Awake above may have turned it off.
			foreach (Transform child in transform.children.ToArray ()) {
				if (child.gameObject.activeInHierarchy) {
					child.gameObject.Activate ();
				}
			}
		}

		void Deactivate () {
			foreach (Component c in components) {
				if (c is MonoBehaviour mb) {
					mb.StopAllCoroutines ();
					mb.Sleep ();
				}
			}
			foreach (Transform child in transform.children.ToArray ()) {
				if (child.gameObject.activeSelf) {
					child.gameObject.Deactivate ();
				}
			}
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			// As in Unity, the base MonoBehaviour is no component of its own.
			if (type == typeof (MonoBehaviour)) {
				Debug.LogError ("AddComponent asking for invalid type " + type.Name);
				return null;
			}
			foreach (RequireComponent required in type.GetCustomAttributes (typeof (RequireComponent), true)) {
				if (GetComponent (required.type) == null) {
					AddComponent (required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance (type);
			Attach (c);
			if (c is MonoBehaviour mb && activeInHierarchy) {
				mb.Wake ();
			}
			return c;
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault (c => type.IsInstanceOfType (c));
		}

		public T GetComponent<T> () {
			return (T)(object)GetComponent (typeof (T));
		}

		/// <summary>
		/// This object and its descendants that are active in the hierarchy, parents first.
		/// </summary>
		public T[] GetComponentsInChildren<T> () {
			var found = new List<T> ();
			Collect (found);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found) {
			if (activeInHierarchy) {
				found.AddRange (components.OfType<T> ());
				foreach (Transform child in transform.children) {
					child.gameObject.Collect (found);
				}
			}
		}

		/// <summary>
		/// Calls the named method, private ones too, on every script of this object; a method with
		/// one parameter gets the value.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			bool received = false;
			// In this stub every script gets the message whether or not its object is active.
			// Unity sends no message to an inactive object.
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour> ().ToArray ()) {
				MethodInfo method = MonoBehaviour.Find (mb.GetType (), methodName, 0) ?? MonoBehaviour.Find (mb.GetType (), methodName, 1);
				if (method != null) {
					received = true;
					mb.Invoke (method, method.GetParameters ().Length == 0 ? null : new [] { value });
				}
			}
			if (!received) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map) {
			var copy = new GameObject (source.name);
			copy.active = false;
			copy.layer = source.layer;
			copy.keepOnClear = false;
			map [source] = copy;
			map [source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component clone = (Component)Activator.CreateInstance (c.GetType ());
					copy.Attach (clone);
					map [c] = clone;
				}
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CloneTree (child.gameObject, map);
				childCopy.transform.Reparent (copy.transform);
				childCopy.active = child.gameObject.activeSelf;
			}
			return copy;
		}

		/// <summary>
		/// Tears this object and its children down now, with OnDisable and OnDestroy.
		/// </summary>
		internal void DestroyNow () {
			if (destroyed) {
				return;
			}
			bool was = activeInHierarchy;
			transform.Reparent (null);
			if (was) {
				Deactivate ();
			}
			DestroyTree ();
		}

		void DestroyTree () {
			foreach (Transform child in transform.children.ToArray ()) {
				child.gameObject.DestroyTree ();
			}
			foreach (Component c in components) {
				if (c is MonoBehaviour mb && mb.awoken) {
					mb.Invoke (MonoBehaviour.Find (mb.GetType (), "OnDestroy", 0), null);
				}
				c.destroyed = true;
			}
			destroyed = true;
			Player.objects.Remove (this);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponentsInChildren<T> () {
			return gameObject.GetComponentsInChildren<T> ();
		}
	}

	public class Behaviour : Component {

		internal bool enabledSelf = true;

		public bool enabled {
			get { return enabledSelf; }
			set {
				if (enabledSelf != value) {
					enabledSelf = value;
					if (this is MonoBehaviour mb && gameObject.activeInHierarchy) {
						if (value) {
							mb.Wake ();
						} else {
							mb.Sleep ();
						}
					}
				}
			}
		}

		public bool isActiveAndEnabled {
			get { return enabledSelf && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

		internal bool awoken, on, started;

		/// <summary>
		/// The most derived method of that name and parameter count, private ones included.
		/// </summary>
		internal static MethodInfo Find (Type type, string name, int parameters) {
			if (!methods.TryGetValue ((type, name, parameters), out MethodInfo found)) {
				for (Type t = type; found == null && t != typeof (MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == parameters);
				}
				methods [(type, name, parameters)] = found;
			}
			return found;
		}

		/// <summary>
		/// Runs a message; like the player, an exception is logged and the frame goes on.
		/// </summary>
		internal void Invoke (MethodInfo method, object[] args) {
			if (method != null) {
				try {
					method.Invoke (this, args);
				} catch (TargetInvocationException e) {
					Debug.LogException (e.InnerException);
				}
			}
		}

		internal void Message (string name) {
			Invoke (Find (GetType (), name, 0), null);
		}

		internal void Wake () {
			if (!awoken) {
				awoken = true;
				Message ("Awake");
			}
			if (enabledSelf && !on && gameObject.activeInHierarchy) {
				on = true;
				Message ("OnEnable");
			}
		}

		internal void Sleep () {
			if (on) {
				on = false;
				Message ("OnDisable");
			}
		}

		/// <summary>
		/// Runs the routine to its first yield now; the player resumes it in later frames.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine (this, routine);
			Player.coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		public void StopAllCoroutines () {
			foreach (Coroutine c in Player.coroutines) {
				if (c.owner == this) {
					c.done = true;
				}
			}
		}
	}

	public class Transform : Component {

		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				Reparent (value);
				position = p;
				rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3 (Div (s.x, ps.x), Div (s.y, ps.y), Div (s.z, ps.z));
				gameObject.Changed (was);
			}
		}

		internal void Reparent (Transform value) {
			parentTransform?.children.Remove (this);
			parentTransform = value;
			value?.children.Add (this);
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws a UnityException.
			return children [index];
		}

		public Vector3 position {
			get { return parentTransform != null ? parentTransform.TransformPoint (localPosition) : localPosition; }
			set { localPosition = parentTransform != null ? parentTransform.InverseTransformPoint (value) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform != null ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform != null ? Quaternion.Inverse (parentTransform.rotation) * value : value; }
		}

		public Vector3 lossyScale {
			get { return parentTransform != null ? Vector3.Scale (parentTransform.lossyScale, localScale) : localScale; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public void Rotate (float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler (x, y, z);
		}

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 p = localPosition + localRotation * Vector3.Scale (localScale, point);
			return parentTransform != null ? parentTransform.TransformPoint (p) : p;
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 p = parentTransform != null ? parentTransform.InverseTransformPoint (point) : point;
			Vector3 d = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (Div (d.x, localScale.x), Div (d.y, localScale.y), Div (d.z, localScale.z));
		}

		static float Div (float a, float b) {
			return b == 0 ? 0 : a / b;
		}
	}
}
