/*
 * The while loop raises count to 5, and the do loop, which runs at least once, lowers it back to
 * 0.
 */
using System;

public class WhileLoops
{
    public void Run()
    {
        int count = 0;
        while (count < 5)
        {
            count++;
        }

        do
        {
            count--;
            if (count == 2)
                continue;
        } while (count > 0);
    }
}
