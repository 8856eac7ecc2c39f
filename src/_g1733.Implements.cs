/// <summary>
/// Whether a library interface declares a method, for the Implements clause of the member that
/// implements it.
/// </summary>
internal partial class _g1733
{
    public bool DeclaresMethod(string interfaceName, string methodName)
    {
        System.Collections.Generic.List<_g1722> candidates;
        if (methodsByName.TryGetValue(methodName, out candidates))
        {
            foreach (_g1722 candidate in candidates)
            {
                if (_g1378.Copyright_LorriVik_g1430(interfaceName, candidate._g73))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
