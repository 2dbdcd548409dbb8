/*
 * Runs one player's hook as a small state machine. The line swings between two angle limits. When
 * fired it extends, and it retracts after reaching its length cap or a limit. It freezes in Wait
 * after hitting a resource. An outside loop calls UpdateHandle with each frame's elapsed time,
 * while Hook, HitRes and HitLimit change the state from outside. Setting hp refreshes that side's
 * health display on the battle window, plays a break effect at zero or below, and sends a change
 * message. Rebirth restores health and re-attaches the hook to the player's node with that side's
 * swing range.
 */
using UnityEngine;
using UnityEngine.UI;
public class HookView
{
    PlayerType playerType;

    GameObject gameObject;

    RectTransform transform;

    HookState m_hookState;

    Image imgHookLine;

    Image imgHookHead;
    public NodeView parentNode;

    //角速度
    float rotationSpeed = 150;

    float defaultRotation = 0;

    /// <summary>
    /// Current swing angle in degrees, applied as the line's local z rotation; at 150 per second a
    /// sweep from -45 to 45 takes 0.6 s.
    /// </summary>
    float curRotation = 0;

    /// <summary>
    /// True while the angle is increasing; flipped whenever a limit is reached.
    /// </summary>
    bool positiveFace = true;

    //角度范围
    float rangeHook = 45;
    /// <summary>
    /// Stored ordered, so the red side's -135 and -225 become min -225 and max -135.
    /// </summary>
    float minRangeHook = 0;
    float maxRangeHook = 0;

    /// <summary>
    /// Resting line length; retraction stops here and the hook goes back to Rotate.
    /// </summary>
    float defaultWidth = 50;

    float maxWidth = 1000;//钩子线长度上限

    float curWidth = 0;

    //速度
    float shootSpeed = 400;
    /// <summary>
    /// Both speeds are units per second; going from 50 to the 1000 cap takes 950/400, about 2.4 s
    /// each way.
    /// </summary>
    float backSpeed = 400;

    /// <summary>
    /// Drawn from the battle manager, while the head's TagHandle gets the player type as its sid
    /// instead.
    /// </summary>
    public int sid = 0;

    int m_hp = 0;
    public int defaultHp = 3;

    /// <summary>
    /// Expects a RectTransform and the line Image on the object, plus a child image named imgHead,
    /// which is tagged HookHead.
    /// </summary>
    public HookView(GameObject _gameObject,PlayerType _playerType)
    {
        gameObject = _gameObject;
        playerType = _playerType;
        transform = gameObject.GetComponent<RectTransform>();
        imgHookLine = gameObject.GetComponent<Image>();
        imgHookHead = Util.GetChildControl<Image>(gameObject, "imgHead");
        sid = Singleton<BattleMgr>.Instance.GetSid();
        TagHandle tag = Util.AddMissingComponent<TagHandle>(imgHookHead);
        tag.tagType = TagType.HookHead;
        tag.sid = (int)_playerType;
    }
    
    public HookState hookState
    {
        set
        {
            m_hookState = value;
        }
        get
        {
            return m_hookState;
        }
    }

    public int hp
    {
        set
        {
            // The break effect plays on every set at zero or below, not just the first; the
            // display is updated afterward and the message carries the raw value.
            m_hp = value;
            if(m_hp <= 0)
            {
                if (playerType == PlayerType.Blue)
                {
                    Singleton<PoolMgr>.Instance.PlayBreakHead(BaseWindowWrapper<BattleWindow>.Instance.cvsEffect, BaseWindowWrapper<BattleWindow>.Instance.blueHp.transform.position);
                }
                else
                {
                    Singleton<PoolMgr>.Instance.PlayBreakHead(BaseWindowWrapper<BattleWindow>.Instance.cvsEffect, BaseWindowWrapper<BattleWindow>.Instance.redHp.transform.position);
                }
            }
            if (playerType == PlayerType.Blue)
            {
                BaseWindowWrapper<BattleWindow>.Instance.blueHp.SetHp(m_hp);
            }
            else
            {
                BaseWindowWrapper<BattleWindow>.Instance.redHp.SetHp(m_hp);
            }
            Send.SendMsg(SendType.HpChange, playerType, value);
        }
        get
        {
            return m_hp;
        }
    }

    /// <summary>
    /// Sets the hook to the node's centre, drawn first among siblings, back in Rotate at default
    /// length. The swing starts at the range midpoint, moving toward the max.
    /// </summary>
    public void SetParent(NodeView _parentNode,float startAngle,float endAngle)
    {
        parentNode = _parentNode;
        transform.SetParent(parentNode.gameObject.transform, false);
        transform.localPosition = Vector3.zero;
        transform.SetAsFirstSibling();
        ResetState();
        minRangeHook = Mathf.Min(startAngle, endAngle);
        maxRangeHook = Mathf.Max(startAngle, endAngle);
        // For the red range of -135 and -225 this gives -180.
        curRotation = (startAngle + endAngle) / 2.0f;
        positiveFace = true;
    }

