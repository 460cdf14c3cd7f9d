/// <summary>
/// Holds one stone class's owned count, gold cost and rate bonus as floats; Use takes one from the
/// count, and Clear zeroes all three between items.
/// </summary>
public class OrichalconEnchantData : System.IDisposable
{
    public OrichalconEnchantData()
    {
    }

    public float Count { get; set; }
    public float Cost { get; set; }
    public float Rate { get; set; }

    public void Use()
    {
        // No floor check here; UseOrichalcon only calls this after finding Count above zero.
        Count -= 1.0f;
    }

    public void Clear()
    {
        Count = 0;
        Cost = 0;
        Rate = 0;
    }

    #region Destroy
    private void Destroy()
    {

    }

    public void Dispose()
    {
        Destroy();
    }
    #endregion
}
