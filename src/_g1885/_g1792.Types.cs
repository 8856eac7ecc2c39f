/*
 * Read-only properties that forward to the record's numbered members, so callers can use readable
 * names for the parameter's type, array and param-array flags, and overload types.
 */
using System.Collections.Generic;

namespace _g1885
{
    /// <summary>
    /// The parameter record under the names ObjectInfo.IsAssignableTo reads (VariableInfo).
    /// </summary>
    internal partial class _g1792
    {
        public string TypeName { get { return _g1434; } }
        public bool HasTypeArguments { get { return _g1436; } }
        public bool IsArray { get { return _g1439; } }
        public bool IsParamArray { get { return _g1798; } }
        /// <summary>
        /// The getter returns the stored set itself, so a caller that changes it changes this
        /// record.
        /// </summary>
        public HashSet<Copyright_LorriVik_g1375> OverloadTypes { get { return _g1799; } }
        public _g2137 GetBasicTypeInfo() { return Copyright_LorriVik_g1800(); }
    }
}
