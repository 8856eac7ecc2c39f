/*
 * Blue follows Green = 5, so it is 6, and Both combines the two flag bits into 3.
 */
using System;

public enum Color
{
    Red,
    Green = 5,
    Blue
}

[Flags]
public enum Access : byte
{
    None = 0,
    Read = 1,
    Write = 2
}

public class EnumUse
{
    public Access Both = Access.Read | Access.Write;
    public Color Favorite = Color.Blue;
}
