// The dialogs that OptionCategories.CreateForm names for each category of the Options window
// (OptionsForm): each name stands for the dialog that edits that category.
global using CodeFormattingOptionsForm = frmFormattingVBStyle;
global using NewLineOptionsForm = frmNewLineOptions;
global using CustomStringReplacementsForm = frmCustomStringReplacements;
global using ProjectConversionOptionsForm = Instant_VB.frmProjectConversionOptions;
global using ConversionMessageOptionsForm = frmMessageActivation;
global using MiscellaneousOptionsForm = Instant_VB.frmMiscOptions;
global using DiagnosticOptionsForm = frmDiagnostics;
global using ProjectConversionGroupsForm = frmProjectGroups;
global using AssumedReferencesForm = frmSnippetAssemblies;
global using AssumedNamespacesForm = frmSnippetNamespaces;
global using AdditionsOmissionsForm = frmAdditionsAndOmissions;
