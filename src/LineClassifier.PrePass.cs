/// <summary>
/// CleanupPass's line tests. Classify and the declaration tests forward to ProjectConversionHelpers
/// (g346), which has them; the tests with no member in the tree are written here from CleanupPass's
/// calls and comments.
/// </summary>
internal static partial class LineClassifier
{
    /// <summary>An auto-property such as "public int X { get; set; }", which stays on one line.</summary>
    public static bool IsShortHandProperty(string line)
    {
        return ProjectConversionHelpers.LineIsShortHandProperty(line);
    }

    private static readonly string[] BracelessStatementKeywords = { "if", "else", "for", "foreach", "while", "using", "lock", "fixed" };

    public static StatementKind Classify(string line, bool followedByBlock, string className)
    {
        return ProjectConversionHelpers.GetLineType(line, followedByBlock, className);
    }
    public static bool IsEventDeclaration(string line)
    {
        return ProjectConversionHelpers.LineIsExplicitlyImplementedEvent(line);
    }
    public static bool IsOperatorDeclaration(string line)
    {
        return ProjectConversionHelpers.StatementIsOperatorDeclaration(line);
    }
    public static bool ReturnsValue(string declaration)
    {
        return ProjectConversionHelpers.DeclarationIsFunction(declaration);
    }

    /// <summary>
    /// True when the whole line is one attribute section: it starts with '[' and the bracket that
    /// closes it is the line's last character.
    /// </summary>
    public static bool IsAttribute(string line)
    {
        string text = line.Trim();
        if (!StringExtensions.StartsWith(text, '['))
        {
            return false;
        }
        return Brackets.FindClosingSkippingLiterals(text, 0, BracketType.Square) == text.Length - 1;
    }

    /// <summary>
    /// True for a control statement header whose body is not a block and is not on the same line:
    /// "if (x)", "else", "for (...)", "foreach (...)", "while (...)", "using (...)", "lock (...)",
    /// "fixed (...)" with nothing after the closing parenthesis.
    /// </summary>
    public static bool IsBracelessControlStatement(string line)
    {
        string code = line;
        ExpressionHelper.SeparateComment(ref code, out string comment, true);
        code = code.Trim();
        if (code.Length == 0 || StringExtensions.EndsWith(code, ';') || StringExtensions.EndsWith(code, '{') || StringExtensions.EndsWith(code, '}'))
        {
            return false;
        }
        string firstWord = CharacterExtensionMethods.FirstIdentifier(code);
        foreach (string keyword in BracelessStatementKeywords)
        {
            if (firstWord != keyword)
            {
                continue;
            }
            if (keyword == "else" && code == "else")
            {
                return true;
            }
            if (keyword == "else")
            {
                // "else if (x)" is judged as the "if" it holds.
                return IsBracelessControlStatement(code.Substring(4).TrimStart());
            }
            int openParen = code.IndexOf('(');
            if (openParen == -1 || code.Substring(keyword.Length, openParen - keyword.Length).Trim().Length > 0)
            {
                return false;
            }
            return DelimiterHelper.FindClosing(code, openParen, BracketType.Round) == code.Length - 1;
        }
        return false;
    }

    /// <summary>
    /// True when the line ends where an object, collection or array initializer can begin: after
    /// "=" ("int[] a ="), or after a "new" expression with no ';' or lambda arrow behind it
    /// ("var x = new List&lt;int&gt;()", "return new Foo"). A "new" that is a member modifier
    /// ("public new void F()") does not count: the text before it must be an expression position.
    /// </summary>
    public static bool IsInitializerStart(string line)
    {
        string code = line;
        ExpressionHelper.SeparateComment(ref code, out string comment, true);
        code = code.Trim();
        if (code.Length == 0)
        {
            return false;
        }
        if (StringExtensions.EndsWith(code, '=') && !StringExtensions.EndsWithExact(code, "==") && !StringExtensions.EndsWithExact(code, "=>"))
        {
            return true;
        }
        int newIndex = StringFunctions.LastIndexOfOutsideStrings(code, "new", code.Length - 1, false, true);
        if (newIndex == -1 || code.IndexOf(';', newIndex) > -1 || code.IndexOf("=>", newIndex, System.StringComparison.Ordinal) > -1)
        {
            return false;
        }
        string before = code.Substring(0, newIndex).TrimEnd();
        if (before.Length == 0)
        {
            return false;
        }
        char last = before[before.Length - 1];
        return "=(,?:[{".IndexOf(last) > -1 || StringFunctions.EndsWithWord(before, "return", false, true);
    }
}
