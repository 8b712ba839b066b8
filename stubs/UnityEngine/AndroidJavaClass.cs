// Stand-in for Unity (UnityEngine): AndroidJavaClass; no Java VM runs here, so a static call is only logged.
namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + className + "." + methodName + " (no Java VM)");
		}
	}
}
