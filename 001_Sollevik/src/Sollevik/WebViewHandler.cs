/*
 * Declares an empty component that has only a public parameterless constructor.
 */
using UnityEngine;

namespace Sollevik
{
public class WebViewHandler : MonoBehaviour {

	public WebViewHandler() {}
}
}
