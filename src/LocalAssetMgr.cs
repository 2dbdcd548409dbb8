using UnityEngine;

public class LocalAssetMgr : Singleton<LocalAssetMgr>
{
    public GameObject Load_Avatar(string name)
    {
        return Resources.Load<GameObject>("Avatar/" + name);
    }

    public GameObject Load_Anim(string name)
    {
        return Resources.Load<GameObject>("Anim/" + name);
    }
}
