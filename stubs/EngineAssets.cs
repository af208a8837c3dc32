// Stand-in for the game engine (UnityEngine): camera, colliders, renderers, materials, textures, sprites, text meshes, audio, canvas.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Camera : Behaviour
	{

	}

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Bounds bounds
		{
			get
			{
				// This stub computes bounds whatever the enabled flag. Unity returns an empty
				// bounding box for a disabled collider or an inactive game object.
				Transform t = transform;
				Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
				Quaternion r = t.rotation;
				Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
				Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.TransformPoint(center), ext * 2f);
			}
		}
	}

	public partial class Renderer : Component
	{
		Material[] _materials = new Material[0];
		[NonSerialized] MaterialPropertyBlock _block;

		public Material sharedMaterial
		{
			get => _materials.Length > 0 ? _materials[0] : null;
			set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
		}
		public void SetPropertyBlock(MaterialPropertyBlock properties) => _block = properties?.Copy();
	}

	public partial class MeshRenderer : Renderer { }

	public sealed partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// An unknown name creates and caches a new Shader here, whereas Unity's Shader.Find
			// returns null for a shader it cannot find.
			if (!_shaders.TryGetValue(name, out Shader s)) _shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; _props["_Color"] = Color.white; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_props = new Dictionary<string, object>(source._props);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => _props[name] = value;
		public Color GetColor(string name) => _props.TryGetValue(name, out object v) && v is Color c ? c : default;
	}

	public sealed partial class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		public void SetColor(string name, Color value) => _props[name] = value;
		internal MaterialPropertyBlock Copy() { var b = new MaterialPropertyBlock(); b.CopyFrom(this); return b; }
		internal void CopyFrom(MaterialPropertyBlock o)
		{
			_props.Clear();
			if (o != null) foreach (var p in o._props) _props[p.Key] = p.Value;
		}
	}

	public partial class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
			=> new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
	}

	public sealed partial class TextAsset : Object
	{
		public byte[] bytes { get; }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
	}

	public sealed partial class Font : Object { }

	public sealed partial class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public sealed partial class AudioClip : Object
	{
		public float length { get; }
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed partial class AudioSource : Behaviour
	{
		[NonSerialized] bool _playing;
		[NonSerialized] float _time, _oneShot;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public void Play()
		{
			if (clip == null) return;
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			_playing = true;
			_time = 0;
		}
		public void Stop() { _playing = false; _time = _oneShot = 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			// This stub ignores volumeScale and only records how long the clip lasts at the
			// current pitch, while Unity actually plays the clip at the scaled volume.
			if (clip != null && isActiveAndEnabled && pitch != 0) _oneShot = Math.Max(_oneShot, clip.length / Math.Abs(pitch));
		}
		internal void Tick(float dt)
		{
			if (_oneShot > 0) _oneShot = Math.Max(0, _oneShot - dt);
			if (!_playing || clip == null) return;
			_time += dt * pitch;
			if (_time < clip.length) return;
			if (loop && clip.length > 0) _time %= clip.length;
			else { _playing = false; _time = 0; }
		}
	}

	public sealed partial class Canvas : Behaviour { }

}
