// Stand-in for Unity UI (UnityEngine.UI): GraphicRaycaster, the switch that lets a canvas take input.
namespace UnityEngine.UI
{
	public class GraphicRaycaster : Behaviour
	{
	}
}
