using UnityEngine;
using UnityEngine.UI;

public class Util
{
    public static T GetChildControl<T>(GameObject go, string path) where T : Component
    {
        Transform child = go.transform.Find(path);
        if (child == null)
        {
            return null;
        }
        return child.GetComponent<T>();
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component, new()
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static T AddMissingComponent<T>(Component comp) where T : Component, new()
    {
        return AddMissingComponent<T>(comp.gameObject);
    }

    public static void SetText(Text txt, string content)
    {
        txt.text = content;
    }

    public static void SetAlpha(Image img, float alpha)
    {
        Color color = img.color;
        color.a = alpha;
        img.color = color;
    }
}
