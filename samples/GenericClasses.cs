/// <summary>
/// Pair stores two values of independent types; Holder keeps one reference-type value, which each
/// Put overwrites.
/// </summary>
public class Pair<TFirst, TSecond>
{
    public TFirst First;
    public TSecond Second;

    public Pair(TFirst first, TSecond second)
    {
        First = first;
        Second = second;
    }
}

public class Holder<T> where T : class
{
    private T item;

    public void Put(T value)
    {
        item = value;
    }
}
