internal class SegoeFontForm : System.Windows.Forms.Form {
    protected override void OnLoad(System.EventArgs e) {
        base.OnLoad(e);
        // Loops over only the form's direct children, after base.OnLoad has raised the Load event;
        // nested controls aren't visited.
        foreach (object c in this.Controls) {
            ((System.Windows.Forms.Control)c).Font = new System.Drawing.Font("Segoe UI", 9f);
        }
    }
    public SegoeFontForm() {
    }
}
