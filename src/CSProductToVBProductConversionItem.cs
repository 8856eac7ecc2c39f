/// <summary>
/// Pairs one C# product name with a VB product name and its short form. TryGetVBProductName
/// compares the given name with an exact, case-sensitive == check. On a match it returns the stored
/// pair and true. Otherwise it returns two empty strings and false.
/// </summary>
internal class CSProductToVBProductConversionItem
{
    private readonly string csProductName;
    private readonly string vbProductName;
    private readonly string vbProductNameShort;
    public CSProductToVBProductConversionItem(string csProductName, string vbProductName, string vbProductNameShort)
    {
        this.csProductName = csProductName;
        this.vbProductName = vbProductName;
        this.vbProductNameShort = vbProductNameShort;
    }
    public bool TryGetVBProductName(string csProductName, out string vbProductName, out string vbProductNameShort)
    {
        if (this.csProductName == csProductName)
        {
            vbProductName = this.vbProductName;
            vbProductNameShort = this.vbProductNameShort;
            return true;
        }

        vbProductName = "";
        vbProductNameShort = "";
        return false;
    }
}
