using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle: both players with their hooks and hp, the resource spots and the lines between them.
/// </summary>
public class BattleWindow : BaseWindowWrapper<BattleWindow>
{
    public Transform cvsEffect;
    public Transform cvsBg;
    public HpProxy blueHp;
    public HpProxy redHp;
    public PlayerView bluePlayer;
    public PlayerView redPlayer;
    public HookView blueHook;
    public HookView redHook;

    List<ResView> listRes = new List<ResView>();
    List<LinkView> listLink = new List<LinkView>();
    GameObject linkTemplate;
    Button btnBlue;
    Button btnRed;

    protected override void InitCtrl()
    {
        cvsEffect = transform.Find("cvsEffect");
        cvsBg = transform.Find("cvsBg");
        blueHp = Util.GetChildControl<HpProxy>(gameObject, "blueHp");
        redHp = Util.GetChildControl<HpProxy>(gameObject, "redHp");
        bluePlayer = new PlayerView(transform.Find("bluePlayer").gameObject, PlayerType.Blue);
        redPlayer = new PlayerView(transform.Find("redPlayer").gameObject, PlayerType.Red);
        blueHook = new HookView(transform.Find("blueHook").gameObject, PlayerType.Blue);
        redHook = new HookView(transform.Find("redHook").gameObject, PlayerType.Red);
        Transform resList = transform.Find("resList");
        for (int i = 0; i < resList.childCount; i++)
        {
            listRes.Add(new ResView(resList.GetChild(i).gameObject));
        }
        linkTemplate = transform.Find("link").gameObject;
        btnBlue = Util.GetChildControl<Button>(gameObject, "btnBlue");
        btnRed = Util.GetChildControl<Button>(gameObject, "btnRed");
    }

    protected override void OnOpen()
    {
        for (int i = 0; i < listRes.Count; i++)
        {
            listRes[i].SetBgIndex();
        }
        blueHook.Rebirth(false);
        redHook.Rebirth(false);
    }

    protected override void InitMsg()
    {
        Send.RegisterMsg(SendType.HookHeadHitRes, OnHookHeadHitRes);
        Send.RegisterMsg(SendType.HookHeadHitLimit, OnHookHeadHitLimit);
        Send.RegisterMsg(SendType.CraftHeadHitLine, OnCraftHeadHitLine);
        Send.RegisterMsg(SendType.LinkEnd, OnLinkEnd);
        btnBlue.onClick.AddListener(OnBlueClick);
        btnRed.onClick.AddListener(OnRedClick);
    }

    protected override void ClearMsg()
    {
        Send.UnregisterMsg(SendType.HookHeadHitRes, OnHookHeadHitRes);
        Send.UnregisterMsg(SendType.HookHeadHitLimit, OnHookHeadHitLimit);
        Send.UnregisterMsg(SendType.CraftHeadHitLine, OnCraftHeadHitLine);
        Send.UnregisterMsg(SendType.LinkEnd, OnLinkEnd);
        btnBlue.onClick.RemoveListener(OnBlueClick);
        btnRed.onClick.RemoveListener(OnRedClick);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        blueHook.UpdateHandle(dt);
        redHook.UpdateHandle(dt);
        for (int i = 0; i < listLink.Count; i++)
        {
            if (listLink[i].gameObject.activeSelf)
            {
                listLink[i].UpdateHandle(dt);
            }
        }
    }

    HookView GetHook(PlayerType playerType)
    {
        return playerType == PlayerType.Blue ? blueHook : redHook;
    }

    LinkView GetLink(int sid)
    {
        return listLink.Find(link => link.sid == sid);
    }

    /// <summary>
    /// An inactive line is free, as in PoolMgr; a new one is copied from the template.
    /// </summary>
    public void AddLine(PlayerType playerType, NodeView startNode, ResView resView)
    {
        LinkView linkView = listLink.Find(link => !link.gameObject.activeSelf);
        if (linkView == null)
        {
            GameObject go = GameObject.Instantiate<GameObject>(linkTemplate);
            go.transform.SetParent(linkTemplate.transform.parent, false);
            linkView = new LinkView(go);
            go.name = "link" + linkView.sid;
            listLink.Add(linkView);
        }
        linkView.gameObject.SetActive(true);
        linkView.SetData(playerType, startNode, resView, false);
    }

    public void CheckGrowingLink(PlayerType playerType)
    {
        for (int i = 0; i < listLink.Count; i++)
        {
            if (listLink[i].playerType == playerType && listLink[i].linkState == LinkState.Grow)
            {
                listLink[i].Break(false);
            }
        }
    }

    /// <summary>
    /// objs[0] is the hook head's sid, the PlayerType; objs[1] is the resource's TagHandle.
    /// </summary>
    void OnHookHeadHitRes(object[] objs)
    {
        HookView hookView = GetHook((PlayerType)objs[0]);
        TagHandle resTag = (TagHandle)objs[1];
        if (hookView.hookState == HookState.Shoot)
        {
            hookView.HitRes(listRes.Find(res => res.sid == resTag.sid));
        }
    }

    void OnHookHeadHitLimit(object[] objs)
    {
        HookView hookView = GetHook((PlayerType)objs[0]);
        if (hookView.hookState == HookState.Shoot)
        {
            hookView.HitLimit();
        }
    }

    /// <summary>
    /// objs[0] is the growing line's head TagHandle, objs[1] the TagHandle of the line it touched.
    /// </summary>
    void OnCraftHeadHitLine(object[] objs)
    {
        LinkView headLink = GetLink(((TagHandle)objs[0]).sid);
        LinkView lineLink = GetLink(((TagHandle)objs[1]).sid);
        if (lineLink.playerType != headLink.playerType && lineLink.linkState != LinkState.None)
        {
            headLink.BreakOtherLine(lineLink);
        }
    }

    /// <summary>
    /// objs are the LinkView, its end node and its PlayerType.
    /// </summary>
    void OnLinkEnd(object[] objs)
    {
        LinkView linkView = (LinkView)objs[0];
        if (linkView.linkState == LinkState.Active)
        {
            GetHook((PlayerType)objs[2]).SetNewPos((NodeView)objs[1]);
        }
    }

    void OnBlueClick()
    {
        blueHook.Hook();
    }

    void OnRedClick()
    {
        redHook.Hook();
    }
}
