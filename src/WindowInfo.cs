/*
 * Settings for one window: type, open animation and duration, positions, mask, group.
 */
using UnityEngine;

public class WindowInfo : MonoBehaviour
{
    public WindowType windowType;
    public OpenAnimType animType;
    public float animTime = 0.3f;
    public bool closeOnEmpty = false;
    public Vector3 defaultPos = Vector3.zero;
    public Vector3 openPos = Vector3.zero;
    public bool mask = false;
    public int group;
}