    //重生
    public void Rebirth(bool playAnim = true)
    {
        // Links are checked before hp is restored, and restoring hp also sends an HpChange
        // message.
        BaseWindowWrapper<BattleWindow>.Instance.CheckGrowingLink(playerType);
        hp = defaultHp;
        
        if (playerType == PlayerType.Blue)
        {
            if (playAnim)
            {
                BaseWindowWrapper<BattleWindow>.Instance.bluePlayer.PlayAnim(AnimType.Angry);
            }
            SetParent(BaseWindowWrapper<BattleWindow>.Instance.bluePlayer, -45, 45);
            BaseWindowWrapper<BattleWindow>.Instance.blueHp.SetTran(BaseWindowWrapper<BattleWindow>.Instance.bluePlayer.gameObject.transform);
        }
        else
        {
            if (playAnim)
            {
                BaseWindowWrapper<BattleWindow>.Instance.redPlayer.PlayAnim(AnimType.Angry);
            }
            SetParent(BaseWindowWrapper<BattleWindow>.Instance.redPlayer, -135f, -225f);
            // The red health head faces the player's right vector mirrored on x.
            Vector3 right = BaseWindowWrapper<BattleWindow>.Instance.redPlayer.gameObject.transform.right;
            right = new Vector3(-right.x,right.y,right.z);
            BaseWindowWrapper<BattleWindow>.Instance.redHp.SetTran(BaseWindowWrapper<BattleWindow>.Instance.redPlayer.gameObject.transform.position,right);
        }
    }

    //设置新位置
    public void SetNewPos(NodeView newNode)
    {
        // A -180 to 180 range lets the hook sweep a full circle at its new node.
        SetParent(newNode,-180,180);
    }

    //重置状态
    public void ResetState()
    {
        hookState = HookState.Rotate;
        SetHookWidth(defaultWidth);
    }

    public void UpdateHandle(float dt)
    {
        // Idle still swings because the switch has no Idle case; Wait matches neither and stays
        // still.
        if(hookState == HookState.Idle)
        {
            UpdateRotation(dt);
        }
        switch(hookState)
        {
            case HookState.Rotate:
                UpdateRotation(dt);
                break;
            case HookState.Shoot:
                UpdateShoot(dt);
                break;
            case HookState.Back:
                UpdateBack(dt);
                break;
        }
    }

    //更新旋转
    void UpdateRotation(float dt)
    {
        if(positiveFace)
        {
            curRotation += rotationSpeed * dt;
        }
        else
        {
            curRotation -= rotationSpeed * dt;
        }
        // Clamping means an overshoot such as 44 plus 3 lands on 45 and reverses direction.
        if(curRotation >= maxRangeHook)
        {
            curRotation = maxRangeHook;
            positiveFace = false;
        }
        if(curRotation <= minRangeHook)
        {
            curRotation = minRangeHook;
            positiveFace = true;
        }
        imgHookLine.transform.localEulerAngles = new Vector3(0, 0, curRotation);
    }

    //更新射击
    void UpdateShoot(float dt)
    {
        // Reaching the cap switches to Back, so retraction begins on the next update.
        curWidth += shootSpeed * dt;
        if(curWidth >= maxWidth)
        {
            curWidth = maxWidth;
            hookState = HookState.Back;
        }
        SetHookWidth(curWidth);
    }

    //设置钩子宽度
    void SetHookWidth(float width)
    {
        curWidth = width;
        imgHookLine.rectTransform.sizeDelta = new Vector2(curWidth, imgHookLine.rectTransform.sizeDelta.y);
        // The head is placed at local x equal to the width, which keeps it at the line's tip.
        imgHookHead.rectTransform.localPosition = new Vector3(curWidth,0);
    }

    //更新收回
    void UpdateBack(float dt)
    {
        curWidth -= backSpeed * dt;
        if(curWidth <= defaultWidth)
        {
            curWidth = defaultWidth;
            hookState = HookState.Rotate;
        }
        SetHookWidth(curWidth);
    }

    //钩子响应 开始射击
    public void Hook()
    {
        // A shot starts only from a swing (Idle or Rotate); other states ignore the call.
        if(hookState != HookState.Idle && hookState != HookState.Rotate)
        {
            return;
        }
        hookState = HookState.Shoot;
        // Every shot restarts from the default length.
        curWidth = defaultWidth;
        SetHookWidth(curWidth);
    }

    //命中资源
    public void HitRes(ResView resView)
    {
        // Wait has no update branch, so the hook stays fixed until its state is set elsewhere.
        hookState = HookState.Wait;
        BaseWindowWrapper<BattleWindow>.Instance.AddLine(playerType, parentNode, resView);
        Vector2 from = parentNode.gameObject.transform.position;
        Vector2 to = resView.gameObject.transform.position;
        // Points the hook from its node toward the resource, using world positions.
        gameObject.transform.right = (to - from).normalized;
    }

    //命中限制区域
    public void HitLimit()
    {
        // Retraction starts from the current length, not from the cap.
        hookState = HookState.Back;
    }
}
