using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void Loads()
    {
        LoadMainScene();
        RunFrames(1);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LoadsAgain()
    {
        LoadMainScene();
        Entry.Instance.gameController.StartGame(0);
        RunFrames(1);
        Assert.Empty(Errors);
    }
}
