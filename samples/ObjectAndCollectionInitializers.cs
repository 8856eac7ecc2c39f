/*
 * The Person initializer runs its setters after construction; the list and dictionary initializers
 * call Add, which throws for a repeated dictionary key.
 */
using System.Collections.Generic;

public class Person
{
    public string Name { get; set; }
    public int Age { get; set; }
}

public class Initializers
{
    public void Run()
    {
        Person person = new Person { Name = "Ann", Age = 30 };
        List<int> numbers = new List<int> { 1, 2, 3 };
        Dictionary<string, int> ages = new Dictionary<string, int> { { "Ann", 30 }, { "Bob", 25 } };
    }
}
