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
    static GameObject canvas;

    /// <summary>
    /// Brings the game up as the example host does: a canvas at scale 0.01 carrying GameMain.
    /// </summary>
    static GameTests()
    {
        canvas = new GameObject("Canvas");
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        canvas.AddComponent<GameMain>();
        canvas.SendMessage("Start", null);
    }

    static BattleWindow Battle
    {
        get { return BaseWindowWrapper<BattleWindow>.Instance; }
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Time.deltaTime = 0.02f;
            canvas.BroadcastMessage("Update");
        }
    }

    static GameObject Find(string path)
    {
        return canvas.transform.Find(path).gameObject;
    }

    static void Click(string path)
    {
        Find(path).GetComponent<Button>().onClick.Invoke();
    }

    static void Enter(GameObject a, GameObject b, string message = "OnTriggerEnter2D")
    {
        a.SendMessage(message, b.GetComponent<Collider2D>());
        b.SendMessage(message, a.GetComponent<Collider2D>());
    }

    static List<T> Field<T>(string name)
    {
        return (List<T>)typeof(BattleWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Battle);
    }

    static LinkView Line(PlayerType playerType)
    {
        return Field<LinkView>("listLink").Find(link => link.gameObject.activeSelf && link.playerType == playerType && link.linkState != LinkState.None);
    }

    /// <summary>
    /// Shoots that side's hook from its player and catches the resource spot.
    /// </summary>
    static LinkView Catch(PlayerType playerType, ResView res)
    {
        Click("BattleWindow/btn" + playerType);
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
        Wait(0.4f);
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
            Assert.Equal("3", Text("BattleWindow/" + side + "Player/txtHp"));
            for (int i = 1; i <= 3; i++)
            {
                Assert.True(Find("BattleWindow/" + side + "Hp/imgHp" + i).activeSelf);
            }
        }
    }
}
