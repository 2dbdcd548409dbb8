using System.Collections.Generic;
using UnityEngine;

public class WindowMgr : Singleton<WindowMgr>
{
    Transform root;
    Dictionary<string, BaseWindow> dicWindow = new Dictionary<string, BaseWindow>();

    public void Init(Transform _root)
    {
        root = _root;
    }

    /// <summary>
    /// The window's prefab UI/name is instantiated under the root on the first request.
    /// </summary>
    public BaseWindow GetWindow(string name)
    {
        BaseWindow window;
        if (!dicWindow.TryGetValue(name, out window))
        {
            GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/" + name));
            go.name = name;
            go.transform.SetParent(root, false);
            window = go.GetComponent<BaseWindow>();
            dicWindow.Add(name, window);
        }
        return window;
    }

    public void OpenWindow<T>() where T : BaseWindow
    {
        GetWindow(typeof(T).Name).Open();
    }

    public void CloseWindow<T>() where T : BaseWindow
    {
        GetWindow(typeof(T).Name).Close();
    }
}
