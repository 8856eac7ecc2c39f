/// <summary>
/// Where a parameter, return or member type refers to a generic parameter of its class or of its
/// method (the main version's g750): the index of that parameter when the type is the parameter
/// itself, or the "array" index when the parameter is the last type argument of the type (as in
/// "List&lt;T&gt;" or "T[]"). Unused indexes are -1.
/// </summary>
internal partial class GenericArgumentMatch
{
    public int ClassArgumentIndex = -1;
    public int ClassArrayArgumentIndex = -1;
    public int MethodArgumentIndex = -1;
    public int MethodArrayArgumentIndex = -1;

    public GenericArgumentMatch(int classArgumentIndex, int classArrayArgumentIndex, int methodArgumentIndex, int methodArrayArgumentIndex)
    {
        ClassArgumentIndex = classArgumentIndex;
        ClassArrayArgumentIndex = classArrayArgumentIndex;
        MethodArgumentIndex = methodArgumentIndex;
        MethodArrayArgumentIndex = methodArrayArgumentIndex;
    }

    /// <summary>A position among the class type parameters only (a property or field type).</summary>
    public GenericArgumentMatch(int classArgumentIndex, int classArrayArgumentIndex)
        : this(classArgumentIndex, classArrayArgumentIndex, -1, -1)
    {
    }

    public bool HasClassArgument
    {
        get { return ClassArgumentIndex > -1 || ClassArrayArgumentIndex > -1; }
    }

    public bool HasMethodArgument
    {
        get { return MethodArgumentIndex > -1 || MethodArrayArgumentIndex > -1; }
    }

    /// <summary>
    /// The first index that is set, or -1. Setting -1 clears every index, so the type no longer
    /// refers to a generic parameter (done when a parameter's type is replaced by a known type);
    /// another value becomes the class argument index.
    /// </summary>
    public int Position
    {
        get
        {
            if (ClassArgumentIndex > -1) return ClassArgumentIndex;
            if (ClassArrayArgumentIndex > -1) return ClassArrayArgumentIndex;
            if (MethodArgumentIndex > -1) return MethodArgumentIndex;
            return MethodArrayArgumentIndex;
        }
        set
        {
            ClassArgumentIndex = value < 0 ? -1 : value;
            ClassArrayArgumentIndex = -1;
            MethodArgumentIndex = -1;
            MethodArrayArgumentIndex = -1;
        }
    }

    /// <summary>A copy with the same indexes.</summary>
    public GenericArgumentMatch Clone
    {
        get { return (GenericArgumentMatch)MemberwiseClone(); }
    }

    // The main version's numbered names.
    public GenericArgumentMatch _g261 { get { return Clone; } }
    public bool _g754 { get { return HasClassArgument; } }
    public bool Copyright_LorriVik_g755 { get { return HasMethodArgument; } }
    public int Copyright_LorriVik_g525 { get { return Position; } set { Position = value; } }
}
