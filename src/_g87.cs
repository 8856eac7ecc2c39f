/*
 * Builds lookup tables for one assembly by reflection and answers queries about its types,
 * members, indexers and names. An instance is either the project assembly (name given now,
 * Assembly object supplied later through _g92) or a reference assembly loaded from a path. _g99
 * walks the exported types, records each type with its base type and interfaces in _typesByName,
 * and passes the type to a caller-supplied delegate. _g101 walks them again and passes each type's
 * members to another delegate, which fills the member tables through the protected adders. _g101
 * looks types up in _typesByName, so it finds entries only after _g99 has run. Most public queries
 * go through a short-name key first, then pick an entry by full name and generic count.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Every table below is keyed by a short name or type key, and each list under a key may hold
/// several entries. The list is searched in insertion order, so when two entries both fit a query
/// the one added first is returned.
/// </summary>
class _g87
{
    /// <summary>
    /// Set only by the name-only constructor. It decides whether _g92 accepts an assembly, whether
    /// reference-type filtering runs, whether failures are shown to the user, and whether _g99 sets
    /// _typesLoaded.
    /// </summary>
    private bool _isProjectAssembly;
    /// <summary>
    /// True only after _g92 has stored an assembly on a project instance.
    /// </summary>
    private bool _assemblyAssigned;
    /// <summary>
    /// Set at the end of _g99 for project instances. It stays false if _g91 is null or if either
    /// App flag stops the walk, because those paths return before the assignment.
    /// </summary>
    private bool _typesLoaded;
    /// <summary>
    /// The reflected assembly. While it is null, _g99 and _g101 return at once and add nothing.
    /// </summary>
    protected System.Reflection.Assembly _g91;
    private string _assemblyName;
    /// <summary>
    /// Set only by the path constructor, and only when the assembly loaded. It turns on the
    /// alternate short and full names returned by _g537._g562.
    /// </summary>
    private bool _mapTypeNames;
    /// <summary>
    /// These four flags are static, so they are shared by every instance. Only the first
    /// System.String, System.Convert or System.Math seen by any instance is marked special, and the
    /// flags are never cleared afterward.
    /// </summary>
    private static bool _stringTypeFlagged;
    private static bool _stringMembersFlagged;
    private static bool _convertMembersFlagged;
    private static bool _mathMembersFlagged;

    /// <summary>
    /// Filled only by _g958. One short name can hold several _g208 entries that differ by namespace
    /// or generic count. A second call for the same type adds a second entry.
    /// </summary>
    private Dictionary<string, List<_g208>> _typesByName = new Dictionary<string, List<_g208>>() ;

    /// <summary>
    /// Filled only through _g102 by outside callers. It backs _g103, _g104, the entry check below
    /// them and _g106.
    /// </summary>
    private Dictionary<string, List<_g1729>> _typeEntriesByName = new Dictionary<string, List<_g1729>>() ;

    /// <summary>
    /// Key to names added by _g132. _names holds the same names with no key, for quick presence
    /// checks.
    /// </summary>
    private Dictionary<string, List<string>> _namesByKey = new Dictionary<string, List<string>>() ;
    private HashSet<string> _names = new HashSet<string>() ;
    /// <summary>
    /// Key to names added by _g131. It has no flat companion set.
    /// </summary>
    private Dictionary<string, List<string>> _otherNamesByKey = new Dictionary<string, List<string>>() ;

    /// <summary>
    /// Key to names added by _g137, with a flat set beside it, in the same pattern as _namesByKey
    /// and _names.
    /// </summary>
    private Dictionary<string, List<string>> _extraNamesByKey = new Dictionary<string, List<string>>() ;
    private HashSet<string> _extraNames = new HashSet<string>() ;

    /// <summary>
    /// Under each short name there is at most one _g527 group per full name and generic count,
    /// because AddIndexers reuses a matching group before creating a new one.
    /// </summary>
    private Dictionary<string, List<_g527>> _indexersByName = new Dictionary<string, List<_g527>>() ;

    /// <summary>
    /// Member name to every member added by _g108, duplicates included. FindMember searches this
    /// table only.
    /// </summary>
    private Dictionary<string, List<_g1722>> _membersByName = new Dictionary<string, List<_g1722>>() ;
    /// <summary>
    /// Per type key, the first member added for each member name is kept, and later ones with the
    /// same name are ignored.
    /// </summary>
    private Dictionary<string, Dictionary<string, _g1722>> _uniqueMembersByType = new Dictionary<string, Dictionary<string, _g1722>>() ;
    private Dictionary<string, Dictionary<string, _g1722>> _keyedMembersByType = new Dictionary<string, Dictionary<string, _g1722>>() ;
    /// <summary>
    /// Per type key, every member added by _g111, in order, duplicates included.
    /// </summary>
    private Dictionary<string, List<_g1722>> _memberListsByType = new Dictionary<string, List<_g1722>>() ;

    /// <summary>
    /// Per type key, first-wins by each member's _g53 value. _g148 reads it and _g147 renames
    /// through it.
    /// </summary>
    private Dictionary<string, Dictionary<string, _g1231>> _typedMembersByType = new Dictionary<string, Dictionary<string, _g1231>>() ;

    /// <summary>
    /// Project constructor: only the name is known here. _g91 stays null until _g92 runs, so both
    /// walks do nothing before that.
    /// </summary>
    public _g87(string assemblyName)
    {
        _isProjectAssembly = true;
        _assemblyName = assemblyName;
    }
    /// <summary>
    /// Loads the assembly through _g537 and reports success in loaded. On failure _assemblyName
    /// stays null, _mapTypeNames stays false, and later walks return at once.
    /// </summary>
    public _g87(string assemblyPath , bool mapTypeNames , out bool loaded)
    {
        _isProjectAssembly = false;
        _g91 = _g537.Copyright_LorriVik_g555(assemblyPath);
        if (_g91 != null)
        {
            _assemblyName = _g91.GetName().Name;
            _mapTypeNames = mapTypeNames;
            loaded = true;
        }
        else
        {
            loaded = false;
        }
    }
    /// <summary>
    /// Ignored on reference instances, whose assembly was fixed by the constructor. Calling it
    /// again on a project instance replaces the stored assembly.
    /// </summary>
    public void _g92(System.Reflection.Assembly assembly)
    {
        if (_isProjectAssembly)
        {
            _g91 = assembly;
            _assemblyAssigned = true;
        }
    }
    public bool _g93
    {
        get
        {
            return _isProjectAssembly;
        }
    }
    public bool _g94
    {
        get
        {
            return _assemblyAssigned;
        }
    }
    /// <summary>
    /// Mirrors _typesLoaded, so it is only ever true for a project instance whose type walk reached
    /// its end.
    /// </summary>
    public bool Copyright_LorriVik_g95
    {
        get
        {
            return _typesLoaded;
        }
    }

    public string _g96
    {
        get
        {
            return _assemblyName;
        }
    }

    /// <summary>
    /// Exposes _mapTypeNames to derived classes that build members in their own delegates.
    /// </summary>
    protected bool _g97
    {
        get
        {
            return _mapTypeNames;
        }
    }

    /// <summary>
    /// Member-pass callback. specialType marks the first System.String, System.Convert or
    /// System.Math. isInheritedInterface is true when the type argument is a base interface of the
    /// interface being walked. hasIndexer comes from the indexer dictionaries passed to _g101.
    /// </summary>
    protected delegate void Copyright_LorriVik_g100(System.Type type , _g208 typeInfo , string shortName , string fullName , System.Type [] genericArguments , int genericCount , _g87._g88 specialType , System.Collections.Generic.Dictionary<string , System.Collections.Generic.List<_g527>> projectIndexers , System.Collections.Generic.Dictionary<string , System.Collections.Generic.List<_g527>> referenceIndexers , bool isInheritedInterface , bool hasIndexer) ;
    /// <summary>
    /// Which one-time special handling applies to a type in the member pass. None is passed for
    /// every ordinary type and for every inherited interface.
    /// </summary>
    protected enum _g88
    {
        None,
        SystemMath,
        SystemString,
        SystemConvert
    }
    /// <summary>
    /// Type-pass callback. isStringType is true at most once per process, for the first
    /// System.String seen by any instance.
    /// </summary>
    protected delegate void _g98(System.Type type , string shortName , string fullName , int genericCount , bool isStringType) ;

    /// <summary>
    /// Runs the type pass. For each exported type it records hierarchy data in _typesByName, then
    /// calls addType, then registers the namespace and type name with _g482. A failure on one type
    /// is caught and skips only that type.
    /// </summary>
    protected void _g99(_g87._g98 addType)
    {
        try
        {
            if (_g91 == null)
            {
                return ;
            }

            // If enumerating the exported types itself throws, the outer catch reports it and the
            // pass ends, but _typesLoaded is still set for a project instance.
            foreach (var type in _g91.GetExportedTypes())
            {
                // Both App flags are checked before each type. Either one ends the pass by
                // returning, which skips setting _typesLoaded.
                if (App._g14)
                {
                    return ;
                }
                if (App._g21)
                {
                    return ;
                }
                try
                {
                    // Only reference assemblies filter types by name through _g537._g564. Every
                    // exported project type is kept.
                    if (! _isProjectAssembly)
                    {
                        if (_g537._g564(type.Name))
                        {
                            continue;
                        }
                    }
                    string shortName , fullName ;
                    _g537.Copyright_LorriVik_g580(type , out shortName , out fullName);
                    // An empty full name from the naming helper means the type is skipped
                    // silently. Nothing is recorded and addType is not called.
                    if (fullName.Length == 0)
                    {
                        continue;
                    }
                    bool isStringType;
                    // The static flag makes this true once per process. A second assembly that
                    // also exports System.String gets false.
                    if (! _stringTypeFlagged)
                    {
                        if (fullName == "System.String")
                        {
                            isStringType = true;
                            _stringTypeFlagged = true;
                        }
                        else
                        {
                            isStringType = false;
                        }
                    }
                    else
                    {
                        isStringType = false;
                    }
                    int genericCount;
                    // Example: a generic type with two type parameters gives 2 here. Non-generic
                    // types give 0, and this count is part of every lookup key.
                    if (type.IsGenericType)
                    {
                        genericCount = type.GetGenericArguments().Length;
                    }
                    else
                    {
                        genericCount = 0;
                    }

                    // Enums are recorded with null interfaces. The entry is added before addType
                    // runs, so the callback can already find this type through FindType.
                    _g958(type , fullName , shortName , genericCount , type.BaseType , (type.IsEnum ? null : type.GetInterfaces()));
                    addType(type , shortName , fullName , genericCount , isStringType);

                    string namespaceName , typeName;
                    // Splits the full name for _g482. With namespace "System.Collections.Generic"
                    // and full name "System.Collections.Generic.List", the substring after the
                    // namespace and its dot gives "List". A type with no namespace uses an empty
                    // namespace and the whole full name.
                    if (type.Namespace != null && type.Namespace.Length > 0)
                    {
                        namespaceName = type.Namespace;
                        typeName = fullName.Substring(namespaceName.Length + 1);
                    }
                    else
                    {
                        namespaceName = "";
                        typeName = fullName;
                    }
                    _g482._g489(namespaceName , typeName);
                }
                catch (Exception ex)
                {
                    // A per-type failure is shown only for reference assemblies, and only when the
                    // _g604 flag is false. Project failures are dropped silently.
                    string message;
                    message = "Could not extract types for " + _assemblyName + " / Type Failed: " + type.FullName + " / Exception: " + ex.Message;
                    if (! _isProjectAssembly && ! _g604.Copyright_LorriVik_g605)
                    {
                        AppUI.DisplayToMessageBoxOrConsole(message);
                    }
                }
            }

        }
        catch (Exception ex)
        {
            string message;
            message = "Could not extract types for " + _assemblyName + ".  Exception: " + ex.Message;
            if (! _isProjectAssembly && ! _g604.Copyright_LorriVik_g605)
            {
                AppUI.DisplayToMessageBoxOrConsole(message);
            }
        }
        // Reached after normal completion or after a caught outer failure, but not after any early
        // return.
        if (_isProjectAssembly)
        {
            _typesLoaded = true;
        }
    }

    /// <summary>
    /// Runs the member pass over the same filtered exported types as _g99. For each type it
    /// resolves the _g208 entry, works out the special kind and hasIndexer, and calls addMembers,
    /// once or twice for the type itself and once for each base interface of an interface.
    /// </summary>
    protected void _g101(_g87.Copyright_LorriVik_g100 addMembers , Dictionary<string , List<_g527>> projectIndexers , Dictionary<string , List<_g527>> referenceIndexers)
    {
        try
        {
            if (_g91 == null)
            {
                return ;
            }

            foreach (var type in _g91.GetExportedTypes())
            {
                if (App._g14)
                {
                    return ;
                }
                if (App._g21)
                {
                    return ;
                }
                try
                {
                    if (! _isProjectAssembly)
                    {
                        if (_g537._g564(type.Name))
                        {
                            continue;
                        }
                    }
                    string shortName , fullName ;
                    _g537.Copyright_LorriVik_g580(type , out shortName , out fullName);
                    if (fullName.Length == 0)
                    {
                        continue;
                    }
                    _g88 specialType;
                    // Checked in order String, Convert, Math. Each special kind is handed out once
                    // per process, so a second System.String in another assembly gets None.
                    if (! _stringMembersFlagged && fullName == "System.String")
                    {
                        specialType = _g88.SystemString;
                        _stringMembersFlagged = true;
                    }
                    else if (! _convertMembersFlagged && fullName == "System.Convert")
                    {
                        specialType = _g88.SystemConvert;
                        _convertMembersFlagged = true;
                    }
                    else if (! _mathMembersFlagged && fullName == "System.Math")
                    {
                        specialType = _g88.SystemMath;
                        _mathMembersFlagged = true;
                    }
                    else
                    {
                        specialType = _g88.None;
                    }
                    Type[] genericArguments;
                    int genericCount;
                    if (type.IsGenericType)
                    {
                        genericArguments = type.GetGenericArguments();
                        genericCount = genericArguments.Length;
                    }
                    else
                    {
                        genericArguments = null;
                        genericCount = 0;
                    }

                    // Exact lookup in _typesByName. It is null if _g99 has not run or skipped this
                    // type, and addMembers then receives a null typeInfo.
                    _g208 typeInfo = _g119(fullName , genericCount);
                    // A project instance looks only in projectIndexers, and any other instance
                    // only in referenceIndexers. The group must match both the generic count and
                    // the full name exactly.
                    bool hasIndexer = false;
                    if (_g93)
                    {
                        if (projectIndexers.ContainsKey(shortName))
                        {
                            foreach (_g527 indexerGroup in projectIndexers[shortName])
                            {
                                if (indexerGroup.Copyright_LorriVik_g215 == genericCount && indexerGroup._g216 == fullName)
                                {
                                    hasIndexer = true;
                                    break;
                                }
                            }
                        }
                    }
                    else if (referenceIndexers.ContainsKey(shortName))
                    {
                        foreach (_g527 indexerGroup in referenceIndexers[shortName])
                        {
                            if (indexerGroup.Copyright_LorriVik_g215 == genericCount && indexerGroup._g216 == fullName)
                            {
                                hasIndexer = true;
                                break;
                            }
                        }
                    }

                    string mappedShortName , mappedFullName ;
                    // With mapping on and alternate names returned, the type is also recorded in
                    // _typesByName under those names, with no base type and no interfaces. Its
                    // members are passed once under the alternate names and then again below under
                    // the original names.
                    if (_mapTypeNames && _g537._g562(type , shortName , fullName , out mappedShortName , out mappedFullName))
                    {
                        if (type.IsGenericType)
                        {
                            _g958(type , mappedFullName , mappedShortName , type.GetGenericArguments().Length , null , null);
                        }
                        else
                        {
                            _g958(type , mappedFullName , mappedShortName , 0 , null , null);
                        }
                        addMembers(type , typeInfo , mappedShortName , mappedFullName , genericArguments , genericCount , specialType , projectIndexers , referenceIndexers , false , hasIndexer);
                    }
                    // Always runs, so the original names get the members whether or not mapping
                    // applied.
                    addMembers(type , typeInfo , shortName , fullName , genericArguments , genericCount , specialType , projectIndexers , referenceIndexers , false , hasIndexer);
                    // Type.GetInterfaces returns every interface the type inherits, including
                    // indirect ones. Each one's members are passed under the derived interface's
                    // names, with isInheritedInterface true and specialType None.
                    if (type.IsInterface)
                    {
                        foreach (var baseInterface in type.GetInterfaces())
                        {
                            addMembers(baseInterface , typeInfo , shortName , fullName , genericArguments , genericCount , _g88.None , projectIndexers , referenceIndexers , true , hasIndexer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string message;
                    // Failures here are handled as in _g99: reported only for reference assemblies
                    // when the _g604 flag is false, and only that type is skipped.
                    message = "Could not extract members for " + _assemblyName + " / Type Failed: " + type.FullName + " / Exception: " + ex.Message;
                    if (! _isProjectAssembly && ! _g604.Copyright_LorriVik_g605)
                    {
                        AppUI.DisplayToMessageBoxOrConsole(message);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            string message;
            message = "Could not extract members for " + _assemblyName + ".  Exception: " + ex.Message;
            if (! _isProjectAssembly && ! _g604.Copyright_LorriVik_g605)
            {
                AppUI.DisplayToMessageBoxOrConsole(message);
            }
        }
    }

    /// <summary>
    /// Appends with no duplicate check, so adding the same entry twice makes it appear twice in the
    /// list.
    /// </summary>
    public void _g102(string shortName , _g1729 entry)
    {
        if (! _typeEntriesByName.ContainsKey(shortName))
        {
            _typeEntriesByName.Add(shortName , new List<_g1729>());
        }
        _typeEntriesByName[shortName].Add(entry);
    }

    /// <summary>
    /// The short name from the shared helper picks the list. An entry must match genericCount
    /// exactly, and then its full name must equal fullName or be accepted by the _g1378 comparison.
    /// The first such entry wins, and null is returned when none fits.
    /// </summary>
    public _g1729 _g103(string fullName , int genericCount)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        if (_typeEntriesByName.ContainsKey(shortName))
        {
            foreach (_g1729 entry in _typeEntriesByName[shortName])
            {
                if (entry.Copyright_LorriVik_g215 == genericCount)
                {
                    if (entry._g216 == fullName || _g1378.Copyright_LorriVik_g1430(fullName , entry._g216))
                    {
                        return entry;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Convenience overload that discards the matched name.
    /// </summary>
    public bool _g104(string fullName , int genericCount)
    {
        string matchedName;
        return this._g104(fullName , genericCount , out matchedName);
    }
    /// <summary>
    /// Same search as _g103, except that a genericCount of -1 accepts entries of any generic count.
    /// On a hit, matchedName is the stored full name, which can differ from fullName when only the
    /// comparison accepted it.
    /// </summary>
    public bool _g104(string fullName , int genericCount , out string matchedName)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        if (_typeEntriesByName.ContainsKey(shortName))
        {
            foreach (_g1729 entry in _typeEntriesByName[shortName])
            {
                if (genericCount == -1 || entry.Copyright_LorriVik_g215 == genericCount)
                {
                    if (entry._g216 == fullName || _g1378.Copyright_LorriVik_g1430(fullName , entry._g216))
                    {
                        matchedName = entry._g216;
                        return true;
                    }
                }
            }
        }
        // matchedName is the empty string on a miss, never null.
        matchedName = "";
        return false;
    }

    /// <summary>
    /// The entry is chosen by _g1378._g1428 rather than the loop used in _g103. The method returns
    /// the negation of the entry's _g363 flag, and false when no entry is found.
    /// </summary>
    public bool Copyright_LorriVik_g105(string fullName , int genericCount)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        if (_typeEntriesByName.ContainsKey(shortName))
        {
            _g1729 entry = _g1378._g1428<_g1729>(fullName , genericCount , _typeEntriesByName[shortName]);

            if (entry != null)
            {
                return !entry._g363 ;
            }
        }
        return false;

    }

    /// <summary>
    /// Uses the same selection as the method above and returns the entry's _g1732 value, or null
    /// when the short name or entry is missing.
    /// </summary>
    public string _g106(string fullName , int genericCount)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        if (_typeEntriesByName.ContainsKey(shortName))
        {
            _g1729 entry = _g1378._g1428<_g1729>(fullName , genericCount , _typeEntriesByName[shortName]);

            if (entry != null)
            {
                return entry._g1732 ;
            }
        }
        return null;

    }

    /// <summary>
    /// Adds a member under its _g72 name, keeping duplicates. FindMember reads these lists in this
    /// order.
    /// </summary>
    protected void _g108(_g1722 member)
    {
        List<_g1722> members;
        if (_membersByName.TryGetValue(member._g72 , out members))
        {
            members.Add(member);
        }
        else
        {
            _membersByName.Add(member._g72 , new List<_g1722>(){member});
        }
    }

    /// <summary>
    /// Creates the per-type dictionary on first use. A later member with the same _g72 under the
    /// same key is dropped, so the first one added stays.
    /// </summary>
    protected void _g109(string typeKey , _g1722 member)
    {
        if (!_uniqueMembersByType.ContainsKey(typeKey))
        {
            _uniqueMembersByType.Add(typeKey , new Dictionary<string , _g1722>());
        }
        if (!_uniqueMembersByType[typeKey].ContainsKey(member._g72))
        {
            _uniqueMembersByType[typeKey].Add(member._g72 , member);
        }
    }
    /// <summary>
    /// When skip is true nothing is recorded. Otherwise it follows the same first-wins rule as
    /// _g109, but in _keyedMembersByType.
    /// </summary>
    protected void Copyright_LorriVik_g110(string typeKey , _g1722 member , bool skip)
    {
        if (! skip)
        {
            if (! _keyedMembersByType.ContainsKey(typeKey))
            {
                _keyedMembersByType.Add(typeKey , new Dictionary<string , _g1722>());
            }
            if (! _keyedMembersByType[typeKey].ContainsKey(member._g72))
            {
                _keyedMembersByType[typeKey].Add(member._g72 , member);
            }
        }
    }
    /// <summary>
    /// When skip is true nothing is recorded. Otherwise it appends, so one type key can list
    /// several members with the same name.
    /// </summary>
    protected void _g111(string typeKey , _g1722 member , bool skip)
    {
        if (! skip)
        {
            List<_g1722> members;
            if (_memberListsByType.TryGetValue(typeKey , out members))
            {
                members.Add(member);
            }
            else
            {
                _memberListsByType.Add(typeKey , new List<_g1722>(){member});
            }
        }
    }
    /// <summary>
    /// First-wins by the member's _g53 value within each type key.
    /// </summary>
    protected void _g112(string typeKey , _g1231 member)
    {
        if (!_typedMembersByType.ContainsKey(typeKey))
        {
            _typedMembersByType.Add(typeKey , new Dictionary<string , _g1231>());
        }
        if (!_typedMembersByType[typeKey].ContainsKey(member._g53))
        {
            _typedMembersByType[typeKey].Add(member._g53 , member);
        }
    }

    /// <summary>
    /// True only for a method found as an ordinary member. A method matched as an extension returns
    /// false even though FindMember found it.
    /// </summary>
    public bool _g113(string expression , string typeName , ref string baseType , ref string genericArguments , ref string arrayPart , string memberName)
    {
        bool isExtension;
        var member = FindMember(expression , _g1548.Methods , typeName , ref baseType , ref genericArguments , ref arrayPart , memberName , false , out isExtension);
        if (isExtension)
        {
            return false;
        }
        if (member != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Property variant of _g113. On a hit, propertyFlag carries the member's _g1726 value, and it
    /// stays false on any miss or extension match.
    /// </summary>
    public bool _g114(string expression , string typeName , ref string baseType , ref string genericArguments , ref string arrayPart , string memberName , out bool propertyFlag)
    {
        propertyFlag = false;
        bool isExtension;
        var member = FindMember(expression , _g1548.Properties , typeName , ref baseType , ref genericArguments , ref arrayPart , memberName , false , out isExtension);
        if (isExtension)
        {
            return false;
        }
        if (member != null)
        {
            propertyFlag = member._g1726 ;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Exact key and name lookup in _keyedMembersByType only, with no name comparison.
    /// </summary>
    public bool Copyright_LorriVik_g115(string memberName , string typeKey)
    {
        return _keyedMembersByType.ContainsKey(typeKey) && _keyedMembersByType[typeKey].ContainsKey(memberName);
    }
    /// <summary>
    /// The base type, generic arguments and array part start as null, so FindMember derives them
    /// from typeName when it needs them. A found field also needs _g1728._g104 to be true for the
    /// method to return true.
    /// </summary>
    public bool _g116(string expression , string typeName , string memberName)
    {
        bool isExtension;
        string baseType = null;
        string genericArguments = null;
        string arrayPart = null;
        var member = FindMember(expression , _g1548.Fields , typeName , ref baseType , ref genericArguments , ref arrayPart , memberName , false , out isExtension);
        return member != null && member._g1728._g104 ;
    }

    /// <summary>
    /// Records one _g208 entry for a type. The base type entry holds only its own full name and
    /// generic count, with no base or interfaces of its own, so the stored hierarchy is one level
    /// deep.
    /// </summary>
    private void _g958(System.Type type , string fullName , string shortName , int genericCount , System.Type baseType , System.Type [] interfaces)
    {
        if (!_typesByName.ContainsKey(shortName))
        {
            _typesByName.Add(shortName , new List<_g208>());
        }
        HashSet<Copyright_LorriVik_g1230> interfaceInfos;
        // A null or empty interface array stores null rather than an empty set, so readers of the
        // interface set must handle null.
        if (interfaces == null || interfaces.Length == 0)
        {
            interfaceInfos = null;
        }
        else
        {
            interfaceInfos = new HashSet<Copyright_LorriVik_g1230>();
            foreach (Type interfaceType in interfaces)
            {
                int interfaceGenericCount;
                if (interfaceType.IsGenericType)
                {
                    interfaceGenericCount = interfaceType.GetGenericArguments().Length;
                }
                else
                {
                    interfaceGenericCount = 0;
                }
                string interfaceShortName , interfaceFullName;
                _g537.Copyright_LorriVik_g580(interfaceType , out interfaceShortName , out interfaceFullName);
                // Each interface is stored as its full name plus generic count, gathered into a
                // HashSet.
                interfaceInfos.Add(new Copyright_LorriVik_g1230(interfaceFullName , interfaceGenericCount));
            }
        }
        _g208 baseTypeInfo;
        if (baseType == null)
        {
            baseTypeInfo = null;
        }
        else
        {
            int baseGenericCount;
            if (baseType.IsGenericType)
            {
                baseGenericCount = baseType.GetGenericArguments().Length;
            }
            else
            {
                baseGenericCount = 0;
            }
            string baseShortName , baseFullName;
            _g537.Copyright_LorriVik_g580(baseType , out baseShortName , out baseFullName);
            baseTypeInfo = new _g208(baseFullName, baseGenericCount, null, null);
        }
        _typesByName[shortName].Add(new _g208(fullName , genericCount , baseTypeInfo , interfaceInfos));
    }

    /// <summary>
    /// Returns the interface set of the type chosen by FindType. It is null both when the type is
    /// unknown and when the type has no recorded interfaces.
    /// </summary>
    public HashSet<Copyright_LorriVik_g1230> _g118(string fullName , int genericCount)
    {
        _g208 typeInfo = FindType(fullName , genericCount);
        if (typeInfo != null)
        {
            return typeInfo._g214;
        }
        return null;
    }

    /// <summary>
    /// Strict lookup: the first entry under the short name whose generic count and full name both
    /// match exactly.
    /// </summary>
    private _g208 FindExactType(string fullName , int genericCount)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        List<_g208> typeInfos;
        if (_typesByName.TryGetValue(shortName, out typeInfos))
        {
            foreach (_g208 typeInfo in typeInfos)
            {
                if (typeInfo.Copyright_LorriVik_g215 == genericCount && typeInfo._g216 == fullName)
                {
                    return typeInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Lookup where the choice among same-short-name entries is left to _g1378._g1428, unlike the
    /// exact loop above.
    /// </summary>
    private _g208 FindType(string fullName , int genericCount)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        List<_g208> typeInfos;
        if (_typesByName.TryGetValue(shortName, out typeInfos))
        {
            return _g1378._g1428<_g208>(fullName , genericCount , typeInfos);
        }
        return null;
    }

    /// <summary>
    /// Derived classes get the exact lookup, which is what _g101 uses.
    /// </summary>
    protected _g208 _g119(string fullName , int genericCount)
    {
        return FindExactType(fullName, genericCount);
    }

    /// <summary>
    /// Public callers get the _g1378._g1428-based lookup, not the exact one.
    /// </summary>
    public _g208 Copyright_LorriVik_g120(string fullName , int genericCount)
    {
        return FindType(fullName , genericCount);
    }

    /// <summary>
    /// Returns the stored full name of the chosen entry, or an empty string on a miss.
    /// </summary>
    public string _g121(string fullName , int genericCount)
    {
        _g208 typeInfo = FindType(fullName , genericCount);
        if (typeInfo != null)
        {
            return typeInfo._g216;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Checks only that some type was recorded under the short name, whatever its namespace or
    /// generic count.
    /// </summary>
    public bool _g122(string shortName)
    {
        return _typesByName.ContainsKey(shortName);
    }


    public bool _g123(string fullName , int genericCount)
    {
        return !(this.FindType(fullName , genericCount) == null);
    }
    /// <summary>
    /// matchedName is the stored full name on a hit and an empty string on a miss.
    /// </summary>
    public bool _g123(string fullName , int genericCount , out string matchedName)
    {
        _g208 typeInfo = FindType(fullName , genericCount);
        if (typeInfo != null)
        {
            matchedName = typeInfo._g216;
            return true;
        }
        else
        {
            matchedName = "";
            return false;
        }
    }
    /// <summary>
    /// Collects indexers for one type. When mapping applies, they are recorded only under the
    /// alternate names, not under the original ones. For an interface, the indexers of each
    /// inherited interface are recorded under this type's names.
    /// </summary>
    protected void _g124(System.Type type , string shortName , string fullName)
    {
        if (_mapTypeNames)
        {
            string mappedShortName , mappedFullName;
            if (_g537._g562(type , shortName , fullName , out mappedShortName , out mappedFullName))
            {
                shortName = mappedShortName;
                fullName = mappedFullName;
            }
        }
        AddIndexers(type , shortName , fullName , _mapTypeNames);
        if (type.IsInterface)
        {
            foreach (var baseInterface in type.GetInterfaces())
            {
                AddIndexers(baseInterface, shortName, fullName, _mapTypeNames);
            }
        }
    }

    /// <summary>
    /// Only types with default members, as returned by GetDefaultMembers, contribute anything.
    /// Properties come from the _g537._g573 binding flags, and properties with no getter from _g571
    /// are skipped.
    /// </summary>
    private void AddIndexers(System.Type type , string shortName , string fullName , bool mapTypeNames)
    {
        System.Reflection.MemberInfo[] defaultMembers = type.GetDefaultMembers();
        if (defaultMembers == null || defaultMembers.Length == 0)
        {
            return;
        }
        foreach (var property in type.GetProperties(_g537._g573))
        {
            MethodInfo getter = _g537._g571(property);
            if (getter == null)
            {
                continue;
            }
            var indexParameters = property.GetIndexParameters();
            if (indexParameters == null)
            {
                continue;
            }
            int genericCount;
            // The count comes from the type argument. When this runs for a base interface, it is
            // that interface's count, not the derived type's, that becomes part of the group key.
            if (type.IsGenericType)
            {
                genericCount = type.GetGenericArguments().Length;
            }
            else
            {
                genericCount = 0;
            }
            // A property with index parameters is added as an indexer entry whose minimum and
            // maximum argument counts both equal its parameter count.
            if (indexParameters.Length > 0)
            {
                string typePrefix , typeName , typeSuffix;
                _g537._g563(property.PropertyType , out typePrefix , out typeName , out typeSuffix);
                string resultType;
                // When App._g43 equals _g473._g506, the element name and suffix go through _g756
                // and another helper. Otherwise the parts returned by _g537._g563 are joined as
                // they are.
                if (App._g43 == _g473._g506)
                {
                    resultType = typePrefix + _g756._g771(typeName) + Copyright_LorriVik_g1315._g1363(typeSuffix);
                }
                else
                {
                    resultType = typePrefix + typeName + typeSuffix;
                }

                // Finds the group for this full name and generic count under the short name, or
                // creates and appends one, so each key has at most one group.
                _g527 indexerGroup = null;
                if (!_indexersByName.ContainsKey(shortName))
                {
                    _indexersByName.Add(shortName , new List<_g527>());
                }
                else
                {
                    foreach (_g527 existingGroup in _indexersByName[shortName])
                    {
                        if (existingGroup.Copyright_LorriVik_g215 == genericCount && existingGroup._g216 == fullName)
                        {
                            indexerGroup = existingGroup;
                            break;
                        }
                    }
                }
                if (indexerGroup == null)
                {
                    indexerGroup = new _g527(fullName, genericCount);
                    _indexersByName[shortName].Add(indexerGroup);
                }

                // The last index parameter decides the param-array flag. The final false marks a
                // real indexer, as opposed to the default-property case below.
                bool isParamArray = _g537._g549(indexParameters[indexParameters.Length - 1]);
                indexerGroup._g529(new _g519(property.Name, indexParameters.Length, indexParameters.Length, resultType, ((property.PropertyType.IsGenericParameter) ? property.PropertyType.GenericParameterPosition : -1), isParamArray, false));

                // Stops once the group holds as many entries as the type has default members,
                // unless mapping is on. The count covers the whole group, including entries added
                // by earlier calls under the same key.
                if (indexerGroup._g528.Count == defaultMembers.Length && ! mapTypeNames)
                {
                    break;
                }
            }
            else if (mapTypeNames && defaultMembers != null && defaultMembers.Length == 1 && property.Name == defaultMembers[0].Name)
            {
                string typePrefix , typeName , typeSuffix;
                _g537._g563(property.PropertyType , out typePrefix , out typeName , out typeSuffix);
                string resultType;
                if (App._g43 == _g473._g506)
                {
                    resultType = typePrefix + _g756._g771(typeName) + Copyright_LorriVik_g1315._g1363(typeSuffix);
                }
                else
                {
                    resultType = typePrefix + typeName + typeSuffix;
                }

                _g527 indexerGroup = null;
                if (!_indexersByName.ContainsKey(shortName))
                {
                    _indexersByName.Add(shortName , new List<_g527>());
                }
                else
                {
                    foreach (_g527 existingGroup in _indexersByName[shortName])
                    {
                        if (existingGroup.Copyright_LorriVik_g215 == genericCount && existingGroup._g216 == fullName)
                        {
                            indexerGroup = existingGroup;
                            break;
                        }
                    }
                }
                if (indexerGroup == null)
                {
                    indexerGroup = new _g527(fullName, genericCount);
                    _indexersByName[shortName].Add(indexerGroup);
                }

                indexerGroup._g529(new _g519(property.Name, 1, 1, resultType, ((property.PropertyType.IsGenericParameter) ? property.PropertyType.GenericParameterPosition : -1), false, true));
                break;
            }
        }
    }
    /// <summary>
    /// True when _g1378._g1428 selects a group under the short name for this full name and generic
    /// count.
    /// </summary>
    public bool Copyright_LorriVik_g125(string fullName , string shortName , int genericCount)
    {
        if (_indexersByName.ContainsKey(shortName))
        {
            return (_g1378._g1428<_g527>(fullName , genericCount , _indexersByName[shortName]) != null);
        }
        return false;
    }

    /// <summary>
    /// Returns the entry list of the selected group, or null. The short name is passed in by the
    /// caller rather than derived from fullName.
    /// </summary>
    public List<_g519> _g126(string fullName , string shortName , int genericCount)
    {
        if (_indexersByName.ContainsKey(shortName))
        {
            _g527 indexerGroup = _g1378._g1428<_g527>(fullName , genericCount , _indexersByName[shortName]);
            if (indexerGroup != null)
            {
                return indexerGroup._g528;
            }
        }
        return null;
    }

    /// <summary>
    /// Same as _g126, but the short name is derived from fullName by _g786._g791, which is a
    /// different helper from the one used by the other lookups.
    /// </summary>
    public List<_g519> _g127(string fullName , int genericCount)
    {
        string shortName = _g786._g791(fullName);
        if (_indexersByName.ContainsKey(shortName))
        {
            _g527 indexerGroup = _g1378._g1428<_g527>(fullName , genericCount , _indexersByName[shortName]);
            if (indexerGroup != null)
            {
                return indexerGroup._g528;
            }
        }
        return null;
    }

    /// <summary>
    /// Exposes the indexer table itself, not a copy.
    /// </summary>
    public Dictionary<string , List<_g527>> _g128
    {
        get
        {
            return _indexersByName;
        }
    }

    /// <summary>
    /// Appends with no duplicate check and no flat set, so a name is found only together with its
    /// key.
    /// </summary>
    protected void _g131(string name , string key)
    {
        List<string> names;
        if (_otherNamesByKey.TryGetValue(key, out names))
        {
            names.Add(name);
        }
        else
        {
            _otherNamesByKey.Add(key, new List<string>(){name});
        }
    }

    /// <summary>
    /// Records the name under the key and in _names. _g133 then sees the key and _g136 sees the
    /// name.
    /// </summary>
    protected void _g132(string name , string key)
    {
        List<string> names;
        if (_namesByKey.TryGetValue(key, out names))
        {
            names.Add(name);
        }
        else
        {
            _namesByKey.Add(key, new List<string>(){name});
        }
        _names.Add(name);
    }

    public bool _g133(string key)
    {
        return _namesByKey.ContainsKey(key);
    }

    /// <summary>
    /// A name matches a stored one by equality or by the _g1378 comparison. It is false when the
    /// key is absent.
    /// </summary>
    public bool _g134(string name , string key)
    {
        List<string> names;
        if (_otherNamesByKey.TryGetValue(key, out names))
        {
            foreach (string candidate in names)
            {
                if (name == candidate)
                {
                    return true;
                }
                else if (_g1378.Copyright_LorriVik_g1430(name , candidate))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as _g134, but over _namesByKey.
    /// </summary>
    public bool Copyright_LorriVik_g135(string name , string key)
    {
        List<string> names;
        if (_namesByKey.TryGetValue(key, out names))
        {
            foreach (string candidate in names)
            {
                if (name == candidate)
                {
                    return true;
                }
                if (_g1378.Copyright_LorriVik_g1430(name , candidate))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Presence in the flat set, exact match only, whatever key the name was added under.
    /// </summary>
    public bool _g136(string name)
    {
        return _names.Contains(name);
    }

    /// <summary>
    /// Same pattern as _g132, for the extra tables.
    /// </summary>
    protected void _g137(string name , string key)
    {
        List<string> names;
        if (_extraNamesByKey.TryGetValue(key, out names))
        {
            names.Add(name);
        }
        else
        {
            _extraNamesByKey.Add(key, new List<string>(){name});
        }
        _extraNames.Add(name);
    }

    public bool _g138(string key)
    {
        return _extraNamesByKey.ContainsKey(key);
    }

    public bool _g139(string name , string key)
    {
        List<string> names;
        if (_extraNamesByKey.TryGetValue(key, out names))
        {
            foreach (string candidate in names)
            {
                if (name == candidate)
                {
                    return true;
                }
                if (_g1378.Copyright_LorriVik_g1430(name , candidate))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool Copyright_LorriVik_g140(string name)
    {
        return _extraNames.Contains(name);
    }

    /// <summary>
    /// Applies a rename to members of typeKey whose recorded type fits typeName, going through the
    /// list, keyed, unique and typed tables in that order. Each table passes its hits to a
    /// different _g2191 method. The result is true when any member matched.
    /// </summary>
    public bool _g147(string typeName , string typeKey , string newName , int arity)
    {
        string matchedType = "";
        List<_g1722> memberList;
        if (_memberListsByType.TryGetValue(typeKey, out memberList))
        {
            foreach (_g1722 member in memberList)
            {
                if (Copyright_LorriVik_g1145._g1152(member._g73 , typeName) > -1 && member.Copyright_LorriVik_g85 == arity)
                {
                    bool isMatch;
                    // The first candidate accepted by the _g1378 comparison fixes matchedType.
                    // After that, only members whose type string equals it exactly are renamed, so
                    // a looser match of another type is not renamed.
                    if (matchedType.Length > 0)
                    {
                        if (member._g73 == matchedType)
                        {
                            isMatch = true;
                        }
                        else
                        {
                            isMatch = false;
                        }
                    }
                    else if (_g1378.Copyright_LorriVik_g1430(typeName , member._g73))
                    {
                        isMatch = true;
                        matchedType = member._g73 ;
                    }
                    else
                    {
                        isMatch = false;
                    }
                    if (isMatch)
                    {
                        _g2191._g2234(member , newName , _isProjectAssembly);
                    }
                }
            }
        }
        // matchedType carries over between tables, so a type fixed in the list table also limits
        // the keyed, unique and typed tables.
        Dictionary<string, _g1722> keyedMembers;
        if (_keyedMembersByType.TryGetValue(typeKey , out keyedMembers))
        {
            foreach (string memberKey in keyedMembers.Keys)
            {
                if (Copyright_LorriVik_g1145._g1152(keyedMembers[memberKey]._g73 , typeName) > -1 && keyedMembers[memberKey].Copyright_LorriVik_g85 == arity)
                {
                    bool isMatch;
                    if (matchedType.Length > 0)
                    {
                        if (keyedMembers[memberKey]._g73 == matchedType)
                        {
                            isMatch = true;
                        }
                        else
                        {
                            isMatch = false;
                        }
                    }
                    else if (_g1378.Copyright_LorriVik_g1430(typeName , keyedMembers[memberKey]._g73))
                    {
                        isMatch = true;
                        matchedType = keyedMembers[memberKey]._g73 ;
                    }
                    else
                    {
                        isMatch = false;
                    }
                    if (isMatch)
                    {
                        _g2191.Copyright_LorriVik_g2235(keyedMembers[memberKey] , newName , _isProjectAssembly);
                    }
                }
            }
        }
        Dictionary<string, _g1722> uniqueMembers;
        if (_uniqueMembersByType.TryGetValue(typeKey , out uniqueMembers))
        {
            foreach (string memberKey in uniqueMembers.Keys)
            {
                if (Copyright_LorriVik_g1145._g1152(uniqueMembers[memberKey]._g73 , typeName) > -1 && uniqueMembers[memberKey].Copyright_LorriVik_g85 == arity)
                {
                    bool isMatch;
                    if (matchedType.Length > 0)
                    {
                        if (uniqueMembers[memberKey]._g73 == matchedType)
                        {
                            isMatch = true;
                        }
                        else
                        {
                            isMatch = false;
                        }
                    }
                    else if (_g1378.Copyright_LorriVik_g1430(typeName , uniqueMembers[memberKey]._g73))
                    {
                        isMatch = true;
                        matchedType = uniqueMembers[memberKey]._g73 ;
                    }
                    else
                    {
                        isMatch = false;
                    }
                    if (isMatch)
                    {
                        _g2191._g2236(uniqueMembers[memberKey] , newName , _isProjectAssembly);
                    }
                }
            }
        }
        // The typed entries are matched on their own type string and renamed without the project
        // flag.
        Dictionary<string, _g1231> typedMembers;
        if (_typedMembersByType.TryGetValue(typeKey , out typedMembers))
        {
            foreach (string memberKey in typedMembers.Keys)
            {
                if (Copyright_LorriVik_g1145._g1152(typedMembers[memberKey].Copyright_LorriVik_g55 , typeName) > -1)
                {
                    bool isMatch;
                    if (matchedType.Length > 0)
                    {
                        if (typedMembers[memberKey].Copyright_LorriVik_g55 == matchedType)
                        {
                            isMatch = true;
                        }
                        else
                        {
                            isMatch = false;
                        }
                    }
                    else if (_g1378.Copyright_LorriVik_g1430(typeName , typedMembers[memberKey].Copyright_LorriVik_g55))
                    {
                        isMatch = true;
                        matchedType = typedMembers[memberKey].Copyright_LorriVik_g55 ;
                    }
                    else
                    {
                        isMatch = false;
                    }
                    if (isMatch)
                    {
                        _g2191._g2237(typedMembers[memberKey] , newName);
                    }
                }
            }
        }
        return matchedType.Length > 0;
    }

    /// <summary>
    /// Looks up by the short name of fullName and the member name, and confirms the type through
    /// the _g1378 comparison. It returns the concatenation of _g1232 and _g1233, or an empty
    /// string.
    /// </summary>
    public string _g148(string fullName , string memberName)
    {
        string shortName = Copyright_LorriVik_g1315._g1338(fullName);
        if (_typedMembersByType.ContainsKey(shortName))
        {
            var typedMembers = _typedMembersByType[shortName];
            if (typedMembers.ContainsKey(memberName) && _g1378.Copyright_LorriVik_g1430(fullName , typedMembers[memberName].Copyright_LorriVik_g55))
            {
                return (typedMembers[memberName]._g1232 + typedMembers[memberName]._g1233);
            }
        }
        return "";
    }

    /// <summary>
    /// Works out the result type of memberName used in expression. All three outputs start as empty
    /// strings, so a false return leaves them empty.
    /// </summary>
    public bool _g149(string expression , string typeName , ref string baseType , ref string genericArguments , ref string arrayPart , string memberName , out string resultType , out string resultGenericPart , out string resultArrayPart , bool asExtension)
    {
        resultType = "";
        resultGenericPart = "";
        resultArrayPart = "";

        if (expression.Length == 0)
        {
            return false;
        }
        bool isExtension;
        var member = FindMember(expression , _g1548.None , typeName , ref baseType , ref genericArguments , ref arrayPart , memberName , asExtension , out isExtension);
        // When no member is found but the receiver has both a base type and an array part,
        // well-known sequence operator names get fixed result types. Example: "Where" on a String
        // array gives System.Collections.Generic.IEnumerable with "<System.String>" in brace
        // syntax. Names not listed fall through and return false.
        if (member == null && baseType != null && baseType.Length > 0 && arrayPart != null && arrayPart.Length > 0)
        {
            switch (memberName)
            {
                case "Count":
                    resultType = _g1378._g1422(Copyright_LorriVik_g1375.Int);
                    return true;
                case "Sum":
                    resultType = baseType;
                    return true;
                case "LongCount":
                    resultType = _g1378._g1422(Copyright_LorriVik_g1375.Long);
                    return true;
                case "Average":
                    resultType = _g1378._g1422(Copyright_LorriVik_g1375.Double);
                    return true;
                // ToArray keeps the element type and passes the array part through unchanged.
                case "ToArray":
                    resultType = baseType;
                    resultArrayPart = arrayPart;
                    return true;
                case "ToList":
                    resultType = "System.Collections.Generic.List";
                    // App._g42 selects the generic syntax: "(Of T)" when it equals _g473._g506,
                    // otherwise "<T>".
                    if (App._g42 == _g473._g506)
                    {
                        resultGenericPart = "(Of " + baseType + ")";
                    }
                    else
                    {
                        resultGenericPart = "<" + baseType + ">";
                    }

                    return true;
                case "All":
                case "Any":
                case "Contains":
                case "SequenceEqual":
                    resultType = _g1378._g1422(Copyright_LorriVik_g1375.Boolean);
                    return true;
                case "CopyToDataTable":
                    resultType = "System.Data.DataTable";
                    return true;
                case "AsEnumerable":
                case "Concat":
                case "DefaultIfEmpty":
                case "Distinct":
                case "Except":
                case "Intersect":
                case "Skip":
                case "SkipWhile":
                case "Take":
                case "TakeWhile":
                case "Union":
                case "Where":
                    resultType = "System.Collections.Generic.IEnumerable";
                    if (App._g42 == _g473._g506)
                    {
                        resultGenericPart = "(Of " + baseType + ")";
                    }
                    else
                    {
                        resultGenericPart = "<" + baseType + ">";
                    }

                    return true;
                case "Aggregate":
                case "ElementAt":
                case "ElementAtOrDefault":
                case "First":
                case "FirstOrDefault":
                case "Last":
                case "LastOrDefault":
                case "Max":
                case "Min":
                case "Single":
                case "SingleOrDefault":
                    resultType = baseType;
                    return true;
            }
        }
        // Only members whose _g78 flag is true produce a type here. Other found members fall
        // through to false.
        if (member != null && member._g78)
        {
            // A call marked as an extension, either by the caller or by FindMember, takes its
            // result types only from _g1463. If _g1463 fails, the method returns false.
            if (asExtension || isExtension)
            {
                string extensionType , extensionGenericPart , extensionArrayPart ;
                if (member._g1728._g1463(expression , isExtension , out extensionType , out extensionGenericPart , out extensionArrayPart))
                {
                    resultType = extensionType;
                    resultGenericPart = extensionGenericPart;
                    resultArrayPart = extensionArrayPart;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                string memberType, memberGenericPart, memberArrayPart;
                // For ordinary calls, _g1447 may give a type based on the expression. Otherwise
                // the stored type, generic part and array part are used, so this path always
                // returns true.
                if (member._g1728._g1447(expression , out memberType , out memberGenericPart , out memberArrayPart))
                {
                    resultType = memberType;
                    resultGenericPart = memberGenericPart;
                    resultArrayPart = memberArrayPart;
                }
                else
                {
                    resultType = member._g1728._g1452;
                    resultGenericPart = member._g1728._g1454;
                    resultArrayPart = member._g1728._g1453;
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Classifies the member found for the expression by its _g76 kind. All outputs start false,
    /// and only the flag for the found kind is set.
    /// </summary>
    public bool _g151(string expression , string typeName , ref string baseType , ref string genericArguments , ref string arrayPart , string memberName , bool asExtension , out bool isField , out bool isMethod , out bool isProperty , out bool propertyFlag , out bool isExtensionCall)
    {
        isField = false;
        isMethod = false;
        isProperty = false;
        propertyFlag = false;
        isExtensionCall = false;
        bool isExtension;
        _g1722 member = FindMember(expression , _g1548.None , typeName , ref baseType , ref genericArguments , ref arrayPart , memberName , asExtension , out isExtension);
        if (member != null)
        {
            switch(member._g76)
            {
                case _g1548.Fields:
                    isField = true;
                    break;
                case _g1548.Methods:
                    isMethod = true;
                    break;
                case _g1548.Properties:
                    isProperty = true;
                    propertyFlag = member._g1726 ;
                    break;
            }
            // An extension match counts as an extension call unless the member's _g78 is true and
            // its _g1728 reports IsArray.
            isExtensionCall = (isExtension && (! member._g78 || ! member._g1728.IsArray));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first candidate, in insertion order, that has the requested kind (None accepts
    /// any kind), fits the expression's arguments, passes the extension rule and belongs to the
    /// right type.
    /// </summary>
    private _g1722 FindMember(string expression , _g1548 memberKind , string typeName , ref string baseType , ref string genericArguments , ref string arrayPart , string memberName , bool asExtension , out bool isExtension)
    {
        isExtension = false;
        // An empty member table or an empty expression returns null before any name lookup.
        if (_membersByName == null || _membersByName.Count == 0)
        {
            return null;
        }
        if (expression.Length == 0)
        {
            return null;
        }
        List<_g1722> candidates;
        if (! _membersByName.TryGetValue(memberName, out candidates))
        {
            return null;
        }
        for (int k = 0; k < candidates.Count; k++)
        {
            if (memberKind == _g1548.None || memberKind == candidates[k]._g76)
            {
                bool candidateIsExtension;
                // True when the candidate has a parameter array and its parameter at index _g81
                // minus 1 has _g1798 set. A candidate with zero parameters gives false.
                bool lastIsParamArray = (candidates[k]._g83 != null && candidates[k]._g81 > 0 && candidates[k]._g83[candidates[k]._g81 - 1]._g1798);

                // _g842._g847 checks the expression against the candidate's kind and its _g81 and
                // _g82 counts, and reports whether it matched as an extension.
                if (_g842._g847(expression , candidates[k]._g76 , memberName , candidates[k]._g81 , candidates[k]._g82 , true , lastIsParamArray , out candidateIsExtension))
                {
                    // An extension-style match is kept only when the candidate's _g78 is true and
                    // the flag on its _g1728 is set. Ordinary matches skip this test.
                    if (! candidateIsExtension || (candidates[k]._g78 && candidates[k]._g1728.Copyright_LorriVik_g2135))
                    {
                        // Flagged candidates compare typeName directly with their recorded type.
                        // The others compare the base type instead.
                        if (candidates[k].Copyright_LorriVik_g75)
                        {
                            if (_g1378.Copyright_LorriVik_g1430(typeName , candidates[k]._g73))
                            {
                                isExtension = candidateIsExtension;
                                return candidates[k];
                            }
                        }
                        else
                        {
                            // The base type is derived from typeName at most once per call and
                            // written back through the ref parameters. Later candidates and the
                            // caller reuse it, and an empty result rejects every unflagged
                            // candidate.
                            if (baseType == null)
                            {
                                _g1378._g149(typeName , true , out baseType , out genericArguments , out arrayPart);
                            }
                            if (baseType.Length > 0 && _g1378.Copyright_LorriVik_g1430(baseType , candidates[k]._g73))
                            {
                                isExtension = candidateIsExtension;
                                return candidates[k];
                            }
                        }
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// The static flags are already false by default. Nothing resets them after this, so each
    /// special kind is handed out once per process.
    /// </summary>
    static _g87()
    {
        _stringTypeFlagged = false;
        _stringMembersFlagged = false;
        _convertMembersFlagged = false;
        _mathMembersFlagged = false;
    }
}
