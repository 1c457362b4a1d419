/// <summary>
/// Keeps one shared T in a static field of a nested class and returns that same instance from every
/// Get call.
/// </summary>
public class Singleton<T> where T : new()
{
    private class SingletonCreator
    {
        internal static readonly T instance = new T();
    }

    public static T Get()
    {
        return SingletonCreator.instance;
    }
}
