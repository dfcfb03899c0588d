/*
 * Covers the red and blue tech core tiles and panels: status text and colors, opening the panel by
 * left click and a stop popup by right click, the readings shown, and the admin orders the buttons
 * send. techcoreInfo[0] is red and techcoreInfo[1] is blue. Their orders carry 12 and 112 as the
 * first argument, followed by a command code and a value. is_online gates the panel and its
 * orders, and be_robbed changes the shown target and locks level four.
 */
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TechCoreTests : Scene
{
    const string Devices = "ServerUI/EnvDeviceControlPanel/";

    [Fact]
    public void TileShowsStatusOpensPanelAndRightClickStops()
    {
        // An online red core at the exchange point with level 3 and putin_state 1 shows the level
        // in its text, a full-green Putin label and a Move label dimmed to alpha 0.698.
        app.techcoreInfo[0].is_online = 1;
        app.techcoreInfo[0].status = TechCore2026StatusFromServer.ExchangePoint;
        app.techcoreInfo[0].techcore_level = 3;
        app.techcoreInfo[0].putin_state = 1;
        Host.Frame();
        Assert.Equal("3难度装配中", Text(Devices + "RedTechCore/state"));
        Assert.Equal(1f, Find(Devices + "RedTechCore/Putin").GetComponent<TMP_Text>().color.g);
        Assert.Equal(0.698f, Find(Devices + "RedTechCore/Move").GetComponent<TMP_Text>().color.a);

        Host.Click(Devices + "RedTechCore");
        Assert.True(Find(Devices + "RedTechCorePanel").activeSelf);
        // Right click opens the popup; its Stop button sends command 5 and closes the popup.
        Host.Click(Devices + "RedTechCore", PointerEventData.InputButton.Right);
        Assert.True(Find(Devices + "RedTechCore/RightClickPanel").activeSelf);
        Host.Click(Devices + "RedTechCore/RightClickPanel/StopBtn");
        Assert.Equal("-techcoreadminctrl 12 5 0", server.NextOrder());
        Assert.False(Find(Devices + "RedTechCore/RightClickPanel").activeSelf);

        // Going offline dims the icon to 0.3, closes the open panel and disables the tile.
        app.techcoreInfo[0].is_online = 0;
        Host.Frame();
        Assert.Equal(0.3f, Find(Devices + "RedTechCore/icon").GetComponent<Image>().color.a);
        Assert.False(Find(Devices + "RedTechCorePanel").activeSelf);
        Assert.False(Find(Devices + "RedTechCore").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RobbedStatusAndOpenPopupBlocksPanel()
    {
        app.techcoreInfo[0].is_online = 1;
        app.techcoreInfo[0].status = TechCore2026StatusFromServer.GoExchangePoint;
        // Robbed turns the go-to-exchange text toward the enemy level 4 point.
        app.techcoreInfo[0].be_robbed = 1;
        Host.Frame();
        Assert.Equal("去敌方4难度装配点", Text(Devices + "RedTechCore/state"));
        Host.Click(Devices + "RedTechCore", PointerEventData.InputButton.Right);
        // While the popup is open, a left click does not open the panel, and the next right click
        // leaves the popup closed.
        Host.Click(Devices + "RedTechCore");
        Assert.False(Find(Devices + "RedTechCorePanel").activeSelf);
        Host.Click(Devices + "RedTechCore", PointerEventData.InputButton.Right);
        Assert.False(Find(Devices + "RedTechCore/RightClickPanel").activeSelf);
    }

    /// <summary>
    /// Marks the blue core online and runs a frame so the tile is clickable. It then clicks the
    /// tile and runs another frame so the panel shows the current readings.
    /// </summary>
    void OpenBluePanel()
    {
        app.techcoreInfo[1].is_online = 1;
        Host.Frame();
        Host.Click(Devices + "BlueTechCore");
        Host.Frame();
    }

    [Fact]
    public void PanelShowsReadingsAndSendsAdminOrders()
    {
        TechCoreState core = app.techcoreInfo[1];
        core.status = TechCore2026StatusFromServer.Stop;
        core.move_compensation_motor_temperature = 41;
        core.magnet_is_open = 1;
        core.success_times_for_lv2 = 4;
        OpenBluePanel();
        Assert.Equal("急停中", Text(Devices + "BlueTechCorePanel/ArmStatusValue"));
        Assert.Equal("41℃", Text(Devices + "BlueTechCorePanel/RollTemperatureValue"));
        Assert.Equal("打开", Text(Devices + "BlueTechCorePanel/MagnetStatusValue"));
        Assert.Equal("4", Text(Devices + "BlueTechCorePanel/Level2Count"));

        // Level buttons send command 1 with the level as the value; every other command here is
        // sent with value 0.
        AssertOrders(Devices + "BlueTechCorePanel/",
            "FirstLevel", "-techcoreadminctrl 112 1 1", "SecondLevel", "-techcoreadminctrl 112 1 2",
            "ThirdLevel", "-techcoreadminctrl 112 1 3", "FourthLevel", "-techcoreadminctrl 112 1 4",
            "SelfCheck", "-techcoreadminctrl 112 16 0", "Reset", "-techcoreadminctrl 112 11 0",
            "AllReset", "-techcoreadminctrl 112 15 0", "MineClearing", "-techcoreadminctrl 112 8 0",
            "TurnOnElectromagnet", "-techcoreadminctrl 112 9 0", "TurnOffElectromagnet", "-techcoreadminctrl 112 10 0",
            "Stop", "-techcoreadminctrl 112 5 0", "Recover", "-techcoreadminctrl 112 6 0");
        Host.Click(Devices + "BlueTechCorePanel/Close");
        Assert.False(Find(Devices + "BlueTechCorePanel").activeSelf);
    }

    [Theory]
    [InlineData(TechCore2026StatusFromServer.ResetedToOtherSide, "已到对面复位点")]
    [InlineData(TechCore2026StatusFromServer.ResetingToOtherSide, "去对面复位点")]
    [InlineData(TechCore2026StatusFromServer.Initing, "初始化中")]
    public void PanelReadsOtherSideAndInitingFromTechCoreStatus(byte status, string shown)
    {
        // Each status byte maps to its own arm status text.
        app.techcoreInfo[1].status = status;
        OpenBluePanel();
        Assert.Equal(shown, Text(Devices + "BlueTechCorePanel/ArmStatusValue"));
    }

    [Fact]
    public void LevelFourLockedWhileRobbedAndNothingSentOffline()
    {
        app.techcoreInfo[1].be_robbed = 1;
        OpenBluePanel();
        // Level four is blocked while robbed; the offline check below runs with no frame, so it is
        // made at click time.
        Host.Click(Devices + "BlueTechCorePanel/FourthLevel");
        AssertNothingSent();
        app.techcoreInfo[1].is_online = 0;
        Host.Click(Devices + "BlueTechCorePanel/FirstLevel");
        AssertNothingSent();
    }
}
