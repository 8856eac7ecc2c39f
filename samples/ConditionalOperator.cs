/// <summary>
/// Picks values with the conditional operator; Describe gives "excellent" above 90, "pass" from 50
/// up, and "fail" below that.
/// </summary>
public class Grades
{
    public string Describe(int score)
    {
        string result = score >= 50 ? "pass" : "fail";
        return score > 90 ? "excellent" : result;
    }

    public int Absolute(int value)
    {
        return value < 0 ? -value : value;
    }
}
