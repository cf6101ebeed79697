// Stand-in for the Unity engine (UnityEngine): the player loop. Engine is not Unity's: it is the API of the
// host (examples/Island) and the tests, which build the scene, step frames, press GUI buttons and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static bool loading;
		static int tick;

		/// <summary>Forgets the whole scene, time, input and GUI, for a new run in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToList()) DestroyNow(g);
			destroyQueue.Clear();
			coroutines.Clear();
			Time.time = Time.deltaTime = 0;
			Input.Reset();
			GUI.Reset();
			Debug.errors.Clear();
		}

		/// <summary>Builds the scene as a scene file would: fields are set before any Awake runs.</summary>
		public static void Load(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in roots.ToArray())
				foreach (Component c in Tree(g).SelectMany(part => part.components)) Defaults(c, 0);
			foreach (GameObject g in roots.ToArray()) if (g.live) AwakeTree(g);
		}

		/// <summary>A prefab: no messages reach it or its children until Object.Instantiate copies it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys.</summary>
		public static void Step(float deltaTime = 0.02f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> scripts = Scripts().ToList();
			foreach (MonoBehaviour s in scripts)
				if (!s.started && Running(s))
				{
					s.started = true;
					if (Call(s, "Start", null, false, out object r) && r is IEnumerator routine) s.StartCoroutine(routine);
				}
			Phase(scripts, "Update");
			RunCoroutines(false);
			Phase(scripts, "LateUpdate");
			GUI.Begin();
			Phase(scripts, "OnGUI");
			GUI.End();
			RunCoroutines(true);
			// Objects queued by Destroy in Update or LateUpdate are still present for this frame's
			// OnGUI and end-of-frame coroutines, because they are removed only here; Unity
			// destroys them after the Update loop, before rendering.
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			Input.EndFrame();
		}

		/// <summary>Steps frames for that many seconds of game time.</summary>
		public static void Wait(float seconds, float deltaTime = 0.1f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime);
		}

		/// <summary>Presses the first enabled GUI button of the next frame whose text or image name is the given
		/// one; false when no such button was drawn.</summary>
		public static bool Click(string button)
		{
			GUI.click = button;
			Step();
			bool clicked = GUI.click == null;
			GUI.click = null;
			return clicked;
		}

		public static void Quit()
		{
			foreach (MonoBehaviour s in Scripts().ToList()) Call(s, "OnApplicationQuit", null, false, out _);
		}

		/// <summary>The screen as text: the last frame's GUI, the cameras and every visible renderer.</summary>
		public static string Screen()
		{
			StringBuilder text = new StringBuilder();
			foreach (string line in GUI.lastFrame) text.AppendLine(line);
			foreach (GameObject g in Live())
			{
				Camera c = g.camera;
				if (c && c.enabled) text.AppendLine("camera " + g.name + " " + g.transform.position);
				Renderer r = g.renderer;
				if (r && r.isVisible) text.AppendLine(g.name + " " + g.transform.position + (r.sharedMaterial ? " " + r.sharedMaterial.name : ""));
			}
			return text.ToString();
		}

		internal static IEnumerable<GameObject> Live()
		{
			return roots.Where(g => !g.prefab).ToList().SelectMany(Tree).Where(g => g.activeInHierarchy);
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
		}

		static IEnumerable<MonoBehaviour> Scripts() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

		static bool Running(MonoBehaviour s) { return s && s.enabled && s.awoken && s.gameObject.activeInHierarchy; }

		static void Phase(List<MonoBehaviour> scripts, string message)
		{
			tick++;
			foreach (MonoBehaviour s in scripts) if (s.started && Running(s)) Call(s, message, null, false, out _);
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToList()) Awake(c);
			foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
		}

		/// <summary>
		/// No OnEnable follows Awake here, while Unity sends it to an enabled script right after
		/// Awake.
		/// </summary>
		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour s && !s.awoken)
			{
				s.awoken = true;
				Call(s, "Awake", null, false, out _);
			}
		}

		internal static int Send(GameObject g, string message, object value, bool children)
		{
			if (!g.activeInHierarchy) return 0;
			int received = 0;
			foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
				if (s && Call(s, message, value, true, out _)) received++;
			if (children)
				foreach (Transform child in g.transform.children.ToList()) received += Send(child.gameObject, message, value, true);
			return received;
		}

		/// <summary>Calls a script's method by name, private ones too, with the value when it takes one.</summary>
		static bool Call(MonoBehaviour s, string name, object value, bool withValue, out object result)
		{
			result = null;
			Type type = s.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[(type, name)] = found = list.OrderBy(m => m.GetParameters().Length == 1 == withValue ? 0 : 1).ToArray();
			}
			if (found.Length == 0) return false;
			MethodInfo method = found[0];
			ParameterInfo[] ps = method.GetParameters();
			try
			{
				result = method.Invoke(s, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogError(name + ": " + e.Message);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				c.done = !c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				c.done = true;
			}
			if (c.done) return;
			c.wait = c.routine.Current;
			c.tick = tick;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			tick++;
			for (int i = 0; i < coroutines.Count; i++)
			{
				Coroutine c = coroutines[i];
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (c.done || c.tick >= tick || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (c.wait is WaitForSeconds && Time.time < c.until - 1e-4f) continue;
				if (c.wait is Coroutine inner && !inner.done) continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// No OnDisable or OnDestroy message reaches the destroyed scripts, unlike Unity, which
		/// sends both.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject g = (GameObject)obj;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			roots.Remove(g);
			foreach (GameObject part in Tree(g).ToList())
			{
				part.destroyed = true;
				foreach (Component component in part.components) component.destroyed = true;
			}
		}

		/// <summary>What the editor serializes: null strings, arrays and [Serializable] classes become empty ones.</summary>
		internal static void Defaults(object o, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(o);
				if (value == null)
				{
					if (t == typeof(string)) value = "";
					else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsData(t)) value = Activator.CreateInstance(t);
					f.SetValue(o, value);
				}
				if (value != null && IsData(t)) Defaults(value, depth + 1);
				if (value is Array items && IsData(t.GetElementType()))
					foreach (object item in items) if (item != null) Defaults(item, depth + 1);
			}
		}

		static bool IsData(Type t) { return t.IsClass && t.IsSerializable && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t); }

		/// <summary>
		/// Only public fields are returned, so private fields marked SerializeField are neither
		/// defaulted nor copied by Clone, unlike Unity, which serializes them.
		/// </summary>
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && f.IsPublic)
						yield return f;
		}

		/// <summary>Instantiate: the object (or a component's object) with its children and serialized fields,
		/// named "(Clone)" and awakened.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			GameObject copy = CloneTree(source, null);
			copy.name = source.name + "(Clone)";
			if (copy.live) AwakeTree(copy);
			return original is Component ? copy.components[source.components.IndexOf((Component)original)] : copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			if (parent != null) g.transform.SetParent(parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				// Values are copied as they are, so the clone shares arrays and [Serializable]
				// objects with the original, and references to objects inside the copied tree
				// still point at the original's; Unity's Instantiate deep-copies such data and
				// remaps those references to the clone.
				foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(n, f.GetValue(c));
				g.components.Add(n);
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform);
			return g;
		}
	}
}
