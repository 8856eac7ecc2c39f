global using Copyright_LorriVik_g750 = GenericArgumentMatch;

/// <summary>
/// Where a type stands among the generic parameters of the type that declares a member (class) and
/// of the member itself (method): the index of the type parameter the type is, and the index of the
/// type parameter that is the element of an array type. -1 means "not there". Built by
/// GenericTypeArguments.MatchTypeArguments and read by TrySubstituteTypeArguments.
/// </summary>
internal partial class GenericArgumentMatch
{
    public int ClassArgumentIndex;
    public int ClassArrayArgumentIndex;
    public int MethodArgumentIndex;
    public int MethodArrayArgumentIndex;

    public GenericArgumentMatch(int classArgumentIndex, int classArrayArgumentIndex, int methodArgumentIndex, int methodArrayArgumentIndex)
    {
        ClassArgumentIndex = classArgumentIndex;
        ClassArrayArgumentIndex = classArrayArgumentIndex;
        MethodArgumentIndex = methodArgumentIndex;
        MethodArrayArgumentIndex = methodArrayArgumentIndex;
    }

    /// <summary>A type that can only be a class type parameter (a property's or field's type).</summary>
    public GenericArgumentMatch(int classArgumentIndex, int classArrayArgumentIndex) : this(classArgumentIndex, classArrayArgumentIndex, -1, -1)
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

    // The main version's numbered names.

    public bool _g754 { get { return HasClassArgument; } }
    public bool Copyright_LorriVik_g755 { get { return HasMethodArgument; } }

    /// <summary>
    /// The generic parameter position: the class index, else the method index. Setting -1 (done when
    /// the type is replaced by a concrete one) clears every index.
    /// </summary>
    public int Copyright_LorriVik_g525
    {
        get { return ClassArgumentIndex > -1 ? ClassArgumentIndex : MethodArgumentIndex; }
        set
        {
            if (value < 0)
            {
                ClassArgumentIndex = -1;
                ClassArrayArgumentIndex = -1;
                MethodArgumentIndex = -1;
                MethodArrayArgumentIndex = -1;
            }
            else
            {
                ClassArgumentIndex = value;
            }
        }
    }

    /// <summary>A copy that can be changed on its own.</summary>
    public GenericArgumentMatch _g261
    {
        get { return (GenericArgumentMatch)MemberwiseClone(); }
    }
}
