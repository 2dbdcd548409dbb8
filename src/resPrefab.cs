using UnityEngine;

/// <summary>
/// Resource object holding its type, resource amount and size.
/// </summary>
public class resPrefab : MonoBehaviour {
    public int type = 1;

    /// <summary>
    ///资源数量
    /// </summary>
    public float Resource = 100;

    /// <summary>
    /// 资源体积
    /// </summary>
    public float size = 1.0f;
}
