// Stand-in for Unity's UI kit (UnityEngine.UI): graphics keeping their colour, text and texture, buttons, scroll views and raycasters; nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get
			{
				var rect = GetComponent<RectTransform>();
				return rect != null ? rect : gameObject.AddComponent<RectTransform>();
			}
		}
	}

	public class Text : Graphic
	{
		public int fontSize = 14;
		string content = "";

		public string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}

		/// <summary>The width the text takes on one line: half the font size a character.</summary>
		public float preferredWidth { get { return content.Length * fontSize * 0.5f; } }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
	}

	public class Scrollbar : MonoBehaviour
	{
		float position;

		/// <summary>The scroll position, 0 at the start and 1 at the end.</summary>
		public float value
		{
			get { return position; }
			set { position = Mathf.Clamp01(value); }
		}
	}

	/// <summary>Drags and inertia come from the host, which moves the scrollbar and sets the velocity as a finger would.</summary>
	public class ScrollRect : MonoBehaviour
	{
		public Scrollbar horizontalScrollbar;
		public Vector2 velocity;
	}

	public class GraphicRaycaster : MonoBehaviour
	{
	}
}
