// The stand-in's own host surface, not Unity's: registers and loads scenes, runs frames, feeds
// input, sends pause and quit, and resets the world between runs. It drives the UnityEngine
// stand-in as Unity's player loop would: Start, then Update, then invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Host
	{
		public const float FrameTime = 1 / 60f;

		/// <summary>Every line that the stand-ins printed (Debug.Log, URLs, ads, leaderboards), in order.</summary>
		public static readonly List<string> Output = new List<string>();

		internal static readonly List<GameObject> roots = new List<GameObject>();

		/// <summary>The scene's root objects, in order.</summary>
		public static IReadOnlyList<GameObject> Roots => roots.ToList();
		internal static bool loading;
		static readonly Dictionary<string, Action> myScenes = new Dictionary<string, Action>();
		static string myPendingScene;
		static readonly List<Routine> myRoutines = new List<Routine>();
		static readonly List<Invocation> myInvocations = new List<Invocation>();
		static readonly Dictionary<(Type, string), MethodInfo> myMethods = new Dictionary<(Type, string), MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public object wait;
			public float resumeAt;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		public static void Print(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		public static void RegisterScene(string name, Action build) => myScenes[name] = build;

		/// <summary>
		/// Replaces every object with the scene's; all of the scene's fields are set before the
		/// first of its Awakes runs.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject root in roots.ToList())
			{
				Destroy(root);
			}
			loading = true;
			try
			{
				myScenes[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (Component c in ActiveComponents().ToList())
			{
				Awaken(c);
			}
		}

		internal static void RequestLoad(string name) => myPendingScene = name;

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>The finger for the next frame; after it an ended touch lifts and the others hold still.</summary>
		public static void Touch(TouchPhase phase, Vector2 position)
		{
			Input.touches.Clear();
			Input.touches.Add(new Touch { position = position, phase = phase });
		}

		public static void Mouse(Vector2 position, bool held)
		{
			Input.mouse = position;
			Input.mouseHeld = held;
		}

		/// <summary>Held down during the next frame only.</summary>
		public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

		public static void SendPause(bool paused)
		{
			foreach (Component c in ActiveComponents().ToList())
			{
				Send(c, "OnApplicationPause", paused);
			}
		}

		/// <summary>OnApplicationQuit to every active script, then the prefs are written, as Unity does.</summary>
		public static void SendQuit()
		{
			foreach (Component c in ActiveComponents().ToList())
			{
				Send(c, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
		}

		/// <summary>Destroys everything and starts time, input, prefs (read again from the file), leaderboards and output afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToList())
			{
				Destroy(root);
			}
			myPendingScene = null;
			myRoutines.Clear();
			myInvocations.Clear();
			MovementEffects.Timing.Reset();
			Time.frameCount = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Input.touches.Clear();
			Input.keysDown.Clear();
			Input.mouse = Input.previousMouse = Vector2.zero;
			Input.mouseHeld = Input.mouseWasHeld = false;
			PlayerPrefs.Forget();
			Social.Active = new UnityEngine.SocialPlatforms.Local();
			EventSystem.current = null;
			RenderTexture.active = null;
			SetScreen(1080, 1920);
			Output.Clear();
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				Step();
			}
		}

		static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (EventSystem.current)
			{
				EventSystem.current.Process();
			}
			foreach (MonoBehaviour b in Runnable())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			// Only Start and Update are sent, whereas Unity also calls FixedUpdate and LateUpdate,
			// which scripts never receive here.
			foreach (MonoBehaviour b in Runnable())
			{
				if (b.started && b.isActiveAndEnabled)
				{
					Send(b, "Update");
				}
			}
			RunInvocations();
			RunRoutines();
			MovementEffects.Timing.Update();
			foreach (ScrollRect scrollRect in ActiveComponents().OfType<ScrollRect>().ToList())
			{
				scrollRect.LateStep();
			}
			if (myPendingScene != null)
			{
				string scene = myPendingScene;
				myPendingScene = null;
				LoadScene(scene);
			}
			Input.keysDown.Clear();
			Input.previousMouse = Input.mouse;
			Input.mouseWasHeld = Input.mouseHeld;
			Input.touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int t = 0; t < Input.touches.Count; t++)
			{
				Input.touches[t] = new Touch { position = Input.touches[t].position, phase = TouchPhase.Stationary };
			}
		}

		static List<MonoBehaviour> Runnable() => ActiveComponents().OfType<MonoBehaviour>().ToList();

		/// <summary>The object (or, for null, every root) and its descendants, depth first in hierarchy order.</summary>
		internal static IEnumerable<GameObject> Tree(GameObject start, bool includeInactive)
		{
			var stack = new Stack<GameObject>();
			foreach (GameObject g in (start == null ? roots.ToList() : new List<GameObject> { start }).AsEnumerable().Reverse())
			{
				stack.Push(g);
			}
			while (stack.Count > 0)
			{
				GameObject g = stack.Pop();
				if (g.destroyed || (!includeInactive && !g.activeInHierarchy))
				{
					continue;
				}
				yield return g;
				for (int i = g.transform.childCount - 1; i >= 0; i--)
				{
					stack.Push(g.transform.GetChild(i).gameObject);
				}
			}
		}

		internal static IEnumerable<Component> ActiveComponents() => Tree(null, false).SelectMany(g => g.components.ToList()).Where(c => c);

		/// <summary>Calls a message method, private ones too, as Unity finds them; an exception is logged and the frame goes on.</summary>
		internal static void Send(Component target, string method, params object[] args)
		{
			Type type = target.GetType();
			if (!myMethods.TryGetValue((type, method), out MethodInfo info))
			{
				for (Type t = type; t != null && info == null; t = t.BaseType)
				{
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				}
				myMethods[(type, method)] = info;
			}
			try
			{
				info?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (b.enabled && b)
				{
					Send(b, "OnEnable");
				}
			}
		}

		/// <summary>Wakes and enables what has just become active; stops the coroutines of what has gone inactive.</summary>
		internal static void ActiveChanged(GameObject g, bool wasActive)
		{
			bool isActive = g.activeInHierarchy;
			if (loading || isActive == wasActive)
			{
				return;
			}
			if (isActive)
			{
				foreach (Component c in Tree(g, false).SelectMany(o => o.components.ToList()))
				{
					if (c is Behaviour b && b.awoken && b.enabled)
					{
						Send(b, "OnEnable");
					}
					Awaken(c);
				}
			}
			else
			{
				// Going inactive only stops coroutines here, whereas Unity also sends OnDisable to
				// each enabled script under the object.
				myRoutines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Destruction takes effect at once and sends neither OnDisable nor OnDestroy, whereas
		/// Unity destroys at the end of the current Update loop and calls both.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (!obj)
			{
				return;
			}
			if (obj is GameObject g)
			{
				List<GameObject> all = Tree(g, true).ToList();
				g.transform.SetParent(null, false);
				roots.Remove(g);
				foreach (GameObject o in all)
				{
					o.destroyed = true;
					o.components.ForEach(c => c.destroyed = true);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
			myRoutines.RemoveAll(r => !r.owner);
		}

		/// <summary>Public and [SerializeField] lists and arrays of a script come out of Unity's serializer empty, not null.</summary>
		internal static void Deserialize(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) == null)
				{
					if (f.FieldType.IsArray)
					{
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					}
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
				}
			}
		}

		/// <summary>What Unity keeps of a component: all of the stand-in's own state, and a script's public or [SerializeField] fields.</summary>
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Host).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
						&& (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField))))
					{
						yield return f;
					}
				}
			}
		}

		/// <summary>
		/// Clones the object's whole hierarchy with its components, as Unity does for a prefab:
		/// references inside the clone point at the cloned objects. The clone is a root at the
		/// original's world pose, and wakes at once if it is active.
		/// </summary>
		internal static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject clone = CloneObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
			{
				foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
				{
					f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				}
				if (pair.Key is Behaviour b)
				{
					((Behaviour)pair.Value).enabled = b.enabled;
				}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = source.transform.position;
			clone.transform.localRotation = source.transform.rotation;
			foreach (Component c in Tree(clone, false).SelectMany(g => g.components.ToList()))
			{
				Awaken(c);
			}
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
			{
				tag = source.tag,
				layer = source.layer,
			};
			clone.activeSelf = source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToList())
			{
				CloneObject(child.gameObject, map).transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var routine = new Routine { owner = owner, body = body, handle = new Coroutine() };
			myRoutines.Add(routine);
			Resume(routine);
			return routine.handle;
		}

		static void Resume(Routine routine)
		{
			bool more;
			try
			{
				more = routine.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				routine.handle.done = true;
				myRoutines.Remove(routine);
				return;
			}
			routine.wait = routine.body.Current;
			if (routine.wait is WaitForSeconds w)
			{
				routine.resumeAt = Time.time + w.seconds;
			}
		}

		static void RunRoutines()
		{
			foreach (Routine routine in myRoutines.ToList())
			{
				// Any yield other than WaitForSeconds or a Coroutine resumes at the next pass. For
				// a coroutine started during Update, that pass comes later in the same frame,
				// whereas Unity resumes a yield of null on the next frame.
				bool ready = routine.wait is WaitForSeconds ? Time.time >= routine.resumeAt
					: routine.wait is Coroutine inner ? inner.done : true;
				if (ready && myRoutines.Contains(routine))
				{
					Resume(routine);
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float rate) =>
			myInvocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			myInvocations.RemoveAll(i => i.owner == owner && i.method == method);

		static void RunInvocations()
		{
			foreach (Invocation invocation in myInvocations.ToList())
			{
				if (!invocation.owner)
				{
					myInvocations.Remove(invocation);
				}
				else if (Time.time >= invocation.due && myInvocations.Contains(invocation))
				{
					if (invocation.rate > 0)
					{
						invocation.due += invocation.rate;
					}
					else
					{
						myInvocations.Remove(invocation);
					}
					Send(invocation.owner, invocation.method);
				}
			}
		}
	}
}
