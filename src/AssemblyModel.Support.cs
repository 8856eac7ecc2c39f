global using _g1549 = DeclarationScope;
global using _g841 = CodeOrigin;
global using _g842 = ReplacementMatcher;
global using _g604 = LorriVik.ConversionOptions;
global using UserDefinedOption_Language_Choice = CodeType;

using System.Collections.Generic;

// Small classes of the assembly model, and the names the reflection donor CSharp_Support gives
// helpers that stand in this tree under other names (each forwards to the member that does it).

/// <summary>
/// The name CSharp_Support gives the project option that bypasses the assembly resolution
/// dialogs: with it set, assembly load failures are not shown either.
/// </summary>
internal static partial class ConsoleOptions
{
    public static bool HideMsgBoxes { get { return LorriVik.ConversionOptions.BypassAssemblyResolutionDialogs; } }
}

/// <summary>The language the assembly model writes type names for (the main version's g473).</summary>
internal static partial class _g473
{
    /// <summary>VB: generic parts are written "(Of T)" and array parts "()".</summary>
    public const CodeType _g506 = CodeType.VBCode;
}

/// <summary>The three name parts CSharp_Support caches for a reflected type.</summary>
internal partial class ConvertedTypeInformation
{
    public readonly string TypeName;
    public readonly string TypeNameFull;
    public readonly string TypeNameFullAndSpecifications;

    public ConvertedTypeInformation(string typeName, string typeNameFull, string typeNameFullAndSpecifications)
    {
        TypeName = typeName;
        TypeNameFull = typeNameFull;
        TypeNameFullAndSpecifications = typeNameFullAndSpecifications;
    }
}

/// <summary>The project facts CSharp_Support reads: they are read by ProjectConverter.</summary>
internal static partial class ToSystemTypes
{
    /// <summary>HintPath of each referenced assembly, by simple name.</summary>
    public static Dictionary<string, string> ManuallyAddedAssemblyFilePaths { get { return ProjectConverter.HintPaths; } }
    /// <summary>Binding-redirect version of each redirected assembly, by simple name.</summary>
    public static Dictionary<string, string> ManuallyAddedSystemAssemblyNameTypes { get { return ProjectConverter.BindingRedirects; } }
    public static bool ProjectReferencesWpf { get { return ProjectConverter.IsWpfProject; } }
}

/// <summary>Whether the running conversion is a snippet (set when a snippet starts, cleared when a project's references are loaded).</summary>
internal static partial class ConversionMode
{
    public static bool IsSnippetConversion;
}

/// <summary>Fixed texts CSharp_Support writes into VB code.</summary>
internal static partial class TranslationConstant
{
    /// <summary>The default value of an optional parameter whose default is null.</summary>
    public const string AlreadySpecifiedNothing = "Nothing";
}

/// <summary>What the target VB version supports.</summary>
internal static partial class TargetFramework
{
    /// <summary>NameOf is kept when the "Use nameof operator" option is on.</summary>
    public static bool SupportsNameOf { get { return _g1777._g1791; } }
}

/// <summary>Names the user's code declares.</summary>
internal static partial class UserDefinedNames
{
    public static bool Contains(string name)
    {
        return _g2191._g1256(name);
    }
}

/// <summary>The type names the languages build in.</summary>
internal static partial class IntrinsicTypes
{
    private static readonly HashSet<string> Names = new HashSet<string>
    {
        "bool", "byte", "sbyte", "char", "decimal", "double", "float", "int", "uint", "long", "ulong",
        "object", "short", "ushort", "string", "void", "dynamic",
        "Boolean", "Byte", "SByte", "Char", "Date", "Decimal", "Double", "Single", "Integer", "UInteger",
        "Long", "ULong", "Object", "Short", "UShort", "String"
    };

    public static bool IsKnownTypeName(string typeName)
    {
        return typeName != null && Names.Contains(typeName);
    }
}

