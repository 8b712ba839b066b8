// Stand-in for Image_NGUI, a UI image showing a sprite of an NGUI atlas: it keeps its atlas and sprite name; nothing is drawn.
using UnityEngine.UI;

public class Image_NGUI : Graphic
{
	public UIAtlas atlas;
	public string spriteName;
	public UnityEngine.SpriteMeshType meshType;

	public void UpdateSprite(string name)
	{
		spriteName = name;
	}

	/// <summary>Sizes the image to its sprite; with nothing drawn the size stays.</summary>
	public void MakePixelPerfect()
	{
	}
}
