using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Closes the modal dialogs a job opens (message boxes, the Free Edition reminder) and keeps
/// their texts, so a test can run a job the way the window does without a person to click.
/// </summary>
internal sealed class Dialogs : IDisposable
{
    public readonly List<string> Texts = new List<string>();

    /// <summary>Sees each modal form first; a form it returns true for is left open.</summary>
    public Func<Form, bool> Drive;

    public Dialogs()
    {
        Application.Idle += CloseModalForms;
    }

    private void CloseModalForms(object sender, EventArgs e)
    {
        foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
        {
            if (form.Modal && (Drive == null || !Drive(form)))
            {
                Texts.Add(form.Text + ": " + TextOf(form));
                form.Close();
            }
        }
    }

    private static string TextOf(Control control)
    {
        string text = "";
        foreach (Control child in control.Controls)
            text += child.Text + " " + TextOf(child);
        // Mono draws a message box's text itself and keeps it in a field of the form.
        foreach (System.Reflection.FieldInfo field in control.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
            if (field.FieldType == typeof(string))
                text += field.GetValue(control) + " ";
        return text;
    }

    public void Dispose()
    {
        Application.Idle -= CloseModalForms;
    }
}

internal static class FormCollectionExtensions
{
    public static IEnumerable<Form> Cast(this FormCollection forms)
    {
        foreach (Form form in forms)
            yield return form;
    }
}
