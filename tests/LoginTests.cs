using Xunit;

public class LoginTests
{
    const string Login = "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login";

    // A new player signed in with the device's account logs in through the local server and goes on to character
    // creation, as TitleManager.SetLogIn says for an account with no character.
    [Fact]
    public void ANewPlayerLogsInToCharacterCreation()
    {
        string output = Player.Play(new[] { "--account", "player1" }, Login, "frames 60", "show");
        Assert.Contains("UI_CharacterSelect/UI_Panel/UI_Title_text/Lb_en \"CHARACTER CREATION\"", output);
        Assert.Contains("UI_CharacterSelect/UI_Panel/Bt_Create [button]", output);
    }

    // With no account on the device the sign-in fails and the title stays, waiting for another tap.
    [Fact]
    public void WithoutAnAccountTheTitleStays()
    {
        string output = Player.Play(Login, "frames 60", "show");
        Assert.DoesNotContain("UI_CharacterSelect", output);
        Assert.Contains("UI_LoginPopup/Bt_Login [button]", output);
    }
}
