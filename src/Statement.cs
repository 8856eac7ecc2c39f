/// <summary>
/// Records where a statement lies: class, interface, method, property, structure and code flags,
/// the paren and quote counts, and an id.
/// </summary>
internal class Statement
{
    public bool inClass;
    public bool inCode;
    public bool inInterface;
    public bool inMethod;
    public bool inProperty;
    public int inQuote;
    public bool inStructure;
    public int inParen;
    public string id = "";

    public Statement(bool inClass, bool inCode, bool inInterface, bool inMethod, int inParen, int inQuote, bool inProperty, bool inStructure)
    {
        this.inClass = inClass;
        this.inCode = inCode;
        this.inInterface = inInterface;
        this.inMethod = inMethod;
        this.inParen = inParen;
        this.inQuote = inQuote;
        this.inProperty = inProperty;
        this.inStructure = inStructure;
    }

    /// <summary>
    /// MemberwiseClone copies every field; the fields are value types or strings, so changes to the
    /// copy do not change the original.
    /// </summary>
    public Statement shallow
    {
        get
        {
            Statement t = (Statement) this.MemberwiseClone();
            return t;
        }
    }
}
