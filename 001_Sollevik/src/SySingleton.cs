/// <summary>
/// The one instance of T, made when first asked for.
/// </summary>
public class SySingleton<T> where T : new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
