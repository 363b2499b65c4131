using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void HomeOpensOnTheHomePanel()
    {
        Play.Home();
        Assert.True(GameObject.Find("HomePanel"));
        Assert.Equal("100", GameSettings.Coins.ToString());
    }
}
