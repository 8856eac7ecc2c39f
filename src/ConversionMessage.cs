internal partial class ConversionMessage
{
    public string Text;
    public _g849 Category;
    public bool Flag;

    public ConversionMessage(string text, _g849 category, bool flag) { Text = text; Category = category; Flag = flag; }

    /// <summary>
    /// Forms the display-message key from the enum member's name, so InvalidSyntax gives
    /// "InvalidSyntax-display message".
    /// </summary>
    public static string GetDisplayMessageKey(Copyright_LorriVik_g855 messageType)
    {
        return messageType.ToString() + "-display message";
    }
}
