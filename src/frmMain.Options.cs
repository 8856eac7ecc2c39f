/// <summary>
/// The main window's Options menu: opens the Options window (OptionsForm).
/// </summary>
internal partial class frmMain
{
    partial void JoinOptions()
    {
        this.mnuOptions.Click += (s, e) =>
        {
            using (OptionsForm options = new OptionsForm())
            {
                options.ShowDialog(this);
            }
        };
    }
}
