/*
 * Fills arrays of several shapes and prints 14: numbers is resized to length 10 and grid's second
 * dimension is 4.
 */
using System;

public class ArrayExamples
{
    public void Run()
    {
        int[] numbers = new int[5];
        string[] names = { "Ann", "Bob", "Cy" };
        int[,] grid = new int[3, 4];
        int[] copy = new int[] { 1, 2 };

        numbers[0] = names.Length;
        grid[1, 2] = numbers[0];
        Array.Resize(ref numbers, 10);
        Console.WriteLine(numbers.Length + grid.GetLength(1));
    }
}
