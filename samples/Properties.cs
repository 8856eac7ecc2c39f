/// <summary>
/// Only Account can set Balance, and IsEmpty tests it for zero; the indexer stores nothing, so
/// this[3] is 6.
/// </summary>
public class Account
{
    private decimal balance;

    public decimal Balance
    {
        get { return balance; }
        private set { balance = value; }
    }

    public string Owner { get; set; }

    public bool IsEmpty
    {
        get { return balance == 0; }
    }

    public int this[int index]
    {
        get { return index * 2; }
    }
}
