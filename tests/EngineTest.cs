using EngineHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine with the example's scenes and the game's defaults.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Host.Reset();
        Scenes.RegisterAll();
        GameInfo.CoinAmount = 1000;
        GameInfo.DiamondAmount = 0;
        GameInfo.SoundOn = GameInfo.MusicOn = true;
        GameInfo.currentSceneName = "-";
        GameInfo.gBetAmount = 500;
        GameInfo.gBetMode = GameInfo.BetMode.EasyMode;
    }

    /// <summary>The first scene, started and connected, as the player sees it.</summary>
    protected static void StartGame()
    {
        Host.LoadScene(Scenes.First);
        Host.Step(10);
    }
}
