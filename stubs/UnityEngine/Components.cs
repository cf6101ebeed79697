// Stand-in for the Unity engine (UnityEngine): cameras, renderers, colliders, assets, input, time and
// PlayerPrefs. Nothing is drawn: a camera only maps points between the world and the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>A perspective camera looking along its transform's forward axis.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, farClipPlane = 1000;

		public static Camera main
		{
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c && c.enabled); }
		}

		float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = (2 * p.x / Screen.width - 1) * Tan * Aspect, y = (2 * p.y / Screen.height - 1) * Tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		/// <summary>Pixels, with z the distance along the view.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((v.x / (v.z * Tan * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * Tan) + 1) / 2 * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>The material as it is, which other renderers may share.</summary>
		public Material sharedMaterial;
		bool ownMaterial;

		/// <summary>As in Unity, the first read gives this renderer its own copy of its shared material; an
		/// assigned material is used as it is.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial) sharedMaterial = new Material { name = sharedMaterial.name, mainTexture = sharedMaterial.mainTexture };
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}

		/// <summary>Enabled, and its object's position is inside the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || !cam) return false;
				Vector3 p = cam.WorldToScreenPoint(transform.position);
				return p.z > 0 && p.z < cam.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
			}
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public readonly string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class AnimationClip : Object { }

	public class Animation : Behaviour
	{
		public void Play(string animation) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box around the object's position: its rotation and scale are not kept.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box collider on the mask's layers that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hit = new RaycastHit { distance = maxDistance };
			bool found = false;
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
				float near = 0, far = maxDistance;
				for (int a = 0; a < 3; a++)
				{
					float o = a == 0 ? ray.origin.x : a == 1 ? ray.origin.y : ray.origin.z;
					float d = a == 0 ? ray.direction.x : a == 1 ? ray.direction.y : ray.direction.z;
					float lo = a == 0 ? min.x : a == 1 ? min.y : min.z, hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
					if (Math.Abs(d) < 1e-6f)
					{
						if (o < lo || o > hi) far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance)
				{
					hit = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = box };
					found = true;
				}
			}
			return found;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input that the host sets: the pointer, its buttons, the wheel and touches.</summary>
	public static class Input
	{
		static Vector3 mouse;
		/// <summary>The first touch moves the pointer too, as Unity simulates the mouse with touches.</summary>
		public static Vector3 mousePosition { get { return touches.Count > 0 ? touches[0].position : mouse; } set { mouse = value; } }
		public static readonly bool[] mouseButtons = new bool[3];
		static readonly bool[] lastButtons = new bool[3];
		public static float scrollWheel;
		public static readonly List<Touch> touches = new List<Touch>();

		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseButtons[button] && !lastButtons[button]; }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrollWheel : 0; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void EndFrame()
		{
			mouseButtons.CopyTo(lastButtons, 0);
			scrollWheel = 0;
		}

		internal static void Reset()
		{
			Array.Clear(mouseButtons);
			Array.Clear(lastButtons);
			scrollWheel = 0;
			touches.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public enum SystemLanguage { English, French, German }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
	}

	public static class Debug
	{
		/// <summary>The errors logged since the last Engine.Reset.</summary>
		public static readonly List<string> errors = new List<string>();

		public static void Log(object message) { System.Console.Error.WriteLine(message); }

		public static void LogError(object message)
		{
			errors.Add(message + "");
			System.Console.Error.WriteLine("Error: " + message);
		}
	}

	/// <summary>Strings kept in a JSON file at path, which the host sets; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values = File.Exists(value) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(value)) : new Dictionary<string, string>();
			}
		}

		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
	}
}
