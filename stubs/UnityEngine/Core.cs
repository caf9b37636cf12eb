// Stand-in for Unity's engine core (UnityEngine): objects, components, transforms, time, input,
// prefs and the rest that the scripts call, written from Unity's documentation. Not Unity's code;
// the frame loop that drives it is UnityStandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string myName;

		public virtual string name { get => myName; set => myName = value; }

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static void Destroy(Object obj) => Host.Destroy(obj);
		public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => Host.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.go = this;
			this.components.Add(transform);
			Host.roots.Add(this);
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
			{
				AddComponent(type);
			}
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeSelf)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			Host.ActiveChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds what [RequireComponent] asks for first; on an active object Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null)
				{
					AddComponent(required.type);
				}
			}
			var component = (Component)Activator.CreateInstance(type, true);
			component.go = this;
			components.Add(component);
			Host.Deserialize(component);
			if (activeInHierarchy && !Host.loading)
			{
				Host.Awaken(component);
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			foreach (GameObject g in Host.Tree(this, includeInactive))
			{
				found.AddRange(g.components.OfType<T>());
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool myEnabled = true;

		public bool enabled
		{
			get => myEnabled;
			set
			{
				// Only turning on does more than set the flag. The stub sends OnEnable then, but
				// sends no OnDisable when the flag is set to false, whereas Unity calls OnDisable
				// when an enabled behaviour on an active object is disabled.
				if (value != myEnabled)
				{
					myEnabled = value;
					if (value && go.activeInHierarchy && awoken)
					{
						Host.Send(this, "OnEnable");
					}
				}
			}
		}

		public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs to the first yield now; on an inactive object it logs an error and returns null.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Invoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
	}

	public class ScriptableObject : Object { }

	public class Coroutine
	{
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation { }

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform myParent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get => myParent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (myParent == null)
			{
				Host.roots.Remove(gameObject);
			}
			else
			{
				myParent.children.Remove(this);
			}
			myParent = newParent;
			if (newParent == null)
			{
				Host.roots.Add(gameObject);
			}
			else
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
			Host.ActiveChanged(gameObject, wasActive);
		}

		public Matrix4x4 localToWorldMatrix =>
			(myParent == null ? Matrix4x4.identity : myParent.localToWorldMatrix) * Matrix4x4.TRS(localPosition, localRotation, localScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 position
		{
			get => myParent == null ? localPosition : myParent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
			set => localPosition = myParent == null ? value : myParent.worldToLocalMatrix.MultiplyPoint3x4(value);
		}

		public Quaternion rotation
		{
			get => myParent == null ? localRotation : myParent.rotation * localRotation;
			set => localRotation = myParent == null ? value : Quaternion.Inverse(myParent.rotation) * value;
		}

		public Vector3 lossyScale => myParent == null ? localScale : Vector3.Scale(myParent.lossyScale, localScale);

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}
	}

	/// <summary>
	/// Pivot and anchors as in Unity; the anchor reference point is taken to be the parent's centre,
	/// so anchoredPosition is the local position.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);

		public Rect rect
		{
			get
			{
				Vector2 parentSize = parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : Vector2.zero;
				float width = (anchorMax.x - anchorMin.x) * parentSize.x + sizeDelta.x;
				float height = (anchorMax.y - anchorMin.y) * parentSize.y + sizeDelta.y;
				return new Rect(-pivot.x * width, -pivot.y * height, width, height);
			}
		}

		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

		/// <summary>Setting it moves the upper right corner and leaves the lower left one where it is.</summary>
		public Vector2 offsetMax
		{
			get => anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y));
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += new Vector2(offset.x * pivot.x, offset.y * pivot.y);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped in this stub; Unity's RangeAttribute keeps them in its min and
		/// max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message?.ToString());
		public static void LogError(object message) => Host.Print("Error: " + message);
		public static void LogException(Exception exception) => Host.Print("Exception: " + exception);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at a 1080 x 1920 portrait screen, and the refresh rate below is always
		/// 60; Unity reports the device's actual screen.
		/// </summary>
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
	}

	public static class Application
	{
		/// <summary>The scripts read mouse input in the editor and touches on a phone; this host is a phone.</summary>
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else one under the user's local data.</summary>
		public static string persistentDataPath => Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpinnerGame");

		/// <summary>
		/// Only prints the address; Unity opens it in the system browser or in the app that handles
		/// it.
		/// </summary>
		public static void OpenURL(string url) => Host.Print("OpenURL: " + url);
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None, Space, Return, Escape,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	/// <summary>Holds what the host fed for the current frame.</summary>
	public static class Input
	{
		internal static Vector2 mouse, previousMouse;
		internal static bool mouseHeld, mouseWasHeld;
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only the left button (0) is tracked; buttons 1 and 2 always read as not held here,
		/// unlike in Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseWasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseWasHeld;

		/// <summary>"Mouse X" and "Mouse Y" are the mouse movement this frame, at Unity's default sensitivity of 0.1.</summary>
		public static float GetAxis(string axisName) =>
			axisName == "Mouse X" ? (mouse.x - previousMouse.x) * 0.1f : axisName == "Mouse Y" ? (mouse.y - previousMouse.y) * 0.1f : 0;

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written by Save and on quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> myValues;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Values
		{
			get
			{
				if (myValues == null)
				{
					myValues = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
						{
							string text = entry.Value[1];
							myValues[entry.Key] = entry.Value[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
								: entry.Value[0] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
						}
					}
				}
				return myValues;
			}
		}

		internal static void Forget() => myValues = null;

		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			var entries = Values.ToDictionary(e => e.Key, e => new[]
			{
				e.Value is int ? "int" : e.Value is float ? "float" : "string",
				Convert.ToString(e.Value, CultureInfo.InvariantCulture)
			});
			File.WriteAllText(FilePath, JsonSerializer.Serialize(entries));
		}
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();

		/// <summary>Both ends can come out.</summary>
		public static float Range(float min, float max) => min + (max - min) * (generator.Next() / (float)(int.MaxValue - 1));
		/// <summary>max itself never comes out.</summary>
		public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only Unity's built-in layer names are known here. A layer defined in a project's Tag
		/// Manager gives -1, which Unity returns only for a name that is not defined.
		/// </summary>
		static readonly string[] myBuiltInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName) => Array.IndexOf(myBuiltInLayers, layerName);
	}

	public static class Resources
	{
		/// <summary>
		/// Unloads nothing and returns an AsyncOperation with no state. Unity frees assets that are
		/// no longer referenced, and its AsyncOperation reports progress and isDone.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}
}
