using UnityEngine;

/// <summary>
/// The start: the scene's canvas carries it.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Start()
    {
        Singleton<WindowMgr>.Instance.Init(transform);
        Singleton<WindowMgr>.Instance.OpenWindow<LoadingWindow>();
        Singleton<PoolMgr>.Instance.Init();
        Singleton<WindowMgr>.Instance.OpenWindow<BattleWindow>();
        Singleton<WindowMgr>.Instance.CloseWindow<LoadingWindow>();
    }
}
