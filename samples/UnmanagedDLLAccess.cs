/*
 * Declares Windows functions through DllImport; Show calls MessageBox with no owner window to
 * display "Hello" with the title "Native".
 */
using System;
using System.Runtime.InteropServices;

public class NativeMethods
{
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int MessageBox(IntPtr hWnd, string text, string caption, uint type);

    [DllImport("kernel32.dll")]
    public static extern uint GetTickCount();

    public void Show()
    {
        MessageBox(IntPtr.Zero, "Hello", "Native", 0);
    }
}
