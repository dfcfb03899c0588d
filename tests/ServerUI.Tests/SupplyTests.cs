using UnityEngine.UI;
using Xunit;

public class SupplyTests : Scene
{
    const string Devices = "ServerUI/EnvDeviceControlPanel/";

    [Fact]
    public void ReleaseReachesServerOnlyWhileOnline()
    {
        app.supplies[0].Connect = 1;
        Host.Frame();
        Host.Click(Devices + "RedSupply");
        Host.Frame();
        Host.Click(Devices + "RedSupplyPanel/ReleaseBullet100");
        // Red sends station 1, and the last argument is the button's amount.
        Assert.Equal("-supplyfreed 1 60 100", server.NextOrder());

        // No frame runs here, yet the click sends nothing, so the online check is made when the
        // button is clicked.
        app.supplies[0].Connect = 0;
        Host.Click(Devices + "RedSupplyPanel/ReleaseBullet100");
        AssertNothingSent();
    }

    [Fact]
    public void TileShowsStateOpensOnlyItsPanelAndHidesItOffline()
    {
        app.supplies[1].Connect = 1;
        app.supplies[1].State = (int)SupplyStatus.SUPPLY_FEED;
        // Opening the rune panel first shows that opening a supply panel closes the other device
        // panel.
        Host.Click(Devices + "Rune");
        Host.Frame();
        Assert.Equal("释放中", Text(Devices + "BlueSupply/state"));
        Host.Click(Devices + "BlueSupply");
        Assert.True(Find(Devices + "BlueSupplyPanel").activeSelf);
        Assert.False(Find(Devices + "RunePanel").activeSelf);

        // Going offline disables the tile, closes its open panel and blanks its state text.
        app.supplies[1].Connect = 0;
        Host.Frame();
        Assert.False(Find(Devices + "BlueSupply").GetComponent<Button>().interactable);
        Assert.False(Find(Devices + "BlueSupplyPanel").activeSelf);
        Assert.Equal("", Text(Devices + "BlueSupply/state"));
    }

    [Fact]
    public void BluePanelShowsBoxesAndRoundsAndSendsStationFour()
    {
        app.supplies[1].Connect = 1;
        app.supplies[1].State = (int)SupplyStatus.SUPPLY_RELOAD;
        // Counts are in boxes of 50 rounds: 36 ready boxes show 1800 and 2 freed boxes show 100.
        app.supplies[1].ReadyBox = 36;
        app.supplies[1].FreedBox = 2;
        Host.Frame();
        Host.Click(Devices + "BlueSupply");
        Host.Frame();
        Assert.Equal("装填完毕", Text(Devices + "BlueSupplyPanel/StatusValue"));
        Assert.Equal("1800 颗", Text(Devices + "BlueSupplyPanel/LoadValue"));
        Assert.Equal("100 颗", Text(Devices + "BlueSupplyPanel/ReleaseValue"));

        // Blue uses station 4 in every order.
        AssertOrders(Devices + "BlueSupplyPanel/",
            "ReleaseBullet50", "-supplyfreed 4 60 50", "ReleaseBullet200", "-supplyfreed 4 60 200",
            "Load", "-supplyreload 4 1", "FishLoad", "-supplyreload 4 0", "Restart", "-supplyrestart 4");
        Host.Click(Devices + "BlueSupplyPanel/Close");
        Assert.False(Find(Devices + "BlueSupplyPanel").activeSelf);
    }
}
