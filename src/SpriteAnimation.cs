using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its frames on its Image once; after the last it deactivates its object, which hands it
/// back to PoolMgr's pool.
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    public Sprite[] sprites;
    public float interval = 0.1f;

    Image image;
    int curIndex;
    float curTime;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void Play()
    {
        curIndex = 0;
        curTime = 0;
        image.sprite = sprites[curIndex];
    }

    void Update()
    {
        curTime += Time.deltaTime;
        if (curTime < interval)
        {
            return;
        }
        curTime -= interval;
        curIndex++;
        if (curIndex >= sprites.Length)
        {
            gameObject.SetActive(false);
            return;
        }
        image.sprite = sprites[curIndex];
    }
}
