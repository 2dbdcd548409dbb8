/*
 * Gives each window type a static accessor that fetches the window from the window manager by type
 * name and caches the first non-null result.
 */
using UnityEngine;

public class BaseWindowWrapper<T> : BaseWindow where T : BaseWindow
{
    private static T instance_ = null;
    public static T Instance
    {
        get
        {
            if (null == Singleton<WindowMgr>.Instance)
            {
                return null;
            }
            if (instance_ == null)
            {
                instance_ = Singleton<WindowMgr>.Instance.GetWindow(typeof(T).Name) as T;
            }
            return instance_;
        }
    }
}
