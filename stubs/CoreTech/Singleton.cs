// Stand-in for the studio framework's Singleton<T>: one lazily made instance of a plain class.
public class Singleton<T> where T : class, new()
{
	private static T s_instance;

	public static T Instance
	{
		get { return s_instance ?? (s_instance = new T()); }
		set { s_instance = value; }
	}
}
