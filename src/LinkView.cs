/*
 * Draws one player's link between two nodes as a UI line and runs it through three states, chosen
 * by linkState on each UpdateHandle call. In Grow the width rises at growSpeed until it reaches
 * the node distance. Arrival sends a LinkEnd message and then either breaks the line or switches
 * it to Active. In Active a resource marker slides from the tip back to the start, then pauses
 * resDelay seconds before repeating. Break switches to None, where HideHandle thins the line,
 * flashes its light and deactivates the object, and SetData prepares the same object to grow
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkView
{
    public GameObject gameObject;
    RectTransform rect;
    private Image imgLine;
    private Image imgHead;
    private Image imgRes;
    public LinkState linkState;
    private Image imglight;
    public PlayerType playerType;
    public NodeView startNode;
    public NodeView endNode;
    /// <summary>
    /// World distance between the two node positions times 100, which GrowHandle compares with
    /// curWidth; nodes 3 units apart give 300, reached after about 0.6 s at growSpeed 500.
    /// </summary>
    private float distance;
    private float curWidth;

    private BoxCollider2D boxCollider;

    public int sid;

    private float growSpeed = 500;
    private float resSpeed = 200;
    private float resDelay = 3;
    private bool deleteWhenEnd;

    private float curResPos;
    private float curDelay;
    private ResState resState;

    /// <summary>
    /// Seconds the hide animation lasts before the object is deactivated.
    /// </summary>
    private float hideTime = 0.2f;
    private float curHideTime;
    /// <summary>
    /// Peak alpha of imgLight, reached halfway through the hide.
    /// </summary>
    private float lightTargetAlpha = 0.7058824f;
    /// <summary>
    /// Line thickness captured at construction; HideHandle shrinks height from it to zero and
    /// SetData restores it.
    /// </summary>
    float defaultHeight;
    /// <summary>
    /// Caches the line's images, adds a trigger collider, and tags the object as TagType.Line with
    /// a fresh sid from BattleMgr.
    /// </summary>
    public LinkView(GameObject _gameObject)
    {
        gameObject = _gameObject;
        rect = gameObject.GetComponent<RectTransform>();
        imgLine = gameObject.GetComponent<Image>();
        imgHead = Util.GetChildControl<Image>(gameObject, "imgHead");
        imgRes = Util.GetChildControl<Image>(gameObject, "imgRes");
        imglight = Util.GetChildControl<Image>(gameObject, "imgLight");
        linkState = LinkState.None;
        boxCollider = Util.AddMissingComponent<BoxCollider2D>(gameObject);
        boxCollider.isTrigger = true;
        sid = BattleMgr.Instance.GetSid();
        TagHandle tag = Util.AddMissingComponent<TagHandle>(gameObject);
        tag.tagType = TagType.Line;
        tag.sid = sid;
        defaultHeight = rect.sizeDelta.y;
    }

    public void SetData(PlayerType _playerType, NodeView _startNode, NodeView _endNode, bool _deleteWhenEnd)
    {
        playerType = _playerType;
        startNode = _startNode;
        endNode = _endNode;
        deleteWhenEnd = _deleteWhenEnd;
        distance = Vector3.Distance(startNode.gameObject.transform.position, endNode.gameObject.transform.position) * 100;
        // Width zero and state Grow restart growth at the start node.
        SetWidth(0);
        linkState = LinkState.Grow;
        rect.position = _startNode.gameObject.transform.position;
        Vector2 startPos = startNode.gameObject.transform.position;
        Vector2 endPos = endNode.gameObject.transform.position;
        // Pointing local x at the end node lets a growing width, and the head placed at x = width,
        // extend toward it.
        gameObject.transform.right = (endPos - startPos).normalized;
        RefIcon.SetUISprite(imgLine, "resLine" + _playerType);
        RefIcon.SetUISprite(imgHead, "bit" + _playerType);
        // The head gets its own CraftHead tag carrying the line's sid and owner.
        TagHandle tag = Util.AddMissingComponent<TagHandle>(imgHead);
        tag.tagType = TagType.CraftHead;
        tag.sid = sid;
        tag.playerType = _playerType;
        // A reused line shows its head again: GrowHandle hides it on arrival.
        imgHead.gameObject.SetActive(true);
        SetResStop();
        // Restores the thickness that a previous hide may have reduced to zero.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, defaultHeight);
    }

    /// <summary>
    /// Keeps rect width, head position and collider in step; the collider is offset by half the
    /// width so it covers 0 to width along the line.
    /// </summary>
    public void SetWidth(float _width)
    {
        curWidth = _width;
        rect.sizeDelta = new Vector2(curWidth, rect.sizeDelta.y);
        imgHead.transform.localPosition = new Vector2(curWidth, 0);
        boxCollider.size = rect.sizeDelta;
        boxCollider.offset = new Vector2(rect.sizeDelta.x / 2, 0);
        // Any non-Blue player uses the red display.
        if (playerType == PlayerType.Blue)
        {
            BaseWindowWrapper<BattleWindow>.Instance.blueHp.SetTran(imgHead.transform);
        }
        else
        {
            BaseWindowWrapper<BattleWindow>.Instance.redHp.SetTran(imgHead.transform);
        }
    }

    public void UpdateHandle(float dt)
    {
        switch (linkState)
        {
            case LinkState.Grow:
                // Resetting the marker every frame keeps it hidden and its delay at zero until
                // arrival.
                SetResStop();
                GrowHandle(dt);
                break;
            case LinkState.Active:
                ActiveHandle(dt);
                break;
            case LinkState.None:
                SetResStop();
                HideHandle(dt);
                break;
        }
    }

    /// <summary>
    /// Values are computed before dt is added. With hideTime 0.2 and curHideTime 0.05, height is
    /// 75% of default and light alpha is half its peak. At 0.15 the alpha is back down to half its
    /// peak on the falling side.
    /// </summary>
    private void HideHandle(float dt)
    {
        float height = Mathf.Lerp(defaultHeight, 0, curHideTime / hideTime);
        float lightAlpha = 0;
        float halftime = hideTime / 2;
        if (curHideTime <= halftime)
        {
            lightAlpha = Mathf.Lerp(0, lightTargetAlpha, curHideTime / halftime);
        }
        else
        {
            lightAlpha = Mathf.Lerp(lightTargetAlpha, 0, (curHideTime - halftime) / halftime);
        }
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
        Util.SetAlpha(imglight, lightAlpha);
        curHideTime += dt;
        if (curHideTime >= hideTime)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Width is not clamped to distance, so the tip can overshoot by one frame's growth; a frame
    /// with dt 0.02 adds 10.
    /// </summary>
    private void GrowHandle(float dt)
    {
        curWidth += dt * growSpeed;
        SetWidth(curWidth);
        if (curWidth >= distance)
        {
            if (deleteWhenEnd)
            {
                // No hook rebirth and no break effect. The state becomes None, so later updates
                // hide the line.
                Break(false, false);
                Send.SendMsg(SendType.LinkEnd, this, endNode, playerType);
            }
            else
            {
                SetWidth(curWidth);
                linkState = LinkState.Active;
                Send.SendMsg(SendType.LinkEnd, this, endNode, playerType);
                // The head is hidden and the marker starts at the tip.
                imgHead.gameObject.SetActive(false);
                SetResMove();
            }
        }
    }

    /// <summary>
    /// Marker travel takes curWidth / resSpeed seconds; a width of 300 gives 1.5 s of motion, then
    /// a 3 s pause before SetResMove restarts it at the tip.
    /// </summary>
    private void ActiveHandle(float dt)
    {
        if (resState == ResState.Move)
        {
            curResPos -= resSpeed * dt;
            imgRes.transform.localPosition = new Vector2(curResPos, 0);
            if (curResPos <= 0)
            {
                SetResStop();
            }
        }
        else
        {
            curDelay += dt;
            if (curDelay >= resDelay)
            {
                SetResMove();
            }
        }
    }

    private void SetResStop()
    {
        imgRes.gameObject.SetActive(false);
        resState = ResState.Stop;
        curDelay = 0;
    }

    private void SetResMove()
    {
        resState = ResState.Move;
        imgRes.gameObject.SetActive(true);
        curResPos = curWidth;
        imgRes.transform.localPosition = new Vector2(curResPos, 0);
    }

    /// <summary>
    /// The previous state is read before being overwritten. The owner's hook is rebirthed only for
    /// a line cut mid-growth with needCheck set. The break effect reads both nodes' positions, so
    /// SetData must have run first.
    /// </summary>
    public void Break(bool needCheck=true, bool playAnim = true)
    {
        // Capture this before linkState is overwritten on the next line.
        bool wasGrowing = linkState == LinkState.Grow;
        linkState = LinkState.None;
        // Resets the hide timer so HideHandle starts from full height.
        curHideTime = 0;
        if (wasGrowing && needCheck)
        {
            if (playerType == PlayerType.Blue)
            {
                BaseWindowWrapper<BattleWindow>.Instance.blueHook.Rebirth(true);
            }
            else
            {
                BaseWindowWrapper<BattleWindow>.Instance.redHook.Rebirth(true);
            }
        }

        if (playAnim)
        {
            PoolMgr.Instance.PlayBreakLine(BaseWindowWrapper<BattleWindow>.Instance.cvsEffect, (startNode.gameObject.transform.position + endNode.gameObject.transform.position) / 2);
        }
    }

    /// <summary>
    /// Breaks the other line with default arguments, so its owner's hook is rebirthed if it was
    /// still growing. This owner's avatar plays Happy and the opponent's plays Angry. Then this
    /// owner's hook loses one hp, and at zero or below the hook is rebirthed and this line breaks
    /// too; hp 1 becomes 0 and triggers both.
    /// </summary>
    public void BreakOtherLine(LinkView linkView)
    {
        linkView.Break();
        HookView hookView = null;
        if (playerType == PlayerType.Blue)
        {
            hookView = BaseWindowWrapper<BattleWindow>.Instance.blueHook;
            BaseWindowWrapper<BattleWindow>.Instance.bluePlayer.PlayAnim(AnimType.Happy);
            BaseWindowWrapper<BattleWindow>.Instance.redPlayer.PlayAnim(AnimType.Angry);
        }
        else
        {
            hookView = BaseWindowWrapper<BattleWindow>.Instance.redHook;
            BaseWindowWrapper<BattleWindow>.Instance.redPlayer.PlayAnim(AnimType.Happy);
            BaseWindowWrapper<BattleWindow>.Instance.bluePlayer.PlayAnim(AnimType.Angry);
        }
        hookView.hp--;
        if (hookView.hp <= 0)
        {
            hookView.Rebirth(true);
            Break();
        }
    }

    public PlayerType GetPlayerType()
    {
        return playerType;
    }
}
