using Xunit;

public class StartTests
{
    // The start runs AppStart, LogoManager and TitleManager into the title, whose login popup waits for a tap; a
    // typed path that is not there is answered so and the game runs on.
    [Fact]
    public void StartsToTheTitleAndRunsOnAfterAMissingPath()
    {
        string output = Player.Play("show", "click UIRoot/Nothing", "show");
        Assert.Contains("UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login [button]", output);
        Assert.Contains("no object at UIRoot/Nothing", output);
        Assert.Equal(2, output.Split("UI_LoginPopup/Bt_Login").Length - 1);
    }
}
