/*
 * Keeps one shared list of LineFixup objects: Register appends, Clear empties it, and ApplyAll
 * runs each fixup on the line in registration order, each seeing the previous result.
 */
using System.Collections.Generic;

internal static class LineFixupRegistry
{
    public static void Clear()
    {
        Fixups.Clear();
    }

    public static void Register(LineFixup _Fixup)
    {
        Fixups.Add(_Fixup);
    }

    public static void ApplyAll(ref string _Line)
    {
        foreach (LineFixup Fixup in Fixups)
        {
            Fixup.Apply(ref _Line);
        }
    }

    private static List<LineFixup> Fixups = new List<LineFixup>();
}
