using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class DataTableTests
{
    static string Root()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    // The packed tables in src/Resources/Data are what data/build_tables.py writes from data/tables and the readers'
    // layouts: a row or a reader's field offset changed without rebuilding the tables fails here.
    [Fact]
    public void TheCommittedTablesAreWhatTheBuilderWritesFromTheRows()
    {
        string root = Root(), copy = LocalServer.NewFolder();
        foreach (string dir in Directory.GetDirectories(Path.Combine(root, "data"), "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(root, copy));
        foreach (string file in Directory.GetFiles(Path.Combine(root, "data"), "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(root, copy));
        Directory.CreateDirectory(Path.Combine(copy, "src"));
        foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs"))
            File.Copy(file, Path.Combine(copy, "src", Path.GetFileName(file)));

        using Process build = Process.Start(new ProcessStartInfo("python3", Path.Combine(copy, "data", "build_tables.py")) { RedirectStandardOutput = true });
        build.StandardOutput.ReadToEnd();
        build.WaitForExit();
        Assert.Equal(0, build.ExitCode);
        string built = Path.Combine(copy, "src", "Resources", "Data");
        string[] files = Directory.GetFiles(built, "*.bytes", SearchOption.AllDirectories);
        Assert.NotEmpty(files);
        foreach (string file in files)
            Assert.True(File.ReadAllBytes(file).AsSpan().SequenceEqual(File.ReadAllBytes(file.Replace(built, Path.Combine(root, "src", "Resources", "Data")))), file);
        Directory.Delete(copy, true);
    }

    // A table read through its reader gives its CSV's rows: numbers at their offsets, floats, text by index (commas
    // kept); a text index at the text count is past the end and gives null.
    [Fact]
    public void AReaderGivesTheRowsOfItsCsv()
    {
        CExcelData_SHOP_DATA shop = CExcelData_SHOP_DATA.instance;
        Assert.True(shop.Create());
        Assert.True(shop.MEMORYTEXT_Create());
        Assert.Equal(25, shop.SHOP_DATABASE_nRecordCount);
        Assert.Equal(201u, shop.SHOP_DATABASE_GetINDEX(5));
        Assert.Equal(2, shop.SHOP_DATABASE_GetCOST_TYPE(5));
        Assert.Equal(200u, shop.SHOP_DATABASE_GetCOST_VALUE(5));
        Assert.Equal("Healing Potion x5", shop.SHOP_DATABASE_GetITEM_NAME(5));
        Assert.Equal("1,000 Gold", shop.SHOP_DATABASE_GetITEM_NAME(18));

        CExcelData_ITEM_DISMANTLE_DATA dismantle = CExcelData_ITEM_DISMANTLE_DATA.instance;
        dismantle.Create();
        Assert.Equal(25f, dismantle.ITEM_DISMANTL_DATABASE_GetPERCENTAGE(1));

        uint texts = BitConverter.ToUInt32(File.ReadAllBytes(Path.Combine(UnityEngine.Resources.root, "Data", "text_SHOP_DATA.bytes")), 0);
        Assert.NotNull(shop.MEMORYTEXT_GetText((int)texts - 1));
        Assert.Null(shop.MEMORYTEXT_GetText((int)texts));
    }
}
