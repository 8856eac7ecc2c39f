/*
 * Collects symbol tables for the code being converted and answers questions about them: locals,
 * class fields and events, methods and properties, delegates, interfaces and event-handler wiring.
 * Most tables are keyed by the current scope key _g2514, which is read from a shared singleton
 * each time. Declaration handlers such as _g4255, _g4257, _g4258, _g4259, _g4260, _g4272, _g4274,
 * _g4275, _g4277 and the _g4282 to _g4285 importers fill the tables. The query methods read them
 * back for the current scope, often falling back to the first key that _g3225 accepts. Rewrite
 * passes such as _g4187, _g4278, _g4279, _g4280 and _g4293 walk the stored entries and let each
 * one edit the line passed by reference, while _g4303 picks a rename reason and _g4302 turns it
 * into a user note.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class _g4237 : Copyright_LorriVik_g1086
{
    /// <summary>
    /// Set only for the duration of _g3415, so that _g4258 files the new entry under the namespace
    /// it was given instead of the current scope key; the finally block in _g3415 clears it again
    /// even when registration throws.
    /// </summary>
    private bool useGivenNamespace;
    /// <summary>
    /// Delegate descriptions added by _g4274, keyed by the delegate name as passed in; one key can
    /// hold several entries, and _g3221 picks among them by generic count.
    /// </summary>
    private readonly Dictionary<string, List<_g3717>> delegatesByName = new Dictionary<string, List<_g3717>>();
    /// <summary>
    /// Class-module field records added by _g4255 and _g4285 under the scope key current at
    /// declaration time; _g4242 also copies renamed entries into the current scope's list.
    /// </summary>
    private readonly Dictionary<string, List<_g3720>> classFieldsByScope = new Dictionary<string, List<_g3720>>();
    /// <summary>
    /// Interface descriptions keyed by the interface name given to _g4277; a list is needed because
    /// the same name can be declared more than once, for example with different generic arities.
    /// </summary>
    private readonly Dictionary<string, List<_g3745>> interfacesByName = new Dictionary<string, List<_g3745>>();
    /// <summary>
    /// Maps current scope key + handler name to every event expression wired to that handler by
    /// _g4272; the same expression may be listed twice if it is wired twice.
    /// </summary>
    private readonly Dictionary<string, List<string>> eventsByHandler = new Dictionary<string, List<string>>();
    /// <summary>
    /// Maps current scope key + short event name, and a qualified variant of that key, to the
    /// owning type or namespace; the first registration for a key wins.
    /// </summary>
    private readonly Dictionary<string, string> handlerOwners = new Dictionary<string, string>();
    /// <summary>
    /// Names of the types (as returned by _g2505) that declare an equality operator, recorded by
    /// _g4260 and checked by _g4298 with an exact, case-sensitive comparison.
    /// </summary>
    private readonly List<string> typesWithEqualityOperator = new List<string>();

    private _g4237()
    {
    }

    public void _g65()
    {
        // Every table owned here is emptied before the base state is reset by _g1087, so entries
        // from an earlier run cannot match names in the next one.
        delegatesByName.Clear();
        classFieldsByScope.Clear();
        interfacesByName.Clear();
        typesWithEqualityOperator.Clear();
        handlerOwners.Clear();
        eventsByHandler.Clear();
        _g1087();
    }

    public void Copyright_LorriVik_g4241()
    {
        // Drops every local whose _g2588 marker is -1 and keeps the rest in their original order.
        for (int i = 0; i < _g2709.Count; i++)
        {
            if (_g2709[i]._g2588 == -1)
            {
                _g2709.RemoveAt(i);
                // RemoveAt shifts the later entries down by one, so the index is stepped back;
                // without it the entry right after a removed one would never be checked.
                i--;
            }
        }
    }

    public void Copyright_LorriVik_g841(int level)
    {
        // Level handling is left to _g817, which receives the level together with the whole local
        // list _g2709.
        _g817.Copyright_LorriVik_g841(level, _g2709);
    }

    public void _g643()
    {
        // Discards every recorded local in one step, whatever its _g2588 marker.
        _g2709.Clear();
    }

    /// <summary>
    /// Copies each field recorded under sourceScope that is not flagged _g2568 into the current
    /// scope under a qualified name, so that code in the current scope can find fields brought in
    /// from another scope.
    /// </summary>
    public void _g4242(string sourceScope, string namespaceName, string typeName, string memberName)
    {
        List<_g3720> info;
        if (classFieldsByScope.TryGetValue(sourceScope, out info))
        {
            string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
            foreach (_g3720 info2 in info)
            {
                if (!info2._g2568)
                {
                    // The copy comes from _g440 and is renamed through _g2572, which also receives
                    // sourceScope.
                    _g3720 info3 = info2._g440;
                    // Empty parts are skipped together with their dot: namespace "N", type "" and
                    // member "f" give "N.f", and namespace "N", type "T" and member "f" give
                    // "N.T.f".
                    string newName = (((namespaceName.Length > 0) ? (namespaceName + ".") : "") + ((typeName.Length > 0) ? (typeName + ".") : "")) + memberName;

                    info3._g2572(newName, sourceScope);
                    // The current scope's list is created on first use so the Add below always has
                    // a target.
                    if (!classFieldsByScope.ContainsKey(qualifier))
                    {
                        classFieldsByScope.Add(qualifier, new List<_g3720>());
                    }
                    // A copy already present in the current scope list is not added a second time.
                    if (!classFieldsByScope[qualifier].Contains(info3))
                    {
                        classFieldsByScope[qualifier].Add(info3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks for a class-module field in the current scope whose name matches exactly, including
    /// case; a scope without a list gives false.
    /// </summary>
    public bool _g4243(string name)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (classFieldsByScope.ContainsKey(qualifier))
        {
            List<_g3720> classModuleFields = classFieldsByScope[qualifier];
            for (int i = 0; i < classModuleFields.Count; i++)
            {
                if (classModuleFields[i]._g1110 == name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool _g4244(string name)
    {
        // Unlike _g4243, this searches every scope key listed in _g2513 and returns at the first
        // exact name match.
        foreach (string scope in Copyright_LorriVik_g3891._g3752._g2513)
        {
            if (classFieldsByScope.ContainsKey(scope))
            {
                List<_g3720> classModuleFields2 = classFieldsByScope[scope];
                for (int i = 0; i < classModuleFields2.Count; i++)
                {
                    if (classModuleFields2[i]._g1110 == name)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any scope holds a method named exactly "get_Item" that is flagged neither _g2568
    /// nor _g572; the outer Count check only skips the loops when the table is empty.
    /// </summary>
    public bool _g4245
    {
        get
        {
            if (_g2712.Count > 0)
            {
                foreach (string key in _g2712.Keys)
                {
                    foreach (_g4142 info in _g2712[key])
                    {
                        if (!info._g2568 && !info._g572 && info._g1110 == "get_Item")
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Looks in the current scope for a method with this exact name and parameter count that is not
    /// flagged _g3722; entries flagged _g3722 are handled by _g4247.
    /// </summary>
    public bool Copyright_LorriVik_g4246(string name, int parameterCount)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2712.ContainsKey(qualifier))
        {
            List<_g4142> putMethods = _g2712[qualifier];
            for (int i = 0; i < putMethods.Count; i++)
            {
                if (putMethods[i]._g1110 == name && !putMethods[i]._g3722 && putMethods[i].Copyright_LorriVik_g171 == parameterCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds an entry flagged _g3722 in the current scope that matches the name, parameter count,
    /// parameter type list, interface and signature together.
    /// </summary>
    public bool _g4247(string name, string interfaceName, string signature, int parameterCount, List<string> parameterTypes)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2712.ContainsKey(qualifier))
        {
            List<_g4142> putMethods = _g2712[qualifier];
            for (int i = 0; i < putMethods.Count; i++)
            {
                // The interface test accepts an exact match or either name ending with "." plus
                // the other, so "Lib.IShape" matches "IShape" in both directions; both signatures
                // go through _g2601 before they are compared, and the parameter type lists are
                // compared by _g3432.
                if (putMethods[i]._g1110 == name && putMethods[i]._g3722 && putMethods[i].Copyright_LorriVik_g171 == parameterCount && _g3400._g3432<string>(putMethods[i]._g3718, parameterTypes) && ((putMethods[i]._g3723 == interfaceName || _g2600._g2608(putMethods[i]._g3723, "." + interfaceName)) || _g2600._g2608(interfaceName, "." + putMethods[i]._g3723)) && _g2600.Copyright_LorriVik_g2601(putMethods[i]._g4150) == _g2600.Copyright_LorriVik_g2601(signature))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Field counterpart of _g4247: a class-module field in the current scope flagged _g3722 with
    /// this name and a matching interface name, using the same exact or dot-suffix rule.
    /// </summary>
    public bool _g4248(string name, string interfaceName)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (classFieldsByScope.ContainsKey(qualifier))
        {
            List<_g3720> putMembers = classFieldsByScope[qualifier];
            for (int i = 0; i < putMembers.Count; i++)
            {
                if (putMembers[i]._g1110 == name && putMembers[i]._g3722 && (putMembers[i]._g3723 == interfaceName || _g2600._g2608(putMembers[i]._g3723, "." + interfaceName) || _g2600._g2608(interfaceName, "." + putMembers[i]._g3723)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Matches names with _g2650 instead of ==, and skips methods flagged _g572; _g4255 and _g4303
    /// use it to find fields that share a name with a method.
    /// </summary>
    public bool _g4249(string name)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2712.ContainsKey(qualifier))
        {
            List<_g4142> methods = _g2712[qualifier];
            for (int i = 0; i < methods.Count; i++)
            {
                if (!methods[i]._g572 && _g2622._g2650(methods[i]._g1110, name))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Used by _g4260 before the new method is added to the table, so the method being declared
    /// cannot match itself; the parameter count must also be equal.
    /// </summary>
    private bool HasMethodWithParameterCount(string name, int parameterCount)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2712.ContainsKey(qualifier))
        {
            List<_g4142> methods = _g2712[qualifier];
            for (int i = 0; i < methods.Count; i++)
            {
                if (!methods[i]._g572 && methods[i].Copyright_LorriVik_g171 == parameterCount && _g2622._g2650(methods[i]._g1110, name))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same name test as _g4249, but only for entries flagged _g573.
    /// </summary>
    public bool _g4250(string name)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2712.ContainsKey(qualifier))
        {
            List<_g4142> methods = _g2712[qualifier];
            for (int i = 0; i < methods.Count; i++)
            {
                if (methods[i]._g573 && _g2622._g2650(methods[i]._g1110, name))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first entry in _g2710 for the current scope whose name matches under _g2650; on
    /// a miss the out value is null and the result is false.
    /// </summary>
    private bool TryGetClassField(string name, out Copyright_LorriVik_g4181 field)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2710.ContainsKey(qualifier))
        {
            List<Copyright_LorriVik_g4181> fields = _g2710[qualifier];
            for (int i = 0; i < fields.Count; i++)
            {
                if (_g2622._g2650(fields[i]._g1110, name))
                {
                    field = fields[i];
                    return true;
                }
            }
        }
        field = null;
        return false;
    }

    /// <summary>
    /// Same test as TryGetClassField, without handing back the matching entry.
    /// </summary>
    public bool Copyright_LorriVik_g4251(string name)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2710.ContainsKey(qualifier))
        {
            List<Copyright_LorriVik_g4181> fields = _g2710[qualifier];
            for (int i = 0; i < fields.Count; i++)
            {
                if (_g2622._g2650(fields[i]._g1110, name))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool _g4252(string name)
    {
        // A name rejected by _g2197 never counts as a local, so nothing is searched for it.
        if (!_g2192._g2197(name))
        {
            return false;
        }
        // Any local matches under _g2650, whatever its _g2588 marker; _g4303 uses this for
        // SameNameOtherLocal.
        for (int i = 0; i < _g2709.Count; i++)
        {
            if (_g2622._g2650(_g2709[i]._g1110, name))
            {
                return true;
            }
        }
        return false;
    }

    public bool _g4253(string name)
    {
        if (!_g2192._g2197(name))
        {
            return false;
        }
        for (int i = 0; i < _g2709.Count; i++)
        {
            // Only locals whose _g2588 marker is 0 are considered here.
            if (_g2709[i]._g2588 == 0 && _g2622._g2650(_g2709[i]._g1110, name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Class-module field lookup in the current scope that uses _g2650 instead of the exact
    /// comparison in _g4243.
    /// </summary>
    public bool _g4254(string name)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (classFieldsByScope.ContainsKey(qualifier))
        {
            List<_g3720> classModuleFields = classFieldsByScope[qualifier];
            for (int i = 0; i < classModuleFields.Count; i++)
            {
                if (_g2622._g2650(classModuleFields[i]._g1110, name))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void _g4255(string line, string fieldName, string fieldType, string ownerScope, bool isShared, bool checkQualifiedName, bool isWithEvents)
    {
        // The field is marked as shadowing when the line without trailing semicolons matches the
        // name written twice with a space between, as checked by _g2653 from the end, or when a
        // method of the same name already exists.
        bool shadows = false;
        if (_g2622._g2653(line.TrimEnd(';'), -1, fieldName + " " + fieldName, false, false, false))
        {
            shadows = true;
        }
        else if (_g4249(fieldName))
        {
            shadows = true;
        }
        // An already recorded class field with this name is flagged
        // FieldSameNameAsOtherClassMember and given the new name that _g494 produces.
        if (TryGetClassField(fieldName, out Copyright_LorriVik_g4181 otherField))
        {
            otherField._g3728(Copyright_LorriVik_g4236.FieldSameNameAsOtherClassMember, Options._g465._g494(otherField._g1110, Copyright_LorriVik_g446.None));
        }

        // When qualified names are wanted and "." + fieldName sits right before the name itself,
        // the text before that dot is taken as the qualifier; for "IList.Count" the dot is at 5
        // and the name at 6, so the test holds.
        int asPos = _g2600.Copyright_LorriVik_g2611(line, "." + fieldName);
        string variableName;
        if (checkQualifiedName && (asPos > -1) && (asPos == (_g2622._g2675(line, fieldName, 0, false, true) - 1)))
        {
            int dotPos = _g2600._g2613(line, "." + fieldName);
            // A qualifier ending in ')' is used only when its bracket group starts with "Of " (a
            // generic argument list); the name before the '(' is then taken, and any other
            // parenthesised form leaves the qualifier empty.
            if (_g2622._g2693(line, dotPos - 1) == ')')
            {
                int parPos = line.LastIndexOf(')', dotPos);
                int parPos3 = _g399._g412(line, parPos);
                if (parPos3 > -1 && _g2622._g2652(line, parPos3 + 1, "Of ", true, true, true))
                {
                    variableName = _g2192._g2199(line, parPos3 - 1);
                }
                else
                {
                    variableName = "";
                }
            }
            else
            {
                variableName = _g2192._g2199(line, dotPos - 1);
            }
        }
        else
        {
            variableName = "";
        }
        // The declared type is split into a short name and its array brackets; the dimension count
        // comes from _g2165 on the brackets and is 0 when there are none.
        _g2793.Copyright_LorriVik_g2831(fieldType, out string shortTypeName, out string arrayInBrackets);
        int arrayDimensions = (arrayInBrackets.Length > 0) ? Copyright_LorriVik_g2156._g2165(arrayInBrackets) : 0;

        // Delegates declared here are tried first, then the table on the other singleton via
        // _g241; when neither knows the type, resolvedType stays null.
        _g3717 fileStaticMethod = _g4289(shortTypeName, arrayDimensions);
        Copyright_LorriVik_g571 resolvedType;
        if (fileStaticMethod != null)
        {
            // The fourth argument is true when the delegate has parameters (_g171 > 0); isShared
            // is passed straight through.
            resolvedType = new Copyright_LorriVik_g571(fileStaticMethod._g169, false, false, fileStaticMethod.Copyright_LorriVik_g171 > 0, fileStaticMethod.Copyright_LorriVik_g171, fileStaticMethod._g172, false, isShared, false);
        }
        else
        {
            _g3717 fwStaticMethod = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g241(shortTypeName, arrayDimensions);
            if (fwStaticMethod != null)
            {
                resolvedType = new Copyright_LorriVik_g571(fwStaticMethod._g169, false, false, fwStaticMethod.Copyright_LorriVik_g171 > 0, fwStaticMethod.Copyright_LorriVik_g171, fwStaticMethod._g172, false, isShared, false);
            }
            else
            {
                resolvedType = null;
            }
        }
        _g3720 classModuleField = new _g3720(fieldName, fieldType, shadows, ownerScope, isShared, variableName, checkQualifiedName, isWithEvents, resolvedType);

        // The record is filed under the current scope key, not under ownerScope; ownerScope is
        // only kept inside the record.
        string key = Copyright_LorriVik_g3891._g3752._g2514;
        if (!classFieldsByScope.ContainsKey(key))
        {
            classFieldsByScope.Add(key, new List<_g3720>());
        }
        classFieldsByScope[key].Add(classModuleField);
    }

    public void _g3415(string name, string namespaceName, string typeName)
    {
        // Turns on the given-namespace mode for one registration; the finally block turns it off
        // even if _g4258 throws, so later registrations use the current scope key again.
        useGivenNamespace = true;
        try
        {
            _g4258(name, true, namespaceName, typeName, false, false, "", "", false, false, false);
        }
        finally
        {
            useGivenNamespace = false;
        }
    }

    /// <summary>
    /// Creates and stores the record for a local variable or parameter, applying the rename rules
    /// first; returns null for names that must not be recorded.
    /// </summary>
    public Copyright_LorriVik_g4181 _g4257(string name, bool isParameter, string declaringText, int scopeLevel, bool isConstant, string initialValue, string typeText, bool checkConflicts, string enclosingMethodName, bool insideMethod, bool isReadOnly)
    {
        // An empty name is rejected before _g4303 runs, which would otherwise index name[0].
        if (name.Length == 0)
        {
            return null;
        }
        if (_g2743(name))
        {
            return null;
        }

        string freeFieldSameNameAsOtherClassMemberNewName = "";
        Copyright_LorriVik_g4236 reservedNameReason;
        // A reason other than None means the name clashes; the record then carries the new name
        // from _g494, and _g4302 writes the matching note.
        _g4303(checkConflicts, name, false, enclosingMethodName, insideMethod, scopeLevel, out reservedNameReason);
        if (reservedNameReason != Copyright_LorriVik_g4236.None)
        {
            freeFieldSameNameAsOtherClassMemberNewName = Options._g465._g494(name, Copyright_LorriVik_g446.None);
            _g4302(name, false, isParameter, reservedNameReason);
        }

        string typeName = _g2793._g2868(typeText);
        // For a name starting in lower case, this looks up a type named after the capitalized
        // form; other names get two empty strings.
        string resolvedPropertyName = GetTypeNameForField(name, out string resolvedSameNameMemberName);
        Copyright_LorriVik_g4181 fieldInfo = new Copyright_LorriVik_g4181(name, false, "", "", declaringText, freeFieldSameNameAsOtherClassMemberNewName, reservedNameReason, scopeLevel, isConstant, false, initialValue, typeName, false, false, isReadOnly, resolvedSameNameMemberName, resolvedPropertyName);

        if (_g2743(name))
        {
            _g817._g847(name, _g2709);
        }
        // The record is appended to the local list _g2709 and returned so the caller can keep
        // working with it.
        _g2709.Add(fieldInfo);
        return fieldInfo;
    }

    /// <summary>
    /// Creates the record for a class-level field, event or external member, files it under a scope
    /// key and, for user declarations, in the by-name index _g2711.
    /// </summary>
    public Copyright_LorriVik_g4181 _g4258(string name, bool isExternal, string namespaceName, string memberType, bool isConstant, bool isArray, string arrayBrackets, string typeText, bool checkConflicts, bool isHidden, bool isReadOnly)
    {
        // Rejecting empty names here is what keeps _g4303 from reading name[0] on an empty string.
        if (name.Length == 0)
        {
            return null;
        }

        string classFieldSameNameAsOtherClassMemberNewName = "";
        Copyright_LorriVik_g4236 reservedNameReason;
        // Checks run as a field (isField true) at scope level 0 with no enclosing method; no note
        // is written here, the new name is only stored in the record.
        _g4303(checkConflicts, name, true, "", false, 0, out reservedNameReason);
        if (reservedNameReason != Copyright_LorriVik_g4236.None)
        {
            classFieldSameNameAsOtherClassMemberNewName = Options._g465._g494(name, Copyright_LorriVik_g446.None);
        }
        string typeName = _g2793._g2868(typeText);
        string resolvedPropertyName;
        string resolvedSameNameMemberName;
        // Only external or hidden members get a type name derived from a lower-case first letter;
        // user-declared members store empty strings.
        if (isExternal || isHidden)
        {
            resolvedSameNameMemberName = GetTypeNameForField(name, out resolvedPropertyName);
        }
        else
        {
            resolvedPropertyName = "";
            resolvedSameNameMemberName = "";
        }

        Copyright_LorriVik_g4181 classEventOrFieldInfo = new Copyright_LorriVik_g4181(name, true, namespaceName, Copyright_LorriVik_g3891._g3752._g2514, memberType, classFieldSameNameAsOtherClassMemberNewName, reservedNameReason, 0, isConstant, isArray, arrayBrackets, typeName, isExternal, isHidden, isReadOnly, resolvedPropertyName, resolvedSameNameMemberName);

        string namespace2;
        int nsScopesShallowCount;
        // In given-namespace mode the record goes under namespaceName with a count of 0; otherwise
        // it goes under the current scope key with the count _g2496.
        if (useGivenNamespace)
        {
            namespace2 = namespaceName;
            nsScopesShallowCount = 0;
        }
        else
        {
            namespace2 = Copyright_LorriVik_g3891._g3752._g2514;
            nsScopesShallowCount = Copyright_LorriVik_g3891._g3752.Copyright_LorriVik_g2496;
        }
        if (!_g2710.ContainsKey(namespace2))
        {
            _g2710.Add(namespace2, new List<Copyright_LorriVik_g4181>());
        }
        _g2710[namespace2].Add(classEventOrFieldInfo);
        // External and hidden members stay out of the by-name index, so the dotted-name rewrite in
        // _g4278 never sees them.
        if (!isExternal && !isHidden)
        {
            if (Copyright_LorriVik_g2711.TryGetValue(name, out List<Copyright_LorriVik_g4181> existingByNameLowerCase))
            {
                existingByNameLowerCase.Add(classEventOrFieldInfo);
            }
            else
            {
                Copyright_LorriVik_g2711.Add(name, new List<Copyright_LorriVik_g4181> { classEventOrFieldInfo });
            }
        }
        // A user-declared array marks its owning type through _g4174, when _g2724 finds that type.
        if (isArray && !isExternal)
        {
            _g4165 ourClassesUdts = _g2724(namespace2, nsScopesShallowCount);
            if (ourClassesUdts != null)
            {
                ourClassesUdts._g4174();
            }
        }
        return classEventOrFieldInfo;
    }

    /// <summary>
    /// Records one enum member: it is added to the enum's type info, filed in _g2710 under the enum
    /// name rather than the scope key, and added to the by-name index.
    /// </summary>
    public void _g4259(string memberName, string namespaceName, string enumName)
    {
        if (memberName.Length == 0)
        {
            return;
        }
        // The enum lookup uses generic count 0; if no type info is found, the member is still
        // recorded in the tables below.
        _g4165 enumInfo = _g2725(enumName, 0);
        if (enumInfo != null)
        {
            enumInfo._g332(memberName, false, _g442.UserCode, false);
        }

        Copyright_LorriVik_g4181 enumMemberInfo = new Copyright_LorriVik_g4181(memberName, true, namespaceName, enumName, enumName, "", Copyright_LorriVik_g4236.None, 0, true, true, "", "", false, false, false, "", "");
        if (_g2710.TryGetValue(enumName, out List<Copyright_LorriVik_g4181> enumNameLookup))
        {
            enumNameLookup.Add(enumMemberInfo);
        }
        else
        {
            _g2710.Add(enumName, new List<Copyright_LorriVik_g4181> { enumMemberInfo });
        }

        if (Copyright_LorriVik_g2711.TryGetValue(memberName, out List<Copyright_LorriVik_g4181> existingByNameLowerCase))
        {
            existingByNameLowerCase.Add(enumMemberInfo);
        }
        else
        {
            Copyright_LorriVik_g2711.Add(memberName, new List<Copyright_LorriVik_g4181> { enumMemberInfo });
        }
    }

    /// <summary>
    /// Parses a method, property, indexer, event or constructor header into a _g4142 entry, files
    /// it under the current scope and by name, and applies rename rules to it and to clashing
    /// fields.
    /// </summary>
    public _g4142 _g4260(string line, List<string> typeParameters, int typeParameterCount, _g679 lineKind, string ownerTypeName, bool isExternal, bool isPartial)
    {
        // Operator headers are not recorded as methods: the current type is only listed as having
        // an equality operator when the keyword _g909 followed by " ==" appears and _g2497 is
        // above zero, and null is returned.
        if (lineKind == _g679.MethodHeader && Copyright_LorriVik_g681._g713(line))
        {
            if (_g2622.Copyright_LorriVik_g2676(line, _g877._g909 + " ==", 0, true) > -1 && Copyright_LorriVik_g3891._g3752._g2497 > 0)
            {
                typesWithEqualityOperator.Add(Copyright_LorriVik_g3891._g3752._g2505());
            }
            return null;
        }
        // The line is normalized before parsing; for everything except automatic properties, "." +
        // _g925 becomes "." + _g3500 and _g4006 is also applied around the parameter list.
        _g3959._g3989(ref line);
        if (lineKind != _g679.AutomaticProperty)
        {
            line = _g2622._g2669(line, "." + _g877._g925, "." + _g3437._g3500, false, false, true);
            int paramsPos = Copyright_LorriVik_g681._g727(line);
            _g3959.Copyright_LorriVik_g4006(ref line, ref paramsPos, null, out string unusedBrackets);
        }
        // Without a member name nothing can be recorded, so the header is dropped.
        string methodName = Copyright_LorriVik_g681._g735(line);
        if (methodName.Length == 0)
        {
            return null;
        }

        // Modifiers are found by keyword search; external members never count as static or
        // override here, and an extension is a static member whose parameter list starts with "("
        // + _g3500 + " ".
        bool isStatic = !isExternal && _g2622.Copyright_LorriVik_g2676(line, _g877.Copyright_LorriVik_g921, 0, true) > -1;
        bool isOverride = !isStatic && !isExternal && _g2622.Copyright_LorriVik_g2676(line, _g877.Copyright_LorriVik_g911, 0, true) > -1;
        bool isExtension = isStatic && _g2622._g2675(line, "(" + _g3437._g3500 + " ", 0, false, true) > -1;
        bool isAbstract;
        // Automatic properties are abstract when the keyword _g878 is present and they are not
        // static; external members never are; others follow the line kind.
        if (lineKind == _g679.AutomaticProperty)
        {
            isAbstract = !isStatic && _g2622.Copyright_LorriVik_g2676(line, _g877._g878, 0, true) > -1;
        }
        else if (isExternal)
        {
            isAbstract = false;
        }
        else
        {
            isAbstract = (lineKind == _g679.AbstractMethodHeader);
        }

        Copyright_LorriVik_g681.Copyright_LorriVik_g726(line, out bool isProperty, out bool isIndexer);

        // Accessors are read from the header text for external properties and automatic
        // properties; other properties take them from the following lines through _g730.
        bool readAccessorsFromLine;
        if (isExternal)
        {
            readAccessorsFromLine = isProperty;
        }
        else
        {
            readAccessorsFromLine = (lineKind == _g679.AutomaticProperty);
        }

        string extendedType = "";
        string extendedTypeSuffix = "";
        string extendedTypeBrackets = "";
        int parameterCount;
        int requiredParameterCount;
        bool hasParamArray;
        List<string> parameterTypes;
        List<_g3889> parameters;
        // A plain property has no parameters, so its counts stay 0 and its lists stay null;
        // indexers and methods have their list parsed.
        if (isProperty && !isIndexer)
        {
            parameterCount = 0;
            requiredParameterCount = 0;
            hasParamArray = false;
            parameterTypes = null;
            parameters = null;
        }
        else
        {
            ParseParameters(line, isIndexer, out parameterCount, out requiredParameterCount, out hasParamArray, out parameterTypes, null, out parameters);
        }

        // A header counts as an event when the keyword _g914 is present and _g904 is absent,
        // except for interface implementations and external members.
        bool isInterfaceImpl = !isExternal && Copyright_LorriVik_g681.Copyright_LorriVik_g716(line);
        bool isEvent = !isInterfaceImpl && !isExternal && _g2622.Copyright_LorriVik_g2676(line, _g877._g914, 0, true) > -1 && _g2622.Copyright_LorriVik_g2676(line, _g877._g904, 0, true) == -1;

        string ownerName;
        // For an extension, the first parameter's type becomes the owner and that parameter is
        // removed: a header with (receiver, int n) ends up with owner = receiver type and a
        // parameter count of 1, and it is no longer treated as static.
        if (isExtension)
        {
            extendedType = parameters[0]._g383;
            extendedTypeSuffix = parameters[0]._g384;
            extendedTypeBrackets = parameters[0]._g385;
            ownerName = extendedType;
            isStatic = false;
            parameters.RemoveAt(0);
            parameterCount--;
            requiredParameterCount--;
        }
        else if (isExternal)
        {
            ownerName = ownerTypeName;
        }
        else
        {
            ownerName = Copyright_LorriVik_g3891._g3752._g2505();
        }

        bool isConstructor;
        // With a known owner, a constructor is a member named like the owner; with no owner, the
        // line must start with the type keyword or the static keyword followed by the name and
        // "(".
        if (ownerName.Length > 0)
        {
            isConstructor = (methodName == ownerName);
        }
        else
        {
            string typeKeyword = Copyright_LorriVik_g681._g714(line);
            if (_g2622._g2652(line, 0, typeKeyword + " " + methodName + "(", true, true, true) || _g2622._g2652(line, 0, _g877.Copyright_LorriVik_g921 + " " + methodName + "(", true, true, true))
            {
                isConstructor = true;
            }
            else
            {
                isConstructor = false;
            }
        }
        // Static constructors are dropped and never reach the tables.
        if (isConstructor && isStatic)
        {
            return null;
        }

        string memberName;
        // Indexers are stored under _g3500 instead of their parsed name, so lookups for the
        // indexer use that name.
        if (isIndexer)
        {
            memberName = _g3437._g3500;
        }
        else
        {
            memberName = methodName;
        }

        int qualifierDotPos = _g2600.Copyright_LorriVik_g2611(line, "." + memberName);
        // Same "dot right before the name" test as in _g4255, applied to the
        // interface-implementation syntax.
        bool isQualifiedImpl = isInterfaceImpl && (qualifierDotPos > -1) && (qualifierDotPos == (_g2622._g2675(line, memberName, 0, false, true) - 1));
        string implementedInterface = "";
        string implementedInterfaceTypeArgs = "";
        if (isQualifiedImpl)
        {
            int dotPos;
            int paramsStartPos = Copyright_LorriVik_g681._g727(line);
            // The dot search stops at the parameter list, so a dotted name inside the parameters
            // cannot be taken for the qualifier.
            if (paramsStartPos > -1)
            {
                dotPos = _g2600._g2613(line.Substring(0, paramsStartPos), "." + memberName);
            }
            else
            {
                dotPos = _g2600._g2613(line, "." + memberName);
            }
            if (_g2622._g2693(line, dotPos - 1) == ')')
            {
                int parPos = line.LastIndexOf(')', dotPos);
                int parPos3 = _g399._g412(line, parPos);
                // For a generic interface, both the name before the "Of" group and the group text,
                // from '(' to ')' inclusive, are kept; the group text is then passed through
                // _g3995.
                if (parPos3 > -1 && _g2622._g2652(line, parPos3 + 1, "Of ", true, true, true))
                {
                    implementedInterface = _g2192._g2199(line, parPos3 - 1);
                    implementedInterfaceTypeArgs = line.Substring(parPos3, 1 + parPos - parPos3);
                    _g3959._g3995(ref implementedInterfaceTypeArgs);
                }
            }
            else
            {
                implementedInterface = _g2192._g2199(line, dotPos - 1);
            }
        }

        bool isFunction = false;
        bool isOperator = false;
        // Non-constructors whose line ends in ')' after trailing semicolons are trimmed, and that
        // lack the keyword _g934, are classed as operators when _g909 is present and as functions
        // otherwise.
        if (!isConstructor && _g2600._g2605(line.TrimEnd(';'), ')') && _g2622.Copyright_LorriVik_g2676(line, _g877._g934, 0, true) == -1)
        {
            if (_g2622.Copyright_LorriVik_g2676(line, _g877._g909, 0, true) > -1)
            {
                isOperator = true;
            }
            else
            {
                isFunction = true;
            }
        }

        string returnTypeNamespace;
        string returnElemName;
        string returnElemArrayInBrackets;
        // A return type is split out only for functions, properties and operators; all other
        // members keep empty return parts.
        if (isFunction || isProperty || isOperator)
        {
            _g2793._g2832(Copyright_LorriVik_g681._g733(line), out returnTypeNamespace, out returnElemName, out returnElemArrayInBrackets);
        }
        else
        {
            returnTypeNamespace = "";
            returnElemName = "";
            returnElemArrayInBrackets = "";
        }

        bool hasGetter = false;
        bool hasSetter = false;
        if (isProperty)
        {
            if (readAccessorsFromLine)
            {
                // The accessor text runs from the first '{' to its matching '}', for example "{
                // get; set; }", and _g731 reads both flags from it.
                int bracePos = line.IndexOf('{');
                int closingBracePos = _g399._g407(line, bracePos);
                Copyright_LorriVik_g681.Copyright_LorriVik_g731(line.Substring(bracePos, 1 + closingBracePos - bracePos), out hasGetter, out hasSetter);
            }
            else
            {
                Copyright_LorriVik_g681._g730(typeParameters, typeParameterCount, out hasGetter, out hasSetter, out _, out _);
            }
        }

        string scope = Copyright_LorriVik_g3891._g3752._g2514;
        string renamedName = "";
        bool clashesWithType = false;
        string capitalizedName;
        string matchingTypeName;
        // An interface-implementing or event property whose capitalized name gives a type named
        // scope + "." + name is flagged as clashing and renamed through _g4030.
        if (isProperty && (isInterfaceImpl || isEvent))
        {
            matchingTypeName = GetTypeNameForMember(methodName, out capitalizedName);
            if (_g2622._g2650(matchingTypeName, scope + "." + methodName))
            {
                clashesWithType = true;
                renamedName = Options._g4025._g4030(methodName);
            }
        }
        else
        {
            capitalizedName = "";
            matchingTypeName = "";
        }

        Copyright_LorriVik_g4236 renameReason = Copyright_LorriVik_g4236.None;
        string subResultInitDelegateType;
        // Extension methods store their owner type in this slot; all other members store the
        // current scope key.
        if (isExtension)
        {
            subResultInitDelegateType = ownerName;
        }
        else
        {
            subResultInitDelegateType = Copyright_LorriVik_g3891._g3752._g2514;
        }

        _g4142 methodInfo = new _g4142(memberName, ownerName, subResultInitDelegateType, isInterfaceImpl, isEvent, returnTypeNamespace, returnElemName, returnElemArrayInBrackets, isFunction, isConstructor, clashesWithType, isProperty, hasGetter, hasSetter, isIndexer, isStatic, isQualifiedImpl, implementedInterface, implementedInterfaceTypeArgs, parameterCount, requiredParameterCount, parameterTypes, parameters, hasParamArray, false, isOverride, capitalizedName, matchingTypeName, renamedName, renameReason, isAbstract, false, isPartial);
        if (isExtension)
        {
            methodInfo._g4153(extendedType, extendedTypeSuffix, extendedTypeBrackets);
        }
        // _g2444 receives the entry before it is added to the table; the same-signature check is
        // also made before the add, so the new entry cannot match itself, and it is skipped for
        // constructors.
        _g2443._g2444(methodInfo, _g2712);
        bool hasSameSignatureMethod = !isConstructor && HasMethodWithParameterCount(methodName, parameterCount);

        if (!_g2712.ContainsKey(scope))
        {
            _g2712.Add(scope, new List<_g4142>());
        }
        _g2712[scope].Add(methodInfo);

        // Interface implementations and events are left out of the by-name index _g2713 used by
        // _g4280 and _g4279.
        if (!isInterfaceImpl && !isEvent)
        {
            if (_g2713.TryGetValue(methodName, out List<_g4142> existingByNameLowerCase))
            {
                existingByNameLowerCase.Add(methodInfo);
            }
            else
            {
                _g2713.Add(methodName, new List<_g4142> { methodInfo });
            }
        }

        // Only the first class-module field in the current scope that matches the method name
        // under _g2650 is flagged through _g3728().
        if (classFieldsByScope.ContainsKey(scope))
        {
            List<_g3720> fields = classFieldsByScope[scope];
            for (int i = 0; i < fields.Count; i++)
            {
                _g3720 field = fields[i];
                if (_g2622._g2650(field._g1110, methodName))
                {
                    field._g3728();
                    break;
                }
            }
        }

        // A field in _g2710 with the same name gets the FieldSameNameAsOtherClassMember rename, as
        // in _g4255.
        if (TryGetClassField(methodName, out Copyright_LorriVik_g4181 otherField))
        {
            otherField._g3728(Copyright_LorriVik_g4236.FieldSameNameAsOtherClassMember, Options._g465._g494(otherField._g1110, Copyright_LorriVik_g446.None));
        }

        // A method that shares name and parameter count with an earlier one gets renamed with
        // reason SameSignatureMethods.
        if (hasSameSignatureMethod)
        {
            methodInfo._g3728(Copyright_LorriVik_g4236.SameSignatureMethods, Options._g465._g494(methodInfo._g1110, Copyright_LorriVik_g446.None));
        }

        // Only method headers and automatic properties inside a named scope update the current
        // type info: a body on the header line calls _g4173, extensions call _g4175, and static
        // members that are not interface implementations call _g4174.
        if (Copyright_LorriVik_g3891._g3752._g2514.Length > 0 && (lineKind == _g679.MethodHeader || lineKind == _g679.AutomaticProperty))
        {
            _g4165 classInfo = _g2723;
            if (classInfo != null)
            {
                if (!isExternal && _g3834._g3840(line, out int bodyStartPos))
                {
                    classInfo._g4173(methodName);
                }
                if (isExtension)
                {
                    classInfo._g4175();
                }
                if (isStatic && !isInterfaceImpl)
                {
                    classInfo._g4174();
                }
            }
        }

        return methodInfo;
    }

    /// <summary>
    /// Finds the interface by name and generic count among the recorded interfaces and returns its
    /// member map, or null when it is unknown.
    /// </summary>
    public Dictionary<string, Copyright_LorriVik_g3731> Copyright_LorriVik_g3771(string typeName, int genericCount)
    {
        _g3745 funcOverloads = _g3834.Copyright_LorriVik_g3846(typeName, genericCount, interfacesByName);
        if (funcOverloads != null)
        {
            return funcOverloads._g2712;
        }
        return null;
    }

    /// <summary>
    /// Same lookup as above, returning the interface's _g3746 set instead.
    /// </summary>
    public HashSet<string> Copyright_LorriVik_g4261(string typeName, int genericCount)
    {
        _g3745 funcOverloads = _g3834.Copyright_LorriVik_g3846(typeName, genericCount, interfacesByName);
        if (funcOverloads != null)
        {
            return funcOverloads.Copyright_LorriVik_g3746;
        }
        return null;
    }

    public bool _g3844(string typeName, string memberName, int genericCount, string text, int position, List<string> typeParameters, string context, out bool found, out string resultType, out bool isProperty, out string resultName, out List<string> resultTypeArguments, out string resultSuffix, bool checkBase)
    {
        // Forwards the member lookup to _g3834 with the leading flag set to true and the recorded
        // interfaces appended.
        return _g3834._g3844(true, typeName, memberName, genericCount, text, position, typeParameters, context, out found, out resultType, out isProperty, out resultName, out resultTypeArguments, out resultSuffix, checkBase, interfacesByName);
    }

    public bool _g3845(string typeName, string memberName, int genericCount, out string resultType, bool checkBase)
    {
        // Shorter form of the forwarder above, returning only the result type.
        return _g3834._g3845(true, typeName, memberName, genericCount, out resultType, checkBase, interfacesByName);
    }

    public bool _g4262(string handlerName)
    {
        // Keys combine the current scope key with the handler name, so handlers of the same name
        // in different scopes stay apart; an empty name is never looked up.
        if (handlerName.Length > 0)
        {
            string key = Copyright_LorriVik_g3891._g3752._g2514 + handlerName;
            return eventsByHandler.ContainsKey(key);
        }
        return false;
    }

    public List<string> _g4263(string handlerName)
    {
        if (handlerName.Length > 0)
        {
            string key = Copyright_LorriVik_g3891._g3752._g2514 + handlerName;
            if (eventsByHandler.ContainsKey(key))
            {
                return eventsByHandler[key];
            }
        }
        // A missing handler gives a fresh empty list, not null, so callers can loop without a null
        // check.
        return new List<string>();
    }

    /// <summary>
    /// Forgets every event wired to the handler in the current scope; an unknown or empty name does
    /// nothing.
    /// </summary>
    public void _g4264(string handlerName)
    {
        if (handlerName.Length > 0)
        {
            string key = Copyright_LorriVik_g3891._g3752._g2514 + handlerName;
            if (eventsByHandler.ContainsKey(key))
            {
                eventsByHandler.Remove(key);
            }
        }
    }

    public bool _g4265(string eventName)
    {
        // Checks the owner map filled by _g4272, using the same scope-key + name format.
        if (eventName.Length > 0)
        {
            string key = Copyright_LorriVik_g3891._g3752._g2514 + eventName;
            return handlerOwners.ContainsKey(key);
        }
        return false;
    }

    public void Copyright_LorriVik_g4266(string eventName)
    {
        // Removes the owner record for the event in the current scope, if there is one.
        if (eventName.Length > 0)
        {
            string key = Copyright_LorriVik_g3891._g3752._g2514 + eventName;
            if (handlerOwners.ContainsKey(key))
            {
                handlerOwners.Remove(key);
            }
        }
    }

    public bool _g248(string typeName, int genericCount)
    {
        // Tests for a known interface by name and generic count through _g684.
        return Copyright_LorriVik_g681._g684(typeName, genericCount, interfacesByName);
    }

    /// <summary>
    /// Finds a property or member of a type by name and, when the entry is flagged _g3722, reports
    /// the interface it implements through _g3723.
    /// </summary>
    public bool Copyright_LorriVik_g3776(string typeName, string propertyName, out string interfaceName)
    {
        interfaceName = "";
        List<_g4142> subKeyMethods = null;
        // The method table is tried with the exact type name first; otherwise the first key that
        // _g3225 accepts is used, which depends on the table's enumeration order.
        if (_g2712.ContainsKey(typeName))
        {
            subKeyMethods = _g2712[typeName];
        }
        else
        {
            foreach (string key in _g2712.Keys)
            {
                if (_g3109._g3225(typeName, key))
                {
                    subKeyMethods = _g2712[key];
                    break;
                }
            }
        }
        if (subKeyMethods != null)
        {
            for (int i = 0; i < subKeyMethods.Count; i++)
            {
                // Entries flagged _g2568 or _g574 are skipped; a request for "get_Item" also
                // matches an entry named "Me".
                if (!subKeyMethods[i]._g2568 && !subKeyMethods[i]._g574 && (subKeyMethods[i]._g1110 == propertyName || (subKeyMethods[i]._g1110 == "Me" && propertyName == "get_Item")))
                {
                    if (subKeyMethods[i]._g3722)
                    {
                        interfaceName = subKeyMethods[i]._g3723;
                    }
                    // The result is true for any match; interfaceName stays empty when the entry
                    // does not implement an interface.
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same table lookup as above, but only matches entries flagged _g574 and not _g2568
    /// with exactly the given name.
    /// </summary>
    public bool _g4267(string typeName, string memberName)
    {
        List<_g4142> subKeyMethods = null;
        if (_g2712.ContainsKey(typeName))
        {
            subKeyMethods = _g2712[typeName];
        }
        else
        {
            foreach (string key in _g2712.Keys)
            {
                if (_g3109._g3225(typeName, key))
                {
                    subKeyMethods = _g2712[key];
                    break;
                }
            }
        }
        if (subKeyMethods != null)
        {
            for (int i = 0; i < subKeyMethods.Count; i++)
            {
                if (subKeyMethods[i]._g574 && !subKeyMethods[i]._g2568 && subKeyMethods[i]._g1110 == memberName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the current scope's overloads with this name whose _g2570 list is empty, treating
    /// an entry named "Me" as "get_Item"; the result is an empty list, never null, when nothing
    /// matches.
    /// </summary>
    public List<_g4142> _g4268(string methodName)
    {
        List<_g4142> funcOverloads = new List<_g4142>();
        List<_g4142> subKeyMethods = null;
        if (_g2712.ContainsKey(Copyright_LorriVik_g3891._g3752._g2514))
        {
            subKeyMethods = _g2712[Copyright_LorriVik_g3891._g3752._g2514];
        }
        else
        {
            foreach (string key in _g2712.Keys)
            {
                if (_g3109._g3225(Copyright_LorriVik_g3891._g3752._g2514, key))
                {
                    subKeyMethods = _g2712[key];
                    break;
                }
            }
        }
        if (subKeyMethods != null)
        {
            for (int i = 0; i < subKeyMethods.Count; i++)
            {
                if (subKeyMethods[i]._g2570.Count == 0)
                {
                    if (subKeyMethods[i]._g1110 == methodName)
                    {
                        funcOverloads.Add(subKeyMethods[i]);
                    }
                    else if (subKeyMethods[i]._g1110 == "Me" && methodName == "get_Item")
                    {
                        funcOverloads.Add(subKeyMethods[i]);
                    }
                }
            }
        }
        return funcOverloads;
    }

    /// <summary>
    /// True when two different entries in the current scope share the name and parameter count,
    /// have the same type (_g383) at every position, and differ in the _g2466 flag at one or more
    /// positions.
    /// </summary>
    public bool _g4269(string methodName, int parameterCount)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2712.ContainsKey(qualifier))
        {
            List<_g4142> overloads = _g2712[qualifier];
            for (int i = 0; i < overloads.Count; i++)
            {
                if (overloads[i].Copyright_LorriVik_g171 == parameterCount && overloads[i]._g1110 == methodName)
                {
                    for (int j = 0; j < overloads.Count; j++)
                    {
                        if (j != i && overloads[j].Copyright_LorriVik_g171 == parameterCount && overloads[j]._g1110 == methodName)
                        {
                            bool genericParamsMatch = true;
                            bool differentConstraints = true;
                            // Example: two one-parameter overloads with the same type, one with
                            // _g2466 set and one clear, clear differentConstraints and return
                            // true; fully identical pairs keep it true and are ignored, and so do
                            // pairs with zero parameters.
                            for (int constraintsPos = 0; constraintsPos < overloads[i].Copyright_LorriVik_g171; constraintsPos++)
                            {
                                if (overloads[i]._g173[constraintsPos]._g383 == overloads[j]._g173[constraintsPos]._g383)
                                {
                                    if (overloads[i]._g173[constraintsPos].Copyright_LorriVik_g2466 != overloads[j]._g173[constraintsPos].Copyright_LorriVik_g2466)
                                    {
                                        differentConstraints = false;
                                    }
                                }
                                else
                                {
                                    genericParamsMatch = false;
                                    break;
                                }
                            }
                            if (genericParamsMatch && !differentConstraints)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds a class-module field by exact name for a type, using the exact key or else the first
    /// key _g3225 accepts; null when neither works.
    /// </summary>
    public _g3720 _g4270(string typeName, string fieldName)
    {
        List<_g3720> subKeyFields = null;
        if (classFieldsByScope.ContainsKey(typeName))
        {
            subKeyFields = classFieldsByScope[typeName];
        }
        else
        {
            foreach (string key in classFieldsByScope.Keys)
            {
                if (_g3109._g3225(typeName, key))
                {
                    subKeyFields = classFieldsByScope[key];
                    break;
                }
            }
        }
        if (subKeyFields != null)
        {
            for (int i = 0; i < subKeyFields.Count; i++)
            {
                if (subKeyFields[i]._g1110 == fieldName)
                {
                    return subKeyFields[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Counts, in the current scope, the fields with exactly this name whose _g2570 list is empty;
    /// 0 when the scope has no list.
    /// </summary>
    public int Copyright_LorriVik_g4271(string fieldName)
    {
        int num = 0;
        List<_g3720> subKeyFields = null;
        if (classFieldsByScope.ContainsKey(Copyright_LorriVik_g3891._g3752._g2514))
        {
            subKeyFields = classFieldsByScope[Copyright_LorriVik_g3891._g3752._g2514];
        }
        else
        {
            foreach (string key in classFieldsByScope.Keys)
            {
                if (_g3109._g3225(Copyright_LorriVik_g3891._g3752._g2514, key))
                {
                    subKeyFields = classFieldsByScope[key];
                    break;
                }
            }
        }
        if (subKeyFields != null)
        {
            for (int i = 0; i < subKeyFields.Count; i++)
            {
                if (subKeyFields[i]._g2570.Count == 0 && subKeyFields[i]._g1110 == fieldName)
                {
                    num++;
                }
            }
        }
        return num;
    }

    public void _g4272(string line, string ownerType)
    {
        // The event expression comes back as name and the handler as namespace2; the third out is
        // the lambda flag, so lambda handlers are not recorded.
        _g4273(line, _g678.AddHandlerStatement, out string name, out string namespace2, out bool namespaceIsUdt, out _, out _);
        if (namespace2 != null && namespace2.Length > 0 && !namespaceIsUdt)
        {
            string currentNamespace = Copyright_LorriVik_g3891._g3752._g2505();
            // The event is appended under current scope key + handler; wiring the same event twice
            // lists it twice.
            string key = Copyright_LorriVik_g3891._g3752._g2514 + namespace2;
            if (eventsByHandler.ContainsKey(key))
            {
                eventsByHandler[key].Add(name);
            }
            else
            {
                eventsByHandler.Add(key, new List<string> { name });
            }
            // Only dotted event expressions record an owner, keyed by the current scope and the
            // name the helper takes from the start of the expression; an existing owner is never
            // replaced.
            if (name.IndexOf('.') > -1)
            {
                string shortName = _g2192.Copyright_LorriVik_g2201(name, 0);
                string key2 = Copyright_LorriVik_g3891._g3752._g2514 + shortName;
                if (!handlerOwners.ContainsKey(key2))
                {
                    handlerOwners.Add(key2, currentNamespace);
                }
                if (ownerType.Length > 0)
                {
                    string qualNoVarsKey;
                    // With an owner type, a second key is built from _g2515, the owner type
                    // reduced by _g3220 with the count of _g2539 (0 when it is null), and the
                    // short name; it maps to _g2840 of the owner type.
                    if (Copyright_LorriVik_g3891._g3752._g2539 != null)
                    {
                        qualNoVarsKey = _g3109._g3220(ownerType, Copyright_LorriVik_g3891._g3752._g2539.Count);
                    }
                    else
                    {
                        qualNoVarsKey = _g3109._g3220(ownerType, 0);
                    }
                    string qualVarsKey = Copyright_LorriVik_g3891._g3752._g2515 + qualNoVarsKey + shortName;
                    if (!handlerOwners.ContainsKey(qualVarsKey))
                    {
                        handlerOwners.Add(qualVarsKey, _g2793._g2840(ownerType));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits an event add (+=) or remove (-=) statement into the event expression and the handler,
    /// with their positions in the line and whether the handler is a lambda; all outputs start
    /// empty or -1.
    /// </summary>
    public void _g4273(string line, _g678 statementKind, out string eventExpression, out string handler, out bool isLambda, out int eventStartPos, out int handlerEndPos)
    {
        eventExpression = "";
        handler = "";
        isLambda = false;
        eventStartPos = -1;
        handlerEndPos = -1;
        string potentialOp;
        if (statementKind == _g678.AddHandlerStatement)
        {
            potentialOp = "+=";
        }
        else
        {
            potentialOp = "-=";
        }
        // Four spacing variants of the operator followed by the keyword _g906 are tried in turn:
        // with a space, without one, and with " (" or "(" in between.
        int opPos = _g2622._g2675(line, potentialOp + " " + _g3437.Copyright_LorriVik_g906, 0, false, true);
        if (opPos == -1)
        {
            opPos = _g2622._g2675(line, potentialOp + _g3437.Copyright_LorriVik_g906, 0, false, true);
        }
        if (opPos == -1)
        {
            opPos = _g2622._g2675(line, potentialOp + " (" + _g3437.Copyright_LorriVik_g906, 0, false, true);
        }
        if (opPos == -1)
        {
            opPos = _g2622._g2675(line, potentialOp + "(" + _g3437.Copyright_LorriVik_g906, 0, false, true);
        }
        if (opPos > -1)
        {
            // The event expression is everything before the operator, trimmed; its start position
            // is searched from the operator position.
            eventExpression = line.Substring(0, opPos).Trim();
            eventStartPos = _g2600._g2613(line, eventExpression, opPos);
            // With more than one dot, the prefixes _g3500 + "." and _g3504 + "." are removed; with
            // no dot, and when _g2743 rejects the name, _g3500 + "." is added, so "Click" becomes
            // _g3500 + ".Click".
            if (_g2622._g2689(eventExpression, '.') > 1)
            {
                eventExpression = _g2622._g2670(eventExpression, _g3437._g3500 + ".", "", false, true);
                eventExpression = _g2622._g2670(eventExpression, _g3437._g3504 + ".", "", false, true);
            }
            else if (_g2622._g2689(eventExpression, '.') == 0 && !_g2743(eventExpression))
            {
                eventExpression = _g3437._g3500 + "." + eventExpression;
            }
            int addHandlerStartPos = _g2622.Copyright_LorriVik_g2676(line, _g3437.Copyright_LorriVik_g906, opPos, true);
            int parPos = line.IndexOf('(', addHandlerStartPos);
            if (parPos > -1)
            {
                // A generic argument group "(Of ...)" right after the keyword is skipped, so the
                // handler group is the next '(' after that group closes.
                if (_g2622._g2652(line, parPos, "(Of ", false, true, true))
                {
                    int parPos2 = _g399._g407(line, parPos);
                    if (parPos2 > -1)
                    {
                        parPos = line.IndexOf('(', parPos2 + 1);
                    }
                }
                if (parPos > -1)
                {
                    int parPos3 = _g399._g407(line, parPos);
                    handlerEndPos = parPos3;
                    if (parPos3 > -1)
                    {
                        // If the closing bracket is followed by '.', the handler is the whole rest
                        // of the line from the keyword and ends at the last character; otherwise
                        // it is the text between the brackets from _g405.
                        if (parPos3 < line.Length && _g2622.Copyright_LorriVik_g2691(line, parPos3 + 1) == '.')
                        {
                            handler = line.Substring(addHandlerStartPos);
                            handlerEndPos = line.Length - 1;
                        }
                        else
                        {
                            handler = _g399._g405(line, parPos, parPos3);
                        }
                    }
                    else
                    {
                        // With no matching closing bracket, everything from the '(' to the end of
                        // the line is taken as the handler.
                        handler = line.Substring(parPos);
                    }
                    handler = _g2622._g2670(handler, _g3437._g3500 + ".", "", false, true);
                    // A lambda handler returns at once, and the caller sees isLambda set.
                    if (_g3834._g3842(handler))
                    {
                        isLambda = true;
                        return;
                    }
                }
            }
            return;
        }
        else
        {
            // Without the keyword, the first plain operator is used; nothing is parsed when the
            // operator is the last thing on the line.
            opPos = _g2622._g2675(line, potentialOp, 0, false, true);
            if (opPos > -1 && opPos + potentialOp.Length < line.Length)
            {
                string eventOrMethod = line.Substring(opPos + potentialOp.Length).Trim();
                // The right-hand side is classified in order: a simple name (_g2197), a lambda
                // (_g3842), a bracketed group followed by lambda text, or a word that _g2783
                // accepts.
                if (_g2192._g2197(eventOrMethod))
                {
                    eventExpression = line.Substring(0, opPos).Trim();
                    handler = eventOrMethod;
                }
                else if (_g3834._g3842(eventOrMethod))
                {
                    isLambda = true;
                    eventExpression = line.Substring(0, opPos).Trim();
                    handler = eventOrMethod;
                }
                else if (_g2600._g2604(eventOrMethod, '('))
                {
                    // For the bracketed form, the text after the matching ')' is passed to _g3842;
                    // only if that holds is the whole right-hand side kept as a lambda.
                    int pos = _g399._g407(eventOrMethod, 0);
                    if (pos > -1 && pos + 1 < eventOrMethod.Length && _g3834._g3842(eventOrMethod.Substring(pos + 1).TrimStart()))
                    {
                        isLambda = true;
                        eventExpression = line.Substring(0, opPos).Trim();
                        handler = eventOrMethod;
                    }
                }
                else
                {
                    string eventName = _g2192._g2202(eventOrMethod, 0);
                    if (_g2783(eventName))
                    {
                        // When _g418 reports the operator inside round brackets, the event
                        // expression comes from _g2855 instead of the plain text before the
                        // operator.
                        if (_g399._g418(line, opPos, _g397.Round))
                        {
                            eventExpression = _g2793._g2855(line, opPos, Copyright_LorriVik_g2791.None).Trim();
                        }
                        else
                        {
                            eventExpression = line.Substring(0, opPos).Trim();
                        }
                        handler = eventName;
                        handler = _g2622._g2670(handler, _g3437._g3500 + ".", "", false, true);
                    }
                }

                eventStartPos = _g2600._g2613(line, eventExpression, opPos);
                // The end position is the handler's start, searched from the operator, plus its
                // length minus one: a 7-character handler found at 20 ends at 26.
                handlerEndPos = _g2600.Copyright_LorriVik_g2611(line, handler, opPos) + handler.Length - 1;
                // The same dot normalization as in the keyword path is applied to the event
                // expression here.
                if (_g2622._g2689(eventExpression, '.') > 1)
                {
                    eventExpression = _g2622._g2670(eventExpression, _g3437._g3500 + ".", "", false, true);
                    eventExpression = _g2622._g2670(eventExpression, _g3437._g3504 + ".", "", false, true);
                    return;
                }
                else if (_g2622._g2689(eventExpression, '.') == 0 && !_g2743(eventExpression))
                {
                    eventExpression = _g3437._g3500 + "." + eventExpression;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Records a delegate declaration: its generic count, return kind, parameter list and full
    /// name, stored under delegateName.
    /// </summary>
    public void _g4274(string line, string delegateName)
    {
        string delType = Copyright_LorriVik_g681._g724(line);
        // The generic count comes from _g2165 on the text returned by _g724, and is 0 when that
        // text is empty.
        int delScopesShallowCount = (delType.Length > 0) ? Copyright_LorriVik_g2156._g2165(delType) : 0;
        _g3959._g3989(ref line);
        int delPos = _g2622.Copyright_LorriVik_g2676(line, "delegate", 0, true);
        // The word after "delegate" is taken as the return type; it only decides below whether the
        // delegate returns a value.
        string returnName = _g2192._g2202(line, delPos + "delegate".Length);
        // The outputs of ParseParameters are passed on by position: parameter count, required
        // count and the parameter type list.
        ParseParameters(line, false, out int genericTypeCount, out int arrayDims, out bool varargsArrayIsGeneric, out List<string> genericTypeParamNames, null, out List<_g3889> paramsInfo);
        string delScopesShallow;
        // Inside a named scope the delegate is stored with a dotted name, scope + "." +
        // delegateName; at top level the bare name is used.
        if (Copyright_LorriVik_g3891._g3752._g2514.Length > 0)
        {
            delScopesShallow = Copyright_LorriVik_g3891._g3752._g2514 + "." + delegateName;
        }
        else
        {
            delScopesShallow = delegateName;
        }

        string paramFuncNamePairs = "";
        if (paramsInfo != null)
        {
            // Builds a comma-separated description of the parameters; each one starts with _g3443
            // or _g3444 depending on its _g2466 flag, followed by its name, _g3442, its type via
            // _g4320, and then its brackets and suffix.
            for (int tuplesLoopPos = 0; tuplesLoopPos < paramsInfo.Count; tuplesLoopPos++)
            {
                if (tuplesLoopPos > 0)
                {
                    paramFuncNamePairs += ", ";
                }
                if (paramsInfo[tuplesLoopPos].Copyright_LorriVik_g2466)
                {
                    paramFuncNamePairs += _g3437._g3443;
                }
                else
                {
                    paramFuncNamePairs += _g3437._g3444;
                }
                string returnType = _g4305._g4320(paramsInfo[tuplesLoopPos]._g383);
                paramFuncNamePairs = paramFuncNamePairs + " " + paramsInfo[tuplesLoopPos]._g1110 + " " + _g3437._g3442 + " " + returnType + paramsInfo[tuplesLoopPos]._g385 + paramsInfo[tuplesLoopPos]._g384;
            }
        }

        // A return word other than "void" (exact, case-sensitive) marks the delegate as returning
        // a value.
        _g3717 funcOverloads = new _g3717(delScopesShallow, returnName != "void", paramFuncNamePairs, delScopesShallowCount, genericTypeCount, arrayDims, paramsInfo, genericTypeParamNames);
        if (!delegatesByName.ContainsKey(delegateName))
        {
            delegatesByName.Add(delegateName, new List<_g3717>());
        }
        delegatesByName[delegateName].Add(funcOverloads);
    }

    /// <summary>
    /// Adds one member to an interface recorded earlier; lines for an interface that is not known
    /// yet are ignored.
    /// </summary>
    public void _g4275(string line, string interfaceName, List<string> typeParameters)
    {
        _g3745 funcOverloads = _g3834._g3838(interfaceName, typeParameters.Count, interfacesByName);
        if (funcOverloads == null)
        {
            return;
        }
        _g3959._g3989(ref line);
        // The two flags from _g726 are the ones _g4260 reads as property and indexer; here the
        // first selects accessor parsing, and the second is the indexer flag for ParseParameters.
        Copyright_LorriVik_g681.Copyright_LorriVik_g726(line, out bool isSub, out bool returnIsArray);
        int genericTypeCount;
        int methodArrayDims;
        bool varargsArrayIsGeneric;
        List<string> genericTypeParamNames;
        List<_g3889> paramsInfo;
        ParseParameters(line, returnIsArray, out genericTypeCount, out methodArrayDims, out varargsArrayIsGeneric, out genericTypeParamNames, typeParameters, out paramsInfo);
        bool hasReturnType = false;
        bool isEnum = false;
        if (isSub)
        {
            // For the first kind, the header is cut at '{'; the brace text goes to _g731 for two
            // flags and the header keeps only the part before it.
            int parPos = line.IndexOf('{');
            string paramStr = line.Substring(parPos);
            line = line.Substring(0, parPos).TrimEnd(' ');
            Copyright_LorriVik_g681.Copyright_LorriVik_g731(paramStr, out hasReturnType, out isEnum);
        }
        string funcName = Copyright_LorriVik_g681._g735(line);
        string funcReturnType = Copyright_LorriVik_g681._g733(line);
        string type;
        // A member without a return type text is stored with type "Void".
        if (funcReturnType.Length == 0)
        {
            type = "Void";
        }
        else
        {
            _g2793._g2832(funcReturnType, out string delNamespace, out string delTypeName, out string delTypeArrayInBrackets);
            bool delNsIsThis;
            int nsIndex;
            int tupleArity;
            // _g2163 reports whether the return type refers to one of the interface's type
            // parameters, with its index and tuple arity; _g739 builds the stored type text from
            // this.
            if (Copyright_LorriVik_g2156._g2163(typeParameters, delNamespace, delTypeName, out nsIndex, out tupleArity))
            {
                delNsIsThis = true;
            }
            else
            {
                delNsIsThis = false;
            }
            type = Copyright_LorriVik_g681._g739(delNamespace, delTypeName, delTypeArrayInBrackets, delNsIsThis, nsIndex, tupleArity);
        }

        string varNameBrackets;
        if (isSub)
        {
            varNameBrackets = "";
        }
        else
        {
            // For the other members, bracket text is taken from around the parameter list through
            // _g4006 and passed on with the member.
            int parPos = Copyright_LorriVik_g681._g727(line);
            _g3959.Copyright_LorriVik_g4006(ref line, ref parPos, null, out varNameBrackets);
        }
        funcOverloads.AddMethod(funcName, genericTypeCount, genericTypeParamNames, type, paramsInfo, isSub, hasReturnType, isEnum, varNameBrackets);
    }

    /// <summary>
    /// Attaches the qualifier that _g718 takes from the line to a known interface; unknown
    /// interfaces are ignored.
    /// </summary>
    public void Copyright_LorriVik_g4276(string line, string interfaceName, int genericCount)
    {
        _g3745 funcOverloads = _g3834._g3838(interfaceName, genericCount, interfacesByName);
        if (funcOverloads != null)
        {
            string qualifier = Copyright_LorriVik_g681._g718(line);
            funcOverloads._g3747(qualifier);
        }
    }

    /// <summary>
    /// Records an interface declaration: it updates or creates the type info, parses the generic
    /// parameter list with any constraints, and files a new interface entry under its name.
    /// </summary>
    public void _g4277(string line, string interfaceName, string fullName, bool isGeneric, List<string> typeParameters)
    {
        bool isPartial = _g2622.Copyright_LorriVik_g2676(line, "partial ", 0, true) > -1;
        string className = Copyright_LorriVik_g681._g714(line);
        // The type info is looked up with the number of type parameters, or 0 when the list is
        // null.
        _g4165 classInfo = _g2725(fullName, (typeParameters == null) ? 0 : typeParameters.Count);
        if (classInfo != null)
        {
            if (isPartial)
            {
                classInfo._g4177();
            }
            if (className.Length > 0)
            {
                classInfo._g4178(className);
            }
        }
        else
        {
            // An interface that has no type info yet is created as an interface type and
            // registered through _g798.
            classInfo = new _g4165(interfaceName, fullName, _g445.InterfaceType, isPartial, className, false, typeParameters);
            _g798(interfaceName, classInfo);
        }

        List<_g3742> genericTypeNamesInfo = new List<_g3742>();
        int genericStartPos = Copyright_LorriVik_g681._g717(line);
        if (genericStartPos > -1)
        {
            string scopesShallowCount;
            if (isGeneric)
            {
                // For generic interfaces, the text inside the first '<' group is kept so that each
                // constraint can be compared with it below.
                int parPos = line.IndexOf('<');
                scopesShallowCount = _g399._g405(line, parPos);
            }
            else
            {
                scopesShallowCount = "";
            }
            string[] paramNamesArray = _g2622._g2672(line.Substring(genericStartPos + 1).TrimStart(), ',', false);
            foreach (string eachParamName in paramNamesArray)
            {
                string trimmedParamName = eachParamName.Trim();
                string paramNameWithoutConstraint = "";
                string paramNameWithPossibleConstraint = trimmedParamName;
                string genericConstraints = "";
                // A part ending in '>' is split at its matching '<' into the name and the
                // constraint text; the bracket contents are kept unless they equal the interface's
                // own generic list.
                if (_g2600._g2605(trimmedParamName, '>'))
                {
                    int pos = _g399._g412(trimmedParamName, trimmedParamName.Length - 1);
                    if (pos > -1)
                    {
                        paramNameWithPossibleConstraint = trimmedParamName.Substring(0, pos).TrimEnd();
                        genericConstraints = trimmedParamName.Substring(pos);
                        string currConstraintScopesRunningCount = _g399._g405(trimmedParamName, pos);
                        if (isGeneric)
                        {
                            if (currConstraintScopesRunningCount != scopesShallowCount)
                            {
                                paramNameWithoutConstraint = currConstraintScopesRunningCount;
                            }
                        }
                        else
                        {
                            paramNameWithoutConstraint = currConstraintScopesRunningCount;
                        }
                    }
                }
                // The tuple arity is taken from the constraint text and is 0 for parts without a
                // constraint.
                int tupleArity = Copyright_LorriVik_g2156._g2165(genericConstraints);
                genericTypeNamesInfo.Add(new _g3742(paramNameWithPossibleConstraint, paramNameWithoutConstraint, tupleArity));
            }
        }

        // The generic count is stored only for generic interfaces; then the interface is also
        // registered through _g812 with the value of _g2511.
        _g3745 funcOverloads = new _g3745(fullName, genericTypeNamesInfo, isGeneric ? typeParameters.Count : 0);
        if (!interfacesByName.ContainsKey(interfaceName))
        {
            interfacesByName.Add(interfaceName, new List<_g3745>());
        }
        interfacesByName[interfaceName].Add(funcOverloads);
        _g792._g812(Copyright_LorriVik_g3891._g3752.Copyright_LorriVik_g2511, interfaceName, "");
    }

    /// <summary>
    /// Lets every field record of the current scope rewrite the line in place, in the order they
    /// were recorded.
    /// </summary>
    public void _g4187(ref string line, bool inDeclaration, _g4075._g4077 context)
    {
        if (_g2710.Count == 0)
        {
            return;
        }
        if (_g2710.TryGetValue(Copyright_LorriVik_g3891._g3752._g2514, out List<Copyright_LorriVik_g4181> fieldsLoopVar))
        {
            foreach (Copyright_LorriVik_g4181 fieldsMapping in fieldsLoopVar)
            {
                fieldsMapping._g4187(ref line, inDeclaration, context);
            }
        }
    }

    public void _g4188(ref string line, bool inDeclaration, _g4075._g4077 context)
    {
        if (_g2710.Count == 0)
        {
            return;
        }
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        // Only when both the current scope key and _g2506 are dotted is the last segment removed,
        // so "A.B.C" looks up the fields of "A.B".
        if (qualifier.IndexOf('.') > -1 && Copyright_LorriVik_g3891._g3752.Copyright_LorriVik_g2506.IndexOf('.') > -1)
        {
            int dotPos = qualifier.LastIndexOf('.');
            string shorterNamespace = qualifier.Substring(0, dotPos);
            if (_g2710.TryGetValue(shorterNamespace, out List<Copyright_LorriVik_g4181> fieldsLoopVar))
            {
                foreach (Copyright_LorriVik_g4181 fieldsMapping in fieldsLoopVar)
                {
                    fieldsMapping._g4188(ref line, inDeclaration, context);
                }
            }
        }
    }

    public void _g4189(ref string line, bool inDeclaration, _g4075._g4077 context)
    {
        // Each recorded local gets a turn at rewriting the line, in the order the locals were
        // added.
        foreach (Copyright_LorriVik_g4181 udtSingleField in _g2709)
        {
            udtSingleField._g4189(ref line, inDeclaration, context);
        }
    }

    /// <summary>
    /// Scans the line for every '.' and lets fields recorded under the identifier that follows
    /// rewrite that member access.
    /// </summary>
    public void _g4278(ref string line, bool inDeclaration, _g4075._g4077 context)
    {
        if (Copyright_LorriVik_g2711.Count == 0)
        {
            return;
        }

        int dotPos = -1;
        // The loop stops early whenever App._g58 is set, leaving the line partly processed.
        while ((dotPos = _g2622._g2675(line, '.', dotPos + 1)) > -1)
        {
            if (App._g58)
            {
                return;
            }
            int dollarExplicitCount = dotPos + 1;
            string exactVar = _g2192.Copyright_LorriVik_g2201(line, dollarExplicitCount);
            if (exactVar.Length != 0)
            {
                if (Copyright_LorriVik_g2711.TryGetValue(exactVar, out List<Copyright_LorriVik_g4181> fieldsList))
                {
                    foreach (Copyright_LorriVik_g4181 udtMemberField in fieldsList)
                    {
                        // Fields owned by the current scope are skipped; when one rewrite
                        // succeeds, scanning continues from the position it returned, so text it
                        // just wrote is not scanned again.
                        if (udtMemberField._g164 != Copyright_LorriVik_g3891._g3752._g2514)
                        {
                            if (udtMemberField._g4185(ref line, ref dollarExplicitCount, inDeclaration, context))
                            {
                                dotPos = dollarExplicitCount;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lets every method of the current scope that is not flagged _g572 rewrite the line.
    /// </summary>
    public void Copyright_LorriVik_g4156(ref string line, List<string> typeParameters, int lineIndex, StringBuilder output, bool flag, _g4075._g4077 context, _g2555 state)
    {
        if (_g2712.Count == 0)
        {
            return;
        }
        if (_g2712.TryGetValue(Copyright_LorriVik_g3891._g3752._g2514, out List<_g4142> constructorOverloadsLoopVar))
        {
            foreach (_g4142 constructorMethodsByParamCount in constructorOverloadsLoopVar)
            {
                if (!constructorMethodsByParamCount._g572)
                {
                    constructorMethodsByParamCount.Copyright_LorriVik_g4156(ref line, typeParameters, lineIndex, output, flag, context, state);
                }
            }
        }
    }

    public void _g4157(ref string line, List<string> typeParameters, int lineIndex, StringBuilder output, bool flag, _g4075._g4077 context, _g2555 state)
    {
        if (_g2712.Count == 0)
        {
            return;
        }
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        // Parent-scope variant of the pass above, using the same rule for removing the last dotted
        // segment as _g4188.
        if (qualifier.IndexOf('.') > -1 && Copyright_LorriVik_g3891._g3752.Copyright_LorriVik_g2506.IndexOf('.') > -1)
        {
            int dotPos = qualifier.LastIndexOf('.');
            string shorterNamespace = qualifier.Substring(0, dotPos);
            if (_g2712.TryGetValue(shorterNamespace, out List<_g4142> constructorOverloadsLoopVar))
            {
                foreach (_g4142 constructorMethodsByParamCount in constructorOverloadsLoopVar)
                {
                    constructorMethodsByParamCount._g4157(ref line, typeParameters, lineIndex, output, flag, context, state);
                }
            }
        }
    }

    /// <summary>
    /// Rewrites constructor calls in three steps: a "Me.New" call against the current type's
    /// constructors, a "MyBase.New(" call against the base type's constructors, and each occurrence
    /// of the keyword _g906 followed by a type name.
    /// </summary>
    public void _g4279(ref string line, List<string> typeParameters, int lineIndex, StringBuilder output, bool flag, _g4075._g4077 context, _g2555 state)
    {
        if (_g2712.Count == 0)
        {
            return;
        }
        string currentTypeName = Copyright_LorriVik_g3891._g3752._g2505();
        int newStartPos = _g2622.Copyright_LorriVik_g2676(line, "Me.New", 0, true);
        if (newStartPos > -1)
        {
            if (_g2712.TryGetValue(Copyright_LorriVik_g3891._g3752._g2514, out List<_g4142> constructorOverloadsLoopVar))
            {
                foreach (_g4142 constructorMethodsByParamCount in constructorOverloadsLoopVar)
                {
                    // The first constructor entry (_g572) that reports a successful rewrite ends
                    // this step.
                    if (constructorMethodsByParamCount._g572 && constructorMethodsByParamCount._g4158(ref line, newStartPos, typeParameters, lineIndex, output, currentTypeName, flag, context, state))
                    {
                        break;
                    }
                }
            }
        }

        if (_g2713.Count > 0)
        {
            string baseClass = Copyright_LorriVik_g3891._g3752._g2537;
            // Base constructors are found by the base type name _g2537 in the by-name index, and
            // _g2538 is passed along with them.
            if (baseClass.Length > 0)
            {
                int baseNewStartPos = _g2622.Copyright_LorriVik_g2676(line, "MyBase.New(", 0, true);
                if (baseNewStartPos > -1)
                {
                    if (_g2713.TryGetValue(baseClass, out List<_g4142> constructorOverloads))
                    {
                        foreach (_g4142 constructorMethodsByParamCount in constructorOverloads)
                        {
                            if (constructorMethodsByParamCount._g572 && constructorMethodsByParamCount._g4159(ref line, ref baseNewStartPos, Copyright_LorriVik_g3891._g3752._g2538, typeParameters, lineIndex, output, currentTypeName, flag, context, state))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        int suffixStartPos = -1;
        // Each occurrence of the keyword is handled in turn; the next search starts one character
        // after the previous one, even when a rewrite changed the line.
        while ((suffixStartPos = _g2622.Copyright_LorriVik_g2676(line, _g3437.Copyright_LorriVik_g906, suffixStartPos + 1, true)) > -1)
        {
            if (App._g58)
            {
                return;
            }
            int nameStartPos = suffixStartPos + _g3437.Copyright_LorriVik_g906.Length;
            string parMethods = _g2192._g2202(line, nameStartPos);
            if (parMethods.Length > 0)
            {
                string exactName = null;
                foreach (string parentPossible in _g2712.Keys)
                {
                    // _g3225 is asked at most once per table key and the answer is cached here;
                    // the first key whose constructor reports a rewrite stops the search for this
                    // occurrence.
                    bool? isNamespacePossible = null;
                    bool changedAnyConstructor = false;
                    List<_g4142> constructorOverloadsLoopVar = _g2712[parentPossible];

                    foreach (_g4142 constructorMethodsByParamCount in constructorOverloadsLoopVar)
                    {
                        // Constructors flagged _g2568 are used only from the current scope's own
                        // list.
                        if (constructorMethodsByParamCount._g572 && (!constructorMethodsByParamCount._g2568 || (parentPossible == Copyright_LorriVik_g3891._g3752._g2514)))
                        {
                            if (exactName == null) // lazy initialization
                            {
                                exactName = _g2793._g2840(parMethods);
                            }
                            if (exactName == constructorMethodsByParamCount._g1110)
                            {
                                if (!(isNamespacePossible.HasValue))
                                {
                                    isNamespacePossible = _g3109._g3225(parMethods, parentPossible);
                                }
                                if (isNamespacePossible.Value && constructorMethodsByParamCount._g4160(ref line, exactName, nameStartPos, typeParameters, lineIndex, output, currentTypeName, flag, context, state))
                                {
                                    changedAnyConstructor = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (changedAnyConstructor)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Method counterpart of _g4278: after every '.', methods in the by-name index that are not
    /// owned by the current scope may rewrite the member call.
    /// </summary>
    public void _g4280(ref string line, List<string> typeParameters, int lineIndex, StringBuilder output, bool flag, _g4075._g4077 context, _g2555 state)
    {
        if (_g2713.Count == 0)
        {
            return;
        }

        int dotPos = -1;
        while ((dotPos = _g2622._g2675(line, '.', dotPos + 1)) > -1)
        {
            if (App._g58)
            {
                return;
            }
            int dollarExplicitCount = dotPos + 1;
            string exactMethodOrEvent = _g2192.Copyright_LorriVik_g2201(line, dollarExplicitCount);
            if (exactMethodOrEvent.Length != 0)
            {
                if (_g2713.TryGetValue(exactMethodOrEvent, out List<_g4142> methodsOrEventsByParamCount))
                {
                    foreach (_g4142 udtMemberMethod in methodsOrEventsByParamCount)
                    {
                        if (udtMemberMethod._g164 != Copyright_LorriVik_g3891._g3752._g2514)
                        {
                            if (udtMemberMethod._g4154(ref line, ref dollarExplicitCount, typeParameters, lineIndex, output, flag, context, state))
                            {
                                dotPos = dollarExplicitCount;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses a parameter list into a count, a required count, a params flag, the type texts and
    /// _g3889 records; a line without a list leaves the counts at 0 and both lists null.
    /// </summary>
    private void ParseParameters(string line, bool isIndexer, out int parameterCount, out int requiredParameterCount, out bool hasParamArray, out List<string> parameterTypes, List<string> typeParameters, out List<_g3889> parameters)
    {
        parameterCount = 0;
        requiredParameterCount = 0;
        hasParamArray = false;
        parameterTypes = null;
        parameters = null;
        int arrayDetailsStartPos;
        if (isIndexer)
        {
            // For an indexer the list starts at the '[' after "Me"; otherwise it starts where
            // _g727 finds the parameter list.
            arrayDetailsStartPos = _g2622._g2675(line, "Me[", 0, false, true) + "Me".Length;
        }
        else
        {
            arrayDetailsStartPos = Copyright_LorriVik_g681._g727(line);
        }
        if (arrayDetailsStartPos > -1)
        {
            string arrayDetails = _g399._g405(line, arrayDetailsStartPos);
            if (arrayDetails.Length > 0)
            {
                string[] paramDeclsArray = _g2622._g2672(arrayDetails, ',', false);
                // Every comma-separated part counts as one parameter, and the required count
                // starts out equal to the total.
                parameterCount = paramDeclsArray.Length;
                requiredParameterCount = parameterCount;
                bool lastArrayFixed = false;
                parameters = new List<_g3889>();
                for (int i = 0; i < paramDeclsArray.Length; i++)
                {
                    _g752._g753(paramDeclsArray[i], out string paramName, out string paramQualifier, out string paramType, out string declType, out string preBracketsEq, out bool isOptional, out string optDefault, out bool optNullable, out bool impliedNullable);
                    // A params array lowers the required count by one: for (string f, params
                    // object[] x) the count is 2 and the required count is 1.
                    bool isParamArray = preBracketsEq == "params";
                    if (isParamArray)
                    {
                        hasParamArray = true;
                        requiredParameterCount = requiredParameterCount - 1;
                    }
                    bool isFixedParam = optDefault.Length > 0;
                    // The first parameter with a default value sets the required count to its
                    // index: for (int a, int b = 1, int c = 2) the count is 3 and the required
                    // count is 1.
                    if (!lastArrayFixed & isFixedParam)
                    {
                        requiredParameterCount = i;
                        lastArrayFixed = true;
                    }
                    bool paramIsFunc = false;
                    bool paramIsSub = false;
                    // The keyword _g917 in the text before the brackets marks the parameter with
                    // the first flag; otherwise _g910 marks it with the second.
                    if (_g2622.Copyright_LorriVik_g2676(preBracketsEq, _g877._g917, 0, true) > -1)
                    {
                        paramIsFunc = true;
                    }
                    else if (_g2622.Copyright_LorriVik_g2676(preBracketsEq, _g877._g910, 0, true) > -1)
                    {
                        paramIsSub = true;
                    }

                    _g2184 gvInfo = new _g2184(paramType, paramQualifier);
                    // Only parameters with a default keep the default text; others store "". The
                    // type goes through _g4318 and the declared suffix through _g2868.
                    parameters.Add(new _g3889(paramName, _g4305._g4318(paramType), _g2793._g2868(declType), paramQualifier, (isFixedParam) ? optDefault : "", paramIsFunc, paramIsSub, gvInfo, isParamArray));

                    bool variableNsIsThis;
                    int nsIndex;
                    int tupleArity;
                    if (Copyright_LorriVik_g2156._g2163(typeParameters, paramType, paramQualifier, out nsIndex, out tupleArity))
                    {
                        variableNsIsThis = true;
                    }
                    else
                    {
                        variableNsIsThis = false;
                    }
                    if (parameterTypes == null)
                    {
                        parameterTypes = new List<string>();
                    }
                    // The type text comes from _g739, using _g2163 to tell whether it refers to
                    // one of the given type parameters.
                    parameterTypes.Add(Copyright_LorriVik_g681._g739(paramType, paramQualifier, declType, variableNsIsThis, nsIndex, tupleArity));
                }
            }
        }
    }

    /// <summary>
    /// Imports a method that arrives as a _g4061 member description into the current scope, the
    /// by-name index and, for _g162 members, the current type info.
    /// </summary>
    public void _g4282(Copyright_LorriVik_g4061 member, string typeName, bool isTyped)
    {
        string delegatePartAsParam;
        string delegatePartAsNamespace;
        string delegatePartAsNamespaceArrayInBrackets;
        // Delegate parts are read only when _g169 is set; a delegate that resolves to object turns
        // isTyped off.
        if (member._g169)
        {
            member._g182(out delegatePartAsParam, out delegatePartAsNamespace, out delegatePartAsNamespaceArrayInBrackets, out bool delegateIsObject);
            if (delegateIsObject)
            {
                isTyped = false;
            }
        }
        else
        {
            delegatePartAsParam = "";
            delegatePartAsNamespace = "";
            delegatePartAsNamespaceArrayInBrackets = "";
        }

        List<_g3889> funcParams;
        if (member._g173 == null)
        {
            funcParams = null;
        }
        else
        {
            funcParams = new List<_g3889>();
            foreach (_g3889 eachParam in member._g173)
            {
                // Each parameter is passed through _g440, and the result through _g2469, before it
                // goes into the new entry.
                _g3889 newParam = eachParam._g440;
                funcParams.Add(newParam);
                newParam._g2469();
            }
        }
        _g4142 methodInfo = new _g4142(member.Copyright_LorriVik_g161, typeName, Copyright_LorriVik_g3891._g3752._g2514, false, member.Copyright_LorriVik_g166, delegatePartAsParam, delegatePartAsNamespace, delegatePartAsNamespaceArrayInBrackets, member._g169, false, false, false, false, false, false, member._g162, false, "", "", member.Copyright_LorriVik_g171, member._g172, member._g3718, funcParams, false, isTyped, member._g4067, "", "", "", Copyright_LorriVik_g4236.None, false, true, member._g170.Copyright_LorriVik_g576);
        // The entry takes its owner from the member's _g164 through _g2571 before it is filed.
        methodInfo.Copyright_LorriVik_g2571(member._g164);

        string key = Copyright_LorriVik_g3891._g3752._g2514;
        if (!_g2712.ContainsKey(key))
        {
            _g2712.Add(key, new List<_g4142>());
        }
        _g2712[key].Add(methodInfo);
        // Entries flagged _g2569 stay out of the by-name index.
        if (!methodInfo._g2569)
        {
            if (_g2713.TryGetValue(methodInfo._g1110, out List<_g4142> existingByNameLowerCase))
            {
                existingByNameLowerCase.Add(methodInfo);
            }
            else
            {
                _g2713.Add(methodInfo._g1110, new List<_g4142> { methodInfo });
            }
        }
        if (member._g162)
        {
            _g4165 classInfo = _g2723;
            if (classInfo != null)
            {
                // For _g162 members, the member is also registered on the current type info with
                // the _g442.CustomAssemblyCode origin.
                classInfo._g330(member.Copyright_LorriVik_g161, member._g169, member.Copyright_LorriVik_g171, member._g172, member._g169 && member._g178._g3244, _g442.CustomAssemblyCode, false, member._g170.Copyright_LorriVik_g576);
            }
        }
    }

    /// <summary>
    /// Imports a property member: no parameters are stored, and a type name is derived from a
    /// lower-case first letter as for interface properties.
    /// </summary>
    public void _g4283(Copyright_LorriVik_g4061 member, string typeName, bool isTyped)
    {
        member._g182(out string delegatePartAsParam, out string delegatePartAsNamespace, out string delegatePartAsNamespaceArrayInBrackets, out bool delegateIsObject);
        if (delegateIsObject)
        {
            isTyped = false;
        }

        string varPartInMethodName = GetTypeNameForMember(member.Copyright_LorriVik_g161, out string varPartInMethodDiff);
        _g4142 methodInfo = new _g4142(member.Copyright_LorriVik_g161, typeName, Copyright_LorriVik_g3891._g3752._g2514, false, member.Copyright_LorriVik_g166, delegatePartAsParam, delegatePartAsNamespace, delegatePartAsNamespaceArrayInBrackets, false, false, false, true, member._g175, member.Copyright_LorriVik_g176, false, member._g162, false, "", "", 0, 0, null, null, false, isTyped, member._g4067, varPartInMethodDiff, varPartInMethodName, "", Copyright_LorriVik_g4236.None, false, true, false);
        methodInfo.Copyright_LorriVik_g2571(member._g164);

        string key = Copyright_LorriVik_g3891._g3752._g2514;
        if (!_g2712.ContainsKey(key))
        {
            _g2712.Add(key, new List<_g4142>());
        }
        _g2712[key].Add(methodInfo);

        if (!methodInfo._g2569)
        {
            if (_g2713.TryGetValue(member.Copyright_LorriVik_g161, out List<_g4142> existingByNameLowerCase))
            {
                existingByNameLowerCase.Add(methodInfo);
            }
            else
            {
                _g2713.Add(member.Copyright_LorriVik_g161, new List<_g4142> { methodInfo });
            }
        }

        if (member._g162)
        {
            _g4165 classInfo = _g2723;
            if (classInfo != null)
            {
                // For _g162 members, the property is registered on the current type info with the
                // _g442.CustomAssemblyCode origin.
                classInfo.Copyright_LorriVik_g331(member.Copyright_LorriVik_g161, member._g178._g3244, _g442.CustomAssemblyCode, false);
            }
        }
    }

    /// <summary>
    /// Imports a field member through _g4258 without conflict checks, then files the returned
    /// record in _g2710 and the by-name index, following the flags on the record.
    /// </summary>
    public void _g4284(Copyright_LorriVik_g4061 member, string typeName, bool isTyped)
    {
        member._g182(out string delegatePartAsParam, out string delegatePartAsNamespace, out string delegatePartAsNamespaceArrayInBrackets, out bool delegateIsObject);
        if (delegateIsObject)
        {
            isTyped = false;
        }

        string arrayDimensionsInBrackets;
        // Array bracket text is derived from the namespace part through _g2169, and is empty when
        // that part is empty.
        if (delegatePartAsNamespace.Length > 0)
        {
            arrayDimensionsInBrackets = Copyright_LorriVik_g2156._g2169(delegatePartAsNamespace);
        }
        else
        {
            arrayDimensionsInBrackets = "";
        }
        string type = _g4305._g4318(delegatePartAsParam);
        Copyright_LorriVik_g4181 udtMemberField = _g4258(member.Copyright_LorriVik_g161, false, typeName, type, false, member._g162, arrayDimensionsInBrackets, delegatePartAsNamespaceArrayInBrackets, false, member.Copyright_LorriVik_g166, isTyped);

        udtMemberField.Copyright_LorriVik_g2571(member._g164);
        string key = Copyright_LorriVik_g3891._g3752._g2514;
        if (_g2710.TryGetValue(key, out List<Copyright_LorriVik_g4181> namesInNamespace))
        {
            namesInNamespace.Add(udtMemberField);
        }
        else
        {
            _g2710.Add(key, new List<Copyright_LorriVik_g4181> { udtMemberField });
        }
        if (!udtMemberField._g2569)
        {
            if (Copyright_LorriVik_g2711.TryGetValue(member.Copyright_LorriVik_g161, out List<Copyright_LorriVik_g4181> existingByNameLowerCase))
            {
                existingByNameLowerCase.Add(udtMemberField);
            }
            else
            {
                Copyright_LorriVik_g2711.Add(member.Copyright_LorriVik_g161, new List<Copyright_LorriVik_g4181> { udtMemberField });
            }
        }
        if (member._g162)
        {
            _g4165 classInfo = _g2723;
            if (classInfo != null)
            {
                classInfo._g332(member.Copyright_LorriVik_g161, member._g178._g3244, _g442.CustomAssemblyCode, false);
            }
        }
    }

    public void _g4285(_g1140 field)
    {
        string qualifier = Copyright_LorriVik_g3891._g3752._g2514;
        // Wraps a _g1140 field as a class-module field of the current scope with no shadowing, no
        // qualifier and no events flag; _g3729 then receives _g1141 from the source.
        _g3720 classModuleField = new _g3720(field._g1110, field._g1142, false, qualifier, false, "", false, false, field._g1144);
        classModuleField._g3729(field.Copyright_LorriVik_g1141);
        if (!classFieldsByScope.ContainsKey(qualifier))
        {
            classFieldsByScope.Add(qualifier, new List<_g3720>());
        }
        classFieldsByScope[qualifier].Add(classModuleField);
    }

    public bool Copyright_LorriVik_g4286(string name)
    {
        // Finds the record for the name through _g2789 and reports its _g4210 flag; an unknown
        // name gives false.
        Copyright_LorriVik_g4181 udtMemberField = _g2789(name);
        if (udtMemberField != null)
        {
            return udtMemberField._g4145._g4210;
        }
        return false;
    }

    public _g3717 _g4287(string name, int genericCount)
    {
        // The lookup key is _g2840 of the name, while _g3221 still receives the original name and
        // the generic count to pick one entry.
        string methodNameToLower = _g2793._g2840(name);
        if (delegatesByName.ContainsKey(methodNameToLower))
        {
            _g3717 match = _g3109.Copyright_LorriVik_g3221<_g3717>(name, genericCount, delegatesByName[methodNameToLower]);
            if (match != null)
            {
                return match;
            }
        }
        return null;
    }

    public bool _g4288(string name, int genericCount)
    {
        // Overload for callers that only need the yes/no answer.
        return _g4288(name, genericCount, out string _);
    }

    public bool _g4288(string name, int genericCount, out string fullName)
    {
        _g3717 match = _g4287(name, genericCount);
        if (match != null)
        {
            // On a match, the full name is the delegate's _g326; on a miss it is the empty string.
            fullName = match.Copyright_LorriVik_g326;
            return true;
        }
        fullName = "";
        return false;
    }

    public _g3717 _g4289(string name, int genericCount)
    {
        // Same lookup as _g4287, used by _g4255 when resolving field types.
        return _g4287(name, genericCount);
    }

    /// <summary>
    /// Walks the types returned by _g2790 for the current type info and looks at the first entry
    /// with this exact name in each type's list.
    /// </summary>
    public bool _g4290(string propertyName)
    {
        foreach (_g4165 udt in _g2790(_g2723))
        {
            if (_g2712.ContainsKey(udt.Copyright_LorriVik_g326))
            {
                List<_g4142> propsWithName = _g2712[udt.Copyright_LorriVik_g326];
                if (propsWithName != null)
                {
                    for (int i = 0; i < propsWithName.Count; i++)
                    {
                        if (propsWithName[i]._g1110 == propertyName)
                        {
                            // A named entry with both _g4148 and _g4149 set gives true; a named
                            // entry without both and not flagged _g4067 ends the search with
                            // false, while _g4067 entries let it continue.
                            if (propsWithName[i]._g4148 && propsWithName[i]._g4149)
                            {
                                return true;
                            }
                            if (!propsWithName[i]._g4067)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when the type has an entry with this exact name that has _g4148 set and _g4149 clear;
    /// the type's table is chosen exactly or else through _g3225.
    /// </summary>
    public bool Copyright_LorriVik_g4291(string propertyName, string typeName)
    {
        List<_g4142> output = null;
        if (_g2712.ContainsKey(typeName))
        {
            output = _g2712[typeName];
        }
        else
        {
            foreach (string key in _g2712.Keys)
            {
                if (_g3109._g3225(typeName, key))
                {
                    output = _g2712[key];
                    break;
                }
            }
        }
        if (output != null)
        {
            for (int i = 0; i < output.Count; i++)
            {
                if (output[i]._g4148 && !output[i]._g4149 && output[i]._g1110 == propertyName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of the method above: the entry must have _g4149 set and _g4148 clear.
    /// </summary>
    public bool _g4292(string propertyName, string typeName)
    {
        List<_g4142> output = null;
        if (_g2712.ContainsKey(typeName))
        {
            output = _g2712[typeName];
        }
        else
        {
            foreach (string key in _g2712.Keys)
            {
                if (_g3109._g3225(typeName, key))
                {
                    output = _g2712[key];
                    break;
                }
            }
        }
        if (output != null)
        {
            for (int i = 0; i < output.Count; i++)
            {
                if (!output[i]._g4148 && output[i]._g4149 && output[i]._g1110 == propertyName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Passes each recorded class-module field to RenameFieldReferences; fields owned by the
    /// current scope are treated as class-level, all others as global.
    /// </summary>
    public void _g4293(ref string line, _g679 lineKind, _g4075._g4077 context, List<string> typeParameters, int lineIndex)
    {
        foreach (string key in classFieldsByScope.Keys)
        {
            foreach (_g3720 field in classFieldsByScope[key])
            {
                if (field._g164 == Copyright_LorriVik_g3891._g3752._g2514)
                {
                    RenameFieldReferences(ref line, lineKind, field, Scope.ClassLevel, typeParameters, lineIndex, context);
                }
                else
                {
                    RenameFieldReferences(ref line, lineKind, field, Scope.Global, typeParameters, lineIndex, context);
                }
            }
        }
    }

    /// <summary>
    /// Renames references to one field in the line and, on statement lines, rewrites calls on event
    /// fields into raise statements.
    /// </summary>
    private void RenameFieldReferences(ref string line, _g679 lineKind, _g3720 field, Scope scope, List<string> typeParameters, int lineIndex, _g4075._g4077 context)
    {
        bool classLevelEventHandlersRequireNewMembers = false;
        string fieldName;
        // Fields flagged _g3727 get their new name from _g494 only on event-declaration and
        // statement lines; the flag set here makes each accepted reference get replaced with that
        // name.
        if (field._g3727)
        {
            if (lineKind == _g679.EventDeclaration || lineKind == _g679.Statement)
            {
                fieldName = Options._g465._g494(field._g1110, Copyright_LorriVik_g446.None);
                classLevelEventHandlersRequireNewMembers = true;
            }
            else
            {
                fieldName = field._g1110;
            }
        }
        else
        {
            fieldName = field._g1110;
        }

        // Spacing is normalized first, so "name (" becomes "name(" and "name+=" becomes "name +=",
        // which lets the searches below match a single spelling.
        line = _g2622._g2669(line, field._g1110 + " (", field._g1110 + "(", true, false, true);
        line = _g2622._g2669(line, field._g1110 + "+=", field._g1110 + " +=", true, false, true);
        line = _g2622._g2669(line, field._g1110 + "-=", field._g1110 + " -=", true, false, true);

        int exactNameStartPos = -1;
        while ((exactNameStartPos = _g2622._g2675(line, field._g1110, exactNameStartPos + 1, false, true)) > -1)
        {
            int argsStartPos = exactNameStartPos + field._g1110.Length;
            // A ".Invoke(" directly after the name is reduced to "(", so a delegate invocation is
            // handled like a direct call.
            if (_g2622._g2652(line, argsStartPos, ".Invoke(", false, false, true))
            {
                line = line.Remove(argsStartPos, ".Invoke".Length);
            }
            // A reference is processed only when both _g2272 and _g2276 accept it; the qualifier
            // found before the name comes back in name.
            if (_g2264._g2272(line, field._g1110, exactNameStartPos, null, out string name, out int dotPos, out _, out _) && _g2264.Copyright_LorriVik_g2276(line, field._g1110, exactNameStartPos, scope, field._g574, field._g164, 0, null, name, Copyright_LorriVik_g3891._g3752._g2505(), field._g3724, false, _g442.UserCode, null, false, false, false, false))
            {
                bool nameHasNamespaceToken = name.Length > 0;
                if (classLevelEventHandlersRequireNewMembers)
                {
                    line = _g2600._g2602(line, exactNameStartPos, field._g1110.Length, fieldName);
                }
                string newName;
                if (nameHasNamespaceToken)
                {
                    newName = name + "." + fieldName;
                }
                else
                {
                    newName = fieldName;
                }

                if (lineKind == _g679.Statement)
                {
                    // The raise rewrite applies only when the statement starts with the
                    // (qualified) name and "(", and that bracket closes at the very end of the
                    // line.
                    if (_g2622._g2652(line, 0, newName + "(", true, true, true))
                    {
                        int parPos = line.IndexOf('(');
                        if (parPos > -1 && _g399._g407(line, parPos) == line.Length - 1)
                        {
                            if (scope == Scope.Global)
                            {
                                // For global fields, when _g2508 is not empty, the call is renamed
                                // to "Raise" + name + "Event", so "Changed(x)" becomes
                                // "RaiseChangedEvent(x)"; _g3730 receives the line and the new
                                // name unless the field is already flagged _g3725.
                                if (Copyright_LorriVik_g3891._g3752._g2508.Length > 0)
                                {
                                    string newMember = "Raise" + fieldName + "Event";
                                    if (!field._g3725)
                                    {
                                        field._g3730(line, parPos, fieldName, newMember);
                                    }
                                    line = _g2600._g2602(line, exactNameStartPos, fieldName.Length, newMember);
                                    return;
                                }
                            }
                            else
                            {
                                // For class-level fields, the keyword _g3520 is inserted after the
                                // indentation from _g2644, and a leading _g3500 qualifier after it
                                // is dropped.
                                line = _g2622._g2644(line) + _g3437._g3520 + " " + line.Trim();
                                if (nameHasNamespaceToken)
                                {
                                    line = _g2622._g2669(line, _g3437._g3520 + " " + _g3437._g3500 + ".", _g3437._g3520 + " ", false, true, false);
                                }
                            }
                            return;
                        }
                    }
                    else if (exactNameStartPos > 0 && _g2622._g2693(line, exactNameStartPos - 1) == ')')
                    {
                        int parPos = line.LastIndexOf(')', exactNameStartPos - 1);
                        int parPos2 = _g399._g412(line, parPos);
                        if (parPos2 > -1 && (_g2622._g2653(line, parPos2 - 1, "Function", false, false, true) || _g2622._g2653(line, parPos2 - 1, "Sub", false, false, true)))
                        {
                            if (scope != Scope.Global)
                            {
                                line = line.Insert(exactNameStartPos, _g3437._g3520 + " ");
                                if (nameHasNamespaceToken)
                                {
                                    line = _g2622._g2669(line, _g3437._g3520 + " " + _g3437._g3500 + ".", _g3437._g3520 + " ", false, true, false);
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }

        exactNameStartPos = -1;
        // Second pass over all remaining references, accepted through _g2271 and _g2277; on
        // statement lines _g4004 rewrites them, and the pass ends as soon as it reports no change.
        while ((exactNameStartPos = _g2622._g2675(line, field._g1110, exactNameStartPos + 1, false, true)) > -1)
        {
            if (App._g58)
            {
                return;
            }
            if (_g2264.Copyright_LorriVik_g2271(line, field._g1110, exactNameStartPos, out string name, out _, out _) && _g2264._g2277(line, field._g1110, exactNameStartPos, scope, field._g574, field._g164, 0, null, name, Copyright_LorriVik_g3891._g3752._g2505(), false, _g442.UserCode, false))
            {
                if (classLevelEventHandlersRequireNewMembers)
                {
                    line = _g2600._g2602(line, exactNameStartPos, field._g1110.Length, fieldName);
                }

                if (lineKind == _g679.Statement)
                {
                    _g3959._g4004(ref line, field._g1110, fieldName, name, ref exactNameStartPos, context, typeParameters, lineIndex, out bool unchanged);
                    if (unchanged)
                    {
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds a field flagged _g3725 with this exact name in any scope whose key equals typeName or
    /// ends with "." + typeName, and returns its _g3726 values; values is null on a miss.
    /// </summary>
    public bool _g4295(string fieldName, string typeName, out List<string> values)
    {
        foreach (string key in classFieldsByScope.Keys)
        {
            if (key == typeName || _g2600._g2608(key, "." + typeName))
            {
                foreach (_g3720 field in classFieldsByScope[key])
                {
                    if (field._g3725 && field._g1110 == fieldName)
                    {
                        values = field.Copyright_LorriVik_g3726;
                        return true;
                    }
                }
            }
        }
        values = null;
        return false;
    }

    /// <summary>
    /// Only names starting with a lower-case letter are handled: "count" becomes "Count", and a
    /// recorded type whose _g326 is longer than that wins; otherwise _g121 on the other singleton
    /// supplies the name.
    /// </summary>
    private string GetTypeNameForMember(string name, out string capitalizedName)
    {
        capitalizedName = "";
        string eventPartInMethodName = "";
        // Names starting with any other character give "" for both outputs; an empty name would
        // fail at name[0].
        if (char.IsLower(name[0]))
        {
            capitalizedName = char.ToUpper(name[0]) + name.Substring(1);
            if (Copyright_LorriVik_g2726(capitalizedName, out _g4165 classInfo) && classInfo.Copyright_LorriVik_g326.Length > capitalizedName.Length)
            {
                eventPartInMethodName = classInfo.Copyright_LorriVik_g326;
            }
            if (eventPartInMethodName.Length == 0)
            {
                eventPartInMethodName = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g121(capitalizedName, 0);
            }
        }
        return eventPartInMethodName;
    }

    /// <summary>
    /// Same derivation as GetTypeNameForMember, used for fields and locals.
    /// </summary>
    private string GetTypeNameForField(string name, out string capitalizedName)
    {
        capitalizedName = "";
        string propertyPartInStartsWithMethodName = "";
        if (char.IsLower(name[0]))
        {
            capitalizedName = char.ToUpper(name[0]) + name.Substring(1);
            if (Copyright_LorriVik_g2726(capitalizedName, out _g4165 classInfo) && classInfo.Copyright_LorriVik_g326.Length > capitalizedName.Length)
            {
                propertyPartInStartsWithMethodName = classInfo.Copyright_LorriVik_g326;
            }
            if (propertyPartInStartsWithMethodName.Length == 0)
            {
                propertyPartInStartsWithMethodName = Copyright_LorriVik_g3751._g3752.Copyright_LorriVik_g121(capitalizedName, 0);
            }
        }
        return propertyPartInStartsWithMethodName;
    }

    /// <summary>
    /// Finds the return type of a member whose _g2205 matches typeName, once both have been through
    /// _g2840; only entries flagged _g573 count.
    /// </summary>
    public bool _g154(string name, string typeName, out string returnType)
    {
        if (_g2192._g2197(name))
        {
            string exactLookupLower = _g2793._g2840(typeName);
            // The by-name index is tried first, then the current scope's list, where the name must
            // also match exactly.
            if (_g2713.TryGetValue(name, out List<_g4142> udtMemberMethodsLoopVar))
            {
                foreach (_g4142 udtMemberMethodsLoopVar2 in udtMemberMethodsLoopVar)
                {
                    if (udtMemberMethodsLoopVar2._g573 && exactLookupLower == _g2793._g2840(udtMemberMethodsLoopVar2._g2205))
                    {
                        // The type text is the base type, then _g3245, then the suffix _g384,
                        // joined without separators.
                        returnType = udtMemberMethodsLoopVar2._g4145._g383 + udtMemberMethodsLoopVar2._g4145._g3245 + udtMemberMethodsLoopVar2._g4145._g384;
                        return true;
                    }
                }
            }

            if (_g2712.Count > 0)
            {
                string ourClassEntry = Copyright_LorriVik_g3891._g3752._g2514;
                if (_g2712.ContainsKey(ourClassEntry))
                {
                    List<_g4142> members = _g2712[ourClassEntry];
                    for (int i = 0; i < members.Count; i++)
                    {
                        if (members[i]._g573 && exactLookupLower == _g2793._g2840(members[i]._g2205) && members[i]._g1110 == name)
                        {
                            returnType = members[i]._g4145._g383 + members[i]._g4145._g3245 + members[i]._g4145._g384;
                            return true;
                        }
                    }
                }
            }
        }
        returnType = "";
        return false;
    }

    public bool _g4298(string typeName)
    {
        return typesWithEqualityOperator.Contains(typeName);
    }

    /// <summary>
    /// Looks up the method through _g2788; if either flag it returns is set, the answer is false.
    /// </summary>
    public bool _g3778(string methodName)
    {
        _g4142 targetMethod = _g2788(methodName, true, out bool targetMethodSeenAsIsVB6, out bool targetMethodSeenAsIsImports);
        if (targetMethodSeenAsIsVB6 || targetMethodSeenAsIsImports)
        {
            return false;
        }
        if (targetMethod != null)
        {
            if (targetMethod._g4145 == null)
            {
                // A method with no return description counts, as does one returning exactly
                // "System.Threading.Tasks.Task" with an empty _g3245 part, so a generic Task does
                // not count.
                return true;
            }
            return targetMethod._g4145._g383 == "System.Threading.Tasks.Task" && targetMethod._g4145._g3245.Length == 0;
        }
        return false;
    }

    public bool _g3767(string methodName, int parameterIndex)
    {
        _g4142 targetMethod = _g2788(methodName, false, out _, out _);
        // The parameter index must be within the method's parameter list; the type and the bracket
        // dimension count from _g2165 then go to _g3766.
        if (targetMethod != null && targetMethod._g173 != null && targetMethod._g173.Count > parameterIndex && _g4305.Copyright_LorriVik_g3766(targetMethod._g173[parameterIndex]._g383, Copyright_LorriVik_g2156._g2165(targetMethod._g173[parameterIndex]._g385)))
        {
            return true;
        }
        return false;
    }

    public bool _g4299(string delegateName, int genericCount)
    {
        _g3717 funcOverload = _g4287(delegateName, genericCount);
        // True only for a known delegate whose _g169 flag is set.
        return funcOverload != null && funcOverload._g169;
    }

    public string _g3768(string delegateName, int genericCount)
    {
        _g3717 funcOverload = _g4287(delegateName, genericCount);
        if (funcOverload != null)
        {
            // Gives the delegate's _g3719 text, or null when no delegate matches the name and
            // generic count.
            return funcOverload._g3719;
        }
        return null;
    }

    public bool Copyright_LorriVik_g3766(string delegateName, int genericCount)
    {
        _g3717 funcOverload = _g4287(delegateName, genericCount);
        // The opposite of _g4299 for a known delegate; an unknown delegate gives false in both.
        return funcOverload != null && !funcOverload._g169;
    }

    public List<_g585> _g4300(string typeName, int genericCount)
    {
        // An empty type name is answered with null before any lookup.
        if (typeName.Length == 0)
        {
            return null;
        }
        _g4165 udt = _g2724(typeName, genericCount);
        if (udt != null)
        {
            return udt._g2582;
        }
        return null;
    }

    /// <summary>
    /// Returns the current scope's methods with this exact name that are not flagged _g572, once
    /// one of two known prefixes has been removed.
    /// </summary>
    private List<_g4142> GetMethodsInCurrentScope(string name)
    {
        List<_g4142> methodsToReturn = new List<_g4142>();
        if (_g2712.Count > 0 && _g2192._g2197(name))
        {
            string key = Copyright_LorriVik_g3891._g3752._g2514;
            if (_g2712.TryGetValue(key, out List<_g4142> methods))
            {
                string methodNameNoNamespace;
                // Only one prefix is removed: with prefix P, "P.Run" becomes "Run", while other
                // dotted names are compared as they are.
                if (_g2600.Copyright_LorriVik_g2606(name, Copyright_LorriVik_g2221._g2259 + "."))
                {
                    methodNameNoNamespace = name.Substring(Copyright_LorriVik_g2221._g2259.Length + 1);
                }
                else if (_g2600.Copyright_LorriVik_g2606(name, Copyright_LorriVik_g2221._g2260 + "."))
                {
                    methodNameNoNamespace = name.Substring(Copyright_LorriVik_g2221._g2260.Length + 1);
                }
                else
                {
                    methodNameNoNamespace = name;
                }
                for (int i = 0; i < methods.Count; i++)
                {
                    if (!methods[i]._g572 && methods[i]._g1110 == methodNameNoNamespace)
                    {
                        methodsToReturn.Add(methods[i]);
                    }
                }
            }
        }
        return methodsToReturn;
    }

    /// <summary>
    /// Writes a note that explains why a name was renamed; '@' is removed from the name shown, and
    /// None or KeywordFieldNameInDesignerFile produce no note.
    /// </summary>
    public void _g4302(string name, bool isProperty, bool isParameter, Copyright_LorriVik_g4236 reason)
    {
        switch (reason)
        {
            case Copyright_LorriVik_g4236.SameNameAsType:
                if (isParameter)
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The parameter " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                }
                else
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The variable " + name.Replace("@", "") + " was renamed since it may cause conflicts with calls to static members of the user-defined type with this name:");
                }
                break;
            case Copyright_LorriVik_g4236.FieldSameNameAsOtherClassMember:
                _g2297._g2320(Copyright_LorriVik_g2296.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields to have the same case-insensitive name as other class members:");
                break;
            case Copyright_LorriVik_g4236.SameNameAsEnclosingMethod:
                if (isParameter)
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic will not allow parameters with the same case-insensitive name as their enclosing function or property:");
                }
                else
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The local variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same case-insensitive name as their enclosing function or property:");
                }
                break;
            case Copyright_LorriVik_g4236.SameNameOtherLocal:
                _g2297._g2320(Copyright_LorriVik_g2296.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic will not allow local variables with the same case-insensitive name as parameters or other local variables:");
                break;
            case Copyright_LorriVik_g4236.SameNameLocalAsMethodGenericTypeParameter:
                if (isParameter)
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The parameter " + name.Replace("@", "") + " was renamed since Visual Basic does not allow parameters with the same case-insensitive name as method-level generic type parameters:");
                }
                else
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The variable " + name.Replace("@", "") + " was renamed since Visual Basic does not allow local variables with the same case-insensitive name as method-level generic type parameters:");
                }
                break;
            case Copyright_LorriVik_g4236.SameNameFieldAsClassGenericTypeParameter:
                _g2297._g2320(Copyright_LorriVik_g2296.Note, "The field " + name.Replace("@", "") + " was renamed since Visual Basic does not allow fields with the same case-insensitive name as class-level generic type parameters:");
                break;
            case Copyright_LorriVik_g4236.SameSignatureMethods:
                if (isProperty)
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The property " + name.Replace("@", "") + " was renamed since Visual Basic does not allow properties with the same case-insensitive name:");
                }
                else
                {
                    _g2297._g2320(Copyright_LorriVik_g2296.Note, "The method " + name.Replace("@", "") + " was renamed since Visual Basic does not allow methods with the same case-insensitive signature:");
                }
                break;
            case Copyright_LorriVik_g4236.KeywordFieldNameInDesignerFile:
                break;
        }
    }

    /// <summary>
    /// Picks the first rename reason that applies to a new name; when checkConflicts is false, or
    /// nothing clashes, the reason stays None.
    /// </summary>
    public void _g4303(bool checkConflicts, string name, bool isField, string enclosingMethodName, bool insideMethod, int scopeLevel, out Copyright_LorriVik_g4236 reason)
    {
        reason = Copyright_LorriVik_g4236.None;

        if (checkConflicts)
        {
            string udtName;
            // A name with an upper-case first letter is looked up fully lower-cased ("Order"
            // becomes "order"); otherwise only the first letter is raised ("orderLine" becomes
            // "OrderLine").
            if (char.IsUpper(name[0]))
            {
                udtName = name.ToLower();
            }
            else
            {
                char firstCharUpper = char.ToUpper(name[0]);
                udtName = firstCharUpper + name.Substring(1);
            }
            _g4165 udtByName = _g2724(udtName, 0);
            // A type found under that name counts only if its _g4171 flag is set; this check runs
            // before all others, for fields and locals alike.
            if (udtByName != null && udtByName.Copyright_LorriVik_g4171)
            {
                reason = Copyright_LorriVik_g4236.SameNameAsType;
                return;
            }
            if (isField)
            {
                // Fields clash with class fields, methods and class-module fields, then with
                // class-level generic parameters (_g2495), and finally an '@'-prefixed name
                // clashes when _g1073 accepts the file _g2519.
                if (Copyright_LorriVik_g4251(name) || _g4249(name) || _g4254(name))
                {
                    reason = Copyright_LorriVik_g4236.FieldSameNameAsOtherClassMember;
                    return;
                }
                List<string> genericConstraintsList = Copyright_LorriVik_g3891._g3752._g2495;
                if (genericConstraintsList != null)
                {
                    foreach (string eachGeneric in genericConstraintsList)
                    {
                        if (_g2622._g2650(name, eachGeneric))
                        {
                            reason = Copyright_LorriVik_g4236.SameNameFieldAsClassGenericTypeParameter;
                            return;
                        }
                    }
                }
                if (_g2600._g2604(name, '@') && _g1068._g1073(Copyright_LorriVik_g3891._g3752._g2519))
                {
                    reason = Copyright_LorriVik_g4236.KeywordFieldNameInDesignerFile;
                    return;
                }
            }
            if (!isField)
            {
                // Locals clash with the enclosing method's name when inside a method, with other
                // locals only below class level (scope level not 0), and then with method-level
                // generic parameters (_g2485).
                bool scopeClassLevel = scopeLevel == 0;
                if (insideMethod && _g2622.Copyright_LorriVik_g2651(name, enclosingMethodName))
                {
                    reason = Copyright_LorriVik_g4236.SameNameAsEnclosingMethod;
                    return;
                }
                if (!scopeClassLevel && _g4252(name))
                {
                    reason = Copyright_LorriVik_g4236.SameNameOtherLocal;
                    return;
                }
                if (Copyright_LorriVik_g3891._g3752._g2485 != null)
                {
                    foreach (string eachGeneric in Copyright_LorriVik_g3891._g3752._g2485)
                    {
                        if (_g2622._g2650(name, eachGeneric))
                        {
                            reason = Copyright_LorriVik_g4236.SameNameLocalAsMethodGenericTypeParameter;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when a method of the current scope with this name (after prefix removal) has the _g4151
    /// flag set and the given parameter count.
    /// </summary>
    public bool _g4304(string name, int parameterCount)
    {
        foreach (_g4142 method in GetMethodsInCurrentScope(name))
        {
            if (method.Copyright_LorriVik_g4151 && method.Copyright_LorriVik_g171 == parameterCount)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The one shared instance, created when the type is initialized.
    /// </summary>
    public static readonly _g4237 _g3752 = new _g4237();
}
