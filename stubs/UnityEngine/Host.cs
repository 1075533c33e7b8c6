// Stand-in for the Unity engine: the hooks the console player drives it with (frames, taps, drags,
// keys) and the message dispatch Unity does for the scripts (Awake, Start, Update, OnGUI, mouse messages),
// plus the inspector wiring of a new script's fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Host {
	public static string DeviceFolder;
	internal static readonly List<GameObject> roots = new List<GameObject>();
	internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
	internal static int frame;
	static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
	static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

	// The scene's root objects in creation order.
	public static List<GameObject> Roots { get { return roots; } }

	public static TouchScreenKeyboard Keyboard { get { return TouchScreenKeyboard.one; } }

	// One frame of 1/30 s: pending Start calls, due coroutines, Update, then OnGUI.
	public static void Frame() {
		frame++;
		Time.deltaTime = 1f / 30f;
		Time.time = frame / 30f;
		Input.keysDown = keysPressed;
		keysPressed = new HashSet<KeyCode>();
		foreach (MonoBehaviour b in Running())
			if (!b.started && b.enabled && b.gameObject.activeInHierarchy) {
				b.started = true;
				Send(b, "Start");
			}
		foreach (Coroutine c in coroutines.ToList())
			if (c.frame < frame && coroutines.Contains(c)) c.Step();
		foreach (string message in new[] { "Update", "OnGUI" })
			foreach (MonoBehaviour b in Running())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
		Input.keysDown.Clear();
	}

	public static void Click(GameObject go) {
		Mouse(go, "OnMouseDown");
		Mouse(go, "OnMouseUp");
	}

	public static void Drag(GameObject go, float dy) {
		Mouse(go, "OnMouseDown");
		Vector3 p = Input.mousePosition;
		Input.mousePosition = new Vector3(p.x, p.y + dy, p.z);
		Mouse(go, "OnMouseDrag");
		Mouse(go, "OnMouseUp");
	}

	public static void PressKey(KeyCode key) { keysPressed.Add(key); }

	public static T Peek<T>(GameObject go) where T : Component {
		return go.components.OfType<T>().FirstOrDefault();
	}

	static void Mouse(GameObject go, string message) {
		foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			if (b.enabled) Send(b, message);
	}

	// The behaviours of the active objects in the tree.
	static List<MonoBehaviour> Running() {
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		foreach (GameObject root in roots.ToList()) Collect(root, list);
		return list;
	}

	static void Collect(GameObject go, List<MonoBehaviour> list) {
		if (!go.activeSelf) return;
		list.AddRange(go.components.OfType<MonoBehaviour>());
		foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
	}

	// Calls the method of that name (any access, no parameters) if the script has one; an exception is
	// logged and the game goes on, as in Unity.
	internal static void Send(MonoBehaviour b, string name) {
		string key = b.GetType().FullName + "." + name;
		MethodInfo m;
		if (!methods.TryGetValue(key, out m)) {
			for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[key] = m;
		}
		if (m == null) return;
		try {
			m.Invoke(b, null);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine(e.InnerException);
		}
	}

	// After an object's activation or move: awake what became active, stop coroutines of what did not.
	internal static void Changed(GameObject go) {
		if (go.activeInHierarchy) AwakeTree(go);
		else coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
	}

	static void AwakeTree(GameObject go) {
		foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
			if (!go.activeInHierarchy) return;
			if (b.awoken) continue;
			b.awoken = true;
			Send(b, "Awake");
		}
		foreach (Transform child in go.transform.children.ToList())
			if (child.gameObject.activeInHierarchy) AwakeTree(child.gameObject);
	}

	// The inspector's part: a null public field gets a child object of the field's name holding the
	// component (or the child itself for a GameObject, a template outside the tree for a "prefab" field),
	// a new material, or an array of one such element.
	internal static void Wire(MonoBehaviour b) {
		foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.GetValue(b) != null) continue;
			object value;
			if (f.FieldType.IsArray) {
				object element = Make(b, f.FieldType.GetElementType(), f.Name);
				if (element == null) continue;
				Array array = Array.CreateInstance(f.FieldType.GetElementType(), 1);
				array.SetValue(element, 0);
				value = array;
			} else {
				value = Make(b, f.FieldType, f.Name);
			}
			if (value != null) f.SetValue(b, value);
		}
	}

	static object Make(MonoBehaviour b, Type type, string name) {
		if (type == typeof(Material)) return new Material { name = name };
		if (type == typeof(GameObject) && name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase)) {
			GameObject template = new GameObject(name);
			roots.Remove(template);
			return template;
		}
		if (type == typeof(GameObject)) return b.transform.Find(name).gameObject;
		if (typeof(Component).IsAssignableFrom(type)) return b.transform.Find(name).GetComponent(type);
		return null;
	}
}
}
