// Stand-in for Unity's camera, sprites, textures, animator, particles and audio: their state only, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main
		{
			get { return Engine.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float HalfWidth { get { return orthographicSize * aspect; } }

		/// <summary>
		/// Treats the camera as orthographic and unrotated, unlike Unity, which also applies a
		/// perspective projection and the camera's rotation.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * HalfWidth, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * HalfWidth) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		string layerName = "Default";
		Material mat;
		public string sortingLayerName { get { return layerName; } set { layerName = value; } }
		public int sortingLayerID
		{
			get { int i = Array.IndexOf(Host.SortingLayers, layerName); return i < 0 ? 0 : i; }
			set { layerName = value >= 0 && value < Host.SortingLayers.Length ? Host.SortingLayers[value] : "Default"; }
		}
		public Material material { get { return mat ?? (mat = new Material()); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Computed here at call time against the main camera's view box only, whereas Unity
		/// reports whether any camera rendered the object.
		/// </summary>
		public bool isVisible
		{
			get
			{
				var cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
				Bounds b = bounds;
				Vector3 lo = cam.ViewportToWorldPoint(Vector3.zero), hi = cam.ViewportToWorldPoint(Vector3.one);
				return b.max.x >= lo.x && b.min.x <= hi.x && b.max.y >= lo.y && b.min.y <= hi.y;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale;
				Vector2 size = sprite.rect.size / sprite.pixelsPerUnit, pivot = sprite.pivot / sprite.pixelsPerUnit;
				var center = transform.TransformPoint(new Vector3(size.x / 2 - pivot.x, size.y / 2 - pivot.y, 0));
				return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Both leave the texture unchanged here, unlike Unity, which copies screen pixels in and
		/// uploads them.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// Reads the size from a PNG header.
		public bool LoadImage(byte[] data)
		{
			// Only a PNG size is read and no pixels are loaded; a JPG, which Unity decodes,
			// returns false here.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class ParticleSystem : Component
	{
		public void Stop() { }
		public void Clear() { }
	}

	public enum AnimatorControllerParameterType { Bool = 4 }

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
	}

	// The controller the host describes: its layer names and parameters. Each layer starts in its state "Default".
	public class RuntimeAnimatorController : Object
	{
		public readonly List<string> layers = new List<string>();
		public readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
		internal readonly Dictionary<string, int> stateLayers = new Dictionary<string, int>();
		public RuntimeAnimatorController(params string[] layerNames) { layers.AddRange(layerNames.Length == 0 ? new[] { "Base Layer" } : layerNames); }
		public RuntimeAnimatorController Param(string paramName, AnimatorControllerParameterType type)
		{
			parameters.Add(new AnimatorControllerParameter { name = paramName, type = type });
			return this;
		}
		// The states a layer holds beside Default, so that Play with no layer finds the first layer holding the state.
		public RuntimeAnimatorController States(string layerName, params string[] stateNames)
		{
			foreach (var s in stateNames) stateLayers.TryAdd(s, layers.IndexOf(layerName));
			return this;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name || (name != null && name.EndsWith("." + state)); }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
		public float speed = 1f;
		string[] states;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		string[] States { get { return states ?? (states = runtimeAnimatorController.layers.Select(l => "Default").ToArray()); } }
		public AnimatorControllerParameter[] parameters { get { return runtimeAnimatorController.parameters.ToArray(); } }
		public int GetLayerIndex(string layerName) { return runtimeAnimatorController.layers.IndexOf(layerName); }
		/// <summary>
		/// Sets the state at once, so the next GetCurrentAnimatorStateInfo shows it, whereas Unity
		/// switches on the next update. An unknown state is set anyway, on layer 0 when no layer is
		/// given, where Unity ignores it with a warning.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { States[layer >= 0 ? layer : runtimeAnimatorController.stateLayers.GetValueOrDefault(stateName)] = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = States[layer] }; }

		T Get<T>(string name) { return values.TryGetValue(name, out var v) && v is T t ? t : default(T); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetInteger(string name, int value) { values[name] = value; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, panStereo;
		public bool loop;
		bool playing;
		float startedAt;
		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startedAt < clip.length); } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
	}
}
