//! 대화 텍스트 데이터 (TEXT_DATA 한 줄). CHARACTER_IMAGE 는 "아틀라스/스프라이트"
public class TextData
{
    public uint Index { get; private set; }
    public string TalkData { get; private set; }
    public string TalkName { get; private set; }
    public string Atlas { get; private set; }
    public string Sprite { get; private set; }

    /// <summary>
    /// Creates the table before reading it and keys the results by Index, so a later row with a
    /// repeated Index replaces the earlier one.
    /// </summary>
    public static System.Collections.Generic.Dictionary<uint, TextData> LoadAll()
    {
        CExcelData_TEXT_DATA.instance.Create();
        CExcelData_TEXT_DATA.instance.MEMORYTEXT_Create();
        var output = new System.Collections.Generic.Dictionary<uint, TextData>();
        for (int i = 0; i < CExcelData_TEXT_DATA.instance.TEXT_DATABASE_nRecordCount; ++i)
        {
            TextData data = new TextData(i);
            output[data.Index] = data;
        }
        return output;
    }

    TextData(int nExcelIndex)
    {
        CExcelData_TEXT_DATA t = CExcelData_TEXT_DATA.instance;
        Index = t.TEXT_DATABASE_GetINDEX(nExcelIndex);
        TalkData = t.TEXT_DATABASE_GetTALK_DATA(nExcelIndex);
        TalkName = t.TEXT_DATABASE_GetTALK_NAME(nExcelIndex);
        // A null image becomes empty, which gives an empty Atlas and Sprite.
        string image = t.TEXT_DATABASE_GetCHARACTER_IMAGE(nExcelIndex) ?? "";
        int slash = image.LastIndexOf('/');
        // Splits at the last slash: "ui/faces/hero" gives Atlas "ui/faces" and Sprite "hero". With
        // no slash, slash is -1 and both get the whole string.
        Atlas = slash < 0 ? image : image.Substring(0, slash);
        Sprite = image.Substring(slash + 1);
    }
}
