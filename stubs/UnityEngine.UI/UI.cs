// Stand-in for Unity's UI kit (UnityEngine.UI): the raycaster, the switch that lets a canvas take input; nothing is drawn.
namespace UnityEngine.UI
{
	public class GraphicRaycaster : MonoBehaviour
	{
	}
}
