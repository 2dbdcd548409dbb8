using UnityEngine;

/// <summary>
/// The first access makes a GameObject carrying T.
/// </summary>
public class SingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    private static T instance_ = null;
    public static T Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance_;
        }
    }
}
