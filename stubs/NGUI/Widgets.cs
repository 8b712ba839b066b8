// Stand-in for NGUI (global namespace): the widgets — they keep their text, colour, alpha, depth and size; nothing is drawn.
using UnityEngine;

public partial class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	int widgetWidth = 100;
	int widgetHeight = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public int width { get { return widgetWidth; } set { widgetWidth = value; MarkAsChanged(); } }
	public int height { get { return widgetHeight; } set { widgetHeight = value; } }

	/// <summary>Where the pivot sits in the widget, from the bottom-left (0..1).</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	/// <summary>The widget's rectangle around its pivot: left, bottom, right, top.</summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			var offset = pivotOffset;
			float x0 = -offset.x * width, y0 = -offset.y * height;
			return new Vector4(x0, y0, x0 + width, y0 + height);
		}
	}

	public void SetDimensions(int w, int h)
	{
		widgetWidth = w;
		widgetHeight = h;
	}

	public virtual void MarkAsChanged() { }

	// Not NGUI's own API; the battle's damage spawner asks for the size this way.
	public int GetWidth() { return width; }
	public int GetHeight() { return height; }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;
	float fill = 1f;

	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Shader shader;
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public int fontSize = 16;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int spacingX;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	string labelText = "";
	Vector2 printed;

	public string text
	{
		get { return labelText; }
		set { labelText = value ?? ""; ProcessText(); }
	}

	/// <summary>The size the text takes: half the font size and spacingX a character, the font size a line.
	/// ResizeHeight wraps the lines at the width and fits the height to them; ResizeFreely fits both.</summary>
	public Vector2 printedSize { get { return printed; } }

	public void ProcessText()
	{
		var lines = labelText.Split('\n');
		float advance = fontSize * 0.5f + spacingX;
		int perLine = overflowMethod == Overflow.ResizeHeight && advance > 0f ? Mathf.Max(1, (int)(width / advance)) : int.MaxValue;
		int longest = 0, count = 0;
		foreach (var line in lines)
		{
			longest = Mathf.Max(longest, Mathf.Min(line.Length, perLine));
			count += line.Length <= perLine ? 1 : (line.Length + perLine - 1) / perLine;
		}
		printed = new Vector2(longest * advance, count * fontSize);
		if (overflowMethod == Overflow.ResizeFreely)
			SetDimensions(Mathf.CeilToInt(printed.x), Mathf.CeilToInt(printed.y));
		else if (overflowMethod == Overflow.ResizeHeight)
			SetDimensions(width, Mathf.CeilToInt(printed.y));
	}

	public override void MarkAsChanged()
	{
		if (overflowMethod == Overflow.ResizeHeight)
			ProcessText();
	}

	public override Vector4 drawingDimensions
	{
		get
		{
			var offset = pivotOffset;
			float w = printed.x, h = printed.y;
			float x0 = -offset.x * w, y0 = -offset.y * h;
			return new Vector4(x0, y0, x0 + w, y0 + h);
		}
	}
}
