public class Singleton<T> where T : class, new()
{
    private static T instance_ = null;
    public static T Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new T();
            }
            return instance_;
        }
    }
}
