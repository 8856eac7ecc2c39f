/// <summary>
/// Circle fills in Shape's abstract Area with an approximate pi, so radius 2 gives 12.56636, and
/// its Name returns "circle, a shape".
/// </summary>
public abstract class Shape
{
    public abstract double Area();

    public virtual string Name()
    {
        return "shape";
    }
}

public class Circle : Shape
{
    private double radius;

    public Circle(double radius)
    {
        this.radius = radius;
    }

    public override double Area()
    {
        return 3.14159 * radius * radius;
    }

    public override string Name()
    {
        return "circle, a " + base.Name();
    }
}
