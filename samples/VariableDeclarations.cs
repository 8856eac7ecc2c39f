/*
 * Shows several declaration forms; in "first, second = 2" only second is initialized, so first
 * keeps 0, and maybe holds null.
 */
using System.Collections.Generic;

public class Declarations
{
    private const int Limit = 10;
    private static readonly string Name = "demo";
    private int first, second = 2;

    public void Run()
    {
        int count = 0;
        var list = new List<string>();
        string text = null, other = "x";
        double? maybe = null;
        object item = new object();
    }
}
