namespace _g1885
{
    /// <summary>
    /// The readable names ProjectConversionHelpers gives the members of a type definition (its
    /// TypeDefinition): each reads the numbered member it stands for.
    /// </summary>
    internal partial class _g1817 : NamedElement
    {
        /// <summary>Found by ObjectInfo.FindByTypeName through its full name and arity.</summary>
        string NamedElement.Name { get { return _g216; } }
        int NamedElement.ScopeIndex { get { return Copyright_LorriVik_g215; } }
        /// <summary>The number of generic type parameters (the constructor's fourth argument).</summary>
        public int Arity { get { return Copyright_LorriVik_g215; } }
        public string FullName { get { return _g216; } }
        public System.Collections.Generic.Dictionary<string, _g1804> MethodSignatures { get { return Copyright_LorriVik_g1820; } }
        public System.Collections.Generic.List<_g1814> BaseTypes { get { return _g1818; } }
        public System.Collections.Generic.HashSet<string> MemberNames { get { return _g1819; } }
    }

    /// <summary>The readable names of one method signature (MethodSignature).</summary>
    internal partial class _g1804
    {
        public string MethodName { get { return Copyright_LorriVik_g1805; } }
        public int ParameterCount { get { return Copyright_LorriVik_g520; } }
        public System.Collections.Generic.List<string> ParameterTypes { get { return _g1806; } }
        public string ReturnType { get { return _g1807; } }
    }

    /// <summary>The readable names of one base-type reference (BaseTypeReference).</summary>
    internal partial class _g1814
    {
        public string Name { get { return Copyright_LorriVik_g1815; } }
        public string TypeArguments { get { return _g1816; } }
        public int Arity { get { return Copyright_LorriVik_g210; } }
    }
}
