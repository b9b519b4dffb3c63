/*
 * Starts the first scene and checks the main panel and audio controller, then presses Free and
 * checks that SelectMode loads after one frame, with audio kept and no errors logged.
 */
using EngineHost;
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void FirstSceneStartsAndFreeLoadsModeSelect()
    {
        StartGame();
        Assert.True(Host.Find("MainPanel").activeSelf);
        Assert.NotNull(AudioController.SharedInstance());

        Host.FindObject<UIMenuManager>().OnClickFreeButton();
        Host.Step();

        Assert.Equal("SelectMode", Host.ActiveScene);
        Assert.NotNull(Host.Find("friendmode").GetComponent<SelectModeCS>());
        Assert.NotNull(AudioController.SharedInstance());
        Assert.Empty(Host.Errors);
    }
}
