// Stand-in for the Unity engine: the object tree (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour) with the permissive scene (missing children and components are made when asked for),
// Awake on activation, coroutines and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	string objectName = "";
	public virtual string name { get { return objectName; } set { objectName = value; } }

	public override string ToString() { return name + " (" + GetType().FullName + ")"; }

	// Copies the object with its children and components; fields are copied shallow, and references to
	// the original's own objects point to their copies.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// Any object other than a GameObject fails this cast, while Unity can also copy components
		// and assets.
		GameObject src = (GameObject)original;
		Dictionary<object, object> map = new Dictionary<object, object>();
		GameObject copy = Clone(src, null, map);
		foreach (KeyValuePair<object, object> pair in map.ToList())
			if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
		copy.name = src.name + "(Clone)";
		// The rotation argument is ignored here, while Unity applies it to the copy.
		copy.transform.position = position;
		Host.Changed(copy);
		return copy;
	}

	static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map) {
		GameObject go = new GameObject(src.name);
		go.activeSelf = src.activeSelf;
		if (parent != null) go.transform.SetParent(parent);
		go.transform.localPosition = src.transform.localPosition;
		map[src] = go;
		map[src.transform] = go.transform;
		foreach (Component c in src.components)
			if (!(c is Transform)) map[c] = go.Attach(c.GetType());
		foreach (Transform child in src.transform.children)
			Clone(child.gameObject, go.transform, map);
		return go;
	}

	static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
		for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
			bool engine = t.Assembly == typeof(Object).Assembly;
			if (t == typeof(MonoBehaviour)) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Script fields are copied if public and never if private, while Unity copies only
				// serializable fields, private [SerializeField] ones included, and gives the copy
				// its own arrays.
				if (!engine && !f.IsPublic) continue;
				object v = f.GetValue(from);
				object mapped;
				if (v != null && map.TryGetValue(v, out mapped)) v = mapped;
				f.SetValue(to, v);
			}
		}
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	public bool activeSelf { get; internal set; }
	internal bool wasActive;
	public Transform transform { get; private set; }

	public GameObject(string name) {
		this.name = name;
		activeSelf = true;
		transform = new Transform();
		transform.gameObject = this;
		components.Add(transform);
		Host.roots.Add(this);
	}

	public bool activeInHierarchy {
		get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive(bool value) {
		if (activeInHierarchy) wasActive = true;
		activeSelf = value;
		Host.Changed(this);
	}

	public static GameObject Find(string name) {
		foreach (GameObject root in Host.roots.ToList()) {
			GameObject found = FindActive(root, name);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject FindActive(GameObject go, string name) {
		if (!go.activeSelf) return null;
		// A name with a slash is compared whole here, where Unity's GameObject.Find reads it as a
		// path.
		if (go.name == name) return go;
		foreach (Transform child in go.transform.children) {
			GameObject found = FindActive(child.gameObject, name);
			if (found != null) return found;
		}
		return null;
	}

	internal Component Attach(Type type) {
		Component c = (Component)Activator.CreateInstance(type, true);
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

	// A script's null public fields are wired as the inspector would, then it awakes if the object is active.
	public Component AddComponent(Type type) {
		Component c = Attach(type);
		MonoBehaviour b = c as MonoBehaviour;
		if (b != null) {
			Host.Wire(b);
			if (activeInHierarchy && !b.awoken) {
				b.awoken = true;
				Host.Send(b, "Awake");
			}
		}
		return c;
	}

	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

	// The permissive scene: a concrete component the object lacks is added, as if it had been there
	// all along (so it has awoken if the object was ever active).
	public Component GetComponent(Type type) {
		foreach (Component c in components)
			if (type.IsInstanceOfType(c)) return c;
		if (type.IsAbstract) return null;
		Component added = AddComponent(type);
		MonoBehaviour b = added as MonoBehaviour;
		if (b != null && wasActive && !b.awoken) {
			b.awoken = true;
			Host.Send(b, "Awake");
		}
		return added;
	}

	public T GetComponentInChildren<T>() where T : Component {
		T found = Existing<T>(this).FirstOrDefault();
		// With none in the active tree, this adds the component to this object, where Unity
		// returns null.
		return found != null ? found : GetComponent<T>();
	}

	public T[] GetComponentsInChildren<T>() where T : Component { return Existing<T>(this).ToArray(); }

	static IEnumerable<T> Existing<T>(GameObject go) where T : Component {
		if (!go.activeInHierarchy) yield break;
		foreach (Component c in go.components)
			if (c is T) yield return (T)c;
		foreach (Transform child in go.transform.children.ToList())
			foreach (T c in Existing<T>(child.gameObject)) yield return c;
	}

	/// <summary>
	/// A method that no script has is skipped silently, where Unity logs an error.
	/// </summary>
	public void SendMessage(string methodName) {
		foreach (Component c in components.ToList())
			if (c is MonoBehaviour) Host.Send((MonoBehaviour)c, methodName);
	}

	public GameObject gameObject { get { return this; } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public Transform transform { get { return gameObject.transform; } }
	public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
	public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
	public Camera camera { get { return gameObject.GetComponent<Camera>(); } }

	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
}

public class Transform : Component {
	internal readonly List<Transform> children = new List<Transform>();
	Transform parentTransform;
	public Vector3 localPosition;

	internal Transform() { }

	public Vector3 position {
		// Parents only offset the position here, while Unity also applies their rotation and
		// scale.
		get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
	}

	// Setting the parent keeps the world position, as in Unity.
	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 world = position;
			SetParent(value);
			position = world;
			Host.Changed(gameObject);
		}
	}

	internal void SetParent(Transform value) {
		if (parentTransform == null) Host.roots.Remove(gameObject);
		else parentTransform.children.Remove(this);
		parentTransform = value;
		if (value == null) Host.roots.Add(gameObject);
		else value.children.Add(this);
	}

	public Transform FindChild(string name) { return Find(name); }

	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }

	// The permissive scene: a missing child is created.
	public Transform Find(string name) {
		// Unity walks a path like "a/b", but here it is matched as one name.
		foreach (Transform child in children)
			if (child.name == name) return child;
		GameObject go = new GameObject(name);
		go.transform.SetParent(this);
		Host.Changed(go);
		return go.transform;
	}
}

public class Behaviour : Component {
	/// <summary>
	/// Changing this field sends no OnEnable or OnDisable, unlike Unity.
	/// </summary>
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;

	public Coroutine StartCoroutine(IEnumerator routine) {
		Coroutine c = new Coroutine(this, routine);
		Host.coroutines.Add(c);
		c.Step();
		return c;
	}
}

// A running coroutine: it resumes on the frame after each yield (null, a WWW or anything else);
// a yielded IEnumerator runs nested.
public sealed class Coroutine {
	internal readonly MonoBehaviour owner;
	readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal int frame;

	internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
		this.owner = owner;
		stack.Push(routine);
	}

	internal void Step() {
		frame = Host.frame;
		while (stack.Count > 0) {
			bool more;
			try {
				more = stack.Peek().MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				break;
			}
			if (!more) { stack.Pop(); continue; }
			IEnumerator nested = stack.Peek().Current as IEnumerator;
			// Unity would hold the coroutine until a yielded WWW is done or a timed wait elapses,
			// but here any yield resumes on the next frame.
			if (nested == null) return;
			stack.Push(nested);
		}
		Host.coroutines.Remove(this);
	}
}
}
