using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// One thread with a message loop for every test that touches a window, as the program has: a
/// background conversion reports back to the thread that created the first window, so that
/// thread must stay alive and keep pumping messages between tests.
/// </summary>
internal static class Ui
{
    private static readonly Form host;

    static Ui()
    {
        using (ManualResetEvent ready = new ManualResetEvent(false))
        {
            Form created = null;
            Thread thread = new Thread(() =>
            {
                created = new Form();
                IntPtr handle = created.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            host = created;
        }
    }

    public static void Run(Action action)
    {
        ExceptionDispatchInfo error = null;
        host.Invoke((MethodInvoker)(() =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                error = ExceptionDispatchInfo.Capture(e);
            }
        }));
        if (error != null)
            error.Throw();
    }

    /// <summary>
    /// The main window as the program makes it at its start; the product site is pointed at a
    /// closed port of this machine, so nothing reaches the network. A window that an earlier test
    /// closed has set the program's closing flag, which a new start has clear.
    /// </summary>
    public static frmMain NewWindow()
    {
        App._g14 = false;
        TorbeLio.SetOptionValue(ProductWebsite.SiteUrlKey, "http://127.0.0.1:9");
        frmMain form = new frmMain();
        AppUI.MainForm = form;
        return form;
    }

    /// <summary>The control of that name anywhere inside parent.</summary>
    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true)[0];
    }

    /// <summary>Converts code in the window's C# pane as the Convert button does.</summary>
    public static string ConvertSnippet(frmMain window, string code, string fileName)
    {
        window.SourceCode = code;
        NRefactoryToVisualBasicConverter.ProjectConverter.ConvertCode(fileName, true);
        return window.TargetCode;
    }

    /// <summary>
    /// Runs job while answer gets each modal window it opens, once; the message boxes are closed
    /// (Dialogs, which runs after answer) and their texts returned.
    /// </summary>
    public static List<string> Answering(Action<Form> answer, Action job)
    {
        HashSet<Form> answered = new HashSet<Form>();
        EventHandler idle = (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                if (form.Modal && form.Text != App.ProductName && answered.Add(form))
                    answer(form);
        };
        Application.Idle += idle;
        try
        {
            using (Dialogs dialogs = new Dialogs())
            {
                job();
                return dialogs.Texts;
            }
        }
        finally
        {
            Application.Idle -= idle;
        }
    }
}
