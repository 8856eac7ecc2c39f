namespace CSharpVisualBasic
{
    /// <summary>The short C# keyword names CodeDetails.cs uses; each is the CS field of the same word.</summary>
    static partial class Keywords
    {
        public static string Static { get { return CSStatic; } }
        public static string Public { get { return CSPublic; } }
        public static string Private { get { return CSPrivate; } }
        public static string Partial { get { return CSPartial; } }
        public static string Yield { get { return CSYield; } }
    }
}
