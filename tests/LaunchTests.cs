using System;
using System.IO;
using Aya.UI;
using Game;
using GameClient;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstStartResetsDataAndLaterStartKeepsIt()
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            TestScene.Start();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(GameData.Ins.InitCoin, (int)Client.Ins.Coin);
        Assert.Equal(1, Client.Ins.PlayCount);
        Assert.False(GameData.Ins.Chapters[0].LevelList[0].Lock);
        Assert.True(GameData.Ins.Chapters[1].LevelList[0].Lock);
        Assert.Equal("UIMain", UIController.Ins.Menu.Shown[^1]);
        Assert.Contains("[Sound] play music", log.ToString());
        Assert.Contains("[Analysis] Game Launch", log.ToString());

        Client.Ins.Coin = 42;
        GameData.Ins.Chapters[0].LevelList[0].PassLevel();
        TestScene.Start(fresh: false);

        Assert.Equal(42, (int)Client.Ins.Coin);
        Assert.Equal(2, Client.Ins.PlayCount);
        Assert.True(GameData.Ins.Chapters[0].LevelList[0].Pass);
    }

    [Fact]
    public void CoinChangesAreAnnouncedAndSettingsKept()
    {
        TestScene.Start();
        var announced = -1;
        Client.Ins.OnItemChange["Coin"] = value => announced = value;

        Client.Ins.Coin = Client.Ins.Coin + 3;
        Client.Ins.VolumeSE = 0.5f;
        Client.Ins.UISwitchLight = 0;

        Assert.Equal(GameData.Ins.InitCoin + 3, announced);
        Assert.Equal(announced, (int)Client.Ins.Coin);
        Assert.Equal((0.5f, 0), (Client.Ins.VolumeSE, Client.Ins.UISwitchLight));
    }
}
