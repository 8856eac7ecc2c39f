/*
 * Builds delegates from lambdas: evens holds 2 and 4, and the printed line is "Square: 9" because
 * add(1, 2) is 3.
 */
using System;
using System.Collections.Generic;

public class LambdaExamples
{
    public void Run()
    {
        Func<int, int> square = x => x * x;
        Func<int, int, int> add = (a, b) => a + b;
        Action<string> print = message => Console.WriteLine(message);

        List<int> numbers = new List<int> { 1, 2, 3, 4 };
        List<int> evens = numbers.FindAll(n => n % 2 == 0);
        print("Square: " + square(add(1, 2)));
    }
}
