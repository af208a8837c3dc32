// Stand-in for the game engine's UI (UnityEngine.UI) and events (UnityEngine.Events): graphics, texts, images, buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public partial class UnityEvent
	{
		readonly List<UnityAction> _calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => _calls.Add(call);
		public void Invoke() { foreach (UnityAction a in _calls.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract partial class Graphic : MonoBehaviour
	{
		Color _color = Color.white;
		public virtual Color color { get => _color; set => _color = value; }
		/// <summary>
		/// Gives null while the object still has a plain Transform, whereas a Unity Graphic always
		/// sits on a RectTransform.
		/// </summary>
		public RectTransform rectTransform => transform as RectTransform;
	}

	public partial class Text : Graphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
	}

	public partial class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public partial class Selectable : MonoBehaviour
	{
	}

	public partial class Button : Selectable
	{
		public partial class ButtonClickedEvent : UnityEvent { }
		[NonSerialized] ButtonClickedEvent _onClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }
	}
}
