/// <summary>
/// The assembly type entry (_g208, base of _g1729 and _g527) as ObjectInfo.FindByTypeName's
/// NamedElement: _g216 is its full name, Copyright_LorriVik_g215 its generic count.
/// </summary>
internal partial class _g208 : NamedElement
{
    string NamedElement.Name { get { return _g216; } }
    int NamedElement.ScopeIndex { get { return Copyright_LorriVik_g215; } }
}
