/*
 * Tests smaller widgets on the main UI: the big bullet detection switch, the tip sound slider and
 * the client subprogress lists. The switch sends the opposite of app.isBigBulletDetection and
 * shows the flag's state only after a frame. Each subprogress line lists the robots in
 * RobotWithClientIDList whose matching restart count is nonzero.
 */
using TMPro;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : Scene
{
    const string Switch = "ServerUI/BigBulletDetection/SwitchButton";

    [Fact]
    public void BigBulletSwitchSendsOppositeOfFlagAndFollowsIt()
    {
        // The flag is still false, so the order asks for 1, while the status text stays as it was
        // until the flag itself changes.
        Host.Click(Switch);
        Assert.Equal("-setgolfcheck 1", server.NextOrder());
        Assert.Equal("关闭", Text("ServerUI/BigBulletDetection/Status"));

        app.isBigBulletDetection = true;
        Host.Frame();
        Assert.Equal("开启", Text("ServerUI/BigBulletDetection/Status"));
        Host.Click(Switch);
        Assert.Equal("-setgolfcheck 0", server.NextOrder());
    }

    [Theory]
    [InlineData(GameStage.Result, "开启")]
    [InlineData(GameStage.Team, "开启")]
    [InlineData(null, "关闭")]
    public void BigBulletSwitchLockedInResultTeamAndLoggedOut(GameStage? stage, string shown)
    {
        app.isBigBulletDetection = true;
        // A null stage stands for a closed connection; the other cases set a locked stage.
        if (stage == null)
        {
            app.PostEvent(new CloseConnectEvent());
        }
        else
        {
            app.progress = (int)stage;
        }
        Host.Frame();
        // Locked cases disable the button and dim the status to alpha 0.5. After the connection
        // closes, the text shows the other label even though the flag is true.
        Assert.False(Find(Switch).GetComponent<Button>().enabled);
        Assert.Equal(0.5f, Find("ServerUI/BigBulletDetection/Status").GetComponent<TMP_Text>().alpha);
        Assert.Equal(shown, Text("ServerUI/BigBulletDetection/Status"));
        // Only the stage cases check that a click sends nothing; the closed-connection case checks
        // the display only.
        if (stage != null)
        {
            Host.Click(Switch);
            AssertNothingSent();
        }
    }

    [Fact]
    public void TipSoundSliderStoresTruncatedValue()
    {
        // 3.7 is stored as 3.
        Host.Slide("ServerUI/BGMusicSetting/Slider", 3.7f);
        Assert.Equal(3, app.m_settings.exceptionTipSound);
    }

    /// <summary>
    /// Registers a robot under id in both users and RobotWithClientIDList; counts sets its restart
    /// counters before it is added.
    /// </summary>
    static void AddRobot(int id, System.Action<User.SubprogressData> counts)
    {
        User user = new User();
        counts(user.m_data.subprogressData);
        app.users[(ulong)id] = user;
        app.RobotWithClientIDList.Add(id);
    }

    [Fact]
    public void SubprogressListsRestartedRobotsAndClearSends()
    {
        AddRobot(3, c => c.videorecord_restart_count = 1);
        AddRobot(105, c => c.marker_restart_count = 2);
        AddRobot(4, c => { });
        Host.Frame();
        // Red id 3 shows as R3 and blue 105 as B5. Every entry ends with a space, and robot 4,
        // with no counts, is left out.
        Assert.Equal("R3 ", Text("ServerUI/ClientSubprogress/videorecord"));
        Assert.Equal("B5 ", Text("ServerUI/ClientSubprogress/marker"));
        Assert.Equal("", Text("ServerUI/ClientSubprogress/daemon"));
        Host.Click("ServerUI/ClientSubprogress/ClearRecord");
        Assert.Equal("-cls_ex", server.NextOrder());
    }

    [Fact]
    public void SubprogressAbbreviatesOnlyRedAndBlueRanges()
    {
        // Ids 1 and 11 show as R1 and R11, and 101 and 111 as B1 and B11; 12, 100 and 112 are not
        // listed.
        foreach (int id in new[] { 1, 11, 12, 100, 101, 111, 112 })
        {
            AddRobot(id, c => { c.rc_restart_count = 1; c.yc_restart_count = 1; });
        }
        Host.Frame();
        // rc counts fill the rc line and yc counts fill the ry line.
        Assert.Equal("R1 R11 B1 B11 ", Text("ServerUI/ClientSubprogress/rc"));
        Assert.Equal("R1 R11 B1 B11 ", Text("ServerUI/ClientSubprogress/ry"));
    }
}
