// Stand-in for the game engine's UI toolkit (UnityEngine.UI and UnityEngine.EventSystems): texts,
// images, buttons with onClick, toggles whose isOn fires onValueChanged, input fields passing typed
// characters through onValidateInput, sliders, a preferred-width estimate, and the event system.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>The listeners a scene wires to a control, called in order.</summary>
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		// Calls set in the editor: a target and its method, called first. A clone of the object
		// gets its own event whose calls go to the clone's copies of the targets.
		readonly List<KeyValuePair<Object, string>> calls = new List<KeyValuePair<Object, string>>();
		public void AddListener(Action a) { listeners.Add(a); }
		internal void AddCall(Object target, string method) { calls.Add(new KeyValuePair<Object, string>(target, method)); }

		public void Invoke()
		{
			foreach (var call in calls.ToArray())
				StandIn.Engine.Invoke(call.Key, call.Value);
			foreach (Action a in listeners.ToArray()) a();
		}

		internal UnityEvent CloneCalls(Func<Object, Object> map)
		{
			UnityEvent copy = new UnityEvent();
			foreach (var call in calls) copy.AddCall(map(call.Key), call.Value);
			return copy;
		}
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> a) { listeners.Add(a); }
		public void Invoke(T v) { foreach (Action<T> a in listeners.ToArray()) a(v); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } set { } }
	}

	public class Button : Selectable
	{
		public readonly UnityEvent onClick = new UnityEvent();
	}

	/// <summary>Toggles of which one at a time is on.</summary>
	public class ToggleGroup : Component
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
	}

	public class Toggle : Selectable
	{
		bool on;
		ToggleGroup toggleGroup;
		public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set { toggleGroup?.toggles.Remove(this); toggleGroup = value; value?.toggles.Add(this); }
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (value && toggleGroup != null)
					foreach (Toggle other in toggleGroup.toggles.ToArray())
						if (other != this) other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		float v;
		public float minValue = 0, maxValue = 1;
		public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float value
		{
			get { return v; }
			set
			{
				float n = Mathf.Clamp(value, minValue, maxValue);
				if (n == v) return;
				v = n;
				onValueChanged.Invoke(n);
			}
		}

		public float normalizedValue
		{
			get { return maxValue == minValue ? 0 : (v - minValue) / (maxValue - minValue); }
			set { this.value = minValue + value * (maxValue - minValue); }
		}
	}

	public class InputField : Selectable
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		public string text = "";
		public OnValidateInput onValidateInput;
		public readonly UnityEvent<string> onEndEdit = new UnityEvent<string>();

		/// <summary>Types characters one at a time, each through onValidateInput when set.</summary>
		public void Type(string typed)
		{
			foreach (char ch in typed)
			{
				char c = onValidateInput != null ? onValidateInput(text, text.Length, ch) : ch;
				if (c != '\0') text += c;
			}
			onEndEdit.Invoke(text);
		}
	}

	public static class LayoutUtility
	{
		/// <summary>Estimated from the text: 10 pixels a character.</summary>
		public static float GetPreferredWidth(RectTransform rect)
		{
			Text t = rect.GetComponent<Text>();
			return t == null ? rect.sizeDelta.x : t.text.Length * 10f;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>Set by the host: true when this frame's click is on a UI element.</summary>
		public static bool pointerOverUI;

		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
		public bool IsPointerOverGameObject() { return pointerOverUI; }
	}
}
