// Stand-in for Unity's UI, events, event system, scene manager and social API (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement, UnityEngine.SocialPlatforms),
// written from Unity's documentation for the members the scripts call. Not Unity's code.
// The UI is taken as a screen-space canvas centred on the world origin, one unit a pixel.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> myListeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => myListeners.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> listener in myListeners.ToList())
			{
				listener(arg0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite, overrideSprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float myValue;
		public float minValue = 0, maxValue = 1;
		[NonSerialized] public SliderEvent onValueChanged = new SliderEvent();

		/// <summary>Setting a new value sends onValueChanged, as moving the handle does.</summary>
		public float value
		{
			get => myValue;
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (value != myValue)
				{
					myValue = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public class VertexHelper
	{
		readonly List<UIVertex> myVertices = new List<UIVertex>();

		public int currentVertCount => myVertices.Count;
		public void AddVert(UIVertex v) => myVertices.Add(v);
		public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = myVertices[i];
		public void SetUIVertex(UIVertex vertex, int i) => myVertices[i] = vertex;

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(myVertices);
		}
	}

	public abstract class BaseMeshEffect : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>
	/// Its own rect is the viewport. A drag moves the content with the pointer; after the release
	/// the content glides on, its velocity falling by decelerationRate each second.
	/// </summary>
	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public float decelerationRate = 0.135f;
		public Vector2 velocity;
		[NonSerialized] public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		bool myDragging;
		Vector2 myPointerStart, myContentStart;
		Vector3 myPreviousPosition;

		float ContentMin => content.localPosition.x + content.rect.xMin;
		float ViewWidth => ((RectTransform)transform).rect.width;

		/// <summary>0 with the content's left edge at the view's left edge, 1 with the right edges together.</summary>
		public float horizontalNormalizedPosition
		{
			get
			{
				float viewMin = ((RectTransform)transform).rect.xMin;
				float room = content.rect.width - ViewWidth;
				return room <= 0 ? (viewMin > ContentMin ? 1 : 0) : (viewMin - ContentMin) / room;
			}
			set
			{
				float viewMin = ((RectTransform)transform).rect.xMin;
				float contentMin = viewMin - value * (content.rect.width - ViewWidth);
				content.localPosition = new Vector3(contentMin - content.rect.xMin, content.localPosition.y, content.localPosition.z);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			myDragging = true;
			velocity = Vector2.zero;
			myPointerStart = eventData.position;
			myContentStart = content.localPosition;
		}

		/// <summary>
		/// Dragging places the content wherever the pointer puts it, with no limits, unlike Unity's
		/// ScrollRect, whose default Elastic movement pulls content that leaves the viewport back
		/// inside. The glide after release also always runs here, where Unity lets the inertia flag
		/// turn it off.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			Vector2 moved = eventData.position - myPointerStart;
			Vector2 target = myContentStart + new Vector2(horizontal ? moved.x : 0, vertical ? moved.y : 0);
			content.localPosition = new Vector3(target.x, target.y, content.localPosition.z);
		}

		public void OnEndDrag(PointerEventData eventData) => myDragging = false;

		/// <summary>Run by the host once a frame after the Updates.</summary>
		internal void LateStep()
		{
			float deltaTime = Time.unscaledDeltaTime;
			Vector2 position = content.localPosition;
			if (myDragging)
			{
				velocity = Vector2.Lerp(velocity, (position - (Vector2)myPreviousPosition) / deltaTime, deltaTime * 10);
			}
			else if (velocity != Vector2.zero)
			{
				velocity = velocity * (float)Math.Pow(decelerationRate, deltaTime);
				velocity = new Vector2(Math.Abs(velocity.x) < 1 ? 0 : velocity.x, Math.Abs(velocity.y) < 1 ? 0 : velocity.y);
				content.localPosition += (Vector3)(velocity * deltaTime);
			}
			if (content.localPosition != myPreviousPosition)
			{
				myPreviousPosition = content.localPosition;
				// Only the horizontal position is reported and y is always 0, unlike Unity, whose
				// onValueChanged carries normalizedPosition on both axes.
				onValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, 0));
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	/// <summary>
	/// Hit-tests the UI and turns the newest touch (or the mouse) into drag events for the nearest
	/// object under the press that handles them, once the pointer has moved pixelDragThreshold.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		GameObject myDragTarget;
		bool myDragging;
		Vector2 myPressPosition, myLastPosition;

		void OnEnable() => current = this;

		/// <summary>Active, enabled raycast targets whose rect holds the point, top-most (last drawn) first.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			Vector2 point = eventData.position - new Vector2(Screen.width / 2f, Screen.height / 2f);
			var hits = new List<RaycastResult>();
			foreach (GameObject g in Host.Tree(null, false))
			{
				if (g.transform is RectTransform rt && g.GetComponent<UI.Graphic>() is UI.Graphic graphic && graphic.enabled && graphic.raycastTarget)
				{
					Rect r = rt.rect;
					Vector3 scale = rt.lossyScale, centre = rt.position;
					var world = new Rect(centre.x + r.x * scale.x, centre.y + r.y * scale.y, r.width * scale.x, r.height * scale.y);
					if (world.Contains(point))
					{
						hits.Add(new RaycastResult { gameObject = g });
					}
				}
			}
			hits.Reverse();
			raycastResults.Clear();
			raycastResults.AddRange(hits);
		}

		static void Send<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call)
		{
			foreach (T handler in target.GetComponents<T>())
			{
				call(handler, data);
			}
		}

		/// <summary>
		/// Only begin-drag, drag and end-drag reach handlers here, whereas Unity's input module
		/// also sends pointer down, up, click, enter and exit events.
		/// </summary>
		internal void Process()
		{
			bool down, held, up;
			Vector2 position;
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(Input.touchCount - 1);
				position = touch.position;
				down = touch.phase == TouchPhase.Began;
				up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
				held = !down && !up;
			}
			else
			{
				position = Input.mousePosition;
				down = Input.GetMouseButtonDown(0);
				up = Input.GetMouseButtonUp(0);
				held = Input.GetMouseButton(0) && !down;
			}
			var data = new PointerEventData(this) { position = position };
			if (down)
			{
				var hits = new List<RaycastResult>();
				RaycastAll(data, hits);
				Transform t = hits.Count > 0 ? hits[0].gameObject.transform : null;
				while (t != null && t.GetComponent<IDragHandler>() == null)
				{
					t = t.parent;
				}
				myDragTarget = t?.gameObject;
				myDragging = false;
				myPressPosition = myLastPosition = position;
			}
			if (held && myDragTarget)
			{
				if (!myDragging && (position - myPressPosition).magnitude >= pixelDragThreshold)
				{
					myDragging = true;
					Send<IBeginDragHandler>(myDragTarget, data, (h, d) => h.OnBeginDrag(d));
				}
				if (myDragging && position != myLastPosition)
				{
					Send<IDragHandler>(myDragTarget, data, (h, d) => h.OnDrag(d));
				}
				myLastPosition = position;
			}
			if (up)
			{
				if (myDragging && myDragTarget)
				{
					Send<IEndDragHandler>(myDragTarget, data, (h, d) => h.OnEndDrag(d));
				}
				myDragTarget = null;
				myDragging = false;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene that the host registered under this name replaces the current one at the end of the frame.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			// The new scene replaces the current one at the end of this frame, whereas Unity loads
			// it in the background over later frames.
			Host.RequestLoad(sceneName);
			return new AsyncOperation();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>A local leaderboard store: the best score reported to each board.</summary>
	public class Local
	{
		internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
			callback?.Invoke(true);
		}

		public void ShowLeaderboardUI()
		{
			Host.Print("Leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}

namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		Color myColor = Color.white;
		public void SetColor(Color color) => myColor = color;
		public Color GetColor() => myColor;
	}

	public static class Social
	{
		public static SocialPlatforms.Local Active { get; internal set; } = new SocialPlatforms.Local();
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
