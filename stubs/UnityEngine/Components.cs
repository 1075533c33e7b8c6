// Stand-in for the Unity engine: the built-in components and assets the scripts use (renderers,
// collider, camera, text mesh, material, textures, text asset, skin, audio). Nothing is drawn.
using System;

namespace UnityEngine {

public class Renderer : Component {
	public bool enabled = true;
	Material shared = new Material();
	bool instanced;

	// Like Unity, the first read of `material` gives this renderer its own copy of the shared material.
	public Material material {
		get {
			if (!instanced) shared = shared == null ? new Material() : new Material(shared);
			instanced = true;
			return shared;
		}
		set { shared = value; instanced = true; }
	}

	public Material sharedMaterial {
		get { return shared; }
		set { shared = value; instanced = false; }
	}
}

public class MeshRenderer : Renderer { }

public class Collider : Component {
	public bool enabled = true;
}

public class Camera : Behaviour {
	public float orthographicSize = 5f;
}

public class TextMesh : Component {
	public string text = "";
}

public class Material : Object {
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Texture2D mainTexture;
	Vector2 offset, scale = new Vector2(1f, 1f);

	public Material() { }
	internal Material(Material source) {
		name = source.name;
		color = source.color;
		mainTexture = source.mainTexture;
		offset = source.offset;
		scale = source.scale;
	}

	public void SetTextureOffset(string propertyName, Vector2 value) { offset = value; }
	public void SetTextureScale(string propertyName, Vector2 value) { scale = value; }
}

public class Texture2D : Object {
	public int width { get; private set; }
	public int height { get; private set; }

	public Texture2D(int width, int height) {
		this.width = width;
		this.height = height;
	}

	// The size comes from the PNG header; other data gives Unity's 8x8 "missing" picture.
	internal Texture2D(byte[] data) {
		width = height = 8;
		if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
		}
	}
}

public class TextAsset : Object {
	public string text { get; private set; }
	public TextAsset(string text) { this.text = text; }
}

public class GUISkin : Object { }

public class AudioClip : Object { }

public static class Resources {
	// No asset files here: a placeholder clip named after the path.
	public static Object Load(string path, Type systemTypeInstance) {
		return new AudioClip { name = path };
	}
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public float volume = 1f;
	public bool isPlaying { get; private set; }

	public void Play() {
		isPlaying = true;
		Console.WriteLine("sound: play " + clip.name + (loop ? " (loop)" : ""));
	}

	public void Stop() {
		isPlaying = false;
		Console.WriteLine("sound: stop " + clip.name);
	}
}
}
