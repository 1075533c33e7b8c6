// Stand-in for the Unity engine: value types and the static services (time, input, screen,
// application, device info, log, on-screen keyboard, social, random, math).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
}

public struct Quaternion {
	public static Quaternion identity { get { return new Quaternion(); } }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1f) { }
}

public static class Mathf {
	public static int Min(int a, int b) { return Math.Min(a, b); }
	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
}

public static class Random {
	// Seeded, so that the same commands give the same game.
	static readonly System.Random random = new System.Random(0);
	public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
}

// The simulated clock, advanced by Host.Frame.
public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
}

public enum KeyCode { Escape = 27 }

public static class Input {
	internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	public static Vector3 mousePosition { get; internal set; }
	public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
}

public static class Screen {
	public static int width { get { return 640; } }
	public static int height { get { return 1136; } }
	public static int sleepTimeout { get; set; }
}

public static class Application {
	// This is the device build, not the editor.
	public static bool isEditor { get { return false; } }
	public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
}

public static class SystemInfo {
	// A GUID made on first use and kept in the device folder.
	public static string deviceUniqueIdentifier {
		get {
			string file = Path.Combine(Host.DeviceFolder, "device-id");
			if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			return File.ReadAllText(file).Trim();
		}
	}
	public static string deviceModel { get { return "Stand-in phone"; } }
	public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	public static string processorType { get { return "ARMv7 (stand-in)"; } }
}

public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
	public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
	public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
}

public enum TouchScreenKeyboardType { Default }

// The one on-screen keyboard; the player types into it and presses its done key.
public class TouchScreenKeyboard {
	internal static TouchScreenKeyboard one;
	public static bool hideInput;
	public string text = "";
	public bool done;
	bool isActive;

	public bool active {
		get { return isActive; }
		set { isActive = value; if (value) done = false; }
	}

	public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) {
		if (one == null) one = new TouchScreenKeyboard();
		one.text = text;
		one.active = true;
		return one;
	}
}

// No social platform here: the local user's calls succeed at once.
public static class Social {
	public class LocalUser {
		public void LoadFriends(Action<bool> callback) { callback(true); }
	}

	public static readonly LocalUser localUser = new LocalUser();

	public static void ReportScore(long score, string board, Action<bool> callback) {
		Console.WriteLine("social: score " + score + " reported to " + board);
		callback(true);
	}

	public static void ShowLeaderboardUI() { Console.WriteLine("social: leaderboard shown"); }
}
}
