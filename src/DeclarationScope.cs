/// <summary>
/// Where a name is declared (the main version's g1549): a local of the current member, a member of
/// the current class, a member reached through a qualifier (library or other type), or an
/// instance member of the current object. The first three values are those of the readable
/// ConversionEnums.DeclarationScope.
/// </summary>
internal enum DeclarationScope
{
    Local = 0,
    ClassLevel = 1,
    Global = 2,
    Instance = 3
}
