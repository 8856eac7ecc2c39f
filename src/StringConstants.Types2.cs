/// <summary>
/// The words VariousModule.EscapeAtKeywords (the main version's g807._g826) treats specially when
/// it turns C# "@" escapes into VB square brackets. No other file of the tree names these
/// constants; their values are read from that method and its comments:
/// - an "@word" that the method keeps bracketed on its own (VBArrayKeyword) and the Enumerable
///   class (short and full name) after which a called "word(" needs no brackets;
/// - the collection type names that are often declared with a variable of the same name
///   ("[collection] [collection]" becomes "collection [collection]"), compared in lower case.
/// </summary>
internal static partial class StringConstants
{
    /// <summary>The word kept escaped with brackets inside the "@" pass ("@Array" gives "[Array]").</summary>
    public const string VBArrayKeyword = "Array";

    /// <summary>The LINQ class whose members are called without brackets round the name.</summary>
    public const string EnumerableName = "Enumerable";

    /// <summary>EnumerableName with its namespace.</summary>
    public const string EnumerableFullName = "System.Linq.Enumerable";

    /// <summary>
    /// The VB Collection type name. It is the only pair name EscapeAtKeywords does not lower-case
    /// itself, so it is held in lower case already.
    /// </summary>
    public const string VBCollection = "collection";

    /// <summary>The generic dictionary type name (lower-cased by the caller).</summary>
    public const string VBDictionaryKeyword = "Dictionary";

    /// <summary>The non-generic array list type name (lower-cased by the caller).</summary>
    public const string VBArrayAsKeyword = "ArrayList";

    /// <summary>The generic list type name (lower-cased by the caller).</summary>
    public const string VBListKeyword = "List";
}
