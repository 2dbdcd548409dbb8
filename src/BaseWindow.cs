using UnityEngine;

/// <summary>
/// A window finds its controls when it wakes and starts hidden; WindowMgr opens and closes it.
/// </summary>
public class BaseWindow : MonoBehaviour
{
    void Awake()
    {
        InitCtrl();
        gameObject.SetActive(false);
    }

    protected virtual void InitCtrl()
    {
    }

    protected virtual void OnPreOpen()
    {
    }

    protected virtual void OnOpen()
    {
    }

    protected virtual void InitMsg()
    {
    }

    protected virtual void ClearMsg()
    {
    }

    public void Open()
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        OnPreOpen();
        gameObject.SetActive(true);
        InitMsg();
        OnOpen();
    }

    public void Close()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        ClearMsg();
        gameObject.SetActive(false);
    }
}
