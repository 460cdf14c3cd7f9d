// Shared setup for the rule tests: the game's local server (DsLocalMachine) over the real data tables, saving into a
// fresh folder per test. The engine and the game keep static singletons, so the tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using syraVex;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class LocalServer : DsLocalMachine
{
    static LocalServer()
    {
        // The game's save (LocalDBManager) uses BinaryFormatter, which the game and the host switch on in their projects.
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        DsDataTable.Load();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(s_root, true); } catch (IOException) { } };
    }

    static readonly string s_root = Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N"));

    // A new save folder and an account logged in under the id (none saved there yet).
    public static LocalServer LoggedIn(string id = "tester")
    {
        EngineLoop.persistentDataPath = NewFolder();
        var server = new LocalServer();
        server.OnAccountLogin(new syraVex.JalvaLor.LoginReq { id = id, market_type = "GOOGLE" });
        return server;
    }

    // Logged in with a warrior created and selected, as the lobby has it.
    public static LocalServer Playing(string id = "tester")
    {
        LocalServer server = LoggedIn(id);
        server.Call<blame_messages.CreateCharacterRepl>("OnCreateCharacter", new syraVex.JalvaLor.CreateCharacterReq { attrclass = blame_messages.CharacterClass.WARRIOR, name = "Hero" });
        server.Call<blame_messages.SelectCharacterRepl>("OnSelectCharacter", new syraVex.JalvaLor.SelectCharacterReq { character_uid = 1 });
        return server;
    }

    public static string NewFolder()
    {
        string dir = Path.Combine(s_root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public DsAccount Account => m_kSchema.Account;
    public DsCharacter Hero => Account.GetCharacter(Account.GetCurrentCharacter());

    // Puts a new item (by item code) in the bag as a drop does; returns its uid.
    public int Give(int code)
    {
        var uids = new System.Collections.Generic.List<int>();
        typeof(DsLocalMachine).GetMethod("ItemCreates", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this,
            new object[] { Hero.FetchItems(), code, blame_messages.ItemStatus.NORMAL, 1, uids, new System.Collections.Generic.Dictionary<blame_messages.MissionType, System.Collections.Generic.Dictionary<int, int>>() });
        return uids[0];
    }

    // Runs one of the server's request handlers (OnXxx) as the game's Send methods do.
    public R Call<R>(string handler, object request)
    {
        MethodInfo m = typeof(DsLocalMachine).GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { return (R)m.Invoke(this, new[] { request }); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
    }
}
