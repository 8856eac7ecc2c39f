/// <summary>
/// Dog implements IAnimal with a fixed name, "Dog", and a fixed reply, "Woof".
/// </summary>
public interface IAnimal
{
    string Name { get; }
    string Speak();
}

public class Dog : IAnimal
{
    public string Name
    {
        get { return "Dog"; }
    }

    public string Speak()
    {
        return "Woof";
    }
}
