// Stand-in for Xffect (namespace Xft): the effect component, keeping the camera it draws for.
using UnityEngine;

namespace Xft
{
	public class XffectComponent : MonoBehaviour
	{
		public Camera MyCamera;
	}
}
