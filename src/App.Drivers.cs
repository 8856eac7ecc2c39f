/// <summary>
/// Other spellings of App members that the project and folder drivers' readable files use
/// (ProjectConversion.CodePasses.cs, ProjectFileCopier.cs, Directory_Processing.cs); each reaches the member
/// that holds the fact.
/// </summary>
internal static partial class App
{
    // The busy flag (set while project files are converted).
    public static bool IsConverting { get { return Copyright_LorriVik_g20; } set { Copyright_LorriVik_g20 = value; } }

    // The cancel flag.
    public static bool cancellingProcess { get { return _g21; } }

    /// <summary>
    /// The comment token the passes currently read (_g17): the source language's "//" while the
    /// pre-pass runs (StagePreparation), the target language's "'" afterwards (StageConversion), as
    /// the engine's own worker sets it.
    /// </summary>
    public static string Stage { get { return _g17; } set { _g17 = value; } }
    public static string StagePreparation { get { return Copyright_LorriVik_g15; } }
    public static string StageConversion { get { return _g16; } }

    // Direction of the conversion.
    public static bool ConvertToVB { get { return _g42 == CodeType.VBCode; } }
    public static bool ConvertToCS { get { return _g42 == CodeType.CSharpCode; } }
    public static bool IsVBProduct { get { return ConvertToVB; } }
    public static bool IsCSharpProduct { get { return ConvertToCS; } }
    public static CodeType sourceLanguage { get { return _g43; } }
    public static CodeType targetLanguage { get { return _g42; } }

    // File extensions.
    public static string SourceExtensionName { get { return SourceFileExtension; } }
    public static string TargetExtensionName { get { return TargetFileExtension; } }
    public static string SourceProjectExtensionName { get { return SourceProjectExtension; } }
    public static string TargetProjectExtensionName { get { return TargetProjectExtension; } }
    public static string _sourceCodeFileExtension { get { return SourceFileExtension; } }
    public static string _targetCodeFileExtension { get { return TargetFileExtension; } }
    public static string _sourceProjectFileExtension { get { return SourceProjectExtension; } }
    public static string _targetProjectFileExtension { get { return TargetProjectExtension; } }

    /// <summary>The comment token of the source language ("//"), for counting code lines of source files.</summary>
    public static string _commentStarter { get { return Copyright_LorriVik_g15; } }

    /// <summary>
    /// A folder run counts the code lines of the source files before converting (the folder
    /// walker's first step); the count is part of the run's statistics.
    /// </summary>
    public static bool countProgrammingStatements { get { return true; } }
}
