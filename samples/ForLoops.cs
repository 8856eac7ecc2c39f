/*
 * Prints 0 to 9, then counts down 10, 8, 6, 4, 2, then prints each item of the list in order.
 */
using System;
using System.Collections.Generic;

public class ForLoops
{
    public void Run(List<string> items)
    {
        for (int i = 0; i < 10; i++)
        {
            Console.WriteLine(i);
        }

        for (int j = 10; j > 0; j -= 2)
        {
            Console.WriteLine(j);
        }

        foreach (string item in items)
        {
            Console.WriteLine(item);
        }
    }
}
