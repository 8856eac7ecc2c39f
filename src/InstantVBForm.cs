/*
 * Gives a form a 9-point Segoe UI font on its direct child controls at load, and paints its
 * background as a vertical gradient between two system colors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal class InstantVBForm : Form
{
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        {
            var withVar = Controls;
            // Only direct children are visited; controls nested inside containers are not set
            // here.
            foreach (Control c in withVar)
            {
                {
                    var withVar1 = c;
                    withVar1.Font = new Font("Segoe UI", 9f);
                }
            }
        }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // Painting is skipped when the client area has zero width or height, because a gradient
        // brush cannot be built on an empty rectangle.
        if (this.ClientRectangle.Width > 0)
        {
            if (this.ClientRectangle.Height > 0)
            {
                // An angle of 90 degrees runs the gradient from the top edge to the bottom.
                using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, gradientStartColor, gradientEndColor, 90f))
                    e.Graphics.FillRectangle(b, this.ClientRectangle);
            }
        }
    }

    private readonly Color gradientStartColor = SystemColors.Control;
    private readonly Color gradientEndColor = SystemColors.InactiveBorder;
}
