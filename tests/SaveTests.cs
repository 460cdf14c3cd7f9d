using System.IO;
using blame_messages;
using syraVex;
using UnityEngine;
using Xunit;
using R = syraVex.JalvaLor;

public class SaveTests
{
    // An id with no save gets a new empty account, saved at once; the next start (a new server over the same folder)
    // loads the account from that file with the character made in between, and selects it.
    [Fact]
    public void ALoginWithoutASaveStartsANewAccountAndTheNextLoginLoadsIt()
    {
        LocalServer first = LocalServer.LoggedIn("keeper");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Account_keeper.n3f")));
        Assert.Empty(first.Account.FetchCharacters());
        first.Call<CreateCharacterRepl>("OnCreateCharacter", new R.CreateCharacterReq { attrclass = CharacterClass.WIZARD, name = "Sage" });

        var next = new LocalServer();
        LoginRepl login = next.OnAccountLogin(new R.LoginReq { id = "keeper", market_type = "GOOGLE" });
        Assert.NotSame(first.Account, next.Account);
        CharacterInfo saved = Assert.Single(login.characters);
        Assert.Equal("Sage", saved.name);
        Assert.Equal(CharacterClass.WIZARD, saved.attrclass);
        Assert.Equal(2, login.select_character);
        Assert.Equal(first.Hero.GetGold(), next.Hero.GetGold());
    }
}
