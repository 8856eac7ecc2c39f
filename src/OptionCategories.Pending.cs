// TEMPORARY: placeholders until the issue11b branch is merged (it builds these six category
// dialogs); the lead removes this file at the merge.
using System.Windows.Forms;

internal class DiagnosticOptionsForm : Form { public DiagnosticOptionsForm() { } }
internal class FileEncodingOptionsForm : Form { public FileEncodingOptionsForm(bool fromProject) { } }
internal class ProjectConversionGroupsForm : Form { public ProjectConversionGroupsForm() { } }
internal class AssumedReferencesForm : Form { public AssumedReferencesForm() { } }
internal class AssumedNamespacesForm : Form { public AssumedNamespacesForm() { } }
internal class AdditionsOmissionsForm : Form { public AdditionsOmissionsForm() { } }
