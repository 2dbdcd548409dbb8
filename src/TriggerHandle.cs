/*
 * Turns 2D trigger contacts between tagged objects into Send.SendMsg messages. Both colliding
 * objects need a TagHandle, because their fields are read without a null check.
 */
using UnityEngine;

public class TriggerHandle : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }


    void OnTriggerEnter2D(Collider2D other)
    {
        TagHandle otherTargetHandle = other.gameObject.GetComponent<TagHandle>();

        // On entry, any contact with a Limit is ignored, while on exit only Limit contacts are
        // handled.
        if (otherTargetHandle.tagType == TagType.Limit)
        {
            return;
        }

        TagHandle currentTargetHandle = this.gameObject.GetComponent<TagHandle>();
        //钩头碰撞
        if (currentTargetHandle.tagType == TagType.HookHead &&
            otherTargetHandle.tagType == TagType.Res)
        {
            // This message carries the hook's sid and the resource's handle. The CraftHead message
            // below passes both handles instead.
            Send.SendMsg(SendType.HookHeadHitRes, currentTargetHandle.sid, otherTargetHandle);
        }
        //船头碰撞线
        if (currentTargetHandle.tagType == TagType.CraftHead
            && otherTargetHandle.tagType == TagType.Line)
        {
            Send.SendMsg(SendType.CraftHeadHitLine, currentTargetHandle, otherTargetHandle);
        }
    }

    //碰撞结束
    void OnTriggerExit2D(Collider2D other)
    {
        TagHandle otherTargetHandle = other.gameObject.GetComponent<TagHandle>();

        if (otherTargetHandle.tagType != TagType.Limit)
        {
            return;
        }

        TagHandle currentTargetHandle = this.gameObject.GetComponent<TagHandle>();
        if (currentTargetHandle.tagType != TagType.HookHead) {
            return;
        }

        // This is sent only when a HookHead leaves a Limit.
        Send.SendMsg(SendType.HookHeadHitLimit, currentTargetHandle.sid);
    }

}
