/*
 * Holds the type collection, class, base class and namespace names, and imported namespace and
 * interface lists describing one scope.
 */
using System.Collections.Generic;

internal class ScopeInfo
{
    public TypeInfoCollection Types;
    public string ClassName;
    public string BaseClassName;
    public string NamespaceName;
    public List<string> ImportedNamespaces;
    public List<string> InterfaceNames;

    public ScopeInfo(TypeInfoCollection _Types, string _ClassName, string _BaseClassName, string _NamespaceName, List<string> _ImportedNamespaces, List<string> _InterfaceNames)
    {
        Types = _Types;
        ClassName = _ClassName;
        BaseClassName = _BaseClassName;
        NamespaceName = _NamespaceName;
        // The lists are stored by reference, so later changes made by the caller show through
        // here.
        ImportedNamespaces = _ImportedNamespaces;
        InterfaceNames = _InterfaceNames;
    }
}
