#define TRACE_CALLS
using System;

public class Logger
{
    public void Log(string message)
    {
#if DEBUG
        Console.WriteLine("Debug: " + message);
#elif TRACE_CALLS
        Console.WriteLine("Trace: " + message);
#else
        Console.WriteLine(message);
#endif
    }
}
