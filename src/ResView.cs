/*
 * Models a resource deposit node. Its type, size and amount come from a resPrefab component, and
 * its images and trigger circle collider are scaled by size. The remaining amount is shown by
 * shrinking the mask's height. The constructor records the unscaled sizes and positions once, so
 * ResetData and SetSize scale from those originals rather than compounding. RemoveRes lowers the
 * amount, clamped at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResView : NodeView
{
    private float TotalResources;
    private float CurrentResources;
    private float TotalHeight;
    float TotalY;
    public float radius = .25f;
    int type;

    Image mask;
    Image res;
    Image resbg;
    Image bg;
    CircleCollider2D circleCollider;

    Vector2 maskSize;
    Vector2 resBgSize;
    Vector2 bgSize;
    Vector2 resSize;

    Vector3 maskPosition;
    Vector3 resPosition;

    public ResView(GameObject _go)
    {
        gameObject = _go;
        sid = BattleMgr.Instance.GetSid();
        TagHandle tag = Util.AddMissingComponent<TagHandle>(gameObject);
        tag.tagType = TagType.Res;
        tag.sid = sid;
        mask = Util.GetChildControl<Image>(gameObject, "mask");
        resbg = Util.GetChildControl<Image>(gameObject, "resbg");
        bg = Util.GetChildControl<Image>(gameObject, "bg");
        res = Util.GetChildControl<Image>(gameObject, "mask/res");
        // Baseline sizes are taken before any scaling; SetSize multiplies these.
        maskSize = mask.rectTransform.sizeDelta;
        resSize = res.rectTransform.sizeDelta;
        bgSize = bg.rectTransform.sizeDelta;
        resBgSize = resbg.rectTransform.sizeDelta;
        maskPosition = mask.rectTransform.localPosition;
        resPosition = res.rectTransform.localPosition;
        ResetData();
    }

    /// <summary>
    /// Reparents the background ring under the battle window's cvsBg. The default SetParent keeps
    /// its world placement.
    /// </summary>
    public void SetBgIndex()
    {
        resbg.transform.SetParent(BaseWindowWrapper<BattleWindow>.Instance.cvsBg);
    }

    public void ResetData()
    {
        resPrefab prefabData = gameObject.GetComponent<resPrefab>();
        type = prefabData.type;
        // Capacity is the prefab amount times 1.2 and starts full; a Resource of 100 gives 120.
        SetTotalResources(prefabData.Resource * 1.2f);
        circleCollider = Util.AddMissingComponent<CircleCollider2D>(gameObject);
        circleCollider.isTrigger = true;
        // SetType sets the collider radius, so the collider must already exist, as added above.
        SetType(prefabData.size);
        SetSize(prefabData.size);
        // Read after SetSize so RemoveRes scales against the full scaled height.
        TotalHeight = mask.rectTransform.sizeDelta.y;
        TotalY = maskPosition.y;
    }

    public void SetSize(float size)
    {
        SetImageSize(mask, size, maskSize);
        SetImageSize(resbg, size, resBgSize);
        SetImageSize(bg, size, bgSize);
        SetImageSize(res, size, resSize);
        // The mask is moved down by half its scaled height: maskSize.y 100 at size 1.5 gives y =
        // -75.
        mask.rectTransform.localPosition = new Vector3(0, -maskSize.y * size / 2, 0);
        res.rectTransform.localPosition = new Vector3(resPosition.x, resPosition.y * size, 0);
    }

    private void SetImageSize(Image image, float size, Vector2 rectSize)
    {
        image.rectTransform.sizeDelta = new Vector2(rectSize.x * size, rectSize.y * size);
    }

    public void SetType(float size)
    {
        switch (type)
        {
            case 1:
                resbg.sprite = Resources.Load("Atlas/UI/res_bg1", typeof(Sprite)) as Sprite;
                bg.sprite = Resources.Load("Atlas/UI/bg1", typeof(Sprite)) as Sprite;
                res.sprite = Resources.Load("Atlas/UI/res1", typeof(Sprite)) as Sprite;
                break;
            case 2:
                resbg.sprite = Resources.Load("Atlas/UI/res_bg2", typeof(Sprite)) as Sprite;
                bg.sprite = Resources.Load("Atlas/UI/bg2", typeof(Sprite)) as Sprite;
                res.sprite = Resources.Load("Atlas/UI/res2", typeof(Sprite)) as Sprite;
                break;
            case 3:
                resbg.sprite = Resources.Load("Atlas/UI/res_bg3", typeof(Sprite)) as Sprite;
                bg.sprite = Resources.Load("Atlas/UI/bg3", typeof(Sprite)) as Sprite;
                res.sprite = Resources.Load("Atlas/UI/res3", typeof(Sprite)) as Sprite;
                break;
        }
        // Radius is half the mask's scaled width: maskSize.x 100 at size 1.5 gives 75. Types other
        // than 1–3 keep their current sprites.
        circleCollider.radius = maskSize.x / 2 * size;
    }

    /// <summary>
    /// Scales the mask's current height, not TotalHeight, by percent/100.
    /// </summary>
    private void SetPercent(int percent)
    {
        mask.rectTransform.sizeDelta = new Vector2(mask.rectTransform.sizeDelta.x, mask.rectTransform.sizeDelta.y / 100 * percent);
    }

    //移除资源
    public void RemoveRes(float res)
    {
        CurrentResources -= res;
        if (CurrentResources < 0)
        {
            CurrentResources = 0;
        }
        // Height is proportional to what remains: TotalHeight 150, capacity 120 and 30 left give
        // 37.5.
        mask.rectTransform.sizeDelta = new Vector2(mask.rectTransform.sizeDelta.x, TotalHeight * CurrentResources / TotalResources);
    }

    public float GetCurrentResource()
    {
        return CurrentResources;
    }


    public void SetTotalResources(float value)
    {
        TotalResources = value;
        CurrentResources = TotalResources;
    }

    //是否已被完全采集
    public bool IsEmpty()
    {
        // The exact comparison works because RemoveRes clamps underflow to exactly zero.
        if (CurrentResources == 0)
        {
            return true;
        }
        return false;
    }


}
