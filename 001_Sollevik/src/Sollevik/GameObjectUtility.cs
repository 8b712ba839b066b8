using UnityEngine;



namespace Sollevik
{
  /// <summary>
  /// Every object the SDK creates hangs under one persistent SollevikSDK root, so Find uses the path
  /// root/name.
  /// </summary>
  public class GameObjectUtility
  {
    private const string ROOT_OBJECT_NAME = "SollevikSDK";
    private static GameObject rootObject;
    private static GameObject RootObject
    {
      get
      {
        // The root is created again if it was destroyed, since Unity's null check is true for
        // destroyed objects.
        if (rootObject == null)
        {
          rootObject = new GameObject (ROOT_OBJECT_NAME);
          GameObject.DontDestroyOnLoad (rootObject);
        }
        return rootObject;
      }
    }

    public static GameObject Create (string name)
    {
      return new GameObject (name) { transform = { parent = RootObject.transform } };
    }

    public static GameObject Find (string name)
    {
      // Finds only direct children of the root; an object of the same name elsewhere is not found.
      return GameObject.Find (string.Format ("{0}/{1}", ROOT_OBJECT_NAME, name));
    }
  }
}
