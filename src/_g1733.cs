/*
 * Builds name-keyed lookup tables from the types of a reflected assembly, then uses them to
 * recognise and rewrite member references inside a single line of source text. LoadType and
 * LoadMembers are private and run only as callbacks passed to the inherited _g99 and _g101
 * walkers, and _g178 later adds extension methods to each exported type, so the tables stay empty
 * until those three entry points have run. The query methods read per-type records from the
 * inherited _g119 and sibling lookups, or from the private dictionaries. The rewrite methods
 * (_g193, _g191, _g177, _g164) take the line by ref and edit it in place. Entries are only ever
 * added, never removed, so repeated loading can leave duplicate candidates.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal partial class _g1733 : _g87
{
        /// <summary>
        /// Non-protected properties and fields, keyed by their loaded name; a name flagged by
        /// either _g807 check carries an "@" prefix. Members of the same name from different types
        /// share one list in load order, and _g193 and _g161 stop at the first candidate that
        /// matches, so load order decides ties.
        /// </summary>
        private Dictionary<string, List<_g1722>> membersByName = new Dictionary<string, List<_g1722>>();
        /// <summary>
        /// Generic types that passed the enumerable check in LoadMembers, grouped by namespace as
        /// (type name, generic count) pairs. AddEnumerableType does not check for duplicates, so
        /// loading a type twice adds it twice.
        /// </summary>
        private Dictionary<string, List<Copyright_LorriVik_g530>> enumerableTypes = new Dictionary<string, List<Copyright_LorriVik_g530>>();
        /// <summary>
        /// Every event LoadType found on a class or interface whose members were not skipped, keyed
        /// by event name and scanned in order by _g164.
        /// </summary>
        private Dictionary<string, List<_g1231>> eventsByName = new Dictionary<string, List<_g1231>>();
        /// <summary>
        /// Non-protected methods, including extension methods that _g178 attaches to each exported
        /// type, keyed by the possibly "@"-prefixed name. Both _g193 and _g194 scan these lists.
        /// </summary>
        private Dictionary<string, List<_g1722>> methodsByName = new Dictionary<string, List<_g1722>>();
        /// <summary>
        /// One definition per loaded interface, grouped by namespace; it holds base interfaces,
        /// event names, methods and properties, and is passed whole to the _g346 helpers for all
        /// interface queries.
        /// </summary>
        private Dictionary<string, List<_g1817>> interfacesByNamespace = new Dictionary<string, List<_g1817>>();
        /// <summary>
        /// Namespaces and type names of classes that declare op_Equality and pass the _g561 check;
        /// LoadMethod fills both sets and _g159 and the method after it read them.
        /// </summary>
        private HashSet<string> equalityNamespaces = new HashSet<string>();
        private HashSet<string> equalityTypes = new HashSet<string>();
        /// <summary>
        /// Property name to getter parameter count, recorded only when the getter takes at least
        /// one parameter. The first type that registers a name wins, so a later type with the same
        /// property name but a different count is ignored.
        /// </summary>
        private Dictionary<string, int> indexedGetters = new Dictionary<string, int>();
        /// <summary>
        /// Property name to setter parameter count. The setter's count includes the value
        /// parameter, so only counts above 1 are stored; for example, an indexer with one index
        /// records 2.
        /// </summary>
        private Dictionary<string, int> indexedSetters = new Dictionary<string, int>();
        /// <summary>
        /// Methods that have at least one convertible parameter and no same-arity overload taking a
        /// generic parameter at a convertible position. Each entry carries whether some same-named
        /// overload differs at a convertible position; _g191 scans these.
        /// </summary>
        private Dictionary<string, List<_g1224>> overloadedMethods = new Dictionary<string, List<_g1224>>();
        /// <summary>
        /// Properties, fields and value-returning methods whose type is a value type, a primitive
        /// or System.String, keyed by name; _g162 uses them to decide whether a reference yields
        /// such a value.
        /// </summary>
        private Dictionary<string, List<ValueMember>> valueMembers = new Dictionary<string, List<ValueMember>>();

        public _g1733(string assemblyPath) : base(assemblyPath)
        {
        }
        /// <summary>
        /// The base constructor reports through loaded whether it succeeded; this class adds no
        /// state of its own beyond the initialised tables.
        /// </summary>
        public _g1733(string assemblyPath, bool option, out bool loaded) : base(assemblyPath, option, out loaded)
        {
        }
        /// <summary>
        /// LoadType is private and referenced nowhere else, so this call is the only route by which
        /// the per-type tables (namespaces, events, nested types, delegates) get filled.
        /// </summary>
        public void _g99()
        {
            _g99(new _g98(LoadType));
        }
        /// <summary>
        /// LoadMembers becomes the callback for the inherited member walker. The two lookups are
        /// handed straight to the base overload, and LoadMembers itself does not read them.
        /// </summary>
        public void _g101(Dictionary<string, List<_g527>> firstLookup, Dictionary<string, List<_g527>> secondLookup)
        {
            _g101(new Copyright_LorriVik_g100(LoadMembers), firstLookup, secondLookup);
        }
        /// <summary>
        /// Returns the nested public type names that LoadType stored for a class, resolved with
        /// _g119. The out list is the stored List object itself, so a caller that changes it
        /// changes the record. The method returns false with null when the type is unknown.
        /// </summary>
        public bool _g184(string typeName, int genericCount, out List<string> nestedTypes)
        {
            _g208 typeInfo = _g119(typeName, genericCount);
            if (typeInfo != null)
            {
                nestedTypes = typeInfo._g212;
                return true;
            }
            nestedTypes = null;
            return false;
        }
        /// <summary>
        /// Hands back the stored list of static-entry records (_g211) for the type, filled by
        /// LoadMembers for static properties and flagged fields and by LoadMethod for flagged
        /// methods. Like the method above, it gives out the live list, not a copy.
        /// </summary>
        public bool Copyright_LorriVik_g185(string typeName, int genericCount, out List<_g1113> sharedMembers)
        {
            _g208 typeInfo = _g119(typeName, genericCount);
            if (typeInfo != null)
            {
                sharedMembers = typeInfo._g211;
                return true;
            }
            sharedMembers = null;
            return false;
        }
        /// <summary>
        /// True when the type record resolved by the sibling lookup (not _g119) has an
        /// AddOverridableMember entry for the name. Entries start with a count of 1 and only grow,
        /// so any recorded name yields true; only unsealed classes ever get entries.
        /// </summary>
        public bool Copyright_LorriVik_g165(string typeName, string memberName, int genericCount)
        {
            _g208 typeInfo = Copyright_LorriVik_g120(typeName, genericCount);
            if (typeInfo != null && typeInfo._g217.ContainsKey(memberName) && typeInfo._g217[memberName]._g219 > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the handler details that AddEventDetails kept for this event. Only the first
        /// registration of an event name per type is stored, so a later duplicate never replaces
        /// it. The result is null when the type or event is unknown.
        /// </summary>
        public _g208._g223 _g166(string typeName, string eventName, int genericCount)
        {
            _g208 typeInfo = Copyright_LorriVik_g120(typeName, genericCount);
            if (typeInfo != null && typeInfo._g222.ContainsKey(eventName))
            {
                return typeInfo._g222[eventName];
            }
            return null;
        }
        /// <summary>
        /// Collects the overridable-member names whose _g54 and _g221 flags are both clear. A null
        /// result means the type is unknown, while an empty set means the type is known but every
        /// recorded member has one of those flags set.
        /// </summary>
        public HashSet<string> _g167(string typeName, int genericCount)
        {
            _g208 typeInfo = Copyright_LorriVik_g120(typeName, genericCount);
            if (typeInfo != null)
            {
                HashSet<string> names = new HashSet<string>();
                foreach (string name in typeInfo._g217.Keys)
                {
                    if (!typeInfo._g217[name]._g54 && !typeInfo._g217[name]._g221)
                    {
                        names.Add(name);
                    }
                }
                return names;
            }
            return null;
        }
        /// <summary>
        /// Same filtering as the method above, but the type is resolved through _g119 rather than
        /// the sibling lookup, so the two can answer differently for the same name.
        /// </summary>
        public HashSet<string> _g168(string typeName, int genericCount)
        {
            _g208 typeInfo = _g119(typeName, genericCount);
            if (typeInfo != null)
            {
                HashSet<string> names = new HashSet<string>();
                foreach (string name in typeInfo._g217.Keys)
                {
                    if (!typeInfo._g217[name]._g54 && !typeInfo._g217[name]._g221)
                    {
                        names.Add(name);
                    }
                }
                return names;
            }
            return null;
        }
        /// <summary>
        /// Tests whether the line calls a method named name that matches one of the loaded
        /// candidates. The search starts at index 0, so only the first occurrence of the name is
        /// used as the position. The out values from the matcher are thrown away, and result is
        /// never assigned.
        /// </summary>
        public bool _g194(string line, string context, ref string result, string name)
        {
            List<_g1722> candidates;
            if (methodsByName.TryGetValue(name, out candidates))
            {
                string text = line;
                int position = Copyright_LorriVik_g1155._g1191(text, name, 0, false, true);
                int start, end;
                string qualifier, arguments;
                foreach (_g1722 method in candidates)
                {
                    // The matcher mode depends on _g93: Secondary when it is set, Primary
                    // otherwise. Every matcher call in this class makes the same choice.
                    if (_g842._g843(text, method._g72, position, _g1549.Global, method.Copyright_LorriVik_g75, method._g73, method._g84, "", out qualifier, out arguments, context, out start, out end, method.Copyright_LorriVik_g80, false, _g93 ? _g841.Secondary : _g841.Primary))
                    {
                        // The first candidate that matches ends the search even when this
                        // expression is false, so later candidates are never tried. With _g79 set,
                        // the answer is true only for a return type of exactly
                        // System.Threading.Tasks.Task whose _g1728 has an empty _g1454; with _g79
                        // clear, any match counts.
                        return method._g79 ? method._g74 == "System.Threading.Tasks.Task" && method._g1728 != null && method._g1728._g1454.Length == 0 : true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Rewrites calls to indexed accessors into indexer syntax. Getters are rewritten at every
        /// occurrence, but setters only at the first, and only when the call closes the line. The
        /// counts checked come from indexedGetters and indexedSetters, which LoadMembers fills.
        /// </summary>
        public void _g177(ref string line)
        {
            foreach (string name in indexedGetters.Keys)
            {
                int position = -1;
                // Each new search begins one past the last hit. Removing "get_" shortens the line
                // by 4, but the next search still starts before any text that has not been
                // examined.
                while ((position = Copyright_LorriVik_g1155._g1191(line, ".get_" + name, position + 1, false, true)) > -1)
                {
                    // If the _g21 flag is raised, the method returns at once and leaves any
                    // rewrites already made in place.
                    if (App._g21)
                    {
                        return;
                    }
                    // Example: with indexedGetters["Item"] = 1, "x = a.get_Item(i)" gives the
                    // argument text "i", which splits into one part. The count matches, so the 4
                    // characters after the dot are dropped, giving "x = a.Item(i)".
                    int argumentCount = indexedGetters[name];
                    int openIndex = Copyright_LorriVik_g1155._g1191(line, '(', position);
                    if (openIndex > -1)
                    {
                        string arguments = _g233._g234(line, openIndex, _g231.Round);
                        // An empty argument list is never rewritten, so a parameterless
                        // ".get_Name()" stays as it is even though the name is registered.
                        if (arguments.Length > 0 && Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(arguments, ',').Length == argumentCount)
                        {
                            line = line.Remove(position + 1, 4);
                        }
                    }
                }
            }
            // Unlike the getter loop, this loop looks only at the first ".set_" occurrence per
            // name.
            foreach (string name in indexedSetters.Keys)
            {
                int position = Copyright_LorriVik_g1155._g1191(line, ".set_" + name, 0, false, true);
                if (position > -1)
                {
                    int openIndex = Copyright_LorriVik_g1155._g1191(line, '(', position);
                    if (openIndex > -1)
                    {
                        int closeIndex = _g233._g238(line, openIndex, _g231.Round);
                        // The setter call must end the line, because the rewrite turns its last
                        // argument into the right side of an assignment.
                        if (closeIndex == line.Length - 1)
                        {
                            // The recorded count includes the value, so a one-index setter needs
                            // exactly two arguments.
                            int argumentCount = indexedSetters[name];
                            string arguments = _g233._g234(line, openIndex, closeIndex);
                            if (arguments.Length > 0)
                            {
                                string[] parts = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(arguments, ',');
                                if (parts.Length == argumentCount)
                                {
                                    // Builds the index list from every part except the last.
                                    // Example: "a.set_Item(i, v)" with a count of 2 gives indexes
                                    // "(i)" and value "v".
                                    string indexes = "(";
                                    for (int i = 0; i < parts.Length - 1; i++)
                                    {
                                        if (i > 0)
                                        {
                                            indexes += ", ";
                                        }
                                        indexes += parts[i].Trim();
                                    }
                                    indexes += ")";
                                    string value = parts[parts.Length - 1].Trim();
                                    // The parenthesised argument group, which is arguments.Length
                                    // + 2 characters long, is replaced first. Example: "(i, v)"
                                    // becomes "(i) = v", and the line reads "a.set_Item(i) = v".
                                    // Because this text lies after position, removing "set_" next
                                    // does not invalidate openIndex; in the other order, openIndex
                                    // would point 4 characters too far.
                                    Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, openIndex, arguments.Length + 2, indexes + " = " + value);
                                    line = line.Remove(position + 1, 4);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counts how many times a name is seen for a type, across both method overloads and
        /// properties. The flags come from the first sighting only, and later sightings just
        /// increment the count. When _g119 knows no record for the type, nothing is stored.
        /// </summary>
        private void AddOverridableMember(string typeName, string memberName, bool isFinal, int genericCount, bool isStatic, bool isProperty)
        {
            _g208 typeInfo = _g119(typeName, genericCount);
            if (typeInfo != null)
            {
                if (!typeInfo._g217.ContainsKey(memberName))
                {
                    typeInfo._g217.Add(memberName, new _g208._g218(1, isFinal, isStatic, isProperty));
                }
                else
                {
                    typeInfo._g217[memberName]._g219++;
                }
            }
        }
        /// <summary>
        /// Keeps the first handler description per event name for the type; duplicates and unknown
        /// types are silently ignored.
        /// </summary>
        private void AddEventDetails(string typeName, int genericCount, string eventName, string handlerType, string handlerArguments)
        {
            _g208 typeInfo = _g119(typeName, genericCount);
            if (typeInfo != null && !typeInfo._g222.ContainsKey(eventName))
            {
                typeInfo._g222.Add(eventName, new _g208._g223(handlerType, handlerArguments));
            }
        }
        /// <summary>
        /// Converts reflected parameters into _g1792 items, plus two lists kept index-aligned with
        /// them: whether each parameter is convertible, and a type key for it. For a null array
        /// every out value is null or false and the result is null, so callers must check for that
        /// before indexing.
        /// </summary>
        private List<_g1792> BuildParameters(System.Reflection.ParameterInfo[] parameters, Type[] methodGenericArguments, Type[] typeGenericArguments, out int requiredCount, out List<bool> convertibleFlags, out List<string> parameterTypes, out bool hasConvertible, out bool hasParamArray)
        {
            requiredCount = 0;
            if (parameters == null)
            {
                convertibleFlags = null;
                parameterTypes = null;
                hasConvertible = false;
                hasParamArray = false;
                return null;
            }
            convertibleFlags = new List<bool>();
            parameterTypes = new List<string>();
            hasConvertible = false;
            hasParamArray = false;
            List<_g1792> result = new List<_g1792>();
            foreach (System.Reflection.ParameterInfo parameter in parameters)
            {
                // A params parameter is not optional, so it is counted here first and taken back
                // off further down.
                if (!parameter.IsOptional)
                {
                    requiredCount = requiredCount + 1;
                }
                string typeName, genericSuffix, arraySuffix;
                _g537._g563(parameter.ParameterType, out typeName, out genericSuffix, out arraySuffix);
                int methodPosition, typePosition, methodElementPosition, typeElementPosition;
                // Works out where the parameter's type sits among the method's and the declaring
                // type's generic arguments, either as the type itself or as its element type; -1
                // marks a position that does not apply.
                _g756._g761(parameter, typeName, genericSuffix, arraySuffix, methodGenericArguments, typeGenericArguments, out methodPosition, out typePosition, out methodElementPosition, out typeElementPosition);
                Copyright_LorriVik_g750 position = new Copyright_LorriVik_g750(methodPosition, typePosition, methodElementPosition, typeElementPosition);
                bool isOut, isByRef;
                _g537.Copyright_LorriVik_g585(parameter, out isByRef, out isOut);
                bool isOptional;
                string defaultValue;
                if (parameter.IsOptional)
                {
                    isOptional = true;
                    defaultValue = _g537._g567(parameter);
                }
                else
                {
                    isOptional = false;
                    defaultValue = "";
                }
                bool isParamArray;
                if (_g537._g549(parameter))
                {
                    isParamArray = true;
                    hasParamArray = true;
                    // Undoes the earlier count for the params parameter. Example: (int a, int b =
                    // 0, params object[] c) counts a, skips b, and counts then uncounts c, giving
                    // a required count of 1.
                    requiredCount = requiredCount - 1;
                }
                else
                {
                    isParamArray = false;
                }
                _g1792 item = new _g1792(parameter.Name, _g1823._g1839(typeName), _g756._g771(genericSuffix), Copyright_LorriVik_g1315._g1363(arraySuffix), isOptional, defaultValue, isByRef, position, isParamArray);
                bool isConvertible = item._g1803;
                string typeKey;
                // Only convertible parameters get a real key (type name plus array suffix).
                // Non-convertible ones get "", so LoadMethod's key comparison means something only
                // at convertible positions.
                if (isConvertible)
                {
                    typeKey = typeName + arraySuffix;
                    hasConvertible = true;
                }
                else
                {
                    typeKey = "";
                }
                convertibleFlags.Add(isConvertible);
                parameterTypes.Add(typeKey);
                result.Add(item);
            }
            return result;
        }
        /// <summary>
        /// Finds the interface definition by name and arity among the interfaces loaded by
        /// LoadMembers, and returns its _g1820 dictionary, or null when no interface matches.
        /// </summary>
        public Dictionary<string, _g1804> _g174(string typeName, int genericCount)
        {
            _g1817 definition = _g346._g394(typeName, genericCount, interfacesByNamespace);
            if (definition != null)
            {
                return definition.Copyright_LorriVik_g1820;
            }
            return null;
        }
        /// <summary>
        /// Forwards to _g346 with a leading false and this loader's interface table; every out
        /// value comes from that helper.
        /// </summary>
        public bool Copyright_LorriVik_g175(string typeName, string memberName, int genericCount, string signature, int argumentCount, List<string> argumentTypes, string context, out string returnType, out string interfaceName, out List<string> parameterTypes, out string genericSuffix, bool isProperty)
        {
            return _g346.Copyright_LorriVik_g175(false, typeName, memberName, genericCount, signature, argumentCount, argumentTypes, context, out returnType, out interfaceName, out parameterTypes, out genericSuffix, isProperty, interfacesByNamespace);
        }
        /// <summary>
        /// Same forwarding pattern as the method above, with the same leading false and the same
        /// interface table.
        /// </summary>
        public bool _g176(string typeName, string memberName, int genericCount, out string interfaceName, bool isProperty)
        {
            return _g346._g176(false, typeName, memberName, genericCount, out interfaceName, isProperty, interfacesByNamespace);
        }
        /// <summary>
        /// Rewrites a reference to a loaded method, field or property at the given position.
        /// Methods are tried first, then fields and properties. The first candidate that matches
        /// and rewrites returns true; false means no candidate matched, although the line may
        /// already have been edited along the way.
        /// </summary>
        public bool _g193(ref string line, string context, bool option, _g1882 state, string name, int position)
        {
            List<_g1722> candidates;
            if (methodsByName.TryGetValue(name, out candidates))
            {
                foreach (_g1722 method in candidates)
                {
                    // This edit runs for every non-property candidate before any match test. The
                    // line can therefore change even when no candidate matches; only a
                    // name-flagged member called "Count" is exempt.
                    if (method._g76 != _g1548.Properties)
                    {
                        if (!method._g84 || !(method._g72 == "Count"))
                        {
                            _g1738._g1773(ref line, method._g72, method.Copyright_LorriVik_g75, method._g73, _g1549.Global);
                        }
                    }
                    if (method._g79)
                    {
                        int start, end;
                        string qualifier, arguments;
                        if (_g842._g843(line, method._g72, position, _g1549.Global, method.Copyright_LorriVik_g75, method._g73, method._g84, "", out qualifier, out arguments, context, out start, out end, method.Copyright_LorriVik_g80, option, _g93 ? _g841.Secondary : _g841.Primary))
                        {
                            // When the matcher found no argument text but the method takes
                            // parameters (_g81 > 0), the argument text is recovered from the line
                            // between position and end using _g83.
                            if (method._g79 && arguments.Length == 0 && method._g81 > 0)
                            {
                                arguments = _g756._g759(line, position, end, method._g83);
                            }
                            // The candidate's _g1728 does the actual rewrite. start and end are
                            // passed by ref so it can adjust them as it edits.
                            method._g1728._g2136(ref line, qualifier, ref start, ref end, arguments, state, context);
                            return true;
                        }
                    }
                }
            }
            if (membersByName.TryGetValue(name, out candidates))
            {
                foreach (_g1722 member in candidates)
                {
                    // Only members whose _g1728 has _g104 set get an empty "()" inserted. Members
                    // with a preceding type that passes the _g842 check keep the line untouched.
                    if (member._g1727 && member._g1728._g104)
                    {
                        string precedingType;
                        if (_g786._g793(line, position))
                        {
                            precedingType = Copyright_LorriVik_g1315._g1373(line, position);
                        }
                        else
                        {
                            precedingType = "";
                        }
                        if (precedingType.Length == 0 || !_g842._g848(_g1549.Global, member._g73, member._g84, "", member.Copyright_LorriVik_g75, precedingType, state._g1903, _g93 ? _g841.Secondary : _g841.Primary, ""))
                        {
                            int afterName = position + member._g72.Length;
                            // Acts only when "(" directly follows the member name. IndexOf
                            // therefore finds that same character, and closeIndex is its matching
                            // ")".
                            if (afterName < line.Length && line[afterName] == '(')
                            {
                                int openIndex = line.IndexOf('(', afterName);
                                int closeIndex = _g233._g238(line, openIndex, _g231.Round);
                                if (closeIndex > -1)
                                {
                                    // Example: "x = o.Data(3)" becomes "x = o.Data()(3)". If
                                    // another "(" group already follows, as in "o.Data(3)(1)",
                                    // nothing is inserted.
                                    if (closeIndex == line.Length - 1 || Copyright_LorriVik_g1155._g1207(line, closeIndex + 1) != '(')
                                    {
                                        // The insertion is skipped whenever the search helper
                                        // finds "Property" anywhere in the line.
                                        if (Copyright_LorriVik_g1155._g1192(line, "Property", 0, false, true) == -1)
                                        {
                                            line = line.Insert(afterName, "()");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    int memberStart, memberEnd;
                    string memberQualifier;
                    // After any "()" insertion, the field or property is matched again (without
                    // argument text) and rewritten by its own _g1728.
                    if (_g842._g844(line, member._g72, position, _g1549.Global, member.Copyright_LorriVik_g75, member._g73, member._g84, "", out memberQualifier, context, out memberStart, out memberEnd, option, _g93 ? _g841.Secondary : _g841.Primary))
                    {
                        member._g1728._g2136(ref line, memberQualifier, ref memberStart, ref memberEnd, "", state, context);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first member named name whose declaring type passes the _g1378 comparison
        /// against typeName. The out value is null whenever the result is false.
        /// </summary>
        public bool _g161(string name, string typeName, out _g1722 member)
        {
            member = null;
            List<_g1722> candidates;
            if (membersByName.TryGetValue(name, out candidates))
            {
                foreach (_g1722 candidate in candidates)
                {
                    if (_g1378.Copyright_LorriVik_g1430(typeName, candidate._g73))
                    {
                        member = candidate;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Decides whether the reference at position names a member that yields a value type, a
        /// primitive or a string. A method only needs to match. A field or property must also run
        /// to the end of the line, so in "x = o.Count + 1" the property does not count but in "x =
        /// o.Count" it does.
        /// </summary>
        public bool _g162(string line, string context, string name, int position)
        {
            List<ValueMember> candidates;
            if (valueMembers.TryGetValue(name, out candidates))
            {
                foreach (ValueMember member in candidates)
                {
                    int start, end;
                    string qualifier, arguments;
                    if (member.IsMethod)
                    {
                        if (_g842._g843(line, member.Name, position, _g1549.Global, member.IsStatic, member.TypeName, member.IsGeneric, "", out qualifier, out arguments, context, out start, out end, member.Signature, false, _g93 ? _g841.Secondary : _g841.Primary))
                        {
                            return true;
                        }
                        // A method candidate that fails the match moves on to the next candidate;
                        // it never falls through to the field test below.
                        continue;
                    }
                    if (_g842._g844(line, member.Name, position, _g1549.Global, member.IsStatic, member.TypeName, member.IsGeneric, "", out qualifier, context, out start, out end, false, _g93 ? _g841.Secondary : _g841.Primary) && end == line.Length)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool _g172(string typeName, int genericCount)
        {
            return _g346.Copyright_LorriVik_g395(typeName, genericCount, interfacesByNamespace);
        }
        public bool _g173(string typeName, int genericCount)
        {
            return _g346._g396(typeName, genericCount, interfacesByNamespace);
        }
        /// <summary>
        /// Callback for each type. It registers the namespace (unless _g93 is set) and records
        /// enums, non-primitive value types, and classes or interfaces whose members are not
        /// skipped. The delegate check at the end runs for every kind, including enums and skipped
        /// types.
        /// </summary>
        private void LoadType(Type type, string namespaceName, string typeName, int genericCount, bool skipMembers)
        {
            if (!_g93)
            {
                _g627._g633(namespaceName);
            }
            if (type.IsEnum)
            {
                _g137(typeName, namespaceName);
            }
            else
            {
                if (type.IsValueType && !type.IsPrimitive)
                {
                    _g132(typeName, namespaceName);
                    _g124(type, namespaceName, typeName);
                }
                else
                {
                    if (type.IsInterface || type.IsClass)
                    {
                        // With skipMembers set, a class or interface contributes no nested types,
                        // events or _g131 record.
                        if (!skipMembers)
                        {
                            _g131(typeName, namespaceName);
                            _g124(type, namespaceName, typeName);
                            if (type.IsClass)
                            {
                                _g152._g154(this, type, typeName, genericCount);
                                Type[] nestedTypes = type.GetNestedTypes(System.Reflection.BindingFlags.Public);
                                if (nestedTypes != null)
                                {
                                    _g208 typeInfo;
                                    // Generic classes are looked up under their arity and
                                    // non-generic ones under 0. This relies on _g119 already
                                    // holding a record for the class.
                                    if (type.IsGenericType)
                                    {
                                        typeInfo = _g119(typeName, genericCount);
                                    }
                                    else
                                    {
                                        typeInfo = _g119(typeName, 0);
                                    }
                                    foreach (Type nestedType in nestedTypes)
                                    {
                                        typeInfo._g212.Add(nestedType.Name);
                                    }
                                }
                            }
                            System.Reflection.EventInfo[] events = type.GetEvents();
                            if (events != null && events.Length > 0)
                            {
                                foreach (System.Reflection.EventInfo eventInfo in events)
                                {
                                    string handlerTypeName, handlerGenerics, handlerArray;
                                    _g537._g563(eventInfo.EventHandlerType, out handlerTypeName, out handlerGenerics, out handlerArray);
                                    bool returnsValue = false;
                                    int parameterCount = 0;
                                    int requiredCount = 0;
                                    // The handler's parameter counts and return flag are read from
                                    // its Invoke method only when the handler type passes _g561;
                                    // otherwise they stay at zero and false.
                                    if (_g537._g561(eventInfo.EventHandlerType, namespaceName))
                                    {
                                        System.Reflection.MethodInfo invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
                                        if (invoke != (System.Reflection.MethodInfo)null)
                                        {
                                            System.Reflection.ParameterInfo[] parameters = invoke.GetParameters();
                                            parameterCount = parameters != null ? parameters.Length : 0;
                                            if (parameters != null)
                                            {
                                                foreach (System.Reflection.ParameterInfo parameter in parameters)
                                                {
                                                    if (!parameter.IsOptional)
                                                    {
                                                        requiredCount++;
                                                    }
                                                }
                                            }
                                            // The return is judged by the simple type name, so
                                            // only a return type named "Void" counts as returning
                                            // nothing.
                                            returnsValue = invoke.ReturnType.Name != "Void";
                                        }
                                    }
                                    // One event record is shared by three tables: the namespace
                                    // registry (_g112), eventsByName, and the per-type details via
                                    // AddEventDetails.
                                    _g1231 eventItem = new _g1231(eventInfo.Name, typeName, handlerTypeName, handlerGenerics, new Copyright_LorriVik_g80(returnsValue, false, false, parameterCount > 0, parameterCount, requiredCount, false, false));
                                    _g112(namespaceName, eventItem);
                                    _g259.Copyright_LorriVik_g260<_g1231>(eventsByName, eventItem, eventInfo.Name);
                                    AddEventDetails(typeName, genericCount, eventInfo.Name, eventItem._g1232, eventItem._g1233);
                                }
                            }
                        }
                    }
                }
            }
            // For types that pass the _g561 check, an entry is built from Invoke. It holds whether
            // Invoke returns a value, the parameter and required counts, and a text signature.
            if (_g537._g561(type, namespaceName))
            {
                string signature = "";
                bool delegateReturnsValue = false;
                int delegateParameterCount = 0;
                int delegateRequiredCount = 0;
                System.Reflection.MethodInfo delegateInvoke = type.GetMethod("Invoke");
                if (delegateInvoke != (System.Reflection.MethodInfo)null)
                {
                    System.Reflection.ParameterInfo[] delegateParameters = delegateInvoke.GetParameters();
                    delegateParameterCount = delegateParameters != null ? delegateParameters.Length : 0;
                    if (delegateParameters != null)
                    {
                        // The flag is false until the first declaration has been appended, and a
                        // ", " separator is added only after that.
                        bool first = false;
                        foreach (System.Reflection.ParameterInfo delegateParameter in delegateParameters)
                        {
                            if (!delegateParameter.IsOptional)
                            {
                                delegateRequiredCount++;
                            }
                            string parameterTypeName, parameterGenerics, parameterArray;
                            _g537._g563(delegateParameter.ParameterType, out parameterTypeName, out parameterGenerics, out parameterArray);
                            // Example: Invoke(x, y) with parameter types A and B gives "ByVal x As
                            // A, ByVal y As B". The generic-list and array text from the two
                            // formatting helpers is appended to each type.
                            string declaration = "ByVal " + delegateParameter.Name + " As " + parameterTypeName + _g756._g771(parameterGenerics) + Copyright_LorriVik_g1315._g1363(parameterArray);
                            if (first)
                            {
                                signature = signature + ", " + declaration;
                            }
                            else
                            {
                                signature += declaration;
                                first = true;
                            }
                        }
                    }
                    delegateReturnsValue = delegateInvoke.ReturnType.Name != "Void";
                }
                _g102(namespaceName, new _g1729(typeName, delegateReturnsValue, signature, genericCount, delegateParameterCount, delegateRequiredCount));
            }
        }
        /// <summary>
        /// Member callback for each type. Methods go one by one through LoadMethod, then properties
        /// and fields go into the lookup tables. For an interface, unless skipInterface is set, a
        /// definition describing it is also built and stored in interfacesByNamespace.
        /// </summary>
        private void LoadMembers(Type type, _g208 typeInfo, string namespaceName, string typeName, Type[] genericArguments, int genericCount, _g88 kind, Dictionary<string, List<_g527>> firstLookup, Dictionary<string, List<_g527>> secondLookup, bool skipInterface, bool skipItemProperty)
        {
            if (type.IsGenericType)
            {
                // When _g93 is set, IEnumerable`1 itself is kept out of the enumerable list; every
                // other generic type is added if it passes the check.
                if (!_g93 || !(type.FullName == "System.Collections.Generic.IEnumerable`1"))
                {
                    if (_g537.Copyright_LorriVik_g170(type))
                    {
                        AddEnumerableType(typeName, namespaceName, genericCount);
                    }
                }
            }
            System.Reflection.MethodInfo[] methods = type.GetMethods(_g537._g572);
            for (int methodIndex = 0; methodIndex < methods.Length; methodIndex++)
            {
                // The whole method array and the index are passed so that LoadMethod can compare
                // each method with its same-named overloads.
                LoadMethod(type, false, methods, methodIndex, methods[methodIndex], typeName, namespaceName, genericCount, typeInfo, kind, genericArguments);
            }
            bool hasItemOf = _g537._g582(typeName);
            System.Reflection.PropertyInfo[] properties = type.GetProperties(_g537._g572);
            for (int propertyIndex = 0; propertyIndex < properties.Length; propertyIndex++)
            {
                // Skips Item when skipItemProperty is set, ItemOf when _g582 accepts the type
                // name, and, unless _g93 is set, any name rejected by _g564.
                if (!skipItemProperty || !(properties[propertyIndex].Name == "Item"))
                {
                    if (!hasItemOf || !(properties[propertyIndex].Name == "ItemOf"))
                    {
                        if (_g93 || !_g537._g564(properties[propertyIndex].Name))
                        {
                            string propertyName;
                            // Names flagged by either _g807 check get an "@" prefix, and that
                            // prefixed form is the key in every table. The same rule is applied to
                            // fields and methods.
                            if (_g807._g819(properties[propertyIndex].Name) || _g807.Copyright_LorriVik_g820(properties[propertyIndex].Name))
                            {
                                propertyName = "@" + properties[propertyIndex].Name;
                            }
                            else
                            {
                                propertyName = properties[propertyIndex].Name;
                            }
                            bool isStatic = false;
                            bool isProtected = false;
                            bool hasGetter = false;
                            bool isAbstract = false;
                            bool isFinal = false;
                            bool isInherited = false;
                            if (properties[propertyIndex].CanRead)
                            {
                                System.Reflection.MethodInfo getter = properties[propertyIndex].GetGetMethod(true);
                                if (getter == (System.Reflection.MethodInfo)null || _g537._g577(getter))
                                {
                                    // A readable property whose getter is unavailable or excluded
                                    // by _g577 is dropped entirely, setter included.
                                    continue;
                                }
                                isProtected = getter.IsFamily;
                                isStatic = getter.IsStatic;
                                isAbstract = getter.IsAbstract;
                                isFinal = getter.IsFinal;
                                isInherited = getter.DeclaringType.FullName != typeName;
                                hasGetter = true;
                                // Indexers are recorded only when neither _g93 nor _g97 is set.
                                // _g177 depends on this table.
                                if (!_g93 && !_g97)
                                {
                                    System.Reflection.ParameterInfo[] getterParameters = getter.GetParameters();
                                    if (getterParameters != null && getterParameters.Length > 0 && !indexedGetters.ContainsKey(propertyName))
                                    {
                                        indexedGetters.Add(propertyName, getterParameters.Length);
                                    }
                                }
                            }
                            if (properties[propertyIndex].CanWrite)
                            {
                                // When _g93 is clear, a present setter overwrites the flags taken
                                // from the getter. When _g93 is set and a getter exists, the
                                // setter is not examined at all.
                                if (!hasGetter || !_g93)
                                {
                                    System.Reflection.MethodInfo setter = properties[propertyIndex].GetSetMethod(true);
                                    if (setter == (System.Reflection.MethodInfo)null || _g537._g577(setter))
                                    {
                                        continue;
                                    }
                                    isProtected = setter.IsFamily;
                                    isStatic = setter.IsStatic;
                                    isAbstract = setter.IsAbstract;
                                    isFinal = setter.IsFinal;
                                    isInherited = setter.DeclaringType.FullName != typeName;
                                    if (!_g93 && !_g97)
                                    {
                                        System.Reflection.ParameterInfo[] setterParameters = setter.GetParameters();
                                        if (setterParameters != null && setterParameters.Length > 1 && !indexedSetters.ContainsKey(propertyName))
                                        {
                                            indexedSetters.Add(propertyName, setterParameters.Length);
                                        }
                                    }
                                }
                            }
                            // Only unsealed classes record overridable members, so interfaces,
                            // structs and sealed classes never appear in _g217.
                            if (type.IsClass && !type.IsSealed)
                            {
                                AddOverridableMember(typeName, propertyName, isFinal, genericCount, isStatic, true);
                            }
                            string propertyTypeName, propertyGenerics;
                            string propertyArray = "";
                            _g537._g563(properties[propertyIndex].PropertyType, out propertyTypeName, out propertyGenerics, out propertyArray);
                            if (propertyGenerics.Length > 0)
                            {
                                _g756._g766(propertyGenerics);
                            }
                            // The position is recorded only when the property's own type is a
                            // generic parameter. For example, a property of type T in a class with
                            // one type parameter gets 0; a property of type List<T> gets -1.
                            int genericPosition = properties[propertyIndex].PropertyType.IsGenericParameter ? properties[propertyIndex].PropertyType.GenericParameterPosition : -1;
                            Copyright_LorriVik_g750 propertyPosition = new Copyright_LorriVik_g750(genericPosition, -1);
                            _g1722 property = new _g1722(_g1548.Properties, propertyName, propertyTypeName, isProtected, isStatic, isFinal, isInherited, typeName, type.IsGenericType, genericCount, propertyGenerics, propertyArray, 0, 0, null, null, propertyPosition, false, properties[propertyIndex].CanRead, properties[propertyIndex].CanWrite, _g93);
                            // Protected properties are still registered per namespace here, but
                            // the non-protected branch below is the only path into the name
                            // lookups.
                            Copyright_LorriVik_g110(namespaceName, property, isAbstract);
                            if (!isProtected)
                            {
                                _g108(property);
                                if (isStatic)
                                {
                                    typeInfo._g211.Add(new _g1113(propertyName, false, true, false, false, 0, 0, false, propertyArray.Length > 0));
                                }
                                string propertyTypeText = properties[propertyIndex].PropertyType.ToString();
                                // Properties of a value type, a primitive or exactly System.String
                                // become value members; any other reference type does not.
                                if (properties[propertyIndex].PropertyType.IsValueType || properties[propertyIndex].PropertyType.IsPrimitive)
                                {
                                    _g259.Copyright_LorriVik_g260<ValueMember>(valueMembers, new ValueMember(propertyName, typeName, type.IsGenericType, isStatic, false, 0), propertyName);
                                }
                                else
                                {
                                    if (propertyTypeText == "System.String")
                                    {
                                        _g259.Copyright_LorriVik_g260<ValueMember>(valueMembers, new ValueMember(propertyName, typeName, type.IsGenericType, isStatic, false, 0), propertyName);
                                    }
                                }
                                _g259.Copyright_LorriVik_g260<_g1722>(membersByName, property, propertyName);
                            }
                        }
                    }
                }
            }
            // Interfaces are skipped for fields. Special-name fields and those rejected by _g578
            // are also skipped, as are names rejected by _g564 unless _g93 is set.
            if (!type.IsInterface)
            {
                System.Reflection.FieldInfo[] fields = type.GetFields(_g537._g572);
                for (int fieldIndex = 0; fieldIndex < fields.Length; fieldIndex++)
                {
                    if (!fields[fieldIndex].IsSpecialName && !_g537._g578(fields[fieldIndex]))
                    {
                        if (_g93 || !_g537._g564(fields[fieldIndex].Name))
                        {
                            string fieldName;
                            if (_g807._g819(fields[fieldIndex].Name) || _g807.Copyright_LorriVik_g820(fields[fieldIndex].Name))
                            {
                                fieldName = "@" + fields[fieldIndex].Name;
                            }
                            else
                            {
                                fieldName = fields[fieldIndex].Name;
                            }
                            string fieldArray = "";
                            string fieldTypeName, fieldGenerics;
                            _g537._g563(fields[fieldIndex].FieldType, out fieldTypeName, out fieldGenerics, out fieldArray);
                            bool fieldIsProtected = fields[fieldIndex].IsFamily;
                            if (fieldGenerics.Length > 0)
                            {
                                _g756._g766(fieldGenerics);
                            }
                            int fieldGenericPosition = fields[fieldIndex].FieldType.IsGenericParameter ? fields[fieldIndex].FieldType.GenericParameterPosition : -1;
                            Copyright_LorriVik_g750 fieldPosition = new Copyright_LorriVik_g750(fieldGenericPosition, -1);
                            // Fields are built with the final and inherited flags false, and with
                            // both accessor flags false.
                            _g1722 field = new _g1722(_g1548.Fields, fieldName, fieldTypeName, fieldIsProtected, fields[fieldIndex].IsStatic, false, false, typeName, type.IsGenericType, genericCount, fieldGenerics, fieldArray, 0, 0, null, null, fieldPosition, false, false, false, _g93);
                            _g109(namespaceName, field);
                            if (!fieldIsProtected)
                            {
                                _g108(field);
                                if (field.Copyright_LorriVik_g75)
                                {
                                    typeInfo._g211.Add(new _g1113(fieldName, true, false, false, false, 0, 0, false, fieldArray.Length > 0));
                                }
                                if (fields[fieldIndex].FieldType.IsValueType || fields[fieldIndex].FieldType.IsPrimitive)
                                {
                                    _g259.Copyright_LorriVik_g260<ValueMember>(valueMembers, new ValueMember(fieldName, typeName, type.IsGenericType, fields[fieldIndex].IsStatic, false, 0), fieldName);
                                }
                                else
                                {
                                    if (fields[fieldIndex].FieldType.ToString() == "System.String")
                                    {
                                        _g259.Copyright_LorriVik_g260<ValueMember>(valueMembers, new ValueMember(fieldName, typeName, type.IsGenericType, fields[fieldIndex].IsStatic, false, 0), fieldName);
                                    }
                                }
                                _g259.Copyright_LorriVik_g260<_g1722>(membersByName, field, fieldName);
                            }
                        }
                    }
                }
            }
            // For interfaces, a separate definition is built holding bases, event names, methods
            // and properties. It sits alongside the method and property records made above.
            if (type.IsInterface && !skipInterface)
            {
                Type[] baseInterfaces = type.GetInterfaces();
                List<_g1814> bases = new List<_g1814>();
                for (int baseIndex = 0; baseIndex < baseInterfaces.Length; baseIndex++)
                {
                    string baseName, baseGenerics, baseArray;
                    _g537._g563(baseInterfaces[baseIndex], out baseName, out baseGenerics, out baseArray);
                    string baseGenericList;
                    if (baseGenerics.Length > 0)
                    {
                        baseGenericList = _g756._g773(baseGenerics);
                    }
                    else
                    {
                        baseGenericList = "";
                    }
                    string baseShortName;
                    // For generic bases, _g560 shortens the name, while the arity travels
                    // separately in baseGenericCount.
                    if (baseInterfaces[baseIndex].IsGenericType)
                    {
                        baseShortName = _g537.Copyright_LorriVik_g560(baseName);
                        _g537.Copyright_LorriVik_g560(baseInterfaces[baseIndex].Name);
                    }
                    else
                    {
                        baseShortName = baseName;
                    }
                    int baseGenericCount = _g756._g766(baseGenerics);
                    bases.Add(new _g1814(baseShortName, baseGenericList, baseGenericCount));
                }
                _g1817 definition = new _g1817(namespaceName, typeName, bases, genericCount);
                System.Reflection.EventInfo[] interfaceEvents = type.GetEvents(_g537._g572);
                for (int eventIndex = 0; eventIndex < interfaceEvents.Length; eventIndex++)
                {
                    definition._g1821(interfaceEvents[eventIndex].Name);
                }
                System.Reflection.MethodInfo[] interfaceMethods = type.GetMethods(_g537._g572);
                for (int interfaceMethodIndex = 0; interfaceMethodIndex < interfaceMethods.Length; interfaceMethodIndex++)
                {
                    if (!_g537._g577(interfaceMethods[interfaceMethodIndex]))
                    {
                        // Special-name methods are skipped except get_Item, so accessor methods do
                        // not duplicate the properties added below, but the indexer getter is kept
                        // as a method.
                        if (!interfaceMethods[interfaceMethodIndex].IsSpecialName || !(interfaceMethods[interfaceMethodIndex].Name != "get_Item"))
                        {
                            string methodName;
                            if (_g807._g819(interfaceMethods[interfaceMethodIndex].Name) || _g807.Copyright_LorriVik_g820(interfaceMethods[interfaceMethodIndex].Name))
                            {
                                methodName = "@" + interfaceMethods[interfaceMethodIndex].Name;
                            }
                            else
                            {
                                methodName = interfaceMethods[interfaceMethodIndex].Name;
                            }
                            List<string> parameterSignatures = null;
                            System.Reflection.ParameterInfo[] methodParameters = interfaceMethods[interfaceMethodIndex].GetParameters();
                            List<_g1792> parameterList = new List<_g1792>();
                            int parameterCount;
                            if (methodParameters == null)
                            {
                                parameterCount = 0;
                            }
                            else
                            {
                                Type[] methodGenerics = interfaceMethods[interfaceMethodIndex].GetGenericArguments();
                                parameterSignatures = GetParameterSignatures(methodParameters, false, genericArguments, methodGenerics);
                                parameterCount = methodParameters.Length;
                                for (int parameterIndex = 0; parameterIndex < methodParameters.Length; parameterIndex++)
                                {
                                    string parameterTypeName, parameterGenerics, parameterArray;
                                    _g537._g563(methodParameters[parameterIndex].ParameterType, out parameterTypeName, out parameterGenerics, out parameterArray);
                                    string genericList = _g756._g771(parameterGenerics);
                                    string arrayText = Copyright_LorriVik_g1315._g1363(parameterArray);
                                    int methodPosition, typePosition, methodElementPosition, typeElementPosition;
                                    _g756._g761(methodParameters[parameterIndex], parameterTypeName, parameterGenerics, parameterArray, methodGenerics, genericArguments, out methodPosition, out typePosition, out methodElementPosition, out typeElementPosition);
                                    Copyright_LorriVik_g750 parameterPosition = new Copyright_LorriVik_g750(methodPosition, typePosition, methodElementPosition, typeElementPosition);
                                    bool isParamArray = _g537._g549(methodParameters[parameterIndex]);
                                    _g1792 parameterItem = new _g1792(methodParameters[parameterIndex].Name, _g1823._g1839(parameterTypeName), genericList, arrayText, methodParameters[parameterIndex].IsOptional, methodParameters[parameterIndex].IsOptional ? _g537._g567(methodParameters[parameterIndex]) : "", methodParameters[parameterIndex].ParameterType.IsByRef, parameterPosition, isParamArray);
                                    parameterList.Add(parameterItem);
                                }
                            }
                            string returnTypeName;
                            // A generic-parameter return becomes "T" plus its position, for
                            // example "T0". Otherwise the simple name is used with the arity
                            // removed after the backtick, so "IEnumerable`1" becomes
                            // "IEnumerable`". A name that already ends in a backtick is left as it
                            // is.
                            if (interfaceMethods[interfaceMethodIndex].ReturnType.IsGenericParameter)
                            {
                                returnTypeName = "T" + interfaceMethods[interfaceMethodIndex].ReturnType.GenericParameterPosition;
                            }
                            else
                            {
                                returnTypeName = interfaceMethods[interfaceMethodIndex].ReturnType.Name;
                                int tickIndex = returnTypeName.IndexOf('`');
                                if (tickIndex > -1 && tickIndex != returnTypeName.Length - 1)
                                {
                                    returnTypeName = returnTypeName.Substring(0, tickIndex).Trim() + "`";
                                }
                            }
                            definition._g1822(methodName, parameterCount, parameterSignatures, returnTypeName, parameterList, false, false, false, "");
                        }
                    }
                }
                System.Reflection.PropertyInfo[] interfaceProperties = type.GetProperties(_g537._g572);
                for (int interfacePropertyIndex = 0; interfacePropertyIndex < interfaceProperties.Length; interfacePropertyIndex++)
                {
                    string interfacePropertyName;
                    if (_g807._g819(interfaceProperties[interfacePropertyIndex].Name) || _g807.Copyright_LorriVik_g820(interfaceProperties[interfacePropertyIndex].Name))
                    {
                        interfacePropertyName = "@" + interfaceProperties[interfacePropertyIndex].Name;
                    }
                    else
                    {
                        interfacePropertyName = interfaceProperties[interfacePropertyIndex].Name;
                    }
                    string interfacePropertyType;
                    if (interfaceProperties[interfacePropertyIndex].PropertyType.IsGenericParameter)
                    {
                        interfacePropertyType = "T" + interfaceProperties[interfacePropertyIndex].PropertyType.GenericParameterPosition;
                    }
                    else
                    {
                        interfacePropertyType = interfaceProperties[interfacePropertyIndex].PropertyType.Name;
                        int propertyTickIndex = interfacePropertyType.IndexOf('`');
                        if (propertyTickIndex > -1 && propertyTickIndex != interfacePropertyType.Length - 1)
                        {
                            interfacePropertyType = interfacePropertyType.Substring(0, propertyTickIndex).Trim() + "`";
                        }
                    }
                    // Properties are stored with a parameter count of 0, no signatures and no
                    // parameter list, with the flag true and the read and write abilities taken
                    // from reflection.
                    definition._g1822(interfacePropertyName, 0, null, interfacePropertyType, null, true, interfaceProperties[interfacePropertyIndex].CanRead, interfaceProperties[interfacePropertyIndex].CanWrite, "");
                }
                // A namespace's list is created when its first interface arrives. Adding the same
                // interface again is not checked.
                if (!interfacesByNamespace.ContainsKey(namespaceName))
                {
                    interfacesByNamespace.Add(namespaceName, new List<_g1817>());
                }
                interfacesByNamespace[namespaceName].Add(definition);
            }
        }
        /// <summary>
        /// Records one method under the given type. For extension methods the type is the extended
        /// type, not the declaring one, and the receiver parameter is dropped. It feeds
        /// methodsByName, valueMembers, the overridable and static-entry records, and, for methods
        /// with convertible parameters, overloadedMethods.
        /// </summary>
        private void LoadMethod(Type type, bool isExtension, System.Reflection.MethodInfo[] methods, int index, System.Reflection.MethodInfo method, string typeName, string namespaceName, int genericCount, _g208 typeInfo, _g88 kind, Type[] typeGenericArguments)
        {
            if (_g537._g577(method))
            {
                return;
            }
            // Names in _g569 are dropped, except GetType, which is always kept, and ToString when
            // the kind is SystemConvert.
            if (_g537._g569.Contains(method.Name))
            {
                if (kind != _g88.SystemConvert || !(method.Name == "ToString"))
                {
                    if (method.Name != "GetType")
                    {
                        return;
                    }
                }
            }
            if (!_g93 && _g537._g564(method.Name))
            {
                return;
            }
            // Special-name methods are never loaded as members. The only one used is op_Equality
            // on a class that passes _g561, which marks its namespace and type for _g159 and the
            // method after it.
            if (method.IsSpecialName)
            {
                if (type.IsClass && method.Name == "op_Equality" && _g537._g561(type, namespaceName))
                {
                    if (!equalityNamespaces.Contains(namespaceName))
                    {
                        equalityNamespaces.Add(namespaceName);
                    }
                    if (!equalityTypes.Contains(typeName))
                    {
                        equalityTypes.Add(typeName);
                    }
                }
                return;
            }
            string name;
            if (_g807._g819(method.Name) || _g807.Copyright_LorriVik_g820(method.Name))
            {
                name = "@" + method.Name;
            }
            else
            {
                name = method.Name;
            }
            // For the SystemMath kind, names listed in _g1386 are left out.
            if (kind == _g88.SystemMath && _g1378._g1386.Contains(name))
            {
                return;
            }
            bool isProtected = method.IsFamily;
            bool hasReturn = method.ReturnType != typeof(void);
            string returnTypeName, returnGenerics, returnArray;
            if (hasReturn)
            {
                _g537._g563(method.ReturnType, out returnTypeName, out returnGenerics, out returnArray);
            }
            else
            {
                returnTypeName = "";
                returnGenerics = "";
                returnArray = "";
            }
            System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            if (returnGenerics.Length > 0)
            {
                _g756._g766(returnGenerics);
            }
            Type[] methodGenericArguments;
            if (isExtension)
            {
                // A generic receiver return such as TSource is renamed to T in the name, the
                // generic text and the array text. Method generics are then passed as null, so the
                // return position is resolved against the type's generic arguments only.
                if (returnTypeName == "TSource")
                {
                    methodGenericArguments = null;
                    Copyright_LorriVik_g1155._g1187(ref returnTypeName, "TSource", "T", true, false, true);
                    Copyright_LorriVik_g1155._g1187(ref returnGenerics, "TSource", "T", true, false, true);
                    Copyright_LorriVik_g1155._g1187(ref returnArray, "TSource", "T", true, false, true);
                }
                else
                {
                    methodGenericArguments = method.GetGenericArguments();
                }
            }
            else
            {
                methodGenericArguments = method.GetGenericArguments();
            }
            Copyright_LorriVik_g750 returnPosition;
            if (hasReturn)
            {
                returnPosition = _g756._g758(typeGenericArguments, methodGenericArguments, returnTypeName, returnGenerics, returnArray);
            }
            else
            {
                returnPosition = null;
            }
            int requiredCount;
            List<bool> convertibleFlags;
            List<string> parameterTypes;
            bool hasConvertible, hasParamArray;
            List<_g1792> parameterList = BuildParameters(parameters, methodGenericArguments, typeGenericArguments, out requiredCount, out convertibleFlags, out parameterTypes, out hasConvertible, out hasParamArray);
            int parameterCount = parameterList == null ? 0 : parameterList.Count;
            bool isStatic;
            // An extension method is treated as an instance member of the extended type. Its first
            // (receiver) parameter is removed from the counts and from all three aligned lists,
            // which assumes the method has at least one parameter.
            if (isExtension)
            {
                isStatic = false;
                parameterCount--;
                requiredCount--;
                parameterList.RemoveAt(0);
                convertibleFlags.RemoveAt(0);
                parameterTypes.RemoveAt(0);
            }
            else
            {
                isStatic = method.IsStatic;
            }
            if (type.IsClass && !type.IsSealed)
            {
                AddOverridableMember(typeName, name, method.IsFinal, genericCount, isStatic, false);
            }
            _g1722 member = new _g1722(_g1548.Methods, name, returnTypeName, isProtected, isStatic, method.IsFinal, method.DeclaringType.FullName != typeName, typeName, type.IsGenericType, genericCount, returnGenerics, returnArray, parameterCount, requiredCount, GetParameterSignatures(parameters, isExtension, typeGenericArguments, methodGenericArguments), parameterList, returnPosition, hasReturn, false, false, _g93);
            // Every method, protected or not, is registered per namespace together with its
            // abstract flag. Protected ones stop here and reach no lookup table.
            _g111(namespaceName, member, method.IsAbstract);
            if (isProtected)
            {
                return;
            }
            // Only methods that return a value go to _g108, and ToString is excluded even then.
            if (hasReturn && name != "ToString")
            {
                _g108(member);
            }
            bool returnsArray;
            if (hasReturn)
            {
                returnsArray = method.ReturnType.IsArray;
                if (method.ReturnType.IsValueType || method.ReturnType.IsPrimitive)
                {
                    // The parameter count stored here excludes any extension receiver. ValueMember
                    // treats every parameter as required.
                    _g259.Copyright_LorriVik_g260<ValueMember>(valueMembers, new ValueMember(name, typeName, type.IsGenericType, isStatic, true, parameterCount), name);
                }
                else if (method.ReturnType.ToString() == "System.String")
                {
                    _g259.Copyright_LorriVik_g260<ValueMember>(valueMembers, new ValueMember(name, typeName, type.IsGenericType, isStatic, true, parameterCount), name);
                }
            }
            else
            {
                returnsArray = false;
            }
            // typeInfo is null for extension methods loaded by _g178, so they never enter the
            // static-entry list.
            if (member.Copyright_LorriVik_g75 && typeInfo != null)
            {
                typeInfo._g211.Add(new _g1113(name, false, false, hasReturn, parameterCount > 0, parameterCount, requiredCount, false, returnsArray));
            }
            _g259.Copyright_LorriVik_g260<_g1722>(methodsByName, member, name);
            if (parameterCount > 0)
            {
                try
                {
                    if (hasConvertible)
                    {
                        // System.Convert's To... methods are not tracked as overloads, even though
                        // they are still added to methodsByName above.
                        if (kind == _g88.SystemConvert && Copyright_LorriVik_g1145._g1149(name, "To"))
                        {
                            return;
                        }
                        bool differs = false;
                        bool hasGenericOverload = false;
                        // The other overload's parameter lists are built without removing the
                        // receiver, so indexes into them are shifted by one for extension methods.
                        int receiverOffset = isExtension ? 1 : 0;
                        for (int otherIndex = 0; otherIndex < methods.Length; otherIndex++)
                        {
                            if (otherIndex != index && !_g537._g577(methods[otherIndex]) && methods[otherIndex].Name == method.Name)
                            {
                                System.Reflection.ParameterInfo[] otherParameters = methods[otherIndex].GetParameters();
                                // Only overloads with the same number of parameters are compared,
                                // counting the receiver for extensions.
                                if (otherParameters.Length == parameterCount + receiverOffset)
                                {
                                    Type[] otherGenerics = methods[otherIndex].GetGenericArguments();
                                    int otherRequired;
                                    List<bool> otherFlags;
                                    List<string> otherTypes;
                                    bool otherConvertible, otherParamArray;
                                    BuildParameters(otherParameters, typeGenericArguments, otherGenerics, out otherRequired, out otherFlags, out otherTypes, out otherConvertible, out otherParamArray);
                                    for (int parameterIndex = 0; parameterIndex < parameterCount; parameterIndex++)
                                    {
                                        if (convertibleFlags[parameterIndex])
                                        {
                                            // If any same-arity overload takes a generic parameter
                                            // at a convertible position, the method is not
                                            // recorded as an overload at all.
                                            if (otherParameters[parameterIndex + receiverOffset].ParameterType.IsGenericParameter)
                                            {
                                                hasGenericOverload = true;
                                                break;
                                            }
                                            // Type keys are compared position by position. An
                                            // overload whose parameter there is not convertible
                                            // has the key "", so it always counts as different.
                                            if (parameterTypes[parameterIndex] != otherTypes[parameterIndex + receiverOffset])
                                            {
                                                differs = true;
                                                _g2137 conversion = parameterList[parameterIndex].Copyright_LorriVik_g1800();
                                                // When this parameter's conversion has _g2139 set,
                                                // the other overload's type is added to the
                                                // parameter's _g1799 list, provided _g1378 resolves
                                                // it and _g1394 accepts it. This gives the
                                                // conversion a set of alternative targets.
                                                if (conversion != null && conversion._g2139)
                                                {
                                                    Copyright_LorriVik_g1375 targetType = _g1378._g1419(otherTypes[parameterIndex + receiverOffset]);
                                                    if (_g1378._g1394(targetType))
                                                    {
                                                        parameterList[parameterIndex]._g1799.Add(targetType);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (hasGenericOverload)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (!hasGenericOverload)
                        {
                            _g1224 overload = new _g1224(name, namespaceName, typeName, type.IsGenericType, hasReturn, isStatic, returnsArray, parameterCount, requiredCount, parameterList, differs, hasParamArray);
                            _g259.Copyright_LorriVik_g260<_g1224>(overloadedMethods, overload, name);
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Attaches extension methods to the exported types of the loaded assembly. For each type,
        /// each loader in _g152._g153 that passes _g179 is checked; the first extended-type key of
        /// that loader that applies to the type has its methods loaded through LoadMethod. Raising
        /// _g14 or _g21 ends the whole scan.
        /// </summary>
        public void _g178()
        {
            if (_g91 == (System.Reflection.Assembly)null)
            {
                return;
            }
            if (App._g21)
            {
                return;
            }
            Type[] types = _g91.GetExportedTypes();
            for (int typeIndex = 0; typeIndex < types.Length; typeIndex++)
            {
                if (App._g14)
                {
                    break;
                }
                if (App._g21)
                {
                    break;
                }
                // Types rejected by _g547, and those for which no type name is produced, are
                // skipped.
                if (!_g537._g547(types[typeIndex]))
                {
                    string namespaceName, typeName;
                    _g537.Copyright_LorriVik_g580(types[typeIndex], out namespaceName, out typeName);
                    if (typeName.Length != 0)
                    {
                        Type[] genericArguments;
                        int genericCount;
                        if (types[typeIndex].IsGenericType)
                        {
                            genericArguments = types[typeIndex].GetGenericArguments();
                            genericCount = genericArguments.Length;
                        }
                        else
                        {
                            genericArguments = null;
                            genericCount = 0;
                        }
                        foreach (_g1733 loader in _g152._g153.Keys)
                        {
                            if (App._g14)
                            {
                                return;
                            }
                            if (App._g21)
                            {
                                return;
                            }
                            if (_g537._g179(loader))
                            {
                                foreach (string extendedType in _g152._g153[loader].Keys)
                                {
                                    if (App._g14)
                                    {
                                        return;
                                    }
                                    if (App._g21)
                                    {
                                        return;
                                    }
                                    if (_g152.Copyright_LorriVik_g155(extendedType, types[typeIndex], typeName, genericCount))
                                    {
                                        System.Reflection.MethodInfo[] extensionMethods = _g152._g153[loader][extendedType].ToArray();
                                        for (int methodIndex = 0; methodIndex < extensionMethods.Length; methodIndex++)
                                        {
                                            if (App._g14)
                                            {
                                                return;
                                            }
                                            if (App._g21)
                                            {
                                                return;
                                            }
                                            // An extension method named Count is skipped when the
                                            // type already has a public Count property, so the
                                            // property is not shadowed.
                                            if (!(extensionMethods[methodIndex].Name == "Count") || !(types[typeIndex].GetProperty("Count") != (System.Reflection.PropertyInfo)null))
                                            {
                                                // The whole extension array and the index are passed
                                                // so that LoadMethod compares overloads only among
                                                // extension methods under the same key. typeInfo is
                                                // null and the kind is None.
                                                LoadMethod(types[typeIndex], true, extensionMethods, methodIndex, extensionMethods[methodIndex], typeName, namespaceName, genericCount, null, _g88.None, genericArguments);
                                            }
                                        }
                                        // After the first matching key, the loader's remaining
                                        // keys are not checked for this type.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Produces one signature string per parameter, leaving out the first one when skipFirst is
        /// set. The list is created only on the first entry, so a null array, or an extension
        /// method with only a receiver, yields null rather than an empty list.
        /// </summary>
        private List<string> GetParameterSignatures(System.Reflection.ParameterInfo[] parameters, bool skipFirst, Type[] typeGenericArguments, Type[] methodGenericArguments)
        {
            if (parameters == null)
            {
                return null;
            }
            List<string> result = null;
            for (int index = 0; index < parameters.Length; index++)
            {
                if (!skipFirst || index != 0)
                {
                    System.Reflection.ParameterInfo parameter = parameters[index];
                    string typeName, genericSuffix, arraySuffix;
                    _g537._g563(parameter.ParameterType, out typeName, out genericSuffix, out arraySuffix);
                    int methodPosition, typePosition, methodElementPosition, typeElementPosition;
                    bool isGeneric = _g756._g761(parameter, typeName, genericSuffix, arraySuffix, methodGenericArguments, typeGenericArguments, out methodPosition, out typePosition, out methodElementPosition, out typeElementPosition);
                    int methodIndex = -1;
                    int typeIndex = -1;
                    // Only one generic index is passed on, chosen in this priority: method
                    // position, type position, method element position, type element position. For
                    // example, a parameter of type T[] where T is the method's first type
                    // parameter gives methodIndex 0 from the element position.
                    if (isGeneric)
                    {
                        if (methodPosition > -1)
                        {
                            methodIndex = methodPosition;
                        }
                        else if (typePosition > -1)
                        {
                            typeIndex = typePosition;
                        }
                        else if (methodElementPosition > -1)
                        {
                            methodIndex = methodElementPosition;
                        }
                        else if (typeElementPosition > -1)
                        {
                            typeIndex = typeElementPosition;
                        }
                    }
                    if (result == null)
                    {
                        result = new List<string>();
                    }
                    result.Add(_g346._g392(typeName, genericSuffix, arraySuffix, isGeneric, methodIndex, typeIndex));
                }
            }
            return result;
        }
        /// <summary>
        /// Tries each recorded overload of name. A candidate counts only if the matcher finds it
        /// with a non-empty qualifier and ConvertArguments accepts it; the first such candidate
        /// returns true, and its edits to the line remain.
        /// </summary>
        public bool _g191(ref string line, bool option, string context, string name, int position, StringBuilder declarations, List<string> existingNames, int lineIndex)
        {
            List<_g1224> candidates;
            if (overloadedMethods.TryGetValue(name, out candidates))
            {
                foreach (_g1224 overload in candidates)
                {
                    int start, end;
                    string qualifier, arguments;
                    if (_g842._g843(line, overload.Copyright_LorriVik_g1225, position, _g1549.Global, overload._g54, overload._g1226, overload._g56, "", out qualifier, out arguments, context, out start, out end, overload._g62, option, _g93 ? _g841.Secondary : _g841.Primary) && qualifier.Length != 0 && ConvertArguments(ref line, position, overload.Copyright_LorriVik_g1225, qualifier, overload, declarations, existingNames, lineIndex))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Converts the call's argument text to suit the overload. It turns out-style declared
        /// arguments into separate declarations and applies parameter conversions, then writes the
        /// joined arguments back inside the parentheses. It returns false only when the call cannot
        /// be located, when type checking fails, or when the call cannot be found again after a
        /// declaration is inserted.
        /// </summary>
        private bool ConvertArguments(ref string line, int position, string methodName, string qualifier, _g1224 overload, StringBuilder declarations, List<string> existingNames, int lineIndex)
        {
            string typeArguments;
            int openIndex = Copyright_LorriVik_g1315._g1324(line, position, methodName, out typeArguments);
            if (openIndex == -1)
            {
                return false;
            }
            string original = line;
            string argumentText = _g233._g234(line, openIndex, _g231.Round);
            string[] arguments = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(argumentText, ',');
            for (int index = 0; index < arguments.Length; index++)
            {
                arguments[index] = arguments[index].Trim();
            }
            bool changed = false;
            // With an empty argument list nothing is converted, but the method still returns true.
            if (argumentText.Length > 0)
            {
                bool countMatches;
                // For a params overload, any number of arguments from _g64 upward is accepted.
                // Otherwise the count must lie between _g64 and _g1228; for example, with 1 and 3,
                // calls with 1 to 3 arguments pass while 0 or 4 do not.
                if (overload._g522)
                {
                    countMatches = arguments.Length >= overload._g64;
                }
                else
                {
                    countMatches = arguments.Length <= overload._g1228 && !(arguments.Length < overload._g64);
                }
                if (countMatches && overload.Copyright_LorriVik_g65 != null)
                {
                    // When _g1229 is set, every non-empty argument must pass _g1378._g1426 against
                    // its parameter. Positions past the parameter list are not checked for params
                    // overloads.
                    if (overload._g1229)
                    {
                        for (int index = 0; index < arguments.Length; index++)
                        {
                            if (overload._g522 && index >= overload.Copyright_LorriVik_g65.Count)
                            {
                                break;
                            }
                            if (arguments[index].Length > 0 && !_g1378._g1426(arguments[index], overload.Copyright_LorriVik_g65[index]))
                            {
                                line = original;
                                return false;
                            }
                        }
                    }
                    for (int index = 0; index < arguments.Length; index++)
                    {
                        string argument = arguments[index].Trim();
                        if (declarations != null && Copyright_LorriVik_g1145._g1149(argument, Copyright_LorriVik_g1950.Copyright_LorriVik_g2060 + " "))
                        {
                            string[] parts = Copyright_LorriVik_g1155.Copyright_LorriVik_g1190(argument, ' ');
                            // Handles an argument made of exactly three space-separated words,
                            // starting with the keyword tested above: keyword, type, name. The
                            // argument shrinks to keyword plus name, and a separate declaration of
                            // that name is inserted.
                            if (parts.Length == 3)
                            {
                                changed = true;
                                string variableType = parts[1].Trim();
                                if (variableType == Copyright_LorriVik_g1950._g2101)
                                {
                                    // When the declared type equals the placeholder constant, the
                                    // type comes from the call's type arguments for TryParse.
                                    // Otherwise it comes from the parameter's own type, generic
                                    // text and array text.
                                    if (methodName == "TryParse" && typeArguments.Length > 0)
                                    {
                                        variableType = _g756._g773(typeArguments);
                                    }
                                    else
                                    {
                                        variableType = overload.Copyright_LorriVik_g65[index]._g1434 + overload.Copyright_LorriVik_g65[index]._g1793 + overload.Copyright_LorriVik_g65[index]._g1794;
                                    }
                                }
                                string variableName = parts[2].Trim();
                                argument = Copyright_LorriVik_g1950.Copyright_LorriVik_g2060 + " " + variableName;
                                arguments[index] = argument;
                                Copyright_LorriVik_g1305 statement = Copyright_LorriVik_g1315._g1368(line);
                                bool inserted = false;
                                string declaration = Copyright_LorriVik_g1950.Copyright_LorriVik_g1985 + " " + variableName + " " + Copyright_LorriVik_g1950._g2102 + " " + variableType;
                                Copyright_LorriVik_g1315._g1369(ref line, statement, declarations, declaration, existingNames, lineIndex, ref inserted, "");
                                // Inserting the declaration moves the call to the right, so the
                                // method name is searched for again past its old position.
                                // openIndex and argumentText are then taken from the new line.
                                if (inserted)
                                {
                                    position = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, methodName, position + methodName.Length, false, true);
                                    if (position == -1)
                                    {
                                        return false;
                                    }
                                    string newTypeArguments;
                                    openIndex = Copyright_LorriVik_g1315._g1324(line, position, methodName, out newTypeArguments);
                                    argumentText = _g233._g234(line, openIndex, _g231.Round);
                                }
                            }
                        }
                    }
                    for (int index = 0; index < arguments.Length; index++)
                    {
                        if (overload._g522)
                        {
                            bool passesArray = false;
                            string arrayType, arrayGenerics, arraySuffix;
                            // The last argument is passed straight through as an array when it
                            // sits exactly at the params position and _g149 reads it as a type
                            // with an array suffix.
                            if (index == overload._g64 && index == arguments.Length - 1 && _g1378._g149(arguments[index], true, out arrayType, out arrayGenerics, out arraySuffix) && arraySuffix.Length > 0)
                            {
                                passesArray = true;
                            }
                            if (index >= overload._g64)
                            {
                                if (passesArray)
                                {
                                    continue;
                                }
                                // Each loose params argument is converted toward the params
                                // parameter's type and generic text; an argument the conversion
                                // rejects is left unchanged.
                                _g2137 paramArrayConversion = new _g2137(overload.Copyright_LorriVik_g65[overload._g64]._g1434, overload.Copyright_LorriVik_g65[overload._g64]._g1793, "");
                                if (!paramArrayConversion._g2141(ref arguments[index]))
                                {
                                    continue;
                                }
                                changed = true;
                                continue;
                            }
                        }
                        if (overload.Copyright_LorriVik_g65[index]._g1803)
                        {
                            _g2137 conversion = overload.Copyright_LorriVik_g65[index]._g1801(qualifier, typeArguments);
                            // Ordinary arguments are converted only when the parameter is
                            // convertible and _g1797 is clear; the conversion may depend on the
                            // qualifier and the type arguments.
                            if (conversion != null && !overload.Copyright_LorriVik_g65[index]._g1797 && conversion._g2141(ref arguments[index]))
                            {
                                changed = true;
                            }
                        }
                    }
                }
            }
            if (changed)
            {
                string joined = "";
                for (int index = 0; index < arguments.Length; index++)
                {
                    joined += arguments[index];
                    if (index < arguments.Length - 1)
                    {
                        joined += ", ";
                    }
                }
                // argumentText reflects the line after any declaration insertion, so the
                // replacement spans exactly the current text between the parentheses.
                Copyright_LorriVik_g1155.Copyright_LorriVik_g1185(ref line, openIndex + 1, argumentText.Length, joined);
            }
            return true;
        }
        /// <summary>
        /// Rewrites the first event reference that matches at position using _g1738._g1771 and
        /// returns true. The converted flag that the call reports is discarded.
        /// </summary>
        public bool _g164(ref string line, bool option, _g1882 state, List<string> existingNames, int lineIndex, string context, string name, int position)
        {
            List<_g1231> candidates;
            if (eventsByName.TryGetValue(name, out candidates))
            {
                foreach (_g1231 eventItem in candidates)
                {
                    int start, end;
                    string qualifier;
                    bool converted;
                    // Events are matched as instance, non-generic members of the event's declaring
                    // type.
                    if (_g842._g844(line, name, position, _g1549.Global, false, eventItem.Copyright_LorriVik_g55, false, "", out qualifier, context, out start, out end, option, _g93 ? _g841.Secondary : _g841.Primary))
                    {
                        _g1738._g1771(ref line, name, name, qualifier, ref position, state, existingNames, lineIndex, out converted);
                        return true;
                    }
                }
            }
            return false;
        }
        public bool _g159(string namespaceName)
        {
            return equalityNamespaces.Contains(namespaceName);
        }
        public bool Copyright_LorriVik_g160(string typeName)
        {
            return equalityTypes.Contains(typeName);
        }
        /// <summary>
        /// Groups enumerable types by namespace, creating the list on first use; duplicates are
        /// kept.
        /// </summary>
        private void AddEnumerableType(string typeName, string namespaceName, int genericCount)
        {
            if (!enumerableTypes.ContainsKey(namespaceName))
            {
                enumerableTypes.Add(namespaceName, new List<Copyright_LorriVik_g530>());
            }
            enumerableTypes[namespaceName].Add(new Copyright_LorriVik_g530(typeName, genericCount));
        }
        /// <summary>
        /// True only when the namespace has entries and _g1428 finds one with the same name and
        /// generic count.
        /// </summary>
        public bool Copyright_LorriVik_g170(string typeName, string namespaceName, int genericCount)
        {
            return enumerableTypes.ContainsKey(namespaceName) && _g1378._g1428<Copyright_LorriVik_g530>(typeName, genericCount, enumerableTypes[namespaceName]) != null;
        }

        /// <summary>
        /// Read-only record of a member that yields a value, built by LoadMembers and LoadMethod
        /// and matched by _g162. Only methods carry a signature.
        /// </summary>
        private class ValueMember
        {
            private string name;
            private string typeName;
            private bool isGeneric;
            private bool isStatic;
            private bool isMethod;
            private Copyright_LorriVik_g80 signature;
            public ValueMember(string memberName, string declaringType, bool generic, bool shared, bool method, int parameterCount)
            {
                name = memberName;
                typeName = declaringType;
                isGeneric = generic;
                isStatic = shared;
                isMethod = method;
                if (isMethod)
                {
                    // The parameter count is passed for both the total and the required count, so
                    // every parameter of a value method is treated as required.
                    signature = new Copyright_LorriVik_g80(true, false, false, parameterCount > 0, parameterCount, parameterCount, false, isStatic);
                }
                else
                {
                    // Fields and properties have no signature; _g162 never reads this for them
                    // because it takes the non-method path.
                    signature = null;
                }
            }
            public string Name
            {
                get
                {
                    return name;
                }
            }
            public string TypeName
            {
                get
                {
                    return typeName;
                }
            }
            public bool IsGeneric
            {
                get
                {
                    return isGeneric;
                }
            }
            public bool IsStatic
            {
                get
                {
                    return isStatic;
                }
            }
            public bool IsMethod
            {
                get
                {
                    return isMethod;
                }
            }
            public Copyright_LorriVik_g80 Signature
            {
                get
                {
                    return signature;
                }
            }
        }
}
