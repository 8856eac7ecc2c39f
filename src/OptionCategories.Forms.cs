// The dialogs that OptionCategories.CreateForm names for each category of the Options window
// (OptionsForm): each name stands for the dialog that edits that category.
global using CodeFormattingOptionsForm = frmFormattingVBStyle;
global using NewLineOptionsForm = frmNewLineOptions;
global using CustomStringReplacementsForm = frmCustomStringReplacements;
global using ProjectConversionOptionsForm = Instant_VB.frmProjectConversionOptions;
global using ConversionMessageOptionsForm = frmMessageActivation;
global using MiscellaneousOptionsForm = Instant_VB.frmMiscOptions;
