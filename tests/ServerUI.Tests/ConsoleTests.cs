using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ConsoleTests : Scene
{
    static PopManager pops => ServerUI.Instance.popManager;

    [Fact]
    public void ExitConfirmClosesConnectionAndReturnsToLogin()
    {
        // A positive login time means the console is logged in when the test starts.
        Assert.True(app.app_login_time > 0);
        // GameModel decides where Confirm leads: 1 goes to the login page, 0 goes to match
        // selection.
        MatchConfig.Instance.GameModel = 1;
        Host.Click("ServerUI/Exit");
        Host.Frame();
        Host.Click("ServerUI/ServerUIExit/Confirm");
        Assert.Equal(0, app.app_login_time);
        Assert.Equal(eAppState.UserLoginPage, app.state);
        // NextOrder gives null after 200 ms with nothing received, so leaving sends the judge
        // server no GM order.
        Assert.Null(server.NextOrder(200));
    }

    [Fact]
    public void ExitCloseAndCancelOnlyClosePopOtherModelSelectsMatch()
    {
        MatchConfig.Instance.GameModel = 0;
        app.SetState(eAppState.UserLoginPage);
        // Close and Cancel only hide the pop and keep the login. A frame is played after each so
        // that the next Exit click starts from a closed pop.
        foreach (string button in new[] { "Close", "Cancel" })
        {
            Host.Click("ServerUI/Exit");
            Host.Frame();
            Host.Click("ServerUI/ServerUIExit/" + button);
            Assert.False(pops.IsVisible(PopID.ServerUIExit));
            Host.Frame();
        }
        Assert.True(app.app_login_time > 0);
        Assert.Equal(eAppState.UserLoginPage, app.state);

        Host.Click("ServerUI/Exit");
        Host.Frame();
        Host.Click("ServerUI/ServerUIExit/Confirm");
        Assert.Equal(eAppState.SelectMatch, app.state);
    }

    [Fact]
    public void ServerClosingConnectionLogsOut()
    {
        // Dispose closes the console's connection from the server side. The wait gives the console
        // time to see the closed connection and log out.
        server.Dispose();
        Host.Wait(0.3);
        Assert.Equal(0, app.app_login_time);
    }

    [Fact]
    public void ClearNotifyConfirmEmptiesNoticesCancelKeepsThem()
    {
        ServerUI.Instance.systemNotifyList.Add("红方补给站离线");
        Host.Click("ServerUI/ClearNotify");
        Host.Frame();
        Host.Click("ServerUI/ServerUIClearNotify/Cancel");
        // After Cancel the one notice added above is still there.
        Assert.Single(ServerUI.Instance.systemNotifyList);
        Assert.False(pops.IsVisible(PopID.ServerUIClearNotify));
        Host.Frame();

        Host.Click("ServerUI/ClearNotify");
        Host.Frame();
        Host.Click("ServerUI/ServerUIClearNotify/Confirm");
        Assert.Empty(ServerUI.Instance.systemNotifyList);
        Assert.False(pops.IsVisible(PopID.ServerUIClearNotify));
    }

    [Fact]
    public void MessagePopsShowTheirTextAndClose()
    {
        pops.ShowPop<GlobalMessage>(PopID.GlobalMessage).Init("通知", "比赛即将开始");
        Assert.Equal("比赛即将开始", Text("ServerUI/GlobalMessage/Content"));
        Host.Click("ServerUI/GlobalMessage/CloseButton");
        Assert.False(pops.IsVisible(PopID.GlobalMessage));

        pops.ShowPop<JudgeSystemNeedUpdate>(PopID.JudgeSystemNeedUpdate).Init("更新", "新版本说明");
        Assert.Equal("更新", Text("ServerUI/JudgeSystemNeedUpdate/Title"));
        Assert.Equal("新版本说明", Text("ServerUI/JudgeSystemNeedUpdate/MainModuleRect/Viewport/Text"));
        Host.Click("ServerUI/JudgeSystemNeedUpdate/Close");
        Assert.False(pops.IsVisible(PopID.JudgeSystemNeedUpdate));

        // quitRequested is a static flag, so it is reset before this pop can set it.
        Application.quitRequested = false;
        pops.ShowPop<GameEngineNeedUpdate>(PopID.GameEngineNeedUpdate).Init("请更新引擎");
        Host.Frame();
        Assert.Equal("请更新引擎", Text("ServerUI/GameEngineNeedUpdate/Tip"));
        Host.Click("ServerUI/GameEngineNeedUpdate/UpdateBtn");
        Assert.StartsWith("https://", Application.openedURL);
        // The stub prints "OpenURL" once per call, so a single match means the update button
        // opened the URL exactly once.
        Assert.Single(Regex.Matches(log.ToString(), "OpenURL"));
        Assert.True(Application.quitRequested);
    }
}
