// Stand-in for Unity (UnityEngine): SpriteMeshType, how a sprite's mesh is cut; kept, nothing is drawn.
namespace UnityEngine
{
	public enum SpriteMeshType
	{
		FullRect,
		Tight,
	}
}
