/// <summary>The names the reflection donor CSharp_Support gives App members.</summary>
internal static partial class App
{
    /// <summary>The cancel flag (_g21).</summary>
    public static bool HaveBeenCanceled { get { return _g21; } }

    /// <summary>The language converted from (_g43).</summary>
    public static CodeType _SourceProjectLanguage { get { return _g43; } }
}
