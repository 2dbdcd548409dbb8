/*
 * Shows one player's avatar node. It updates the hp text from HpChange messages aimed at its own
 * player type, plays Spine animations on the avatar and a text overlay, and keeps a resource total
 * capped at 500. Happy and Angry are one-shot reactions: completion callbacks on either skeleton
 * switch both back to Idle.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class PlayerView:NodeView
{
    PlayerType playerType;
    float totalres;

    Text txtHp;
    SkeletonGraphic avatar;
    SkeletonGraphic text;
    AnimType curAnimType;

    public PlayerView(GameObject _go, PlayerType _playerType)
    {
        gameObject = _go;
        playerType = _playerType;
        sid = BattleMgr.Instance.GetSid();
        txtHp = Util.GetChildControl<Text>(gameObject, "txtHp");
        avatar = Util.GetChildControl<SkeletonGraphic>(gameObject, "avatar");
        text = Util.GetChildControl<SkeletonGraphic>(gameObject, "text");
        Send.RegisterMsg(SendType.HpChange, OnHpChange);
    }

    /// <summary>
    /// The message payload is the player type in objs[0] and the new hp as an int in objs[1].
    /// Messages for the other player are ignored.
    /// </summary>
    private void OnHpChange(object[] objs)
    {
        PlayerType type = (PlayerType)objs[0];
        if (type != playerType)
            return;
        int hp = (int)objs[1];
        txtHp.text = hp.ToString();
    }

    public void UpdateHandle(float dt)
    {
    }

    public void PlayAnim(AnimType animType)
    {
        // With no avatar nothing plays and curAnimType is left unchanged.
        if (avatar == null)
            return;
        curAnimType = animType;
        switch (animType)
        {
            case AnimType.Idle:
                avatar.AnimationState.SetAnimation(0, "Idle", true);
                text.gameObject.SetActive(false);
                break;
            case AnimType.Happy:
                text.gameObject.SetActive(true);
                // The text loops and the avatar plays once. Complete fires at the end of each loop
                // too, so whichever finishes first returns both to Idle.
                TrackEntry textHappy = text.AnimationState.SetAnimation(0, "Happy", true);
                textHappy.Complete += TextComplete;
                TrackEntry happy = avatar.AnimationState.SetAnimation(0, "Happy", false);
                happy.Complete += AnimComplete;
                break;
            case AnimType.Angry:
                text.gameObject.SetActive(true);
                TrackEntry textAngry = text.AnimationState.SetAnimation(0, "Angry", true);
                textAngry.Complete += TextComplete;
                TrackEntry angry = avatar.AnimationState.SetAnimation(0, "Angry", false);
                angry.Complete += AnimComplete;
                break;
            case AnimType.Victory:
                text.gameObject.SetActive(true);
                text.AnimationState.SetAnimation(0, "Win", true);
                avatar.AnimationState.SetAnimation(0, "Win", true);
                break;
            case AnimType.Lose:
                text.gameObject.SetActive(true);
                text.AnimationState.SetAnimation(0, "Lose", true);
                avatar.AnimationState.SetAnimation(0, "Lose", true);
                break;
            default:
                Debug.LogError("not handle type :" + animType);
                break;
        }
    }

    /// <summary>
    /// After the first callback switches to Idle, curAnimType no longer matches, so the other
    /// skeleton's callback does nothing.
    /// </summary>
    private void TextComplete(TrackEntry track)
    {
        if (text == null)
            return;
        switch (curAnimType)
        {
            case AnimType.Happy:
            case AnimType.Angry:
                PlayAnim(AnimType.Idle);
                break;
        }
    }

    private void AnimComplete(TrackEntry track)
    {
        if (avatar == null)
            return;
        switch (curAnimType)
        {
            case AnimType.Happy:
            case AnimType.Angry:
                PlayAnim(AnimType.Idle);
                break;
        }
    }

    public void SetRes()
    {
        totalres = 0;
    }

    /// <summary>
    /// Clamped only from above: a total of 480 plus 50 becomes 500.
    /// </summary>
    public void AddRes(float res)
    {
        totalres += res;
        if (totalres > 500)
        {
            totalres = 500;
        }
    }

    public float GetRes()
    {
        return totalres;
    }
}
