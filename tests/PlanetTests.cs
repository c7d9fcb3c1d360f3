using UnityEngine;
using Xunit;

public class PlanetTests
{
    [Fact]
    public void TappingThePlanetAddsResourcesThatComeBackOnTheNextLaunch()
    {
        Play.Start("Planet");
        for (int i = 0; i < 3; i++) Play.Tap("areapianeta_0");
        Assert.Equal(3m, Play.Resources);
        Host.Step();
        Assert.Equal("3", Play.Text("Resources"));

        Play.Start("Planet", Play.Save);
        Host.Step();
        Assert.Equal(3m, Play.Resources);
        Assert.Empty(Host.Errors);
    }
}
