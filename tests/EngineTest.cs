using EngineHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine with the example's scenes and the game's defaults.</summary>
public abstract class EngineTest
{
    protected EngineTest() { Fresh(); }

    protected static GameManager Gm { get { return GameManager.Instance; } }

    /// <summary>A fresh engine, as on a new device.</summary>
    protected static void Fresh()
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

    /// <summary>Puts a token on a square of its route, as earlier moves would have left it.</summary>
    protected static void Place(int seat, int uid, int pos)
    {
        GameManager gm = GameManager.Instance;
        Player p = gm.players[seat];
        UnitCS unit = p.units[uid];
        p.currentPosOfUnit[uid] = pos;
        unit.transform.position = p.route.positions[pos].position;
        unit.bInited = false;
        unit.bEnteringHome = pos >= 52;
        unit.IsPositionedStar(pos);
        gm.UpdateUnitFromArray(unit.gameObject, false);
    }

    /// <summary>The first scene, started and connected, as the player sees it.</summary>
    protected static void StartGame()
    {
        Host.LoadScene(Scenes.First);
        Host.Step(10);
    }
}
