/*
 * Max returns the larger argument by CompareTo and gives second on a tie, so Use gets 7 and
 * "pear"; Swap exchanges the caller's two variables.
 */
using System;

public class Utilities
{
    public static T Max<T>(T first, T second) where T : IComparable<T>
    {
        return first.CompareTo(second) > 0 ? first : second;
    }

    public static void Swap<T>(ref T left, ref T right)
    {
        T temp = left;
        left = right;
        right = temp;
    }

    public void Use()
    {
        int larger = Max<int>(3, 7);
        string word = Max("apple", "pear");
    }
}
