using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuneTests : Scene
{
    public const string Panel = "ServerUI/EnvDeviceControlPanel/RunePanel";

    public RuneTests() : base(null, (3, 1), (7, 0))
    {
        app.runeInfo[0].connect = 1;
        Host.Click("ServerUI/EnvDeviceControlPanel/Rune");
        Host.Frame();
    }

    [Fact]
    public void StatesOrdersQueryAndClose()
    {
        // Big active success with time 45 shows the remaining seconds; the cooldown state shows a
        // fixed label.
        app.runeInfo[0].state = (int)RuneState.RUNE_STATE_active_big_success;
        app.runeInfo[0].time = 45;
        app.runeInfo[1].state = (int)RuneState.RUNE_STATE_CD_Small;
        Host.Frame();
        Assert.Equal("已激活(大) 剩余45s", Text(Panel + "/RedRuneStatus"));
        Assert.Equal("冷却中(小)", Text(Panel + "/BlueRuneStatus"));

        // Red buttons send side 1 and blue buttons side 2. Stop sends to both sides, so its second
        // order is read on the next line.
        AssertOrders(Panel + "/",
            "RedRuneDisable", "-rune 1 0", "BlueRuneDisable", "-rune 2 0",
            "RedRuneActivating", "-rune 1 2", "BlueRuneActivating", "-rune 2 2",
            "RedRuneAchieved", "-bigrune 1 3 50 10", "BlueRuneAchieved", "-bigrune 2 3 50 10",
            "SmallRedRuneActivating", "-rune 1 5", "SmallBlueRuneActivating", "-rune 2 5",
            "SmallRedRuneAchieved", "-rune 1 6", "SmallBlueRuneAchieved", "-rune 2 6",
            "SetID", "-runesetid", "SelfCheck", "-runeselfcheck", "Round", "-runerotate 0",
            "RoundBack", "-runerotate 1", "Reset", "-runereset", "Stop", "-rune 1 0");
        Assert.Equal("-rune 2 0", server.NextOrder());

        // The query sends one order and shows the wait marker until the reply has been handled.
        Host.Click(Panel + "/ManualQuery");
        Assert.Equal("-runearmorlife", server.NextOrder());
        Assert.True(Find(Panel + "/ArmorQueryWait").activeSelf);
        Host.Wait(0.3);
        Assert.False(Find(Panel + "/ArmorQueryWait").activeSelf);
        Transform content = Find(Panel + "/Content").transform;
        Assert.Equal(2, content.childCount);
        Assert.Equal("装甲7 0", content.GetChild(1).Find("ModuleId").GetComponent<TMP_Text>().text);

        Host.Click(Panel + "/Close");
        Assert.False(Find(Panel).activeSelf);
    }

    [Fact]
    public void NothingSentWhileLoggedOutOrRuneDisconnected()
    {
        // With the red rune offline, both a rune order and the armor query are blocked.
        app.runeInfo[0].connect = 0;
        Host.Click(Panel + "/RedRuneActivating");
        Host.Click(Panel + "/ManualQuery");
        AssertNothingSent();
        app.runeInfo[0].connect = 1;
        // Login time 0 blocks Stop; it is set back before AssertNothingSent, so only the click
        // runs while logged out.
        app.app_login_time = 0;
        Host.Click(Panel + "/Stop");
        app.app_login_time = 1;
        AssertNothingSent();
    }
}

/// <summary>
/// Uses an empty armor list, so after the timeout the panel shows its no-armor row.
/// </summary>
public class RuneSilentServerTests : Scene
{
    public RuneSilentServerTests()
    {
        app.runeInfo[0].connect = 1;
        Host.Click("ServerUI/EnvDeviceControlPanel/Rune");
        // Frames here advance by explicit seconds, so the timeout can be traced exactly.
        EngineLoop.Frame(0f);
        Host.Click(RuneTests.Panel + "/ManualQuery");
    }

    [Fact]
    public void QueryTimesOutAfterThreeSecondsWithNoArmorRow()
    {
        // 1.5 + 1.25 = 2.75 s is still waiting with the query button disabled; the next 0.25 s
        // reaches 3.0 s and ends the wait.
        EngineLoop.Frame(1.5f);
        EngineLoop.Frame(1.25f);
        Assert.True(Find(RuneTests.Panel + "/ArmorQueryWait").activeSelf);
        Assert.False(Find(RuneTests.Panel + "/ManualQuery").GetComponent<Button>().interactable);
        EngineLoop.Frame(0.25f);
        Assert.False(Find(RuneTests.Panel + "/ArmorQueryWait").activeSelf);
        Assert.True(Find(RuneTests.Panel + "/ManualQuery").GetComponent<Button>().interactable);
        Assert.Equal("无装甲", Text(RuneTests.Panel + "/Content/ArmorStatus/ModuleId"));
    }

    [Fact]
    public void GoingOfflineDuringQueryLetsTheNextQueryGoOut()
    {
        Assert.Equal("-runearmorlife", server.NextOrder());
        // A drop and return of the connection during a pending query must leave the query button
        // able to send a new order.
        app.runeInfo[0].connect = 0;
        EngineLoop.Frame(0.1f);
        app.runeInfo[0].connect = 1;
        EngineLoop.Frame(0.1f);
        Host.Click(RuneTests.Panel + "/ManualQuery");
        Assert.Equal("-runearmorlife", server.NextOrder(500));
    }
}

public class RuneManyArmorsTests : Scene
{
    /// <summary>
    /// Twelve armor pairs, two more than the panel lists.
    /// </summary>
    public RuneManyArmorsTests() : base(null, (1, 1), (2, 1), (3, 1), (4, 1), (5, 1), (6, 1), (7, 1), (8, 1), (9, 1), (10, 1), (11, 1), (12, 1))
    {
    }

    [Fact]
    public void ReplyShowsAtMostTenRows()
    {
        app.runeInfo[0].connect = 1;
        Host.Click("ServerUI/EnvDeviceControlPanel/Rune");
        Host.Frame();
        Host.Click(RuneTests.Panel + "/ManualQuery");
        Host.Wait(0.3);
        // Rows stop at ten, and the overflow notice goes to the console log that Scene captures.
        Assert.Equal(10, Find(RuneTests.Panel + "/Content").transform.childCount);
        Assert.Contains("能量机关装甲查询返回结果超出十块", log.ToString());
    }
}
