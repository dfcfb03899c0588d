using Xunit;

public class SupplyTests : Scene
{
    const string Panel = "ServerUI/EnvDeviceControlPanel/RedSupplyPanel";

    [Fact]
    public void ReleaseReachesServerOnlyWhileOnline()
    {
        app.supplies[0].Connect = 1;
        Host.Frame();
        Host.Click("ServerUI/EnvDeviceControlPanel/RedSupply");
        Host.Frame();
        Host.Click(Panel + "/ReleaseBullet100");
        Assert.Equal("-supplyfreed 1 60 100", server.NextOrder());

        app.supplies[0].Connect = 0;
        Host.Click(Panel + "/ReleaseBullet100");
        AssertNothingSent();
    }
}
