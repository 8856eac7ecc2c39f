/// <summary>
/// Money adds and compares by Amount, so 1.50 plus 2.25 gives 3.75; == and != must be declared as a
/// pair, and Money converts implicitly to decimal.
/// </summary>
public struct Money
{
    public decimal Amount;

    public Money(decimal amount)
    {
        Amount = amount;
    }

    public static Money operator +(Money a, Money b)
    {
        return new Money(a.Amount + b.Amount);
    }

    public static bool operator ==(Money a, Money b)
    {
        return a.Amount == b.Amount;
    }

    public static bool operator !=(Money a, Money b)
    {
        return !(a == b);
    }

    public static implicit operator decimal(Money m)
    {
        return m.Amount;
    }
}
