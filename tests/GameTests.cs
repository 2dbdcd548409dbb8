/*
 * Runs the whole game on one shared canvas and checks it by stepping simulated frames. The static
 * constructor builds a canvas that carries GameMain and sends it Start. Wait then advances time in
 * 0.02-second frames by broadcasting Update. The helpers press buttons by invoking their onClick
 * events, fake 2D trigger contacts by sending the message to both objects, and read BattleWindow's
 * private lists by reflection. All tests share one game state and run one at a time, so most of
 * them begin with Reset, which breaks live lines, waits out their fades and sends both hooks home.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's managers are static: one game for the whole run, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The single root that every helper searches from and that Wait broadcasts to. It is built
    /// once per run.
    /// </summary>
    static GameObject canvas;

    /// <summary>
    /// Brings the game up as the example host does: a canvas at scale 0.01 carrying GameMain.
    /// </summary>
    static GameTests()
    {
        canvas = new GameObject("Canvas");
        // World positions compared in the tests pass through this scale, so a point at local (100,
        // 0) directly under the canvas sits at world (1, 0).
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        canvas.AddComponent<GameMain>();
        // Start is called by name, as a message, the way the engine would call it; every window
        // the tests look up must exist once it returns.
        canvas.SendMessage("Start", null);
    }

    static BattleWindow Battle
    {
        get { return BaseWindowWrapper<BattleWindow>.Instance; }
    }

    static void Wait(float seconds)
    {
        // Durations are rounded to whole frames: Wait(0.1f) runs 5 frames and Wait(1.02f) runs 51,
        // while Wait(0.01f) runs none because 0.5 rounds to the even 0.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Time.deltaTime = 0.02f;
            // This also drives SkeletonGraphic.Update, so the stub's one-second Spine animations
            // are counted in these same frames.
            canvas.BroadcastMessage("Update");
        }
    }

    static GameObject Find(string path)
    {
        // The path is relative to the canvas. A missing object makes Transform.Find return null,
        // and this call then throws NullReferenceException instead of returning null.
        return canvas.transform.Find(path).gameObject;
    }

    static void Click(string path)
    {
        // Runs the listeners directly, with no input handling and no check that the button is
        // shown.
        Find(path).GetComponent<Button>().onClick.Invoke();
    }

    static void Enter(GameObject a, GameObject b, string message = "OnTriggerEnter2D")
    {
        // Each object receives the other's Collider2D, as both sides of a physics contact would.
        // Passing OnTriggerExit2D fakes the two objects separating instead.
        a.SendMessage(message, b.GetComponent<Collider2D>());
        b.SendMessage(message, a.GetComponent<Collider2D>());
    }

    static List<T> Field<T>(string name)
    {
        // A wrong field name makes GetField return null, so this throws. The list it returns is
        // the window's own live list object.
        return (List<T>)typeof(BattleWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Battle);
    }

    static LinkView Line(PlayerType playerType)
    {
        // Returns the first shown line of that side whose state is not None, or null when there is
        // none. Faded pooled lines are skipped by the activeSelf check.
        return Field<LinkView>("listLink").Find(link => link.gameObject.activeSelf && link.playerType == playerType && link.linkState != LinkState.None);
    }

    /// <summary>
    /// Shoots that side's hook from its player and catches the resource spot.
    /// </summary>
    static LinkView Catch(PlayerType playerType, ResView res)
    {
        // Button names use the enum name as written (btnBlue), while object names use its
        // lower-case form (blueHook).
        Click("BattleWindow/btn" + playerType);
        // 5 frames let the shot start first; the caught-resource test shows that a contact while
        // the hook still rotates catches nothing.
        Wait(0.1f);
        Enter(Find("BattleWindow/" + playerType.ToString().ToLower() + "Player/" + playerType.ToString().ToLower() + "Hook/imgHead"), res.gameObject);
        return Line(playerType);
    }

    /// <summary>
    /// Lets every line fade out and every effect end, then sends both hooks home.
    /// </summary>
    static void Reset()
    {
        foreach (LinkView link in Field<LinkView>("listLink"))
        {
            if (link.linkState != LinkState.None)
            {
                link.Break(false, false);
            }
        }
        // 20 frames outlast the fade: the cutting test checks that a cut line and its effect are
        // both inactive after Wait(0.4f).
        Wait(0.4f);
        // The hooks are reborn after the wait, so both end in Rotate whatever the previous test
        // left behind.
        Battle.blueHook.Rebirth(false);
        Battle.redHook.Rebirth(false);
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void StartOpensTheBattleWithBothHooksHome()
    {
        Reset();
        Assert.True(Find("BattleWindow").activeSelf);
        Assert.False(Find("LoadingWindow").activeSelf);
        Assert.NotNull(canvas.transform.Find("BattleWindow/bluePlayer/blueHook"));
        Assert.NotNull(canvas.transform.Find("BattleWindow/redPlayer/redHook"));
        foreach (string side in new[] { "blue", "red" })
        {
            // Each side starts at 3 hp, shown both as text and as the three images imgHp1 to
            // imgHp3.
            Assert.Equal("3", Text("BattleWindow/" + side + "Player/txtHp"));
            for (int i = 1; i <= 3; i++)
            {
                Assert.True(Find("BattleWindow/" + side + "Hp/imgHp" + i).activeSelf);
            }
        }
    }

    [Fact]
    public void HookSwingsWithinItsArc()
    {
        Reset();
        Transform hook = Find("BattleWindow/bluePlayer/blueHook").transform;
        // Both start at 0, so they record only how far the swing reaches each way; this works on
        // the stub's raw, unnormalised z.
        float min = 0;
        float max = 0;
        // 260 frames make 5.2 s. After the first 60 frames (1.2 s) the swing must span -45 to 45,
        // to one decimal place. Once the hook is moved onto the first spot, the rest of the run
        // must reach -180 and 180.
        for (int i = 0; i < 260; i++)
        {
            Wait(0.02f);
            min = Math.Min(min, hook.localEulerAngles.z);
            max = Math.Max(max, hook.localEulerAngles.z);
            if (i == 59)
            {
                Assert.Equal(-45, min, 1);
                Assert.Equal(45, max, 1);
                Battle.blueHook.SetNewPos(Field<ResView>("listRes")[0]);
            }
        }
        Assert.Equal(-180, min, 1);
        Assert.Equal(180, max, 1);
    }

    [Fact]
    public void ClickShootsTheHookWhichRetractsAndSwingsAgain()
    {
        Reset();
        HookView hook = Battle.blueHook;
        RectTransform line = (RectTransform)Find("BattleWindow/bluePlayer/blueHook").transform;
        Click("BattleWindow/btnBlue");
        Wait(0.5f);
        Assert.Equal(250, line.sizeDelta.x, 1);
        // A second click during Shoot must change neither the state nor the width of 250.
        Click("BattleWindow/btnBlue");
        Assert.Equal(HookState.Shoot, hook.hookState);
        Assert.Equal(250, line.sizeDelta.x, 1);
        // Advances one frame at a time until the shot ends; at that point the width must be
        // exactly 1000 and the hook on its way back.
        while (hook.hookState == HookState.Shoot)
        {
            Wait(0.02f);
        }
        Assert.Equal(1000, line.sizeDelta.x, 1);
        Assert.Equal(HookState.Back, hook.hookState);
        // 120 frames later the hook is rotating again at width 50, and a click shoots it once
        // more.
        Wait(2.4f);
        Assert.Equal(HookState.Rotate, hook.hookState);
        Assert.Equal(50, line.sizeDelta.x, 1);
        Click("BattleWindow/btnBlue");
        Assert.Equal(HookState.Shoot, hook.hookState);
    }

    [Fact]
    public void LeavingTheLimitRetractsFromTheCurrentWidth()
    {
        Reset();
        Click("BattleWindow/btnBlue");
        Wait(0.5f);
        // Fakes the head leaving the limit area mid-shot. The hook turns Back at once, and 5
        // frames later it is at 210, which is 40 under the 250 it had reached, not a retraction
        // from 1000.
        Enter(Find("BattleWindow/bluePlayer/blueHook/imgHead"), Find("BattleWindow/limit"), "OnTriggerExit2D");
        Assert.Equal(HookState.Back, Battle.blueHook.hookState);
        Wait(0.1f);
        Assert.Equal(210, ((RectTransform)Find("BattleWindow/bluePlayer/blueHook").transform).sizeDelta.x, 1);
    }

    [Fact]
    public void CaughtResourceGrowsALineAndMovesTheHook()
    {
        Reset();
        ResView res = Field<ResView>("listRes")[0];
        GameObject hook = Find("BattleWindow/bluePlayer/blueHook");
        // A contact while the hook rotates starts no shot, so the state stays Rotate and no blue
        // line appears.
        Enter(hook.transform.Find("imgHead").gameObject, res.gameObject);
        Assert.Equal(HookState.Rotate, Battle.blueHook.hookState);
        Assert.Null(Line(PlayerType.Blue));

        LinkView link = Catch(PlayerType.Blue, res);
        Assert.Equal(HookState.Wait, Battle.blueHook.hookState);
        // The hook must point from the blue player to the spot: its right vector has to equal the
        // normalised difference of their world positions, to three decimals.
        Vector2 toward = ((Vector2)res.gameObject.transform.position - (Vector2)Battle.bluePlayer.gameObject.transform.position).normalized;
        Assert.Equal(toward.x, hook.transform.right.x, 3);
        Assert.Equal(toward.y, hook.transform.right.y, 3);
        Assert.Equal(LinkState.Grow, link.linkState);
        Assert.Same(Battle.bluePlayer, link.startNode);
        Assert.Same(res, link.endNode);
        Assert.Equal("resLineBlue", link.gameObject.GetComponent<Image>().sprite.name);
        Assert.Equal("bitBlue", link.gameObject.transform.Find("imgHead").GetComponent<Image>().sprite.name);

        // 60 frames let the line finish growing. It is then Active, its head is hidden, and the
        // hook has been reparented under the spot.
        Wait(1.2f);
        Assert.Equal(LinkState.Active, link.linkState);
        Assert.False(link.gameObject.transform.Find("imgHead").gameObject.activeSelf);
        Assert.Same(res.gameObject.transform, hook.transform.parent);
        GameObject imgRes = link.gameObject.transform.Find("imgRes").gameObject;
        Assert.True(imgRes.activeSelf);
        // imgRes must be hidden 2.9 s after the line became Active and shown again 3.0 s after
        // that.
        Wait(2.9f);
        Assert.False(imgRes.activeSelf);
        Wait(3.0f);
        Assert.True(imgRes.activeSelf);
    }

    [Fact]
    public void GrowingHeadCutsTheOtherSidesLine()
    {
        Reset();
        List<ResView> listRes = Field<ResView>("listRes");
        // Red catches the second spot first, so red's line is still growing when blue's head
        // touches it.
        LinkView red = Catch(PlayerType.Red, listRes[1]);
        LinkView blue = Catch(PlayerType.Blue, listRes[0]);
        GameObject blueHead = blue.gameObject.transform.Find("imgHead").gameObject;
        // A head touching its own side's line changes nothing: red keeps growing and blue keeps 3
        // hp.
        Enter(blueHead, blue.gameObject);
        Assert.Equal(LinkState.Grow, red.linkState);
        Assert.Equal(3, Battle.blueHook.hp);

        // Touching red's growing line cuts it. Red's line goes to None and red's hook returns to
        // Rotate under the red player. Blue drops from 3 hp to 2, with imgHp3 hidden, and both
        // players show their text.
        Enter(blueHead, red.gameObject);
        Assert.Equal(LinkState.None, red.linkState);
        Assert.Equal(LinkState.Grow, blue.linkState);
        Assert.Same(Battle.redPlayer, Battle.redHook.parentNode);
        Assert.Equal(HookState.Rotate, Battle.redHook.hookState);
        Assert.Equal("2", Text("BattleWindow/bluePlayer/txtHp"));
        Assert.False(Find("BattleWindow/blueHp/imgHp3").activeSelf);
        Assert.True(Find("BattleWindow/bluePlayer/text").activeSelf);
        Assert.True(Find("BattleWindow/redPlayer/text").activeSelf);
        // The newest child of cvsEffect must be the breakLine effect, placed at the midpoint of
        // the cut line's two end nodes.
        Transform effect = Battle.cvsEffect.GetChild(Battle.cvsEffect.childCount - 1);
        Assert.Equal("breakLine(Clone)", effect.gameObject.name);
        Vector3 middle = (red.startNode.gameObject.transform.position + red.endNode.gameObject.transform.position) / 2;
        Assert.Equal(middle.x, effect.position.x, 3);
        Assert.Equal(middle.y, effect.position.y, 3);

        // Touching the line that is already cut costs no more hp.
        Enter(blueHead, red.gameObject);
        Assert.Equal(2, Battle.blueHook.hp);
        Wait(0.4f);
        Assert.False(red.gameObject.activeSelf);
        Assert.False(effect.gameObject.activeSelf);

        // With hp forced to 1, cutting a fresh red line plays headBreak. Instead of falling to 0,
        // blue's hp is back at 3, its hook is home at the blue player and its own line is broken.
        Battle.blueHook.hp = 1;
        Enter(blueHead, Catch(PlayerType.Red, listRes[1]).gameObject);
        Assert.True(Find("BattleWindow/cvsEffect/headBreak(Clone)").activeSelf);
        Assert.Equal(3, Battle.blueHook.hp);
        Assert.Equal("3", Text("BattleWindow/bluePlayer/txtHp"));
        Assert.Same(Battle.bluePlayer, Battle.blueHook.parentNode);
        Assert.Equal(LinkState.None, blue.linkState);
    }

    [Fact]
    public void RebirthBreaksThatSidesGrowingLine()
    {
        Reset();
        LinkView link = Catch(PlayerType.Blue, Field<ResView>("listRes")[0]);
        Battle.blueHook.Rebirth(false);
        Assert.Equal(LinkState.None, link.linkState);
        Assert.Equal(HookState.Rotate, Battle.blueHook.hookState);
    }

    [Fact]
    public void FadedLineIsReusedWithItsHeadShown()
    {
        Reset();
        LinkView link = Catch(PlayerType.Blue, Field<ResView>("listRes")[0]);
        Wait(1.2f);
        // The same pooled LinkView must serve the next catch after it fades, with its head shown
        // again and a height of 16.
        link.Break(false, false);
        Reset();
        Assert.False(link.gameObject.activeSelf);
        Assert.Same(link, Catch(PlayerType.Blue, Field<ResView>("listRes")[0]));
        Assert.True(link.gameObject.transform.Find("imgHead").gameObject.activeSelf);
        Assert.Equal(16, ((RectTransform)link.gameObject.transform).sizeDelta.y);
    }

    [Fact]
    public void ResourceSpotShrinksAsItIsEmptied()
    {
        ResView res = Field<ResView>("listRes")[1];
        // There is no Reset here; the test refills the second spot before and after, because
        // emptying it changes state that other tests share.
        res.ResetData();
        RectTransform mask = (RectTransform)res.gameObject.transform.Find("mask");
        // When the spot is full at 120, the mask is 96 high, which is 0.8 per unit. After removing
        // 30 the mask is 72 = 90 × 0.8, so its height follows the amount left.
        Assert.Equal(120, res.GetCurrentResource(), 3);
        Assert.Equal(96, mask.sizeDelta.y, 3);
        Assert.Equal(144, Find("BattleWindow/cvsBg").transform.GetChild(1).GetComponent<Image>().rectTransform.sizeDelta.x, 3);
        Assert.Equal("res2", mask.Find("res").GetComponent<Image>().sprite.name);
        Assert.Equal(48, res.gameObject.GetComponent<CircleCollider2D>().radius, 3);
        res.RemoveRes(30);
        Assert.Equal(72, mask.sizeDelta.y, 3);
        Assert.False(res.IsEmpty());
        // Removing more than is left stops at a height of 0, and the spot then reports empty.
        res.RemoveRes(200);
        Assert.Equal(0, mask.sizeDelta.y);
        Assert.True(res.IsEmpty());
        res.ResetData();
    }

    [Fact]
    public void PlayerReactionsEndInIdleAndResourcesCap()
    {
        PlayerView player = Battle.bluePlayer;
        GameObject text = Find("BattleWindow/bluePlayer/text");
        // Happy and Angry show the text and hide it once their one-second stub animation
        // completes; 51 frames is just past that second.
        foreach (AnimType type in new[] { AnimType.Happy, AnimType.Angry })
        {
            player.PlayAnim(type);
            Assert.True(text.activeSelf);
            Wait(1.02f);
            Assert.False(text.activeSelf);
        }
        // Victory and Lose keep the text shown even after 2.5 s.
        foreach (AnimType type in new[] { AnimType.Victory, AnimType.Lose })
        {
            player.PlayAnim(type);
            Wait(2.5f);
            Assert.True(text.activeSelf);
        }
        player.PlayAnim(AnimType.Idle);
        player.SetRes();
        // Resources cap at 500, so 300 + 300 gives 500; SetRes with no argument clears them to 0.
        player.AddRes(300);
        Assert.Equal(300, player.GetRes());
        player.AddRes(300);
        Assert.Equal(500, player.GetRes());
        player.SetRes();
        Assert.Equal(0, player.GetRes());
    }

    [Fact]
    public void PoolReusesFreeInstances()
    {
        // An inactive avatar is handed out again. Once it is back in use, the next request gets a
        // different object.
        GameObject avatar = PoolMgr.Instance.GetAvatar(1);
        avatar.SetActive(false);
        Assert.Same(avatar, PoolMgr.Instance.GetAvatar(1));
        Assert.NotSame(avatar, PoolMgr.Instance.GetAvatar(1));

        Transform parent = Battle.cvsEffect;
        PoolMgr.Instance.PlayMagicEffect(parent, 1);
        GameObject effect = parent.Find("magic1(Clone)").gameObject;
        Assert.True(effect.activeSelf);
        // The effect hides itself within 20 frames, and the next play reuses the same object.
        Wait(0.4f);
        Assert.False(effect.activeSelf);
        PoolMgr.Instance.PlayMagicEffect(parent, 1);
        Assert.True(effect.activeSelf);

        // An unknown effect name gives null, and playing it adds no child to the parent.
        int count = parent.childCount;
        Assert.Null(PoolMgr.Instance.GetEffect("magic9"));
        PoolMgr.Instance.PlayMagicEffect(parent, 9);
        Assert.Equal(count, parent.childCount);
    }

    [Fact]
    public void ConfirmDialogRunsItsCallbacksAndCloses()
    {
        SureWindow window = BaseWindowWrapper<SureWindow>.Instance;
        int sure = 0;
        int cancel = 0;
        window.OpenWindow("title", "desc", () => sure++, () => cancel++);
        Assert.True(Find("SureWindow").activeSelf);
        Assert.Equal("title", Text("SureWindow/txtTitle"));
        Assert.Equal("desc", Text("SureWindow/txtDesc"));
        // Click skips visibility, so the second click still reaches Sure after the window has
        // closed, yet the callback must have run only once.
        Click("SureWindow/btnSure");
        Click("SureWindow/btnSure");
        Assert.Equal(1, sure);
        Assert.Equal(0, cancel);
        Assert.False(Find("SureWindow").activeSelf);

        window.OpenWindow("title", "desc", () => sure++, () => cancel++);
        Click("SureWindow/btnCancel");
        Assert.Equal(1, cancel);
        Assert.False(Find("SureWindow").activeSelf);
        // With null as the only callback, Cancel must still close the window.
        window.OpenWindow("title", "desc", null);
        Click("SureWindow/btnCancel");
        Assert.False(Find("SureWindow").activeSelf);

        // Console.Error is swapped to capture the message logged when Sure has no callback, and it
        // is restored before the asserts run.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        window.OpenWindow("title", "desc", null);
        Click("SureWindow/btnSure");
        Console.SetError(error);
        Assert.Contains("sureCallback is null", log.ToString());
        Assert.False(Find("SureWindow").activeSelf);
    }

    [Fact]
    public void LoadingWindowSpinsWhileOpen()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<LoadingWindow>();
        Assert.True(Find("LoadingWindow").activeSelf);
        Transform spinner = Find("LoadingWindow/imgLoading").transform;
        float angle = spinner.localEulerAngles.z;
        Wait(0.1f);
        // 5 frames turn the spinner by -10 degrees, which is -2 per frame. After the window
        // closes, the spinner no longer turns.
        Assert.Equal(angle - 10, spinner.localEulerAngles.z, 3);
        Singleton<WindowMgr>.Instance.CloseWindow<LoadingWindow>();
        Assert.False(Find("LoadingWindow").activeSelf);
        Wait(0.1f);
        Assert.Equal(angle - 10, spinner.localEulerAngles.z, 3);
    }
}
