/*
 * Counter raises Changed after each Increment, and Watcher subscribes a handler that prints
 * "changed"; each Watch call adds one more subscription.
 */
using System;

public delegate void ChangedHandler(object sender, EventArgs e);

public class Counter
{
    public event ChangedHandler Changed;
    private int count;

    public void Increment()
    {
        count++;
        // The ?. operator skips the call when no handler has subscribed.
        Changed?.Invoke(this, EventArgs.Empty);
    }
}

public class Watcher
{
    public void Watch(Counter counter)
    {
        counter.Changed += OnChanged;
    }

    private void OnChanged(object sender, EventArgs e)
    {
        Console.WriteLine("changed");
    }
}
