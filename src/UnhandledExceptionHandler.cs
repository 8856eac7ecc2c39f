/*
 * Shows an unhandled UI-thread exception to the user as an application error, first closing the
 * startup screen when the main form is not yet shown.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

internal class UnhandledExceptionHandler {
    /// <summary>
    /// Handles UI thread exceptions.
    /// See https://msdn.microsoft.com/en-us/library/system.windows.forms.application.setunhandledexceptionmode.aspx
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [DebuggerHidden]
    public void OnThreadException(object sender, ThreadExceptionEventArgs e) {
        if (!AppUI.IsMainFormShown)
            StartupScreen.CloseScreen();

        Exception thisException = e.Exception;
        // Only the exception's Message goes into the text, after "Exception:", a newline and a
        // tab; the stack trace is left out.
        string message = "Exception:" + '\n' + "\t" + thisException.Message;
        AppUI.DisplayApplicationError(message);
    }
}
