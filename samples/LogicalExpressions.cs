/// <summary>
/// Operator precedence applies: != binds tighter than ^, and &amp;&amp; binds tighter than ||, so
/// the result is (inRange &amp;&amp; !empty) || flags.
/// </summary>
public class Checks
{
    public bool Valid(int value, bool enabled, string text)
    {
        bool inRange = value > 0 && value < 100;
        bool empty = text.Length == 0 || text == "none";
        bool flags = (value & 1) != 0 ^ enabled;
        return inRange && !empty || flags;
    }
}
