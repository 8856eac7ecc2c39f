/// <summary>
/// Shows explicit, implicit, as and unboxing casts: (int)3.7 truncates to 3, and as gives null when
/// value is not a string.
/// </summary>
public class Casting
{
    public void Run(object value)
    {
        double d = 3.7;
        int i = (int)d;
        long l = i;
        string s = value as string;
        if (value is int)
        {
            int unboxed = (int)value;
        }
        char c = (char)65;
    }
}
