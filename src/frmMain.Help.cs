using System;

/// <summary>
/// The main window's Help menu items that open the About box, the registration dialogs and the
/// update notice.
/// </summary>
internal partial class frmMain
{
    partial void JoinHelp()
    {
        this.mnuHelpAbout.Click += (s, e) => new frmSharedSplash(this, true);
        this.mnuHelpRegister.Click += (s, e) => AppUI.GoToRegistrationPage();
        this.mnuHelpDeactivate.Click += mnuHelpDeactivate_Click;
        this.mnuHelpUpdates.Click += mnuHelpUpdates_Click;
        this.Shown += (s, e) => StartupScreen.CloseScreen();
    }

    private void mnuHelpDeactivate_Click(object sender, EventArgs e)
    {
        bool deactivated;
        new frmDeactivateRegCode(out deactivated);
        if (deactivated)
            RefreshInterface();
    }

    /// <summary>
    /// Compares the latest build date on the product site with this version's date.
    /// </summary>
    private void mnuHelpUpdates_Click(object sender, EventArgs e)
    {
        if (App.IsFreeEdition)
            new frmFreeEditionUpdateOrPurchase(App.UpdateAvailable);
        else
            new frmPremiumEditionUpdateOrRenewal(false);
    }
}
