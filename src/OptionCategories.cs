/*
 * Maps each settings category name to the form that edits it, and supplies the list of categories
 * to show. The same private string constants serve as display text and as switch keys, so a name
 * taken from an item in Categories leads back to its form through CreateForm. AppliesToSnippets
 * and IsProjectConversionGroups test a category name against these same constants.
 */
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Provides methods for creating each category in the TreeView as a Form.
/// </summary>
internal static class OptionCategories {
    /// <summary>
    /// Categories with their own TreeNode in the TreeView.
    /// </summary>
    private const string CustomStringReplacements = "Custom String Replacements";
    private const string CodeFormattingOptions = "Code Formatting Options";
    private const string NewLineOptions = "New Line Options";
    private const string ConversionMessageOptions = "Conversion Message Options";
    private const string FileEncodingOptions = "File Encoding Options";
    private const string DiagnosticOptions = "Diagnostic Options";
    private const string ProjectConversionGroups = "Project Conversion Groups";
    private const string AssumedAssemblyReferences = "Assumed Assembly References for Snippets";
    /// <summary>
    /// Unlike the other names, this one is public, so code outside this class can compare against
    /// it directly.
    /// </summary>
    public const string AssumedNamespaceStatements = "Assumed Namespace 'using' Statements for Snippets";
    private const string ProjectConversionOptions = "Project Conversion Options";
    private const string MiscellaneousOptions = "Miscellaneous Options";
    private const string AdditionsOmissions = "Additions && Omissions";

    /// <summary>
    /// Creates the Form that is associated with the given category.
    /// </summary>
    /// <param name="cat">The category shown in the attached TreeView.</param>
    /// <returns>A reference to a Form.</returns>
    public static Form CreateForm(string cat) {
        // Matching is exact and case-sensitive, so a constant's text and its case label change
        // together; "Additions && Omissions" matches only with both ampersands.
        switch (cat) {
            case DiagnosticOptions: return new DiagnosticOptionsForm();
            case CustomStringReplacements: return new CustomStringReplacementsForm();
            case CodeFormattingOptions: return new CodeFormattingOptionsForm();
            case NewLineOptions: return new NewLineOptionsForm();
            case ConversionMessageOptions: return new ConversionMessageOptionsForm();
            case FileEncodingOptions: return new FileEncodingOptionsForm(false);
            case ProjectConversionGroups: return new ProjectConversionGroupsForm();
            case AssumedAssemblyReferences: return new AssumedReferencesForm();
            case AssumedNamespaceStatements: return new AssumedNamespacesForm();
            case ProjectConversionOptions: return new ProjectConversionOptionsForm();
            case MiscellaneousOptions: return new MiscellaneousOptionsForm();
            case AdditionsOmissions: return new AdditionsOmissionsForm();
            // Any name that is not one of the twelve constants, including null, yields null, so
            // callers must check the result before showing it.
            default: return null;
        }
    }

    public static List<CategoryItem> Categories {
        get {
            // A new list is built on each get, so changing the returned list leaves later calls
            // unaffected; its order differs from the switch and is the order callers receive.
            return new List<CategoryItem>() {
                new CategoryItem(CodeFormattingOptions),
                new CategoryItem(NewLineOptions),
                new CategoryItem(CustomStringReplacements),
                new CategoryItem(ProjectConversionOptions),
                new CategoryItem(ConversionMessageOptions),
                new CategoryItem(FileEncodingOptions),
                new CategoryItem(ProjectConversionGroups),
                new CategoryItem(AssumedAssemblyReferences),
                new CategoryItem(AssumedNamespaceStatements),
                new CategoryItem(AdditionsOmissions),
                new CategoryItem(DiagnosticOptions),
                new CategoryItem(MiscellaneousOptions) };
        }
    }

    public static bool IsProjectConversionGroups(string category) {
        return category == ProjectConversionGroups;
    }

    /// <summary>
    /// Three categories return false and every other string returns true, unknown ones included;
    /// for example "Miscellaneous Options" gives true and "Project Conversion Options" gives false.
    /// </summary>
    public static bool AppliesToSnippets(string category) {
        switch (category) {
            case FileEncodingOptions:
            case ProjectConversionGroups:
            case ProjectConversionOptions:
                return false;
            default:
                break;
        }
        return true;
    }
}