/// <summary>The type-name split CSharp_Support uses: name, type arguments and array part.</summary>
internal static partial class TypeNameParser
{
    public static void SplitTypeName(string text, bool allowArray, out string typeName, out string typeArguments, out string arraySuffix)
    {
        _g1378._g149(text, allowArray, out typeName, out typeArguments, out arraySuffix);
    }
}

/// <summary>CSharp_Support's name for the string helpers (StringFunctions).</summary>
internal static partial class StringFunction
{
    public static int IndexOf(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfOutsideStrings(text, find, start, anywhere, matchCase);
    }

    public static int IndexOfIdentifier(string text, string find, int start, bool anywhere, bool matchCase)
    {
        return StringFunctions.IndexOfWord(text, find, start, anywhere, matchCase);
    }

    public static bool EndsWith(string text, string word, bool anywhere, bool matchCase)
    {
        return StringFunctions.EndsWithWord(text, word, anywhere, matchCase);
    }

    public static void Replace(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }

    public static void ReplaceAll(ref string text, string find, string replacement, bool all, bool anywhere, bool matchCase)
    {
        StringFunctions.ReplaceWord(ref text, find, replacement, all, anywhere, matchCase);
    }

    public static void ReplaceAt(ref string text, int start, int length, string replacement)
    {
        StringFunctions.ReplaceAt(ref text, start, length, replacement);
    }

    public static string[] Split(string text, char separator)
    {
        return StringFunctions.SplitOutsideGroups(text, separator);
    }

    public static char NextNonWhiteSpaceCharacter(string text, int start)
    {
        return StringFunctions.NextNonWhiteChar(text, start);
    }

    public static bool IsEscapedCharacter(string text, int position)
    {
        return StringFunctions.IsEscaped(text, position);
    }
}

/// <summary>CSharp_Support's name for the bracket helpers (DelimiterHelper).</summary>
internal static partial class BracketSupport
{
    public static int FindMatchingBracketIndex(string text, int openIndex, BracketType bracket)
    {
        return DelimiterHelper.FindClosing(text, openIndex, bracket);
    }

    public static int FindMatchingOpenBracketIndex(string text, int closeIndex, BracketType bracket)
    {
        return DelimiterHelper.FindOpening(text, closeIndex, bracket);
    }

    public static string StringBetween(string text, int openIndex, BracketType bracket)
    {
        return DelimiterHelper.GetDelimitedContent(text, openIndex, bracket);
    }

    public static string StringBetween(string text, int openIndex, int closeIndex)
    {
        return DelimiterHelper.GetDelimitedContent(text, openIndex, closeIndex);
    }
}

/// <summary>CSharp_Support's name for the ordinal string tests (StringExtensions).</summary>
internal static partial class StringMatching
{
    public static int IndexOf(string text, string find)
    {
        return StringExtensions.IndexOfExact(text, find);
    }

    public static int IndexOf(string text, string find, int start)
    {
        return StringExtensions.IndexOfExact(text, find, start);
    }

    public static bool StartsWith(string text, string beginning)
    {
        return StringExtensions.StartsWithExact(text, beginning);
    }
}

internal static partial class CharacterFunction
{
    public static bool IsWhiteSpace(char c)
    {
        return char.IsWhiteSpace(c);
    }
}

internal static partial class NumberFunction
{
    /// <summary>The integer the text spells; throws when it is not one.</summary>
    public static int ToInteger(string text)
    {
        return System.Convert.ToInt32(text.Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }
}

internal static partial class IdentifierFunction
{
    /// <summary>The last part of a qualified name: "a.b.Count" gives "Count".</summary>
    public static string LastQualifiedNamePart(string text)
    {
        return CharacterExtensionMethods.LastIdentifier(text);
    }
}

internal static partial class TypeNameComparison
{
    /// <summary>True when the type name appears as a whole word at the index of the text.</summary>
    public static bool IsTypeNameAt(string text, int index, bool anywhere, string typeName, bool matchCase)
    {
        if (index < 0 || index > text.Length)
        {
            return false;
        }
        return StringFunctions.StartsWithWord(text.Substring(index), typeName, anywhere, matchCase);
    }
}
