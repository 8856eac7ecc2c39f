/// <summary>
/// Days 0 and 6 share the weekend case and 3 is midweek; every other value, negatives included, is
/// a weekday.
/// </summary>
public class Days
{
    public string Kind(int day)
    {
        string kind;
        switch (day)
        {
            case 0:
            case 6:
                kind = "weekend";
                break;
            case 3:
                kind = "midweek";
                break;
            default:
                kind = "weekday";
                break;
        }
        return kind;
    }
}
