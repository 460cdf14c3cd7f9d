/// <summary>
/// Tags enum fields with a string through ToStringPath, and EnumString.GetString reads it back by
/// reflecting on the EBlacksmithShopObject field named by the value, returning null when that field
/// has no such attribute.
/// </summary>
public class ToStringPath : System.Attribute
{
    private string m_strValue;

    public ToStringPath(string strValue)
    {
        m_strValue = strValue;
    }

    public string Value
    {
        get { return m_strValue; }
    }
}

public static class EnumString
{
    public static string GetString(EBlacksmithShopObject value)
    {
        string output = null;
        System.Type type = value.GetType();

        System.Reflection.FieldInfo fi = type.GetField(value.ToString());
        ToStringPath[] attrs = fi.GetCustomAttributes(typeof(ToStringPath), false) as ToStringPath[];
        // Only the first attribute's string is returned if several are found.
        if (attrs.Length > 0)
        {
            output = attrs[0].Value;
        }

        return output;
    }
}
