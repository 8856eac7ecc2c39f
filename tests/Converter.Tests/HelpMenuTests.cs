/*
 * Drives the main window's Help menu by clicking its items in code and checks the texts of the
 * dialogs those clicks open. The About and update tests collect dialog texts through Dialogs,
 * while the registration tests fill in and submit frmRegCode and frmDeactivateRegCode from
 * callbacks passed to Ui.Answering. The update test first starts a local Python HTTP server over a
 * site folder found above the test binaries and points the product site option at it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

public class HelpMenuTests
{
    private static void ClickHelpItem(frmMain form, string text)
    {
        // The Help menu is taken as the last top-level item of the menu strip, and items are
        // matched by their full text, & mnemonic included.
        ToolStripMenuItem help = (ToolStripMenuItem)form.MainMenuStrip.Items[form.MainMenuStrip.Items.Count - 1];
        foreach (ToolStripItem item in help.DropDownItems)
            if (item.Text == text)
                item.PerformClick();
    }

    [Fact]
    public void AboutShowsEditionAndVersion()
    {
        Ui.Run(() =>
        {
        using (Dialogs dialogs = new Dialogs())
        using (frmMain form = new frmMain())
        {
            AppUI.MainForm = form;
            ClickHelpItem(form, "&About...");
            // Dialogs records each closed form as its title, a colon and a space, then its text,
            // which this StartsWith check depends on.
            Assert.Contains(dialogs.Texts, t => t.StartsWith("About C# to VB Converter: ")
                && t.Contains("C# to VB Converter - Free Edition (version ") && t.Contains("Version date: " + App.BuildDate));
        }
        });
    }

    [Fact]
    public void RegisterRefusesEachCodeWithItsMessage()
    {
        // Each entry holds a registration code, an order number and part of the message expected
        // for that pair.
        string[][] cases =
        {
            new[] { "  ", "", "Enter your registration code." },
            new[] { "ABCDE-FGHIJ-KLMNO", "123", "Please check the order number you received after purchasing." },
            new[] { "ABCDE-FGHIJ-KLMNO", "12345", "The registration code is not valid (ABCDE-FGHIJ-KLMNO). Please contact support." },
        };
        Ui.Run(() =>
        {
        using (frmMain form = new frmMain())
        {
            AppUI.MainForm = form;
            foreach (string[] entry in cases)
            {
                List<string> texts = Ui.Answering(window =>
                {
                    if (window is frmRegCode dialog)
                    {
                        // Controls[name] searches only the dialog's own collection, so these
                        // controls must be direct children of the dialog.
                        dialog.Controls["txtRegCode"].Text = entry[0];
                        dialog.Controls["mskOrderNumber"].Text = entry[1];
                        ((Button)dialog.Controls["cmdOK"]).PerformClick();
                    }
                }, () => ClickHelpItem(form, "&Register..."));
                Assert.Contains(texts, t => t.Contains(entry[2]));
            }
            // After every refused code the program must still be the Free Edition with an empty
            // registration code.
            Assert.True(App.IsFreeEdition);
            Assert.Equal("", App.RegistrationCode);
        }
        });
    }

    [Fact]
    public void DeactivateAsksBeforeResettingToTheFreeEdition()
    {
        Ui.Run(() =>
        {
        using (frmMain form = new frmMain())
        {
            AppUI.MainForm = form;
            List<string> texts = Ui.Answering(window =>
            {
                if (window is frmDeactivateRegCode dialog)
                    ((Button)dialog.Controls["cmdDeactivate"]).PerformClick();
            }, () => ClickHelpItem(form, "&Deactivate..."));
            // Clicking Deactivate is expected to ask this confirmation question.
            Assert.Contains(texts, t => t.Contains("Deactivating will reset the converter to the Free Edition - are you sure?"));
        }
        });
    }

    /// <summary>The stand-in product site (stubs/site) as the README starts it, on a free port.</summary>
    private static Process StartSite(out int port)
    {
        // The search starts in the folder of the test binaries and climbs one parent at a time
        // until a folder holding stubs/site/support.html is found.
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(folder, "stubs", "site", "support.html")))
            folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
        // A listener on port 0 is given a free port by the system; its number is read and the
        // listener stopped so the server can bind that port.
        TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // Python's http.server module serves its working directory, here the site folder, on that
        // port and on the loopback address only.
        ProcessStartInfo start = new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1");
        start.WorkingDirectory = Path.Combine(folder, "stubs", "site");
        start.UseShellExecute = false;
        // Both output streams are redirected and drained asynchronously so the server's request
        // log cannot fill a pipe and stall it.
        start.RedirectStandardError = true;
        start.RedirectStandardOutput = true;
        Process site = Process.Start(start);
        site.BeginErrorReadLine();
        site.BeginOutputReadLine();
        // Up to 100 attempts, 100 ms apart, wait until the server accepts a connection; the first
        // successful connect returns at once.
        for (int tries = 0; tries < 100; tries++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                    return site;
            }
            catch (SocketException)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
        // Once the attempts run out the process is returned whether or not it ever answered.
        return site;
    }

    [Fact]
    public void CheckForUpdatesReportsTheSitesNewerBuild()
    {
        int port;
        using (Process site = StartSite(out port))
        {
            try
            {
                // The option is set to the base address of the local server on the chosen port.
                TorbeLio.SetOptionValue(ProductWebsite.SiteUrlKey, "http://127.0.0.1:" + port);
                // The product site is read once, when ProductWebsite is first used; an earlier test
                // may have used it already, so it is read again from the stand-in.
                typeof(ProductWebsite).TypeInitializer.Invoke(null, null);
                Ui.Run(() =>
                {
                using (Dialogs dialogs = new Dialogs())
                using (frmMain form = new frmMain())
                {
                    AppUI.MainForm = form;
                    ClickHelpItem(form, "Check for &Updates");
                    // The expected date is formatted with ToLongDateString, so the check follows
                    // the culture the test runs under.
                    Assert.Contains(dialogs.Texts, t => t.Contains("The date of the latest available version is " + new DateTime(2027, 1, 18).ToLongDateString() + ".")
                        && t.Contains("A newer version of the Free Edition is available:"));
                }
                });
            }
            finally
            {
                // Kill is in finally so the server stops even when a check fails, and WaitForExit
                // waits for it to end before the Process is disposed.
                site.Kill();
                site.WaitForExit();
            }
        }
    }
}
