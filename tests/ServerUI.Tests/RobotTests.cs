using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RobotTests : Scene
{
    /// <summary>
    /// Shared robot that the tests change after construction; the panel reflects a later change
    /// after the next frame.
    /// </summary>
    readonly User robot = new User();

    public RobotTests()
    {
        robot.m_data.m_tid = 1;
        robot.m_data.m_status.connState = true;
        robot.m_data.m_status.survivalState = true;
        robot.m_data.m_module.uwb = true;
        robot.m_data.m_module.uwbNum = 1;
        robot.m_data.m_module.smallshooterDetect0 = true;
        // Key 3 must match the id given to Init in Open, and every order below carries it as its
        // first argument.
        app.users[3] = robot;
    }

    static void Open()
    {
        new GameObject("RobotPanel").AddComponent<RobotPanelStatus>().Init(3);
        // One frame lets the panel apply the robot's state before the test asserts on it.
        Host.Frame();
    }

    [Fact]
    public void PanelSendsOrdersShowsModulesAndConfirmsKickOff()
    {
        Open();
        AssertOrders("RobotPanel/", "ResetRobot", "-reset 3", "FindRobot", "-find 3", "KickRobot", "-kick 3", "ServerKillRobot", "-kill 3");
        Assert.Equal("在线", Text("RobotPanel/Shoot/ShootOnlineStatus/ShootOnlineStatusText"));
        Assert.Equal("在线", Text("RobotPanel/UWB/UWBOnlineStatus/UWBOnlineStatusText"));

        // KickOff hides itself and waits for Confirm; only Confirm sends the module warning, after
        // which KickOff shows again.
        Host.Click("RobotPanel/Shoot/ShootKickOff");
        Assert.False(Find("RobotPanel/Shoot/ShootKickOff").activeSelf);
        Host.Click("RobotPanel/Shoot/ShootConfirm");
        // Shoot sends module code 3 and UWB sends 14, each after the robot id 3.
        Assert.Equal("-modulewarning 3 3", server.NextOrder());
        Assert.True(Find("RobotPanel/Shoot/ShootKickOff").activeSelf);
        Host.Click("RobotPanel/UWB/UWBKickOff");
        Host.Click("RobotPanel/UWB/UWBConfirm");
        Assert.Equal("-modulewarning 3 14", server.NextOrder());
    }

    [Fact]
    public void ResultStageLocksResetKickAndKillOfRobotDeadWithSubState10()
    {
        // The case under test is the Result stage plus a dead robot with sub-state 10: clicks are
        // blocked and the kill label dims to half alpha.
        app.progress = (int)GameStage.Result;
        robot.m_data.m_status.survivalState = false;
        robot.m_data.m_status.deathSubState = 10;
        Open();
        Host.Click("RobotPanel/ResetRobot");
        Host.Click("RobotPanel/KickRobot");
        Host.Click("RobotPanel/ServerKillRobot");
        AssertNothingSent();
        Assert.Equal(0.5f, Find("RobotPanel/ServerKillRobot").GetComponentInChildren<TMP_Text>().color.a);

        // Clearing only the sub-state, with the stage still Result, unlocks kill after one frame.
        robot.m_data.m_status.deathSubState = 0;
        Host.Frame();
        AssertOrders("RobotPanel/", "ServerKillRobot", "-kill 3");
    }

    [Fact]
    public void DisconnectedRobotGetsNoOrdersUntilItReconnects()
    {
        // With the link down, both a panel order and a module confirm are held back.
        robot.m_data.m_status.connState = false;
        Open();
        Host.Click("RobotPanel/FindRobot");
        Host.Click("RobotPanel/UWB/UWBConfirm");
        AssertNothingSent();
        robot.m_data.m_status.connState = true;
        // This frame is what re-enables the panel after the robot reconnects.
        Host.Frame();
        AssertOrders("RobotPanel/", "FindRobot", "-find 3");
    }

    [Fact]
    public void MismatchDuringKickOffConfirmShowsDisabledKickOffUntilItClears()
    {
        Open();
        // Both modules enter confirm mode first, so the mismatch arrives while Confirm is showing.
        Host.Click("RobotPanel/UWB/UWBKickOff");
        Host.Click("RobotPanel/Shoot/ShootKickOff");
        // Statuses 3 and 2 act as mismatches here: the next frame brings each KickOff back but
        // disabled, and hides Confirm.
        robot.m_data.m_module.uwbStatus = 3;
        robot.m_data.m_module.smallshooterDetect0Status = 2;
        Host.Frame();
        foreach (string kickOff in new[] { "RobotPanel/UWB/UWBKickOff", "RobotPanel/Shoot/ShootKickOff" })
        {
            Assert.True(Find(kickOff).activeSelf);
            Assert.False(Find(kickOff).GetComponent<Button>().interactable);
        }
        Assert.False(Find("RobotPanel/UWB/UWBConfirm").activeSelf);
        // Only the UWB status is cleared; after a frame its kick-off flow works again and sends
        // code 14.
        robot.m_data.m_module.uwbStatus = 0;
        Host.Frame();
        Host.Click("RobotPanel/UWB/UWBKickOff");
        Host.Click("RobotPanel/UWB/UWBConfirm");
        Assert.Equal("-modulewarning 3 14", server.NextOrder());
    }

    [Fact]
    public void SentriesHideButtonsAndMismatchedModuleCannotBeKickedOff()
    {
        // With tid 6 the panel hides Reset, Find and the shooter group and moves Kick up to y -63.
        // UWB status 2 shows the incorrect marker and disables its KickOff.
        robot.m_data.m_tid = 6;
        robot.m_data.m_module.uwbStatus = 2;
        Open();
        Assert.False(Find("RobotPanel/ResetRobot").activeSelf);
        Assert.False(Find("RobotPanel/FindRobot").activeSelf);
        Assert.Equal(-63f, Find("RobotPanel/KickRobot").GetComponent<RectTransform>().anchoredPosition.y);
        Assert.False(Find("RobotPanel/Shoot").activeSelf);
        Assert.True(Find("RobotPanel/UWB/UWBOnlineIncorrect").activeSelf);
        Assert.False(Find("RobotPanel/UWB/UWBKickOff").GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Builds a bare confirm dialog under a Robot object, runs its setup, then sets a title and the
    /// order that Confirm will send.
    /// </summary>
    static RobotSecondConfirm OpenSecondConfirm(string gm)
    {
        RobotSecondConfirm confirm = new GameObject("Robot").transform.Find("SecondConfirm").gameObject.AddComponent<RobotSecondConfirm>();
        confirm.InitGameObject();
        confirm.SetTitle("确认?");
        confirm.SetGm(gm);
        return confirm;
    }

    [Fact]
    public void SecondConfirmSendsItsOrderAndClosesWithRightClickPanel()
    {
        OpenSecondConfirm("-kill 3");
        Host.Click("Robot/SecondConfirm/Confirm");
        Assert.Equal("-kill 3", server.NextOrder());
        // Confirm closes both the dialog and its sibling right-click panel.
        Assert.False(Find("Robot/SecondConfirm").activeSelf);
        Assert.False(Find("Robot/RightClickPanel").activeSelf);
    }

    [Fact]
    public void SecondConfirmWithoutOrderSendsNothingAndCancelClosesOnlyItself()
    {
        // An empty order still closes the dialog on Confirm but sends nothing.
        OpenSecondConfirm("");
        Host.Click("Robot/SecondConfirm/Confirm");
        AssertNothingSent();
        Assert.False(Find("Robot/SecondConfirm").activeSelf);
        // Both panels are reopened so that Cancel's effect, or lack of it, on the right-click
        // panel can be seen.
        Find("Robot/SecondConfirm").SetActive(true);
        Find("Robot/RightClickPanel").SetActive(true);
        Host.Click("Robot/SecondConfirm/Cancel");
        Assert.False(Find("Robot/SecondConfirm").activeSelf);
        Assert.True(Find("Robot/RightClickPanel").activeSelf);
    }
}
