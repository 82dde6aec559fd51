// Stand-in for the Unity engine: UI components, events and pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		// Calls that the scene wires (Unity's persistent calls) are copied with their object;
		// listeners added in code are not.
		List<(Object target, string method, object argument)> calls = new List<(Object, string, object)> ();
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		// The scene's part: the argument is an object, an int, or null for the event's own data.
		public void AddPersistentCall (Object target, string method, object argument = null)
		{
			if (Engine.Method (target.GetType (), method) == null)
				throw new MissingMethodException (target.GetType ().Name, method);
			calls.Add ((target, method, argument));
		}

		public void Invoke (object eventData = null)
		{
			foreach (var call in calls.ToArray ())
				if (call.target != null)
					Engine.Call (call.target, call.method, call.argument ?? eventData);
			foreach (UnityAction listener in listeners.ToArray ())
				listener ();
		}

		internal UnityEvent CopyFor (Func<object, object> remap)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance (GetType ());
			foreach (var call in calls)
				copy.calls.Add (((Object)remap (call.target), call.method, remap (call.argument)));
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	/// <summary>
	/// Unity's EventTrigger keeps one list of entries keyed by event type; this stub exposes three
	/// separate drag events instead.
	/// </summary>
	public class EventTrigger : MonoBehaviour
	{
		public Events.UnityEvent onBeginDrag = new Events.UnityEvent ();
		public Events.UnityEvent onDrag = new Events.UnityEvent ();
		public Events.UnityEvent onEndDrag = new Events.UnityEvent ();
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
		public Sprite sprite;
		public float fillAmount = 1f;
		public bool preserveAspect;

		public void SetNativeSize ()
		{
			if (sprite != null)
				((RectTransform)transform).sizeDelta = new Vector2 (sprite.width, sprite.height);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent : Events.UnityEvent
		{
		}
	}

	public class Outline : MonoBehaviour
	{
		public Vector2 effectDistance;
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing;
	}

	public class AspectRatioFitter : MonoBehaviour
	{
		public float aspectRatio = 1f;
	}
}
