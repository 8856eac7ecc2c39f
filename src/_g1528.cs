using System;
using System.Collections.Generic;

/// <summary>
/// Type relations of the main version (g1528).
/// </summary>
internal static partial class _g1528
{
    /// <summary>
    /// True when the type (name and generic arity) is the other type or derives from it or
    /// implements it, as far as the library types tell: its base types are followed and its
    /// interfaces compared. Generic arguments are not compared, only whether either side is generic.
    /// </summary>
    public static bool _g1544(string typeName, int genericCount, bool isGeneric, string otherType, bool otherIsGeneric)
    {
        if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(otherType))
            return false;
        string other = otherType;
        int angle = other.IndexOf('<');
        if (angle > -1)
            other = other.Substring(0, angle);
        int paren = other.IndexOf("(Of ", StringComparison.Ordinal);
        if (paren > -1)
            other = other.Substring(0, paren);
        other = other.Trim();
        if (SameName(typeName, other))
            return isGeneric == otherIsGeneric || !otherIsGeneric;
        foreach (_g156 set in new _g156[] { _g537._g539, _g537.Copyright_LorriVik_g540 })
        {
            foreach (_g1733 loader in set.Loaders)
            {
                _g208 type = loader.Copyright_LorriVik_g120(typeName, genericCount);
                int depth = 0;
                while (type != null && depth++ < 32)
                {
                    if (type._g214 != null)
                    {
                        foreach (Copyright_LorriVik_g1230 item in type._g214)
                        {
                            if (SameName(item._g216, other))
                                return true;
                        }
                    }
                    _g208 baseType = type._g213;
                    if (baseType == null)
                        break;
                    if (SameName(baseType._g216, other))
                        return true;
                    // the recorded base has no base of its own: look it up again
                    type = loader.Copyright_LorriVik_g120(baseType._g216, baseType.Copyright_LorriVik_g215);
                }
            }
        }
        return false;
    }

    private static bool SameName(string fullName, string name)
    {
        if (fullName == name)
            return true;
        int dot = fullName.LastIndexOf('.');
        string shortName = dot > -1 ? fullName.Substring(dot + 1) : fullName;
        int nameDot = name.LastIndexOf('.');
        string otherShort = nameDot > -1 ? name.Substring(nameDot + 1) : name;
        return nameDot == -1 && shortName == otherShort;
    }
}
