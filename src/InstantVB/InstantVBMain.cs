/*
 * Builds and queries the declaration tables used while turning C# source lines into Visual Basic.
 * The Add methods read declaration lines or parsed members and file events, delegates, types,
 * fields, locals, methods and properties under ConversionState's current file key. The Is, Has,
 * Find and TryGet methods answer lookups from those tables, and the Convert methods walk them to
 * rewrite references, calls, object creations and event raises in a line. Visual Basic ignores
 * case, so GetRenameReason and the DifferingInCase checks decide which names get safe
 * replacements. All state lives in the single Instance until Reset, and every lookup reads the
 * current file key when it is called, so the caller must set the current file before declaring or
 * converting.
 */
using System;
using System.Collections.Generic;

namespace InstantVB
{
    /// <summary>
    /// Singleton store of declarations. It adds events, delegates, types, handler subscriptions and
    /// equality-operator classes to the field, method and local-variable tables inherited from
    /// MemberTableBase (MethodsByFile, MethodsByName, FieldsByFile, FieldsByName, LocalVariables).
    /// Most per-file lookups key on ConversionState.Instance.CurrentFileKey. Several fall back to
    /// the first key that NameMatcher.IsSameFile accepts when there is no exact key.
    /// </summary>
    internal sealed class CodeNamespaceManager : MemberTableBase
    {
        #region Private Variables

        /// <summary>
        /// True only while AddExternalField is running. It makes AddField file the field under the
        /// given owner key with a type parameter count of zero, instead of using the current file
        /// key and the current type parameter count.
        /// </summary>
        private bool _addingExternalField;
        /// <summary>
        /// Delegates keyed by the bare declared name, not by the file-qualified full name. Each
        /// list holds every delegate declared with that name in any file or arity, and FindDelegate
        /// picks one by type parameter count.
        /// </summary>
        private readonly Dictionary<string, List<DelegateDeclaration>> _delegates =
            new Dictionary<string, List<DelegateDeclaration>>();
        /// <summary>
        /// Events keyed by file key. A list can hold events declared in that file (AddEvent),
        /// copies imported from another file (ImportEvents) and external events (AddExternalEvent).
        /// </summary>
        private readonly Dictionary<string, List<EventDeclaration>> _events =
            new Dictionary<string, List<EventDeclaration>>();
        /// <summary>
        /// Type declarations keyed by type name. AddType appends on every call, so partial
        /// declarations and same-named types of different arity each add an entry. The TypeRegistry
        /// helpers search these lists.
        /// </summary>
        private readonly Dictionary<string, List<TypeDeclaration>> _types =
            new Dictionary<string, List<TypeDeclaration>>();
        /// <summary>
        /// Maps the current file key joined directly to a handler method name (no separator) to the
        /// event expressions that handler was subscribed to. Repeated subscriptions add repeated
        /// entries.
        /// </summary>
        private readonly Dictionary<string, List<string>>
            _handledEvents =
            new Dictionary<string, List<string>>();
        /// <summary>
        /// Event source variables, filed under two key forms by RegisterEventHandler. The first is
        /// file key plus variable name, mapped to the enclosing class name. The second is namespace
        /// prefix plus type key plus variable name, mapped to the event type name without type
        /// arguments. IsEventSource and RemoveEventSource only use the first form.
        /// </summary>
        private readonly Dictionary<string, string> _eventSources = new Dictionary<string, string>();
        /// <summary>
        /// Class names that declared an operator == inside a member nesting level above zero. A
        /// name is added each time such an operator is seen, and the list is only read with
        /// Contains.
        /// </summary>
        private readonly List<string> _classesWithEqualityOperator = new List<string>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Private so that the static Instance is the only object, and all conversion passes share
        /// one set of tables.
        /// </summary>
        private CodeNamespaceManager()
        {
            // Don't allow instantiation other than through the Instance field.
        }

        #endregion

        #region Public Methods
        // <summary>
        // The single instance of CodeNamespaceManager.
        // </summary>
        public static readonly CodeNamespaceManager Instance =
            new CodeNamespaceManager();

        // <summary>
        // Resets all processing values.
        // </summary>
        public void Reset()
        {
            // Clears every table this class owns, then asks the base class to clear the inherited
            // member tables. Without this, declarations from a previous conversion would still
            // match names in the next one. _addingExternalField is not touched because
            // AddExternalField's finally block already resets it.
            _delegates.Clear();

            _events.Clear();

            _types.Clear();

            _classesWithEqualityOperator.Clear();

            _eventSources.Clear();

            _handledEvents.Clear();

            // Inherited reset for the field, method and local-variable tables that this class
            // reads but does not declare.
            ResetMembers();
        }

        // <summary>
        // Removes the local variables that have gone out of scope.
        // </summary>
        public void RemoveOutOfScopeVariables()
        {
            // Drops every local marked with Level -1. After a RemoveAt the index steps back so the
            // element that slid into the freed slot is checked. Example: levels [0, -1, -1, 2]
            // remove index 1, recheck index 1 (the second -1), remove it, and leave [0, 2].
            for (var index = 0;
                 index < LocalVariables.Count;
                 index++)
            {
                // A level of -1 marks a variable that has left scope; other levels are kept.
                if (LocalVariables[index].Level == -1)
                {
                    LocalVariables.RemoveAt(index);

                    index--;
                }
            }
        }

        // <summary>
        // Removes the local variables declared at the specified level.
        // </summary>
        public void RemoveVariablesAtLevel(int level)
        {
            // Removal by level is handled by VariableList, which works directly on the shared
            // LocalVariables list.
            VariableList.RemoveAtLevel(level, LocalVariables);
        }

        // <summary>
        // Removes all local variables.
        // </summary>
        public void ClearLocalVariables()
        {
            // Empties the whole local scope, parameters included, since AddLocalVariable stores
            // both kinds in the same list.
            LocalVariables.Clear();
        }

        // <summary>
        // Copies the non-private events of the specified file into the current file,
        // qualified with the specified names.
        // </summary>
        public void ImportEvents(string fileKey,
            string namespaceName,
            string className, string memberName)
        {
            // Nothing is imported when the source file has no events. Private events of the source
            // file are skipped, so only visible events reach the current file.
            if (_events.TryGetValue(fileKey, out var sourceEvents))
            {
                // Read once, so every imported event goes into the list of the file being
                // converted now.
                var currentFileKey =
                    ConversionState.Instance.CurrentFileKey;

                foreach (var sourceEvent in sourceEvents)
                {
                    if (!sourceEvent.IsPrivate)
                    {
                        // The qualified name is set on the object returned by Copy rather than on
                        // sourceEvent itself.
                        var importedEvent = sourceEvent.Copy;

                        // Joins the non-empty parts with dots. Example: namespace "N", class "C",
                        // member "m" gives "N.C.m"; namespace "", class "", member "m" gives "m".
                        // The member name is the parameter, not the event's name, so every event
                        // imported by one call gets the same qualified name.
                        var qualifiedName =
                            (namespaceName.Length > 0
                                ? namespaceName + "."
                                : "") +
                            (className.Length > 0 ? className + "." : "") + memberName;

                        // The source file key is passed with the name, so the import keeps a link
                        // back to the file that declared the event.
                        importedEvent.SetQualifiedName(qualifiedName, fileKey);

                        // Creates the current file's list the first time any event is filed under
                        // it.
                        if (!_events.ContainsKey(currentFileKey))
                        {
                            _events.Add(currentFileKey,
                                new List<EventDeclaration>());
                        }

                        // Skips an event that the list already holds, as judged by List.Contains
                        // and the Equals of EventDeclaration, so importing twice need not double
                        // entries.
                        if (!_events[currentFileKey].Contains(importedEvent))
                        {
                            _events[currentFileKey].Add(importedEvent);
                        }
                    }
                }
            }
        }

        // <summary>
        // Determines whether the specified event is declared in the current file.
        // </summary>
        // <returns>Whether the specified event is declared in the current file.</returns>
        public bool IsEventDeclared(string name)
        {
            // Exact, case-sensitive name match against the current file's events only. Imported
            // copies in that list count too.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (_events.ContainsKey(fileKey))
            {
                var fileEvents = _events[fileKey];

                for (var index = 0; index < fileEvents.Count; index++)
                {
                    if (fileEvents[index].Name == name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether an event with the specified name is declared in any file.
        // </summary>
        // <returns>Whether an event with the specified name is declared in any file.</returns>
        public bool IsEventDeclaredInAnyFile(string name)
        {
            // Walks the file keys known to ConversionState, not the keys of _events. Events filed
            // under a key missing from FileKeys are not seen, and the first exact name match ends
            // the search.
            foreach (var fileKey in ConversionState.Instance.FileKeys)
            {
                if (_events.ContainsKey(fileKey))
                {
                    var fileEvents = _events[fileKey];

                    for (var index = 0; index < fileEvents.Count; index++)
                    {
                        if (fileEvents[index].Name == name)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether any indexing properties are defined.
        // </summary>
        // <returns>Whether any indexing properties are defined.</returns>
        public bool HasIndexer
        {
            // Scans the methods of every file. It returns true at the first non-private,
            // non-constructor entry literally named get_Item, and false when the tables are empty.
            get
            {
                // An empty table skips the loops and falls through to false.
                if (MethodsByFile.Count > 0)
                {
                    foreach (var fileKey in MethodsByFile.Keys)
                    {
                        foreach (var method in MethodsByFile[fileKey])
                        {
                            if (!method.IsPrivate &&
                                !method.IsConstructor &&
                                method.Name == "get_Item")
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        // <summary>
        // Determines whether a non-external method with the specified name and
        // parameter count exists in the current file.
        // </summary>
        // <returns>Whether the method exists in the current file.</returns>
        public bool MethodExists(string name, int parameterCount)
        {
            // A match needs the exact name, the exact parameter count, and a method that is not
            // external. External methods are checked separately by ExternalMethodExists.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (MethodsByFile.ContainsKey(fileKey))
            {
                var methods = MethodsByFile[fileKey];

                for (var index = 0; index < methods.Count; index++)
                {
                    if (methods[index].Name == name &&
                        !methods[index].IsExternal &&
                        methods[index].ParameterCount == parameterCount)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether an external method exists.
        // </summary>
        // <returns>Whether an external method exists.</returns>
        public bool ExternalMethodExists(string name, string typeName,
            string returnType, int parameterCount, List<string> parameterTypes)
        {
            // Matches only external methods of the current file with the same name, count,
            // parameter type sequence, owner type and return type.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (MethodsByFile.ContainsKey(fileKey))
            {
                var methods = MethodsByFile[fileKey];

                for (var index = 0; index < methods.Count; index++)
                {
                    // ListUtil.SequenceEquals compares the recorded parameter type list with the
                    // given one in order.
                    if (methods[index].Name == name &&
                        methods[index].IsExternal &&
                        methods[index].ParameterCount == parameterCount &&
                        ListUtil.SequenceEquals(methods[index].ParameterTypes, parameterTypes))
                    {
                        // The owner type may be given short or qualified on either side. Example:
                        // a stored "System.IO.File" matches a requested "File" through the second
                        // test, and a stored "File" matches "System.IO.File" through the third.
                        // "MyFile" does not match "File", because a dot must come before the
                        // suffix.
                        if (methods[index].ExternalTypeName == typeName ||
                            StringUtil.EndsWith(methods[index].ExternalTypeName, "." + typeName) ||
                            StringUtil.EndsWith(typeName, "." + methods[index].ExternalTypeName))
                        {
                            // Return types are compared with their spaces removed, so "List<int >"
                            // and "List<int>" are treated as equal.
                            if (StringUtil.RemoveSpaces(methods[index].ReturnType) ==
                                StringUtil.RemoveSpaces(returnType))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether an external event exists in the current file.
        // </summary>
        // <returns>Whether an external event exists in the current file.</returns>
        public bool ExternalEventExists(string name, string typeName)
        {
            // Uses the same three-way owner type match as ExternalMethodExists, but only the event
            // name and owner type are compared.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (_events.ContainsKey(fileKey))
            {
                var fileEvents = _events[fileKey];

                for (var index = 0; index < fileEvents.Count; index++)
                {
                    if (fileEvents[index].Name == name && fileEvents[index].IsExternal)
                    {
                        if (fileEvents[index].ExternalTypeName == typeName ||
                            StringUtil.EndsWith(fileEvents[index].ExternalTypeName, "." + typeName) ||
                            StringUtil.EndsWith(typeName, "." + fileEvents[index].ExternalTypeName))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether a method whose name differs only in case from the
        // specified name exists in the current file.
        // </summary>
        // <returns>Whether such a method exists.</returns>
        public bool HasMethodDifferingInCase(string name)
        {
            // Constructors are left out, because a constructor named like the class is not a
            // member that the case check should flag. The test uses TextSearch.DiffersOnlyInCase
            // on each other member name of the current file.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (MethodsByFile.ContainsKey(fileKey))
            {
                var methods = MethodsByFile[fileKey];

                for (var index = 0; index < methods.Count; index++)
                {
                    if (!methods[index].IsConstructor &&
                        TextSearch.DiffersOnlyInCase(methods[index].Name, name))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether a function whose name differs only in case from the
        // specified name exists in the current file.
        // </summary>
        // <returns>Whether such a function exists.</returns>
        public bool HasFunctionDifferingInCase(string name)
        {
            // Same scan as HasMethodDifferingInCase, but only entries flagged IsFunction count.
            // GetRenameReason uses it to decide whether a nested local clashes with a class
            // member.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (MethodsByFile.ContainsKey(fileKey))
            {
                var methods = MethodsByFile[fileKey];

                for (var index = 0; index < methods.Count; index++)
                {
                    if (methods[index].IsFunction &&
                        TextSearch.DiffersOnlyInCase(methods[index].Name, name))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether a field whose name differs only in case from the
        // specified name exists in the current file, returning the field found.
        // </summary>
        // <returns>Whether such a field exists.</returns>
        private bool HasFieldDifferingInCase(string name,
            out VariableDeclaration field)
        {
            // Private overload that also returns the first matching field, so callers such as
            // AddEvent and AddMethodDeclaration can rename that earlier field in place. field is
            // null when it returns false.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (FieldsByFile.ContainsKey(fileKey))
            {
                var fields = FieldsByFile[fileKey];

                for (var index = 0; index < fields.Count; index++)
                {
                    if (TextSearch.DiffersOnlyInCase(fields[index].Name, name))
                    {
                        field = fields[index];

                        return true;
                    }
                }
            }

            field = null;

            return false;
        }

        // <summary>
        // Determines whether a field whose name differs only in case from the
        // specified name exists in the current file.
        // </summary>
        // <returns>Whether such a field exists.</returns>
        public bool HasFieldDifferingInCase(string name)
        {
            // Same scan over the current file's fields as the private overload, for callers that
            // only need the yes or no answer.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (FieldsByFile.ContainsKey(fileKey))
            {
                var fields = FieldsByFile[fileKey];

                for (var index = 0; index < fields.Count; index++)
                {
                    if (TextSearch.DiffersOnlyInCase(fields[index].Name, name))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether a local variable whose name differs only in case from
        // the specified name exists.
        // </summary>
        // <returns>Whether such a local variable exists.</returns>
        public bool HasLocalDifferingInCase(string name)
        {
            // Non-identifiers, such as text containing operators or dots, are rejected early and
            // never treated as clashing locals.
            if (!IdentifierUtil.IsIdentifier(name))
            {
                return false;
            }

            // Searches the whole local list whatever the level, so parameters and locals of outer
            // blocks count.
            for (var index = 0; index < LocalVariables.Count; index++)
            {
                if (TextSearch.DiffersOnlyInCase(LocalVariables[index].Name, name))
                {
                    return true;
                }
            }

            return false;
        }

        // <summary>
        // Determines whether a top-level local variable whose name differs only in
        // case from the specified name exists.
        // </summary>
        // <returns>Whether such a local variable exists.</returns>
        public bool HasTopLevelLocalDifferingInCase(string name)
        {
            // Same identifier guard as HasLocalDifferingInCase.
            if (!IdentifierUtil.IsIdentifier(name))
            {
                return false;
            }

            for (var index = 0; index < LocalVariables.Count; index++)
            {
                // Only level-0 entries, meaning parameters and top-level locals of the method,
                // take part.
                if (LocalVariables[index].Level == 0 &&
                    TextSearch.DiffersOnlyInCase(LocalVariables[index].Name, name))
                {
                    return true;
                }
            }

            return false;
        }

        // <summary>
        // Determines whether an event whose name differs only in case from the
        // specified name exists in the current file.
        // </summary>
        // <returns>Whether such an event exists.</returns>
        public bool HasEventDifferingInCase(string name)
        {
            // Checks only the current file's events, including imported and external ones.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (_events.ContainsKey(fileKey))
            {
                var fileEvents = _events[fileKey];

                for (var index = 0; index < fileEvents.Count; index++)
                {
                    if (TextSearch.DiffersOnlyInCase(fileEvents[index].Name, name))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Adds an event declaration to the current file.
        // </summary>
        public void AddEvent(string line,
            string eventName, string handlerType,
            string declaringFile, bool isShared,
            bool isExplicitImplementation, bool isCustom)
        {
            // An event conflicts with another member either when its declaration line shows the
            // name twice in a row (type and event named alike) or when a method of the current
            // file differs from it only in case. The flag is stored in the new EventDeclaration.
            var conflictsWithMember = false;

            // Trailing semicolons are stripped first, so "event Foo Foo;" is checked as "event Foo
            // Foo".
            if (TextSearch.MatchesEndingAt(line.TrimEnd(';'), -1,
                    eventName + " " + eventName, false,
                    false, false))
            {
                conflictsWithMember = true;
            }
            else if (HasMethodDifferingInCase(eventName))
            {
                conflictsWithMember = true;
            }

            // A field declared earlier with a name differing only in case is renamed now, because
            // the field, not the event, yields in Visual Basic. Its new name comes from
            // Options.Naming.
            if (HasFieldDifferingInCase(eventName, out var field))
            {
                field.SetRename(
                    RenameReason.FieldSameNameAsOtherClassMember,
                    Options.Naming.GetSafeName(field.Name, RenameStyle.None));
            }

            // Finds the first ".name" occurrence. For an explicit implementation it must sit right
            // before the first code occurrence of the bare name, meaning the name is qualified by
            // its interface.
            var qualifiedIndex =
                StringUtil.IndexOf(line, "." + eventName);

            string interfaceName;

            // Example: "event EventHandler IFoo.Changed": ".Changed" sits one character before
            // "Changed", so the qualifier is taken as an interface name. Any other layout, or a
            // non-explicit event, leaves interfaceName empty.
            if (isExplicitImplementation && qualifiedIndex > -1 &&
                qualifiedIndex ==
                TextSearch.IndexOfCode(line, eventName, 0, false, true) - 1)
            {
                // The last ".name" is used, so an outer qualifier such as "NS.IFoo.Changed" still
                // yields the identifier just before the event name.
                var nameIndex = StringUtil.LastIndexOf(line, "." + eventName);

                // A ')' before the dot marks a generic interface written in Visual Basic form, as
                // in "IFoo(Of T).Changed".
                if (TextSearch.PreviousNonSpace(line, nameIndex - 1) == ')')
                {
                    // The matching '(' is located so the text can be tested for "Of " and the
                    // interface identifier read from just before it, giving "IFoo" in the example.
                    var closingIndex = line.LastIndexOf(')', nameIndex);

                    var openingIndex = BracketUtil.FindOpening(line, closingIndex);

                    if (openingIndex > -1 &&
                        TextSearch.MatchesAt(line, openingIndex + 1, "Of ", true,
                            true, true))
                    {
                        interfaceName =
                            IdentifierUtil.GetIdentifierEndingAt(line, openingIndex - 1);
                    }
                    else
                    {
                        // A ')' not opening an "(Of " list gives no interface name.
                        interfaceName = "";
                    }
                }
                else
                {
                    // Non-generic case: the identifier ending just before the dot, for example
                    // "IFoo" in "IFoo.Changed".
                    interfaceName =
                        IdentifierUtil.GetIdentifierEndingAt(line, nameIndex - 1);
                }
            }
            else
            {
                interfaceName = "";
            }

            // Splits the handler type into its name and its type argument text. The number of type
            // arguments picks the delegate overload, so a handler with one type argument looks for
            // a one-parameter generic delegate.
            TypeNameUtil.SplitTypeArguments(handlerType, out var handlerTypeName,
                out var handlerTypeArguments);

            // No type argument text means arity 0, and CountTypeArguments is not called.
            var typeArgumentCount =
                handlerTypeArguments.Length > 0 ? GenericUtil.CountTypeArguments(handlerTypeArguments) : 0;

            DelegateSignature signature;

            // User-declared delegates are searched before KnownTypes, so a project delegate
            // shadows a framework delegate of the same name and arity.
            var handlerDelegate = GetDelegate(handlerTypeName, typeArgumentCount);

            if (handlerDelegate != null)
            {
                // The signature copies return-value and parameter counts from the delegate found,
                // and takes isShared from the event. It lets later code treat the event like a
                // delegate call.
                signature =
                    new DelegateSignature(
                        handlerDelegate.HasReturnValue, false, false,
                        handlerDelegate.ParameterCount > 0,
                        handlerDelegate.ParameterCount,
                        handlerDelegate.RequiredParameterCount, false, isShared);
            }
            else
            {
                var knownDelegate =
                    KnownTypes.Instance.FindDelegate(handlerTypeName, typeArgumentCount);

                if (knownDelegate != null)
                {
                    signature =
                        new DelegateSignature(
                            knownDelegate.HasReturnValue, false, false,
                            knownDelegate.ParameterCount > 0,
                            knownDelegate.ParameterCount,
                            knownDelegate.RequiredParameterCount, false, isShared);
                }
                else
                {
                    // An unknown handler type leaves the event without a signature. The event is
                    // still recorded.
                    signature = null;
                }
            }

            // Built with the conflict flag, the interface name found above, and the explicit,
            // custom and shared settings from the caller.
            var newEvent =
                new EventDeclaration(
                    eventName, handlerType, conflictsWithMember, declaringFile,
                    isShared, interfaceName, isExplicitImplementation,
                    isCustom, signature);

            // Events always go to the file being converted; the declaringFile argument is stored
            // in the event, not used as a key.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (!_events.ContainsKey(fileKey))
            {
                _events.Add(fileKey, new List<EventDeclaration>());
            }

            // Appended without a duplicate check, unlike ImportEvents.
            _events[fileKey].Add(newEvent);
        }

        // <summary>
        // Adds a field of another file, keyed by that file.
        // </summary>
        public void AddExternalField(string name,
            string ownerKey,
            string typeName)
        {
            // Raising the flag makes AddField file the field under ownerKey with arity 0, instead
            // of reading ConversionState.
            _addingExternalField = true;

            // The finally block lowers the flag even if AddField throws, so later AddField calls
            // are filed under the current file again.
            try
            {
                // External fields skip the conflict check (checkConflicts is false) and are not
                // read-only, static or explicit, so AddField leaves them out of FieldsByName.
                AddField(name, true,
                    ownerKey,
                    typeName, false, false, "", "", false,
                    false, false);
            }
            finally
            {
                _addingExternalField = false;
            }
        }

        // <summary>
        // Adds a local variable or parameter declaration.
        // </summary>
        // <returns>The new variable, or null if it was not added.</returns>
        public VariableDeclaration AddLocalVariable(
            string name,
            bool isParameter,
            string typeName, int level,
            bool isReadOnly, string typeArguments, string arraySuffix,
            bool checkConflicts, string enclosingMethod,
            bool checkEnclosingMethod, bool hasUnresolvedType)
        {
            // An empty name cannot be declared and gets no rename. Returning first also keeps
            // GetRenameReason and GetFieldComponentTypeName from reading name[0] of an empty
            // string.
            if (name.Length == 0)
            {
                return null;
            }

            // A name already in the local list is not redeclared, so the first declaration in
            // scope keeps its rename and type; callers receive null.
            if (IsLocalVariable(name))
            {
                return null;
            }

            var newName = "";

            // GetRenameReason applies the local-variable rules because isField is false. Nesting
            // level and the enclosing method name decide which clashes count, for example a nested
            // local named like a sibling local.
            RenameReason renameReason;

            GetRenameReason(checkConflicts, name, false, enclosingMethod, checkEnclosingMethod, level,
                out renameReason);

            // Any reason other than None gives the variable a safe new name and a conversion note
            // that explains why it was renamed.
            if (renameReason != RenameReason.None)
            {
                newName = Options.Naming.GetSafeName(name, RenameStyle.None);

                AddRenameNote(name,
                    isParameter,
                    renameReason);
            }

            // The array suffix is normalized before storage, so later type comparisons see one
            // spelling.
            var normalizedArraySuffix =
                TypeNameUtil.NormalizeArraySuffix(arraySuffix);

            // Only lower-case names get a capitalized name and a possible component type; see
            // GetFieldComponentTypeName.
            var componentTypeName = GetFieldComponentTypeName(name, out var capitalizedName);

            // Builds a non-field declaration with no owner key. newName stays "" unless a rename
            // was chosen, and that empty value is what TryGetVariableRename tests.
            var variable =
                new VariableDeclaration(name,
                    false, "", typeName, newName, renameReason,
                    level, isReadOnly, false, typeArguments, normalizedArraySuffix,
                    false, false, hasUnresolvedType, capitalizedName,
                    componentTypeName, false);

            if (IsLocalVariable(name))
            {
                VariableList.RemoveByName(name,
                    LocalVariables);
            }

            // Appended at the end, so lookups through LocalVariables see it in declaration order.
            LocalVariables.Add(variable);

            return variable;
        }

        // <summary>
        // Adds a field declaration.
        // </summary>
        // <returns>The new field, or null if it was not added.</returns>
        public VariableDeclaration
            AddField(string name,
                bool isExternal, string ownerKey, string typeName,
                bool isReadOnly, bool isStatic, string typeArguments,
                string arraySuffix, bool checkConflicts, bool isExplicit,
                bool hasUnresolvedType)
        {
            // Empty names are rejected before anything is recorded, and the name[0] reads in the
            // helpers are never reached.
            if (name.Length == 0)
            {
                return null;
            }

            var newName = "";

            RenameReason renameReason;

            // Field rules apply: level 0, no enclosing method, and isField true.
            GetRenameReason(checkConflicts, name, true, "", false, 0,
                out renameReason);

            // A field with a conflict gets a safe name, but unlike AddLocalVariable no note is
            // added here.
            if (renameReason != RenameReason.None)
            {
                newName = Options.Naming.GetSafeName(name, RenameStyle.None);
            }

            var normalizedArraySuffix = TypeNameUtil.NormalizeArraySuffix(arraySuffix);

            string capitalizedName;
            string componentTypeName;

            // Component and capitalized names are worked out only for external or explicit fields.
            // Both operands are plain flags, so the non-short-circuit | just ORs them.
            if (isExternal | isExplicit)
            {
                componentTypeName = GetFieldComponentTypeName(name, out capitalizedName);
            }
            else
            {
                capitalizedName = "";
                componentTypeName = "";
            }

            var field =
                new VariableDeclaration(name,
                    true, ownerKey, typeName, newName, renameReason, 0, isReadOnly, isStatic,
                    typeArguments,
                    normalizedArraySuffix,
                    isExternal,
                    isExplicit, hasUnresolvedType,
                    capitalizedName, componentTypeName, false);

            int typeParameterCount;

            string fileKey;

            // While AddExternalField is running, the field is filed under the owner key and
            // treated as non-generic.
            if (_addingExternalField)
            {
                fileKey = ownerKey;

                typeParameterCount = 0;
            }
            else
            {
                // Normal path: the field belongs to the file being converted, and the class it
                // marks later is found with the current type parameter count.
                fileKey =
                    ConversionState.Instance.CurrentFileKey;

                typeParameterCount =
                    ConversionState.Instance.CurrentTypeParameterCount;
            }

            // Creates the file's list on first use.
            if (!FieldsByFile.ContainsKey(fileKey))
            {
                FieldsByFile.Add(fileKey,
                    new List<VariableDeclaration>());
            }

            FieldsByFile[fileKey].Add(field);

            // Only ordinary fields are indexed by name, and ConvertQualifiedFieldReferences
            // searches that index. AddParsedField indexes explicit parsed fields itself, and
            // external ones stay out.
            if (!isExternal && !isExplicit)
            {
                // Fields of many files can share one name, so each name maps to a list and all of
                // them are offered to a qualified reference.
                if (FieldsByName.TryGetValue(name,
                        out List<VariableDeclaration> sameNameFields))
                {
                    sameNameFields.Add(field);
                }
                else
                {
                    FieldsByName.Add(name,
                        new List<VariableDeclaration>
                        {
                            field
                        });
                }
            }

            // A static field of this project marks its class as having static members. The class
            // is looked up by file key and arity and skipped if not found.
            if (isStatic && !isExternal)
            {
                var classInfo = FindClass(
                    fileKey, typeParameterCount);

                classInfo?.MarkHasStaticMembers();
            }

            return field;
        }

        // <summary>
        // Adds a static member of an external type.
        // </summary>
        public void AddExternalMember(string name,
            string typeKey)
        {
            // Empty names are ignored and nothing is recorded.
            if (name.Length == 0)
            {
                return;
            }

            // The type key doubles as class name with arity 0. If a class is known, it also
            // records the member as a static field of user code.
            var classInfo = GetClass(
                typeKey, 0);

            classInfo?.AddStaticField(name, false, CodeOrigin.UserCode);

            // Recorded as a read-only static field whose owner and type are both the type key,
            // with no rename and no type arguments.
            var member =
                new VariableDeclaration(name,
                    true, typeKey,
                    typeKey,
                    "",
                    RenameReason.None, 0, true, true, "",
                    "", false, false, false, "", "",
                    true);

            // Filed under the type key rather than the current file, so the member can be found by
            // that type's key.
            if (FieldsByFile.TryGetValue(typeKey,
                    out var typeMembers))
            {
                typeMembers.Add(member);
            }
            else
            {
                FieldsByFile.Add(typeKey,
                    new List<VariableDeclaration>
                    {
                        member
                    });
            }

            // Also indexed by name, so qualified references to it go through
            // ConvertQualifiedFieldReferences.
            if (FieldsByName.TryGetValue(name,
                    out List<VariableDeclaration>
                        sameNameMembers))
            {
                sameNameMembers.Add(member);
            }
            else
            {
                FieldsByName.Add(name,
                    new List<VariableDeclaration>
                    {
                        member
                    });
            }
        }

        // <summary>
        // Creates a new method or property declaration and adds it to the current file.
        // </summary>
        // <returns>The newly created declaration.</returns>
        private MethodDeclaration
            AddMethodDeclaration(string line,
                string name, string className, bool isExplicitImplementation,
                bool isOverridable, bool isProperty, bool isStatic,
                int parameterCount, int requiredParameterCount,
                List<string> parameterTypes,
                List<ParameterDeclaration> parameters,
                bool hasParamArray, List<string> accessorLines,
                int lineIndex, bool hasInlineAccessors,
                bool isOverride,
                bool isExtension, bool isAbstract)
        {
            // A declaration ending in ']' is an indexer, as in "int this[int i]". This is tested
            // before the empty-name check but only used after it.
            var isIndexer = StringUtil.EndsWith(line, ']');

            // An empty name records nothing, and callers receive null.
            if (name.Length == 0)
            {
                return null;
            }

            bool isConstructor;

            // With a known class, a member named like the class is its constructor.
            if (className.Length > 0)
            {
                isConstructor = name == className;
            }
            else
            {
                // Without a class name, a constructor is recognized by the header starting with
                // the access modifier or "static" directly followed by the name and '('. Example:
                // "public Widget(" matches because no return type sits between modifier and name.
                var modifier = DeclarationParser.GetAccessModifier(line);

                if (TextSearch.MatchesAt(line, 0,
                        modifier + " " + name
                        + "(", true, true, true)
                    || TextSearch.MatchesAt(line, 0,
                        CsKeywords.Static + " " + name
                        + "(", true, true, true))
                {
                    isConstructor = true;
                }
                else
                {
                    isConstructor = false;
                }
            }

            // Static constructors are not recorded at all, and null is returned.
            if (isConstructor & isStatic)
            {
                return null;
            }

            string memberName;

            // Indexers are stored under Keywords.This so that ParseParameters, TryGetMethodType
            // and GetNonGenericMethods find them under that name.
            if (isIndexer)
            {
                memberName = Keywords.This;
            }
            else
            {
                memberName = name;
            }

            // Same explicit-implementation test as in AddEvent: ".name" must be the first code
            // occurrence of the name, one character before it.
            var qualifiedIndex = StringUtil.IndexOf(
                line, "." + memberName);

            var isQualified = isExplicitImplementation && qualifiedIndex > -1 &&
                              qualifiedIndex == TextSearch.IndexOfCode(
                                  line,
                                  memberName,
                                  0, false, true) - 1;

            var interfaceName = "";

            var interfaceTypeArguments = "";

            if (isQualified)
            {
                // The search for ".name" is limited to the text before the parameter list, so a
                // parameter written like "X.Name" cannot be taken for the interface qualifier.
                var parameterListIndex = DeclarationParser.IndexOfParameterList(line);

                int nameIndex;

                if (parameterListIndex > -1)
                {
                    nameIndex = StringUtil.LastIndexOf(
                        line.Substring(0, parameterListIndex),
                        "." + memberName);
                }
                else
                {
                    nameIndex = StringUtil.LastIndexOf(
                        line,
                        "." + memberName);
                }

                // As in AddEvent, a ')' before the dot means a generic interface written as
                // "IFoo(Of T)".
                if (TextSearch.PreviousNonSpace(line, nameIndex - 1) == ')')
                {
                    var closingIndex = line.LastIndexOf(')', nameIndex);

                    var openingIndex = BracketUtil.FindOpening(line, closingIndex);

                    if (openingIndex > -1 &&
                        TextSearch.MatchesAt(line, openingIndex + 1, "Of ",
                            true, true, true))
                    {
                        // The identifier before "(Of " becomes the interface name.
                        interfaceName =
                            IdentifierUtil.GetIdentifierEndingAt(line, openingIndex - 1);

                        // The whole parenthesized list, such as "(Of T)", is kept with the
                        // interface and then passed to CodeCleaner.NormalizeTypeParameterList.
                        interfaceTypeArguments =
                            line.Substring(openingIndex,
                                1 + closingIndex - openingIndex);

                        CodeCleaner.NormalizeTypeParameterList(ref interfaceTypeArguments);
                    }
                }
                else
                {
                    // Non-generic interface: the identifier just before the dot.
                    interfaceName =
                        IdentifierUtil.GetIdentifierEndingAt(line, nameIndex - 1);
                }
            }

            var hasReturnValue = false;
            var isOperator = false;

            // A member returns a value when it is not a constructor, its header (semicolons
            // trimmed) ends in ')', and no void keyword appears. Operators pass the same test but
            // are flagged separately. Properties end without ')' and are left false here.
            if (!isConstructor &&
                StringUtil.EndsWith(line.TrimEnd(';'), ')') &&
                TextSearch.IndexOfKeyword(line, CsKeywords.Void, 0, true) == -1)
            {
                if (TextSearch.IndexOfKeyword(line, CsKeywords.Operator, 0, true) > -1)
                {
                    isOperator = true;
                }
                else
                {
                    hasReturnValue = true;
                }
            }

            string returnTypeName;
            string returnTypeArguments;
            string returnArraySuffix;

            // Return type parts are parsed for functions, properties and operators. Subs and
            // constructors keep empty strings.
            if (hasReturnValue | isProperty | isOperator)
            {
                TypeNameUtil.SplitType(DeclarationParser.GetReturnType(line),
                    out returnTypeName, out returnTypeArguments, out returnArraySuffix);
            }
            else
            {
                returnTypeName = "";
                returnTypeArguments = "";
                returnArraySuffix = "";
            }

            var hasGetter = false;
            var hasSetter = false;

            if (isProperty)
            {
                // Inline accessors are parsed from the brace block of the same line, found with
                // the first '{' and its matching '}'. Example: "int X { get; private set; }"
                // yields both getter and setter flags.
                if (hasInlineAccessors)
                {
                    var braceIndex = line.IndexOf('{');

                    var closingBraceIndex = BracketUtil.FindClosing(
                        line, braceIndex);

                    DeclarationParser.ParseAccessorBlock(
                        line.Substring(braceIndex,
                            1 + closingBraceIndex - braceIndex),
                        out hasGetter, out hasSetter);
                }
                else
                {
                    // Otherwise the accessors are read from the following lines, starting at
                    // lineIndex. The two extra results are discarded.
                    DeclarationParser.ParseAccessorLines(accessorLines,
                        lineIndex, out hasGetter,
                        out hasSetter, out _, out _);
                }
            }

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            var shortName = "";

            var isComponent = false;

            string capitalizedName;
            string componentTypeName;

            // | binds tighter than &&, so this reads isProperty && (isExplicitImplementation |
            // isOverridable). Only explicit or overridable properties look for a component type.
            if (isProperty && isExplicitImplementation | isOverridable)
            {
                componentTypeName = GetComponentTypeName(
                    name,
                    out capitalizedName);

                // A property is a component when its component type name differs only in case from
                // fileKey + "." + name. Example: in file "Form1", property "button1" whose
                // component class is "Form1.Button1".
                if (TextSearch.DiffersOnlyInCase(componentTypeName,
                        fileKey + "." + name))
                {
                    isComponent = true;

                    // Components also get a short name from the component options.
                    shortName =
                        Options.Components.GetShortName(name);
                }
            }
            else
            {
                capitalizedName = "";
                componentTypeName = "";
            }

            // Starts with no rename. SetRename at the end of this method can change it.
            var renameReason = RenameReason.None;

            var method =
                new MethodDeclaration(memberName,
                    className, isExplicitImplementation, isOverridable,
                    returnTypeName, returnTypeArguments, returnArraySuffix,
                    hasReturnValue, isConstructor, isComponent, isProperty,
                    hasGetter, hasSetter, isIndexer, isStatic,
                    isQualified, interfaceName, interfaceTypeArguments,
                    parameterCount, requiredParameterCount,
                    parameterTypes, parameters, hasParamArray, false,
                    isOverride, capitalizedName, componentTypeName, isExtension,
                    shortName, renameReason, isAbstract, false);

            // Override resolution runs before the new member joins MethodsByFile, so it is
            // compared only with members recorded earlier.
            OverrideResolver.Resolve(method, MethodsByFile);

            if (!MethodsByFile.ContainsKey(fileKey))
            {
                MethodsByFile.Add(fileKey,
                    new List<MethodDeclaration>());
            }

            MethodsByFile[fileKey].Add(method);

            // Explicit and overridable members stay out of MethodsByName, so
            // ConvertQualifiedMethodCalls never rewrites calls through them.
            if (!isExplicitImplementation && !isOverridable)
            {
                if (MethodsByName.TryGetValue(name,
                        out List<MethodDeclaration>
                            sameNameMethods))
                {
                    sameNameMethods.Add(method);
                }
                else
                {
                    MethodsByName.Add(name,
                        new List<MethodDeclaration>
                        {
                            method
                        });
                }
            }

            // The first event of the file whose name differs only in case is marked as
            // conflicting. The search stops there, so at most one event is marked per member.
            if (_events.ContainsKey(fileKey))
            {
                var fileEvents = _events[fileKey];

                for (var index = 0;
                     index < fileEvents.Count;
                     index++)
                {
                    var fileEvent = fileEvents[index];

                    if (TextSearch.DiffersOnlyInCase(
                            fileEvent.Name,
                            name))
                    {
                        fileEvent.MarkConflict();

                        break;
                    }
                }
            }

            // A field declared before this member needs to be renamed when only the
            // case of the names differs.
            if (HasFieldDifferingInCase(name,
                    out var field))
            {
                // The earlier field is renamed, not the member being added.
                field.SetRename(
                    RenameReason.FieldSameNameAsOtherClassMember,
                    Options.Naming.GetSafeName(field.Name,
                        RenameStyle.None));
            }

            // Runs after the new member has joined MethodsByFile. When another member of the file
            // differs only in case, the new member is given a safe name and reason. Constructors
            // are exempt.
            if (!isConstructor && HasMethodDifferingInCase(name))
            {
                method.SetRename(
                    RenameReason.MethodSameNameAsOtherMethod,
                    Options.Naming.GetSafeName(method.Name,
                        RenameStyle.None));
            }

            return method;
        }

        // <summary>
        // Returns the members of a user-defined type with the specified name.
        // </summary>
        // <returns>The members of the type, or null if the type is unknown.</returns>
        public Dictionary<string, TypeMemberInfo>
            GetDictionaryMembers(
            string name,
            int typeParameterCount)
        {
            // Finds a user type by name and arity in _types. A null result means the type is
            // unknown, so callers must check before using the members.
            var type = TypeRegistry.FindType(
                name, typeParameterCount,
                _types);

            return type?.Members;
        }

        // <summary>
        // Returns the collection items of a user-defined type with the specified name.
        // </summary>
        // <returns>The collection items of the type, or null if the type is unknown.</returns>
        public HashSet<string> GetCollectionItems(string name,
            int typeParameterCount)
        {
            // Same lookup as GetDictionaryMembers, returning the type's collection item names, or
            // null for an unknown type.
            var type = TypeRegistry.FindType(
                name, typeParameterCount,
                _types);

            return type?.CollectionItems;
        }

        // <summary>
        // Resolves a member access on a user-defined type.
        // </summary>
        // <returns>Whether the member was resolved.</returns>
        public bool ResolveTypeMember(string expression,
            string typeName, int typeParameterCount, string memberName,
            int argumentCount, List<string> typeArguments,
            string arguments,
            out bool isEnum, out string resultType,
            out bool isCollection, out string itemType,
            out List<string> resultTypeArguments,
            out string replacement,
            bool isAssignment)
        {
            // All resolution is done by TypeRegistry against _types. The leading true and the out
            // values are passed straight through.
            return TypeRegistry.ResolveMember(true, expression,
                typeName, typeParameterCount, memberName, argumentCount,
                typeArguments, arguments,
                out isEnum,
                out resultType, out isCollection, out itemType, out resultTypeArguments,
                out replacement,
                isAssignment, _types);
        }

        // <summary>
        // Returns the information for the specified collection item.
        // </summary>
        // <returns>Whether an item of the specified collection was found.</returns>
        public bool TryGetCollectionItem(
            string name,
            string typeName, int typeParameterCount, out string itemType,
            bool isAssignment)
        {
            // Delegates to TypeRegistry with the same leading true and the _types table.
            return TypeRegistry.TryGetCollectionItem(
                true, name, typeName,
                typeParameterCount,
                out itemType, isAssignment, _types);
        }

        // <summary>
        // Determines whether the specified method handles events in the current file.
        // </summary>
        // <returns>Whether the specified method handles events in the current file.</returns>
        public bool IsEventHandler(string handlerName)
        {
            // An empty handler name is never a handler.
            if (handlerName.Length > 0)
            {
                // The key is file key and handler name run together, for example "Form1" and
                // "button1_Click" give "Form1button1_Click". RegisterEventHandler builds keys the
                // same way.
                var key =
                    ConversionState.Instance.CurrentFileKey + handlerName;

                return _handledEvents
                    .ContainsKey(key);
            }

            return false;
        }

        // <summary>
        // Returns the events handled by the specified method in the current file.
        // </summary>
        public List<string> GetHandledEvents(string handlerName)
        {
            if (handlerName.Length > 0)
            {
                var key = ConversionState.Instance.CurrentFileKey + handlerName;

                if (_handledEvents.ContainsKey(
                        key))
                {
                    // Returns the list stored in the table, so changes made by the caller change
                    // the recorded subscriptions. An unknown handler gets a new empty list each
                    // call.
                    return _handledEvents[key];
                }
            }

            return new List<string>();
        }

        // <summary>
        // Removes the events handled by the specified method in the current file.
        // </summary>
        public void RemoveEventHandler(string handlerName)
        {
            // Removes every subscription recorded for the handler in the current file at once.
            if (handlerName.Length > 0)
            {
                var key = ConversionState.Instance.CurrentFileKey + handlerName;

                if (_handledEvents.ContainsKey(
                        key))
                {
                    _handledEvents.Remove(key);
                }
            }
        }

        // <summary>
        // Determines whether the specified variable is an event source in the current file.
        // </summary>
        // <returns>Whether the specified variable is an event source.</returns>
        public bool IsEventSource(string variableName)
        {
            // Checks only the file-key form of source keys. The typed form that
            // RegisterEventHandler also stores is not consulted.
            if (variableName.Length > 0)
            {
                var key =
                    ConversionState.Instance.CurrentFileKey + variableName;

                return _eventSources.ContainsKey(key);
            }

            return false;
        }

        // <summary>
        // Removes the specified event source variable of the current file.
        // </summary>
        public void RemoveEventSource(string variableName)
        {
            // Removes only the file-key form. A typed key for the same variable stays in the
            // table.
            if (variableName.Length > 0)
            {
                var key = ConversionState.Instance.CurrentFileKey + variableName;

                if (_eventSources.ContainsKey(key))
                {
                    _eventSources.Remove(key);
                }
            }
        }

        // <summary>
        // Determines whether the indicated type has any static members.
        // </summary>
        // <returns>Whether the indicated type has any static members.</returns>
        public bool HasStaticMembers(string name,
            int typeParameterCount)
        {
            // Delegates to TypeRegistry, which searches _types by name and arity.
            return TypeRegistry.HasStaticMembers(name, typeParameterCount,
                _types);
        }

        // <summary>
        // Determines whether a non-shared member with the specified name exists in the
        // specified file, returning its external type name if it has one.
        // </summary>
        // <returns>Whether the member was found.</returns>
        public bool TryGetMethodType(string fileKey,
            string name, out string externalTypeName)
        {
            // externalTypeName stays "" unless the matching member is external.
            externalTypeName = "";

            List<MethodDeclaration>
                methods = null;

            // Exact file key first. Otherwise the first key that NameMatcher.IsSameFile accepts is
            // used, and only that one file's members are searched.
            if (MethodsByFile.ContainsKey(fileKey))
            {
                methods = MethodsByFile[fileKey];
            }
            else
            {
                foreach (var key in
                         MethodsByFile.Keys)
                {
                    if (NameMatcher.IsSameFile(fileKey, key))
                    {
                        methods = MethodsByFile[key];

                        break;
                    }
                }
            }

            if (methods != null)
            {
                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // Only non-private instance members are candidates.
                    if (!methods[index].IsPrivate &&
                        !methods[index].IsShared)
                    {
                        // A request for "get_Item" also matches a member stored as "Me", so an
                        // indexer call can be found by its accessor name. The first match ends the
                        // search.
                        if (methods[index].Name == name ||
                            methods[index].Name == "Me" &&
                            name == "get_Item")
                        {
                            if (methods[index].IsExternal)
                            {
                                externalTypeName = methods[index].ExternalTypeName;
                            }

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // <summary>
        // Determines whether a non-private shared member with the specified name exists
        // in the specified file.
        // </summary>
        // <returns>Whether such a member exists.</returns>
        public bool IsSharedMember(string fileKey,
            string name)
        {
            List<MethodDeclaration>
                methods = null;

            // Same file lookup with IsSameFile fallback as TryGetMethodType.
            if (MethodsByFile.ContainsKey(fileKey))
            {
                methods = MethodsByFile[fileKey];
            }
            else
            {
                foreach (var key in
                         MethodsByFile.Keys)
                {
                    if (NameMatcher.IsSameFile(fileKey, key))
                    {
                        methods = MethodsByFile[key];

                        break;
                    }
                }
            }

            if (methods != null)
            {
                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // Needs a shared, non-private member with the exact name.
                    if (methods[index].IsShared &&
                        !methods[index].IsPrivate &&
                        methods[index].Name == name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Returns the non-generic members with the specified name in the current file.
        // </summary>
        public List<MethodDeclaration>
            GetNonGenericMethods(string name)
        {
            var result =
                new List<MethodDeclaration>();

            List<MethodDeclaration>
                methods = null;

            // The current file's members, falling back to the first key that IsSameFile accepts.
            if (MethodsByFile.ContainsKey(
                    ConversionState.Instance.CurrentFileKey))
            {
                methods = MethodsByFile[
                    ConversionState.Instance.CurrentFileKey];
            }
            else
            {
                foreach (var key in
                         MethodsByFile.Keys)
                {
                    if (NameMatcher.IsSameFile(
                            ConversionState.Instance.CurrentFileKey, key))
                    {
                        methods = MethodsByFile[key];

                        break;
                    }
                }
            }

            if (methods != null)
            {
                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // Generic members, which have type parameters, are left out, and the "Me" for
                    // "get_Item" equivalence applies as in TryGetMethodType.
                    if (methods[index].TypeParameters.Count == 0)
                    {
                        if (methods[index].Name == name ||
                            methods[index].Name == "Me" &&
                            name == "get_Item")
                        {
                            result.Add(methods[index]);
                        }
                    }
                }
            }

            return result;
        }

        // <summary>
        // Returns whether a function or property with the specified name is defined
        // more than once with the same signature, with differing parameter passing methods.
        // </summary>
        // <returns>Whether a function or property with the specified name is defined
        // more than once with the same signature, with differing parameter passing methods.</returns>
        public bool HasByRefOverloadConflict(string name,
            int parameterCount)
        {
            // Looks for two members of the current file with the same name and parameter count,
            // equal parameter types position by position, and different by-reference passing
            // somewhere. Example: Update(ref int x) and Update(int x) give true; Update(ref int x)
            // and Update(string s) do not.
            var fileKey = ConversionState.Instance.CurrentFileKey;

            if (MethodsByFile.ContainsKey(fileKey))
            {
                var methods = MethodsByFile[fileKey];

                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // Each qualifying member is paired with every other one. A pair is checked
                    // twice (A-B and B-A), which does not change the result.
                    if (methods[index].ParameterCount == parameterCount &&
                        methods[index].Name == name)
                    {
                        for (var otherIndex = 0;
                             otherIndex < methods.Count;
                             otherIndex++)
                        {
                            if (otherIndex != index &&
                                methods[otherIndex].ParameterCount == parameterCount &&
                                methods[otherIndex].Name == name)
                            {
                                var sameTypes = true;
                                var samePassing = true;

                                for (var parameterIndex = 0; parameterIndex <
                                                             methods[index].ParameterCount;
                                     parameterIndex++)
                                {
                                    // Types are compared by TypeName only; type arguments and
                                    // array suffixes are not part of the comparison.
                                    if (methods[index].Parameters[parameterIndex].TypeName ==
                                        methods[otherIndex].Parameters[parameterIndex].TypeName)
                                    {
                                        if (methods[index].Parameters[parameterIndex].IsByRef !=
                                            methods[otherIndex].Parameters[parameterIndex].IsByRef)
                                        {
                                            samePassing = false;
                                        }
                                    }
                                    else
                                    {
                                        // One differing type ends the comparison, because the two
                                        // signatures are then different overloads.
                                        sameTypes = false;
                                        break;
                                    }
                                }

                                // A conflict needs every type equal and at least one by-reference
                                // mismatch.
                                if (sameTypes && !samePassing)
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

        // <summary>
        // Returns the event with the specified name in the specified file.
        // </summary>
        // <returns>The event, or null if it was not found.</returns>
        public EventDeclaration
            FindEvent(string fileKey,
                string name)
        {
            // Same exact-key-then-IsSameFile lookup as the method queries, but over _events. The
            // first event with the exact name is returned, otherwise null.
            List<EventDeclaration>
                fileEvents = null;

            if (_events.ContainsKey(fileKey))
            {
                fileEvents = _events[fileKey];
            }
            else
            {
                foreach (var key in
                         _events.Keys)
                {
                    if (NameMatcher.IsSameFile(fileKey, key))
                    {
                        fileEvents = _events[key];

                        break;
                    }
                }
            }

            if (fileEvents != null)
            {
                for (var index = 0;
                     index < fileEvents.Count;
                     index++)
                {
                    if (fileEvents[index].Name == name)
                    {
                        return fileEvents[index];
                    }
                }
            }

            return null;
        }

        // <summary>
        // Returns the number of non-generic events with the specified name in the current file.
        // </summary>
        public int CountNonGenericEvents(string name)
        {
            // Counts events with no type parameters and the exact name in the current file, using
            // the same file fallback.
            int count = 0;

            List<EventDeclaration>
                fileEvents = null;

            if (_events.ContainsKey(ConversionState.Instance.CurrentFileKey))
            {
                fileEvents = _events[ConversionState.Instance.CurrentFileKey];
            }
            else
            {
                foreach (var key in
                         _events.Keys)
                {
                    if (NameMatcher.IsSameFile(
                            ConversionState.Instance.CurrentFileKey, key))
                    {
                        fileEvents = _events[key];

                        break;
                    }
                }
            }

            if (fileEvents != null)
            {
                for (var index = 0;
                     index < fileEvents.Count;
                     index++)
                {
                    if (fileEvents[index].TypeParameters.Count == 0 &&
                        fileEvents[index].Name == name)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        // <summary>
        // Records the handler and event source of an event subscription statement.
        // </summary>
        public void RegisterEventHandler(string line,
            string eventTypeName)
        {
            string eventExpression;

            string handler;

            bool isLambda;

            int eventStart;

            int handlerEnd;

            // Parsed as an add-handler statement; see ParseHandlerStatement for the shapes
            // accepted.
            ParseHandlerStatement(line, HandlerStatementKind.AddHandlerStatement,
                out eventExpression, out handler, out isLambda, out eventStart, out handlerEnd);

            // Lambda handlers are not tracked.
            if (handler != null && handler.Length > 0 && !isLambda)
            {
                // Read before any table changes and stored as the value of a new file-key source
                // entry.
                var className =
                    ConversionState.Instance.GetCurrentClassName();

                var handlerKey =
                    ConversionState.Instance.CurrentFileKey + handler;

                // Each subscription appends its event expression, so subscribing the same handler
                // twice records the expression twice.
                if (_handledEvents.ContainsKey(
                        handlerKey))
                {
                    _handledEvents[handlerKey].Add(
                        eventExpression);
                }
                else
                {
                    _handledEvents.Add(handlerKey,
                        new List<string>
                        {
                            eventExpression
                        });
                }

                // Only a dotted expression names a source variable. Example: "button1.Click" gives
                // source "button1". An undotted name that is not a local was already prefixed with
                // Keywords.This by the parser, so its source becomes that keyword.
                if (eventExpression.IndexOf('.') > -1)
                {
                    var sourceName = IdentifierUtil.GetIdentifierAt(
                        eventExpression, 0);

                    var sourceKey =
                        ConversionState.Instance.CurrentFileKey + sourceName;

                    // The first class that subscribes through a variable keeps the entry, and
                    // later ones do not overwrite it.
                    if (!_eventSources.ContainsKey(sourceKey))
                    {
                        _eventSources.Add(sourceKey, className);
                    }

                    // With an event type name, a second key also records the variable by declaring
                    // type, and maps it to that type name without type arguments.
                    if (eventTypeName.Length > 0)
                    {
                        // Arity comes from the current type parameters, or 0 when ConversionState
                        // has none.
                        var typeKey = ConversionState.Instance
                                .TypeParameters != null
                            ?
                            NameMatcher.GetTypeKey(
                                eventTypeName,
                                ConversionState.Instance.TypeParameters.Count)
                            :
                            NameMatcher.GetTypeKey(
                                eventTypeName, 0);

                        var typedSourceKey =
                            ConversionState.Instance.CurrentNamespacePrefix + typeKey +
                            sourceName;

                        if (!_eventSources.ContainsKey(typedSourceKey))
                        {
                            _eventSources.Add(typedSourceKey,
                                TypeNameUtil.RemoveTypeArguments(eventTypeName));
                        }
                    }
                }
            }
        }

        // <summary>
        // Parses the event expression and the handler out of an event subscription
        // or unsubscription statement.
        // </summary>
        public void ParseHandlerStatement(string line,
            HandlerStatementKind statementKind,
            out string eventExpression, out string handler, out bool isLambda, out int eventStart,
            out int handlerEnd)
        {
            // Defaults mean "nothing found": empty strings, no lambda, and -1 positions. Callers
            // test for these when the statement shape is not recognized.
            eventExpression = "";
            handler = "";
            isLambda = false;
            eventStart = -1;

            handlerEnd = -1;

            string
                operatorText;

            // Subscription statements use "+=" and removals "-=".
            if (statementKind ==
                HandlerStatementKind.AddHandlerStatement)
            {
                operatorText = "+=";
            }
            else
            {
                operatorText = "-=";
            }

            // Look for a handler created with "new".
            var operatorIndex =
                TextSearch.IndexOfCode(
                    line,
                    operatorText + " " +
                    Keywords.New, 0,
                    false, true);

            // Three more spacings are tried in turn: no space before the keyword, " (" and "(".
            // The first form found wins, and its index is the operator position.
            if (operatorIndex == -1)
            {
                operatorIndex = TextSearch.IndexOfCode(
                    line,
                    operatorText +
                    Keywords.New,
                    0, false, true);
            }

            if (operatorIndex == -1)
            {
                operatorIndex = TextSearch.IndexOfCode(
                    line,
                    operatorText + " (" +
                    Keywords.New,
                    0, false, true);
            }

            if (operatorIndex == -1)
            {
                operatorIndex = TextSearch.IndexOfCode(
                    line,
                    operatorText + "(" +
                    Keywords.New,
                    0, false, true);
            }

            if (operatorIndex > -1)
            {
                // The event expression is everything before the operator, trimmed. eventStart is
                // its position in the original line, found before any qualifier is stripped.
                eventExpression = line.Substring(0, operatorIndex).Trim();

                eventStart = StringUtil.LastIndexOf(line, eventExpression, operatorIndex);

                // With two or more dots, leading This and Global qualifiers are removed. With
                // exactly one dot, as in "obj.Click", the expression is kept unchanged.
                if (TextSearch.CountChar(eventExpression, '.') > 1)
                {
                    // Strip off the "this." qualifier if it is at the front.
                    eventExpression = TextSearch.ReplaceFirst(
                        eventExpression,
                        Keywords.This + ".",
                        "", false, true);

                    // Strip off the global qualifier if there is one.
                    eventExpression = TextSearch.ReplaceFirst(
                        eventExpression,
                        Keywords.Global + ".", "", false, true);
                }
                else if (TextSearch.CountChar(eventExpression, '.') == 0 && !IsLocalVariable(eventExpression))
                {
                    // An undotted name that is not a local is treated as a member of the current
                    // instance, so "Click" becomes Keywords.This + ".Click".
                    eventExpression = Keywords.This +
                          "." + eventExpression;
                }

                // The New keyword is searched for from the operator, so only the creation on the
                // right side is used.
                var newIndex = TextSearch.IndexOfKeyword(
                    line,
                    Keywords.New, operatorIndex,
                    true);

                // The first '(' after New opens either the delegate's argument or its type
                // argument list.
                var openingIndex = line.IndexOf('(', newIndex);

                if (openingIndex > -1)
                {
                    if (TextSearch.MatchesAt(line, openingIndex, "(Of ", false, true,
                            true))
                    {
                        // Skip the type argument list.
                        var typeArgumentsEnd = BracketUtil.FindClosing(line, openingIndex);

                        // After a generic delegate type such as "EventHandler(Of Args)(OnClick)",
                        // the search moves to the '(' after the type list.
                        if (typeArgumentsEnd > -1)
                        {
                            openingIndex = line.IndexOf('(',
                                typeArgumentsEnd + 1);
                        }
                    }

                    if (openingIndex > -1)
                    {
                        var closingIndex =
                            BracketUtil.FindClosing(line, openingIndex);

                        // handlerEnd is the closing parenthesis, or -1 when the parentheses are
                        // not balanced.
                        handlerEnd = closingIndex;

                        if (closingIndex > -1)
                        {
                            // A member access after the closing parenthesis makes the
                            // whole expression the handler.
                            if (closingIndex < line.Length && TextSearch.NextNonSpace(line,
                                    closingIndex + 1) == '.')
                            {
                                // The handler text then runs from New to the end of the line, and
                                // handlerEnd points at the last character.
                                handler = line.Substring(
                                    newIndex);

                                handlerEnd =
                                line.Length - 1;
                            }
                            else
                            {
                                // The usual case: the handler is the argument, as in "New
                                // EventHandler(OnClick)" giving "OnClick".
                                handler = BracketUtil.GetContents(line, openingIndex,
                                    closingIndex);
                            }
                        }
                        else
                        {
                            // Unbalanced parentheses leave the rest of the line from '(' as the
                            // handler.
                            handler = line.Substring(openingIndex);
                        }

                        // Strip off the "this." qualifier if it is at the front.
                        handler = TextSearch.ReplaceFirst(
                            handler,
                            Keywords.This +
                            ".", "", false, true);

                        // A lambda handler stops parsing here, with eventExpression already set
                        // and isLambda true.
                        if (IsLambda(handler))
                        {
                            isLambda = true;

                            return;
                        }
                    }
                }
            }
            else
            {
                // Without New, the bare operator is searched for, and there must be text after it.
                operatorIndex = TextSearch.IndexOfCode(line, operatorText, 0,
                    false, true);

                if (operatorIndex > -1 && operatorIndex +
                    operatorText.Length < line.Length)
                {
                    var rightSide = line.Substring(
                        operatorIndex + operatorText.Length).Trim();

                    // A plain identifier on the right is a method group, such as "OnClick".
                    if (IdentifierUtil.IsIdentifier(rightSide))
                    {
                        eventExpression = line.Substring(0, operatorIndex).Trim();
                        handler = rightSide;
                    }
                    else if (IsLambda(rightSide))
                    {
                        // A lambda on the right is kept whole as the handler.
                        isLambda = true;
                        eventExpression = line.Substring(0, operatorIndex).Trim();
                        handler = rightSide;
                    }
                    else if (StringUtil.StartsWith(rightSide, '('))
                    {
                        // A parenthesized lambda may be preceded by a cast.
                        var closingIndex =
                            BracketUtil.FindClosing(rightSide, 0);

                        // For a right side such as "(SomeDelegate) Sub(s, e) ...", the text after
                        // the first balanced group is tested for a lambda, and the whole right
                        // side, cast included, becomes the handler.
                        if (closingIndex > -1 && closingIndex + 1 < rightSide.Length)
                        {
                            var afterCast = rightSide.Substring(
                                closingIndex + 1).TrimStart();

                            if (IsLambda(afterCast))
                            {
                                isLambda = true;
                                eventExpression = line.Substring(0, operatorIndex).Trim();
                                handler = rightSide;
                            }
                        }
                    }
                    else
                    {
                        // Other right sides are accepted only when the leading qualified name is a
                        // known method.
                        var handlerName =
                            IdentifierUtil.GetQualifiedNameAt(rightSide, 0);

                        if (IsKnownMethodName(handlerName))
                        {
                            // When the operator sits inside round brackets, such as an argument
                            // list, only the expression just before the operator is the event.
                            // Otherwise the whole text before it is.
                            if (BracketUtil.IsInside(line, operatorIndex,
                                    BracketKind.Round))
                            {
                                eventExpression = TypeNameUtil.GetPrecedingExpression(line,
                                    operatorIndex, ExpressionOptions.None).Trim();
                            }
                            else
                            {
                                eventExpression = line.Substring(0, operatorIndex).Trim();
                            }

                            handler = handlerName;

                            // Strip off the "this." qualifier if it is at the front.
                            handler = TextSearch.ReplaceFirst(
                                handler,
                                Keywords.This +
                                ".", "", false, true);
                        }
                    }

                    // Positions are computed before qualifiers are stripped, so eventStart and
                    // handlerEnd point into the original line. Example: "a.Click += OnClick" has
                    // the operator at 8 and "OnClick" at 11, so handlerEnd is 11 + 7 - 1 = 17.
                    eventStart = StringUtil.LastIndexOf(line, eventExpression, operatorIndex);

                    handlerEnd =
                    StringUtil.IndexOf(line, handler,
                        operatorIndex) + handler.Length - 1;

                    if (TextSearch.CountChar(eventExpression, '.') > 1)
                    {
                        // Strip off the "this." qualifier if it is at the front.
                        eventExpression = TextSearch.ReplaceFirst(
                            eventExpression,
                            Keywords.This +
                            ".", "", false, true);

                        // Strip off the global qualifier if there is one.
                        eventExpression = TextSearch.ReplaceFirst(
                            eventExpression,
                            Keywords.Global + ".", "", false, true);

                        // After stripping, a dotted expression is complete, so the zero-dot prefix
                        // step below is skipped.
                        return;
                    }

                    // Same instance prefix rule as in the New branch.
                    if (TextSearch.CountChar(eventExpression, '.') == 0 && !IsLocalVariable(eventExpression))
                    {
                        eventExpression = Keywords.This +
                              "." + eventExpression;
                    }
                }
            }
        }

        // <summary>
        // Returns whether the expression starts with a lambda expression.
        // </summary>
        // <returns>Whether the expression starts with a lambda expression.</returns>
        public bool IsLambda(string expression)
        {
            // The handler text is in Visual Basic form here, so a lambda starts with Function or
            // Sub, optionally preceded by '(' or "async".
            return TextSearch.MatchesAt(expression, 0, "Function", false, false, true)
                   || TextSearch.MatchesAt(expression, 0, "(Function", false, false, true)
                   || TextSearch.MatchesAt(expression, 0, "async Function", false, false,
                       false)
                   || TextSearch.MatchesAt(expression, 0, "(async Function", false, false,
                       false)
                   || TextSearch.MatchesAt(expression, 0, "Sub", false, false, true)
                   || TextSearch.MatchesAt(expression, 0, "(Sub", false, false, true)
                   || TextSearch.MatchesAt(expression, 0, "async Sub", false, false, false)
                   || TextSearch.MatchesAt(expression, 0, "(async Sub", false, false,
                       false);
        }

        // <summary>
        // Adds a method or property header to the current file.
        // </summary>
        public void AddMethodHeader(string line, bool isInterfaceMember,
            string className, List<string> accessorLines, int lineIndex, LineKind lineKind,
            ref bool hasInitializeComponent,
            ref MethodDeclaration method)
        {
            // The InitializeComponent test uses the trimmed raw line, before attributes are
            // removed. A match sets the caller's flag to true and never clears it.
            var trimmedLine = line.Trim();

            if (lineKind == LineKind.MethodHeader &&
                StringUtil.EndsWith(trimmedLine, "InitializeComponent()") &&
                TextSearch.IndexOfKeyword(trimmedLine,
                    CsKeywords.Void, 0, true) >
                -1)
            {
                hasInitializeComponent = true;
            }

            // Attributes are removed before any declaration parsing so that their brackets and
            // names are not mistaken for parts of the header.
            CodeCleaner.RemoveAttributes(ref line);

            // For an operator == found inside a type, only the class name is recorded, and no
            // member is added. Other operators record nothing, because the declaration branch
            // below is skipped.
            if (lineKind == LineKind.MethodHeader && DeclarationParser.IsOperatorDeclaration(line))
            {
                if (TextSearch.IndexOfKeyword(line,
                        CsKeywords.Operator + " ==", 0, true) > -1 &&
                    ConversionState.Instance.MemberNestingLevel > 0)
                {
                    _classesWithEqualityOperator.Add(
                        ConversionState.Instance.GetCurrentClassName());

                    return;
                }
            }
            else
            {
                // Base references are replaced with Keywords.This before the name and parameters
                // are read.
                line = TextSearch.ReplaceAll(line,
                    CsKeywords.Base,
                    Keywords.This,
                    false, false, true);

                var memberName =
                    DeclarationParser.GetMemberName(line);

                // A header with no member name records nothing.
                if (memberName.Length > 0)
                {
                    var parameterListIndex = DeclarationParser.IndexOfParameterList(line);

                    // Generic constraints are cut from the header and the constraint text is
                    // discarded.
                    CodeCleaner.RemoveConstraints(ref line,
                        ref parameterListIndex, null, out string _);

                    // A static keyword anywhere in the header makes the member static.
                    var isStatic = TextSearch.IndexOfKeyword(line,
                        CsKeywords.Static, 0,
                        true) > -1;

                    // A static member whose first parameter is marked with Keywords.This is
                    // treated as an extension method.
                    var isExtension = isStatic && TextSearch.IndexOfCode(line,
                        "(" + Keywords.This +
                        " ", 0, false, true) > -1;

                    bool isProperty;

                    bool isIndexer;

                    DeclarationParser.IsPropertyDeclaration(
                        line, out isProperty, out isIndexer);

                    int parameterCount;

                    int requiredParameterCount;

                    bool hasParamArray;

                    List<string>
                        parameterTypes;

                    List<ParameterDeclaration>
                        parameters;

                    string
                        extendedTypeName,
                        extendedArraySuffix,
                        extendedTypeArguments;

                    if (isProperty && !isIndexer)
                    {
                        // Properties without an index have no parameters.
                        parameterCount = 0;

                        requiredParameterCount = 0;

                        hasParamArray = false;

                        parameterTypes = null;

                        parameters = null;

                        extendedTypeName = "";

                        extendedArraySuffix = "";

                        extendedTypeArguments = "";
                    }
                    else
                    {
                        // Parameters are parsed for methods and indexers. Extension methods drop
                        // the first parameter and report its type separately.
                        ParseParameters(line,
                            isIndexer, out parameterCount,
                            out requiredParameterCount, out hasParamArray, out parameterTypes, null,
                            out parameters,
                            isExtension, out extendedTypeName, out extendedArraySuffix,
                            out extendedTypeArguments);
                    }

                    var isExplicitImplementation =
                        DeclarationParser.IsExplicitImplementation(line);

                    // Read before the member is added. Class-level flags and handler names below
                    // go to this class.
                    var currentClass = CurrentClass;

                    if (isInterfaceMember)
                    {
                        // Interface members have inline accessors when "get;" or "set;" appears on
                        // the line.
                        var hasInlineAccessors =
                        TextSearch.IndexOfKeyword(line, "get;", 0,
                            true) > -1 ||
                        TextSearch.IndexOfKeyword(line, "set;", 0,
                            true) > -1;

                        // Interface members are recorded as non-explicit, non-overridable and
                        // instance members, and the method ref is left unchanged for them.
                        AddMethodDeclaration(line, memberName, className, false, false,
                            isProperty,
                            false,
                            parameterCount, requiredParameterCount, parameterTypes, parameters,
                            hasParamArray,
                            accessorLines, lineIndex, hasInlineAccessors,
                            false, false, false);
                    }
                    else
                    {
                        // Virtual and not sealed makes a member overridable, except for explicit
                        // implementations.
                        var isOverridable = !isExplicitImplementation &&
                                     TextSearch.IndexOfKeyword(line,
                                         CsKeywords.Virtual, 0, true) > -1 &&
                                     TextSearch.IndexOfKeyword(line,
                                         CsKeywords.Sealed,
                                         0, true)
                                     == -1;

                        var isOverride =
                        TextSearch.IndexOfKeyword(line,
                            CsKeywords.Override,
                            0, true) > -1;

                        string ownerName;

                        if (isExtension)
                        {
                            // An extension method is owned by the type it extends and recorded as
                            // an instance member. Example: "static int Count(this Bag b)" is owned
                            // by Bag. Since isStatic becomes false, the class is not marked as
                            // having static members for it.
                            ownerName = extendedTypeName;

                            isStatic = false;
                        }
                        else
                        {
                            ownerName =
                            ConversionState.Instance.GetCurrentClassName();
                        }

                        // The result goes back through the method ref. It can be null for an empty
                        // name or a static constructor.
                        method =
                        AddMethodDeclaration(line, memberName, ownerName, isExplicitImplementation,
                            isOverridable,
                            isProperty,
                            isStatic, parameterCount, requiredParameterCount, parameterTypes,
                            parameters, hasParamArray,
                            accessorLines, lineIndex, false, isOverride, isExtension,
                            lineKind == LineKind.AbstractMethodHeader);

                        // The target type's name, array suffix and type arguments are stored on
                        // the new extension method.
                        if (isExtension)
                        {
                            method.SetExtensionTarget(extendedTypeName, extendedArraySuffix,
                                extendedTypeArguments);
                        }

                        // Members whose header matches an event handler signature are recorded by
                        // name on the current class.
                        if (currentClass != null &&
                            TypeRegistry.IsEventHandlerSignature(line, out int _))
                        {
                            currentClass.AddEventHandlerMethod(memberName);
                        }
                    }

                    // Class-level flags are set only for ordinary method headers in a file with a
                    // non-empty key.
                    if (lineKind == LineKind.MethodHeader &&
                        ConversionState.Instance.CurrentFileKey.Length > 0 &&
                        currentClass != null)
                    {
                        if (isExtension)
                        {
                            currentClass.MarkHasExtensionMethods();
                        }

                        if (isStatic && !isExplicitImplementation)
                        {
                            currentClass.MarkHasStaticMembers();
                        }
                    }
                }
            }
        }

        // <summary>
        // Adds a property header to the current file.
        // </summary>
        public void AddPropertyHeader(string line, List<string> accessorLines,
            int lineIndex, bool isInterfaceMember)
        {
            // The name is read before attributes are removed, unlike in AddMethodHeader. An empty
            // name stops the method early.
            var memberName =
                DeclarationParser.GetMemberName(line);

            if (memberName.Length <= 0) return;

            CodeCleaner.RemoveAttributes(ref line);

            bool isExplicitImplementation = DeclarationParser.IsExplicitImplementation(line);

            // Same overridable rule as in AddMethodHeader: virtual, not sealed, not explicit.
            var isOverridable = !isExplicitImplementation && TextSearch.IndexOfKeyword(line,
                CsKeywords.Virtual, 0, true) > -1 && TextSearch.IndexOfKeyword(line,
                CsKeywords.Sealed, 0, true) == -1;

            var isStatic = TextSearch.IndexOfKeyword(line,
                CsKeywords.Static, 0, true) > -1;

            // Override and abstract are only looked for on non-static properties.
            var isOverride = !isStatic && TextSearch.IndexOfKeyword(line,
                CsKeywords.Override, 0, true) > -1;

            var isAbstract = !isStatic && TextSearch.IndexOfKeyword(line,
                CsKeywords.Abstract, 0, true) > -1;

            // Properties are passed with no parameters; accessors are inline when the line has a
            // brace.
            AddMethodDeclaration(line, memberName,
                ConversionState.Instance.GetCurrentClassName(), isExplicitImplementation,
                isOverridable, true, isStatic, 0, 0, null,
                null, false, accessorLines, lineIndex, line.IndexOf('{') > -1,
                isOverride, false, isAbstract);

            // Read after the property is added, to record handler signatures and static flags on
            // the class.
            var currentClass =
            CurrentClass;

            if (currentClass != null)
            {
                if (TypeRegistry.IsEventHandlerSignature(line, out int _))
                {
                    currentClass.AddEventHandlerMethod(memberName);
                }

                if (isStatic && !isExplicitImplementation)
                {
                    currentClass.MarkHasStaticMembers();
                }
            }
        }

        // <summary>
        // Adds a delegate declaration to the list.
        // </summary>
        public void AddDelegate(string line,
            string name)
        {
            // Arity comes from the declared type parameter list and is 0 when there is none.
            var typeParameterList =
                DeclarationParser.GetTypeParameterList(line);

            int
                typeParameterCount;

            if (typeParameterList.Length > 0)
            {
                typeParameterCount = GenericUtil.CountTypeArguments(typeParameterList);
            }
            else
            {
                typeParameterCount = 0;
            }

            // Attributes are removed after the type parameter list has been read.
            CodeCleaner.RemoveAttributes(
                ref line);

            // The return type is the qualified name after the delegate keyword. Example: "delegate
            // void Notify(int code)" gives "void", and "delegate Task Run()" gives "Task".
            var delegateIndex =
                TextSearch.IndexOfKeyword(line, CsKeywords.Delegate, 0,
                    true);

            var returnType =
                IdentifierUtil.GetQualifiedNameAt(line,
                    delegateIndex +
                    CsKeywords.Delegate.Length);

            int parameterCount;

            int requiredParameterCount;

            bool hasParamArray;

            List<string> parameterTypes;

            List<ParameterDeclaration> parameters;

            string extendedTypeName, extendedArraySuffix, extendedTypeArguments;

            // Parsed like a method without extension handling, so every parameter counts.
            ParseParameters(
                line, false, out parameterCount, out requiredParameterCount,
                out hasParamArray, out parameterTypes, null,
                out parameters, false, out extendedTypeName, out extendedArraySuffix,
                out extendedTypeArguments);

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            string
                fullName;

            // The full name puts the file key in front of the delegate name. Example: "Form1" and
            // "Notify" give "Form1.Notify"; at top level the key is empty and the name stands
            // alone.
            if (fileKey.Length > 0)
            {
                fullName = fileKey + "." +
                         name;
            }
            else
            {
                fullName =
                    name;
            }

            // Build the Visual Basic parameter list of the delegate.
            var signature = "";

            if (parameters != null)
            {
                for (var index = 0;
                     index < parameters.Count;
                     index++)
                {
                    // Parameters are separated by ", ".
                    if (index > 0)
                    {
                        signature +=
                            ", ";
                    }

                    // Each parameter starts with ByRef or ByVal, taken from its IsByRef flag.
                    if (parameters[index]
                            .IsByRef)
                    {
                        signature +=
                            Keywords.ByRef;
                    }
                    else
                    {
                        signature +=
                            Keywords.ByVal;
                    }

                    // The type name is turned into its Visual Basic form before being written.
                    var typeName = TypeNames
                        .ToVbTypeName(
                            parameters[index]
                                .TypeName);

                    // Adds " name As Type" with type arguments and array suffix. Example: by-value
                    // int parameter "code" gives "ByVal code As " followed by the converted type
                    // name.
                    signature = signature + " " +
                                     parameters[index].Name +
                                     " " +
                                     Keywords.As +
                                     " " + typeName +
                                     parameters[index]
                                         .TypeArguments +
                                     parameters[index].ArraySuffix;
                }
            }

            // HasReturnValue is true for any return type other than the exact text "void".
            var delegateDeclaration =
                new DelegateDeclaration(fullName,
                    returnType != "void",
                    signature,
                    typeParameterCount, parameterCount, requiredParameterCount, parameters,
                    parameterTypes);

            // Keyed by the bare name, so delegates of the same name from different files or
            // arities share one list.
            if (!_delegates.ContainsKey(
                    name))
            {
                _delegates.Add(
                    name,
                    new List<DelegateDeclaration>());
            }

            _delegates[
                name].Add(
                delegateDeclaration);
        }

        // <summary>
        // Adds a method or property to the specified user-defined type.
        // </summary>
        public void AddTypeMethod(string line,
            string typeName, List<string> typeParameters)
        {
            // The type must already have been added by AddType with the same name and arity.
            // Otherwise the member is ignored.
            var type =
                TypeRegistry.FindTypeByArity(
                    typeName,
                    typeParameters.Count, _types);

            if (type == null)
            {
                return;
            }

            CodeCleaner.RemoveAttributes(ref line);

            bool isProperty;

            bool isIndexer;

            DeclarationParser.IsPropertyDeclaration(
                line, out isProperty, out isIndexer);

            int parameterCount;

            bool hasParamArray;

            List<string> parameterTypes;

            List<ParameterDeclaration> parameters;

            // The type's own type parameters are passed in, so parameter types that use them are
            // encoded by position in parameterTypes.
            ParseParameters(
                line, isIndexer, out parameterCount,
                out int _, out hasParamArray,
                out parameterTypes, typeParameters,
                out parameters, false, out string _,
                out string _, out string _);

            var hasGetter = false;

            var hasSetter = false;

            if (isProperty)
            {
                // Property headers here are taken to carry their accessor block from the first
                // '{'. The block is parsed for getter and setter, and the header is cut before it
                // so name and type parsing ignore the accessors.
                var braceIndex =
                    line.IndexOf('{');

                var accessorBlock =
                    line.Substring(braceIndex);

                line =
                line.Substring(0, braceIndex).TrimEnd(' ');

                DeclarationParser.ParseAccessorBlock(
                    accessorBlock, out hasGetter, out hasSetter);
            }

            var memberName =
                DeclarationParser.GetMemberName(line);

            var declaredReturnType =
                DeclarationParser.GetReturnType(line);

            string returnType;

            if (declaredReturnType.Length == 0)
            {
                // A member with no return type is recorded as returning "Void".
                returnType = "Void";
            }
            else
            {
                TypeNameUtil.SplitType(declaredReturnType,
                    out var returnTypeName,
                    out var returnTypeArguments,
                    out var returnArraySuffix);

                bool isTypeParameter;

                int typeParameterIndex, typeParameterArity;

                // A return type that is one of the type's type parameters is encoded by index and
                // arity instead of by name.
                if (GenericUtil.TryFindTypeParameter(typeParameters, returnTypeName,
                        returnTypeArguments, out typeParameterIndex,
                        out typeParameterArity))
                {
                    isTypeParameter = true;
                }
                else
                {
                    isTypeParameter = false;
                }

                returnType =
                    DeclarationParser.BuildTypeName(returnTypeName, returnTypeArguments,
                        returnArraySuffix, isTypeParameter, typeParameterIndex,
                        typeParameterArity);
            }

            string constraints;

            // Only methods have constraints cut and kept; properties record an empty constraint
            // string.
            if (isProperty)
            {
                constraints = "";
            }
            else
            {
                var parameterListIndex =
                    DeclarationParser.IndexOfParameterList(line);

                CodeCleaner.RemoveConstraints(ref line,
                    ref parameterListIndex, null, out constraints);
            }

            // The member goes onto the TypeDeclaration, not into MethodsByFile.
            type.AddMethod(memberName, parameterCount, parameterTypes, returnType,
                parameters, isProperty, hasGetter, hasSetter, constraints);
        }

        // <summary>
        // Adds the interface implemented by a member to the specified user-defined type.
        // </summary>
        public void AddTypeInterface(string line,
            string typeName, int typeParameterCount)
        {
            // Unknown types are ignored. Otherwise the interface found on the line is added to the
            // type.
            var type =
                TypeRegistry.FindTypeByArity(
                    typeName,
                    typeParameterCount, _types);

            if (type != null)
            {
                var interfaceName =
                    DeclarationParser.GetImplementedInterface(line);

                type.AddImplementedInterface(interfaceName);
            }
        }

        // <summary>
        // Adds a user-defined type declaration.
        // </summary>
        public void AddType(string line, string name,
            string fileKey, bool isGeneric,
            List<string> typeParameters)
        {
            // A partial keyword followed by a space marks the declaration partial.
            var isPartial =
                TextSearch.IndexOfKeyword(line,
                    CsKeywords.Partial + " ", 0, true) >
                -1;

            var accessModifier =
                DeclarationParser.GetAccessModifier(line);

            int
                typeParameterCount;

            // A null type parameter list counts as arity 0.
            if (typeParameters == null)
            {
                typeParameterCount = 0;
            }
            else
            {
                typeParameterCount = typeParameters.Count;
            }

            var classInfo =
                GetClass(fileKey, typeParameterCount);

            // An existing ClassInfo, such as from another partial part, is updated with the
            // partial flag and any access modifier, rather than replaced.
            if (classInfo != null)
            {
                if (isPartial)
                {
                    classInfo.MarkPartial();
                }

                if (accessModifier.Length > 0)
                {
                    classInfo.SetAccessModifier(accessModifier);
                }
            }
            else
            {
                // New entries are created with DeclaredTypeKind.InterfaceType and the declared
                // type parameters.
                var newClass =
                new ClassInfo(name, fileKey,
                    DeclaredTypeKind.InterfaceType,
                    isPartial, accessModifier,
                    false, typeParameters);

                AddClass(name,
                    newClass);
            }

            var baseTypes =
                new List<BaseTypeReference>();

            var baseListIndex =
                DeclarationParser.IndexOfBaseList(line);

            if (baseListIndex > -1)
            {
                string
                    ownTypeArguments;

                // For a generic type, the text of the first '<...>' list gives the type's own
                // parameters, used to compare with base type arguments.
                if (isGeneric)
                {
                    var openingIndex =
                        line.IndexOf('<');

                    ownTypeArguments = BracketUtil.GetContents(line, openingIndex);
                }
                else
                {
                    ownTypeArguments = "";
                }

                // The base list is split at top-level commas, so ": Base<K, V>, IFoo" gives two
                // entries.
                foreach (var baseTypeText in
                         TextSearch.SplitTopLevel(line.Substring(baseListIndex + 1).TrimStart(), ',', false))
                {
                    string
                        baseType = baseTypeText.Trim(),
                        typeArguments = "",
                        baseTypeName = baseType,
                        typeArgumentList = "";

                    // A base type ending in '>' is split into its name and its argument list.
                    if (StringUtil.EndsWith(baseType, '>'))
                    {
                        var openingIndex = BracketUtil
                            .FindOpening(baseType, baseType.Length - 1);

                        if (openingIndex > -1)
                        {
                            baseTypeName = baseType.Substring(0, openingIndex).TrimEnd();
                            typeArgumentList = baseType.Substring(openingIndex);

                            var contents =
                                BracketUtil.GetContents(baseType, openingIndex);

                            // For a generic type, base arguments equal to its own parameters are
                            // not stored. Example: class Box<T> : Holder<T> records Holder with
                            // empty type arguments but a count of 1.
                            if (isGeneric)
                            {
                                if (contents != ownTypeArguments)
                                {
                                    typeArguments = contents;
                                }
                            }
                            else
                            {
                                typeArguments = contents;
                            }
                        }
                    }

                    // The count is taken from the full bracket text, so it stays right even when
                    // typeArguments was cleared above.
                    var typeArgumentCount =
                        GenericUtil.CountTypeArguments(typeArgumentList);

                    baseTypes.Add(
                        new BaseTypeReference(baseTypeName, typeArguments, typeArgumentCount));
                }
            }

            // The arity is only set for generic declarations.
            var type =
                new TypeDeclaration(fileKey, baseTypes, isGeneric ? typeParameters.Count : 0);

            // Each call appends, so every partial part of a type adds its own entry to the list.
            if (!_types.ContainsKey(
                    name))
            {
                _types.Add(
                    name,
                    new List<TypeDeclaration>());
            }

            _types[
                name].Add(
                type);

            // The type name is also registered against the current file name.
            FileTypeIndex.Register(ConversionState.Instance.CurrentFileName,
                name, "");
        }

        // <summary>
        // Converts references to the fields of the current file.
        // </summary>
        public void ConvertFieldReferences(ref string line,
            bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            // Nothing to convert when no fields are recorded or the current file has none.
            if (FieldsByFile.Count == 0)
            {
                return;
            }

            if (!FieldsByFile.TryGetValue(
                    ConversionState.Instance.CurrentFileKey,
                    out List<VariableDeclaration>
                        fields))
            {
                return;
            }

            // Each field of the current file may rewrite the line in turn, in declaration order.
            foreach (var field in
                     fields)
            {
                field.ConvertReferences(
                    ref line,
                    isDeclaration, flags, replacements);
            }
        }

        // <summary>
        // Converts references to the fields of the enclosing type of a nested type.
        // </summary>
        public void ConvertOuterFieldReferences(ref string line, bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            if (FieldsByFile.Count == 0)
            {
                return;
            }

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            // Only nested types have an outer type. Both the file key and the qualified type name
            // must contain a dot.
            if (fileKey.IndexOf('.') > -1 &&
                ConversionState.Instance.CurrentQualifiedTypeName.IndexOf('.') > -1)
            {
                var lastDotIndex =
                    fileKey.LastIndexOf('.');

                // The outer type's key is the file key without its last segment, so "Outer.Inner"
                // gives "Outer".
                var outerKey =
                    fileKey.Substring(0, lastDotIndex);

                if (FieldsByFile.TryGetValue(outerKey,
                        out List<VariableDeclaration> outerFields))
                {
                    foreach (var field in
                             outerFields)
                    {
                        field.ConvertOuterReferences(ref line,
                            isDeclaration, flags, replacements);
                    }
                }
            }
        }

        // <summary>
        // Converts references to the local variables.
        // </summary>
        public void ConvertLocalVariableReferences(ref string line,
            bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            // Every local in scope, parameters included, may rewrite the line.
            foreach (var variable in
                     LocalVariables)
            {
                variable.ConvertLocalReferences(ref line,
                    isDeclaration, flags, replacements);
            }
        }

        // <summary>
        // Converts qualified references to fields.
        // </summary>
        public void ConvertQualifiedFieldReferences(ref string line,
            bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            // Only fields indexed by name, meaning ordinary and explicit parsed ones plus external
            // members, take part.
            if (FieldsByName.Count == 0)
            {
                return;
            }

            var dotIndex = -1;

            // Each dot in code is visited. The search starts just past the previous dot or past
            // the last converted reference.
            while ((dotIndex = TextSearch.IndexOfCode(line, '.', dotIndex + 1)) > -1)
            {
                // A cancelled run leaves the line partly converted.
                if (App.CancelRequested)
                {
                    return;
                }

                // Start after the period.
                var nameIndex = dotIndex + 1;

                // The name right after the dot is looked up in FieldsByName.
                var memberName = IdentifierUtil.GetIdentifierAt(line, nameIndex);

                // Only check names that are not qualified by "this" or the global qualifier.
                if (memberName.Length != 0 &&
                    !TextSearch.MatchesEndingAt(line, dotIndex - 1,
                        Keywords.This, false, false, true) &&
                    !TextSearch.MatchesEndingAt(line, dotIndex - 1,
                        Keywords.Global, false, false, true) &&
                    FieldsByName.TryGetValue(memberName,
                        out List<VariableDeclaration> fields))
                {
                    foreach (var field in fields)
                    {
                        // The first field that converts the reference wins. Scanning resumes from
                        // the index the field reports, so the rewritten text is not visited again.
                        if (field.ConvertReference(ref line, ref nameIndex,
                                isDeclaration,
                                flags, replacements))
                        {
                            dotIndex = nameIndex;

                            break;
                        }
                    }
                }
            }
        }

        // <summary>
        // Converts calls to the non-constructor members of the current file.
        // </summary>
        public void ConvertMethodCalls(ref string line,
            List<string> typeParameters, int lineIndex,
            System.Text.StringBuilder output, bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            // Nothing to convert when no methods are recorded or the current file has none.
            if (MethodsByFile.Count == 0)
            {
                return;
            }

            if (!MethodsByFile.TryGetValue(
                    ConversionState.Instance.CurrentFileKey,
                    out List<MethodDeclaration> methods))
            {
                return;
            }

            foreach (var method in
                     methods)
            {
                // Constructors are left to ConvertConstructorCalls.
                if (!method.IsConstructor)
                {
                    method.ConvertCalls(ref line,
                        typeParameters, lineIndex,
                        output, isDeclaration, flags,
                        replacements);
                }
            }
        }

        // <summary>
        // Converts calls to the members of the enclosing type of a nested type.
        // </summary>
        public void ConvertOuterMethodCalls(
            ref string line,
            List<string> typeParameters, int lineIndex,
            System.Text.StringBuilder output, bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            if (MethodsByFile.Count == 0)
            {
                return;
            }

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            // Same nested-type rule and outer key as ConvertOuterFieldReferences.
            if (fileKey.IndexOf('.') > -1 &&
                ConversionState.Instance.CurrentQualifiedTypeName.IndexOf('.') > -1)
            {
                var lastDotIndex = fileKey.LastIndexOf('.');

                var outerKey = fileKey.Substring(0, lastDotIndex);

                if (MethodsByFile.TryGetValue(outerKey,
                        out List<MethodDeclaration> outerMethods))
                {
                    foreach (var method in
                             outerMethods)
                    {
                        method.ConvertOuterCalls(
                            ref line,
                            typeParameters, lineIndex,
                            output, isDeclaration, flags,
                            replacements);
                    }
                }
            }
        }

        // <summary>
        // Converts constructor calls, base constructor calls and object creations.
        // </summary>
        public void ConvertConstructorCalls(
            ref string line,
            List<string> typeParameters, int lineIndex,
            System.Text.StringBuilder output, bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            // Works in three stages: calls to constructors of the current file, a "MyBase.New("
            // call matched against constructors of other files, then each New expression matched
            // against constructors of any file.
            if (MethodsByFile.Count == 0)
            {
                return;
            }

            var baseClassName =
                ConversionState.Instance.BaseClassName;

            var className =
                ConversionState.Instance.GetCurrentClassName();

            if (MethodsByFile.TryGetValue(
                    ConversionState.Instance.CurrentFileKey,
                    out List<MethodDeclaration>
                        methods))
            {
                foreach (var method in
                         methods)
                {
                    // The first constructor of the current file that converts the line ends this
                    // stage.
                    if (method.IsConstructor &&
                        method.ConvertConstructorCall(ref line,
                            typeParameters, lineIndex,
                            output, className, isDeclaration, flags,
                            replacements))
                    {
                        break;
                    }
                }
            }

            if (baseClassName.Length > 0)
            {
                // The line is in Visual Basic form here, so a base constructor call is written
                // "MyBase.New(".
                var baseCallIndex =
                    TextSearch.IndexOfKeyword(line, "MyBase.New(", 0, true);

                if (baseCallIndex > -1)
                {
                    foreach (var fileKey in
                             MethodsByFile.Keys)
                    {
                        if (fileKey ==
                            ConversionState.Instance.CurrentFileKey)
                        {
                            continue;
                        }

                        var converted = false;

                        foreach (var method in
                                 MethodsByFile[fileKey])
                        {
                            // Only non-private constructors named like the base class in other
                            // files are tried, and the first success ends the search across files.
                            if (!method.IsPrivate &&
                                method.IsConstructor &&
                                method.Name == baseClassName &&
                                method.ConvertBaseConstructorCall(ref line,
                                    ref baseCallIndex,
                                    ConversionState.Instance.BaseClassFileKey,
                                    typeParameters, lineIndex,
                                    output, className, isDeclaration, flags,
                                    replacements))
                            {
                                converted = true;

                                break;
                            }
                        }

                        if (converted)
                        {
                            break;
                        }
                    }
                }
            }

            var newIndex = -1;

            // Each New keyword is handled in turn. The search restarts one character past the
            // previous one, in the line as rewritten so far.
            while ((newIndex =
                        TextSearch.IndexOfKeyword(line, Keywords.New, newIndex + 1,
                            true)) > -1)
            {
                if (App.CancelRequested)
                {
                    return;
                }

                var typeIndex =
                newIndex +
                Keywords.New.Length;

                // The type name right after New, possibly qualified. A New with no name after it
                // is skipped.
                var typeName =
                IdentifierUtil.GetQualifiedNameAt(line, typeIndex);

                if (typeName.Length == 0)
                {
                    continue;
                }

                string constructorName = null;

                foreach (string fileKey in
                         MethodsByFile.Keys)
                {
                    bool? isSameFile = null;

                    bool converted = false;

                    foreach (var method in
                             MethodsByFile[fileKey])
                    {
                        if (!method.IsConstructor)
                        {
                            continue;
                        }

                        // Private constructors only match inside their own file.
                        if (method.IsPrivate &&
                            fileKey !=
                            ConversionState.Instance.CurrentFileKey)
                        {
                            continue;
                        }

                        if (constructorName == null)
                        {
                            // Worked out once per New, from the type name with type arguments
                            // removed.
                            constructorName = TypeNameUtil.RemoveTypeArguments(
                                typeName);
                        }

                        if (constructorName != method.Name)
                        {
                            continue;
                        }

                        if (isSameFile == null)
                        {
                            // Worked out once per file key. The New type must match that file for
                            // any of its constructors to be tried.
                            isSameFile =
                            NameMatcher.IsSameFile(
                                    typeName, fileKey);
                        }

                        if (!isSameFile.Value)
                        {
                            continue;
                        }

                        // The first constructor that rewrites the object creation ends the search
                        // for this New.
                        if (method.ConvertObjectCreation(ref line,
                                constructorName, typeIndex,
                                typeParameters, lineIndex,
                                output, className, isDeclaration, flags,
                                replacements))
                        {
                            converted = true;

                            break;
                        }
                    }

                    if (converted)
                    {
                        break;
                    }
                }
            }
        }

        // <summary>
        // Converts qualified calls to methods.
        // </summary>
        public void ConvertQualifiedMethodCalls(ref string line,
            List<string> typeParameters, int lineIndex,
            System.Text.StringBuilder output, bool isDeclaration,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<PendingReplacement> replacements)
        {
            // Only members indexed by name are tried; explicit and overridable members are not in
            // that index.
            if (MethodsByName.Count == 0)
            {
                return;
            }

            var dotIndex = -1;

            // Scans dots like ConvertQualifiedFieldReferences and resumes after each converted
            // reference.
            while ((dotIndex = TextSearch.IndexOfCode(line, '.', dotIndex + 1)) > -1)
            {
                if (App.CancelRequested)
                {
                    return;
                }

                // Start after the period.
                var nameIndex = dotIndex + 1;

                var memberName = IdentifierUtil.GetIdentifierAt(line, nameIndex);

                // Only check names that are not qualified by "this" or the global qualifier.
                if (memberName.Length != 0 &&
                    !TextSearch.MatchesEndingAt(line, dotIndex - 1,
                        Keywords.This, false, false, true) &&
                    !TextSearch.MatchesEndingAt(line, dotIndex - 1,
                        Keywords.Global, false, false, true) &&
                    MethodsByName.TryGetValue(memberName,
                        out List<MethodDeclaration> methods))
                {
                    foreach (var method in
                             methods)
                    {
                        // The first member that converts the reference wins.
                        if (method.ConvertReference(ref line, ref nameIndex,
                                typeParameters, lineIndex,
                                output, isDeclaration, flags,
                                replacements))
                        {
                            dotIndex = nameIndex;

                            break;
                        }
                    }
                }
            }
        }

        // <summary>
        // Parses the parameter list of a declaration.
        // The out values include the number of parameters and the number required.
        // </summary>
        private void ParseParameters(string line, bool isIndexer,
            out int parameterCount, out int requiredParameterCount, out bool hasParamArray,
            out List<string> parameterTypes,
            List<string> typeParameters, out List<ParameterDeclaration> parameters,
            bool isExtension,
            out string extendedTypeName,
            out string extendedArraySuffix,
            out string extendedTypeArguments)
        {
            // Defaults stand for a member with no parameters. parameterTypes and parameters stay
            // null unless at least one parameter is parsed.
            parameterCount = 0;

            requiredParameterCount = 0;

            hasParamArray = false;
            parameterTypes = null;
            parameters = null;

            extendedTypeName = "";
            extendedArraySuffix = "";
            extendedTypeArguments = "";

            int
                openingIndex;

            // An indexer's parameters are in square brackets after "Me", so the index of "Me["
            // plus 2 is the position of '['.
            if (isIndexer)
            {
                // The index parameters follow "Me".
                openingIndex = TextSearch.IndexOfCode(
                    line, "Me[", 0, false, true) + "Me".Length;
            }
            else
            {
                openingIndex = DeclarationParser.IndexOfParameterList(line);
            }

            // No parameter list, or an empty "()", leaves all counts at zero and both lists null.
            if (openingIndex <= -1) return;
            var parameterList = BracketUtil.GetContents(line, openingIndex);

            if (parameterList.Length <= 0) return;
            // Split at top-level commas, so "int a, Dictionary<int, string> b" gives two
            // parameters.
            var parameterTexts = TextSearch.SplitTopLevel(parameterList, ',', false);

            if (isExtension)
            {
                // The extension target parameter is not counted.
                parameterCount = parameterTexts.Length - 1;
            }
            else
            {
                parameterCount = parameterTexts.Length;
            }

            // Every parameter starts as required, and params arrays and optional parameters lower
            // the count below.
            requiredParameterCount = parameterCount;

            var foundOptional = false;

            parameters = new List<ParameterDeclaration>();

            int position = -1;

            for (var index = 0;
                 index < parameterTexts.Length;
                 index++)
            {
                TypeRegistry.ParseParameter(parameterTexts[index],
                    false, out var parameterName,
                    out var typeArguments,
                    out var typeName,
                    out var arraySuffix,
                    out var modifier,
                    out bool _,
                    out var defaultValue,
                    out bool _);

                // The extension target is reported through the extended-type outputs and not added
                // to the lists.
                if (isExtension && index == 0)
                {
                    // This is the parameter of the extended type.
                    extendedTypeName = typeName;
                    extendedArraySuffix = arraySuffix;
                    extendedTypeArguments = typeArguments;
                }
                else
                {
                    // A params array is not required, so the required count drops by one. Example:
                    // (int a, params int[] rest) gives 2 parameters, 1 required.
                    var isParamArray = modifier == CsKeywords.Params;

                    if (isParamArray)
                    {
                        hasParamArray = true;

                        requiredParameterCount = requiredParameterCount - 1;
                    }

                    // position counts only listed parameters, so it is 0 for the first parameter
                    // after any extension target.
                    position++;

                    var isOptional = defaultValue.Length > 0;

                    // The first parameter with a default sets the required count to its position.
                    // Example: (int a, int b = 1, int c = 2) gives 3 parameters and 1 required.
                    if (!foundOptional & isOptional)
                    {
                        // The first optional parameter ends the required ones.
                        requiredParameterCount = position;

                        foundOptional = true;
                    }

                    var isByRef = false;

                    var isOut = false;

                    // A ref modifier marks by-reference passing and an out modifier marks an out
                    // parameter. These two flags feed HasByRefOverloadConflict and AddDelegate.
                    if (TextSearch.IndexOfKeyword(modifier,
                            CsKeywords.Ref, 0, true) > -1)
                    {
                        isByRef = true;
                    }
                    else if (TextSearch.IndexOfKeyword(modifier,
                                 CsKeywords.Out,
                                 0, true) > -1)
                    {
                        isOut = true;
                    }

                    var typeReference =
                        new TypeReference(typeName, typeArguments);

                    // The stored type name is normalized, and the default value is kept only for
                    // optional parameters.
                    parameters.Add(
                        new ParameterDeclaration(parameterName,
                            TypeNames.NormalizeTypeName(typeName),
                            TypeNameUtil.NormalizeArraySuffix(arraySuffix), typeArguments,
                            isOptional ? defaultValue : "",
                            isByRef, isOut, typeReference, isParamArray));

                    bool
                        isTypeParameter;

                    // A parameter typed by one of the given type parameters is encoded by index
                    // and arity in parameterTypes.
                    if (GenericUtil.TryFindTypeParameter(typeParameters,
                            typeName,
                            typeArguments, out var typeParameterIndex, out int typeParameterArity))
                    {
                        isTypeParameter = true;
                    }
                    else
                    {
                        isTypeParameter = false;
                    }

                    if (parameterTypes == null)
                    {
                        parameterTypes = new List<string>();
                    }

                    // The encoded type is what ExternalMethodExists compares with
                    // ListUtil.SequenceEquals.
                    parameterTypes.Add(DeclarationParser.BuildTypeName(typeName, typeArguments,
                        arraySuffix, isTypeParameter, typeParameterIndex, typeParameterArity));
                }
            }
        }

        // <summary>
        // Adds a parsed method to the current file.
        // </summary>
        public void AddParsedMethod(ParsedMember member,
            string className, bool hasUnresolvedType)
        {
            string typeName;

            string typeArguments;

            string arraySuffix;

            // Members without a return value keep empty return type parts.
            if (member.HasReturnValue)
            {
                // A resolved type replaces the declared one and clears hasUnresolvedType. When the
                // resolved text is empty, only the declared name is kept, without type arguments
                // or array suffix.
                if (member.ResolvedTypeIndex > -1)
                {
                    // Use the resolved return type if one is known.

                    string resolvedType =
                        ConversionState.Instance
                            .GetResolvedType(member.ResolvedTypeIndex);

                    if (resolvedType.Length > 0)
                    {
                        TypeNameUtil.SplitType(resolvedType, out typeName,
                            out typeArguments, out arraySuffix);

                        hasUnresolvedType = false;
                    }
                    else
                    {
                        typeName =
                            member.ReturnType.TypeName;

                        typeArguments = "";

                        arraySuffix = "";
                    }
                }
                else
                {
                    typeName =
                        member.ReturnType.TypeName;

                    typeArguments =
                        member.ReturnType.TypeArguments;

                    arraySuffix =
                        member.ReturnType.ArraySuffix;
                }
            }
            else
            {
                typeName = "";
                typeArguments = "";
                arraySuffix = "";
            }

            List<ParameterDeclaration> parameters;

            // A null parameter list stays null. Otherwise each parameter is taken through Copy,
            // and any resolved type is applied to that result.
            if (member.Parameters == null)
            {
                parameters = null;
            }
            else
            {
                parameters =
                new List<ParameterDeclaration>();

                foreach (var sourceParameter in
                         member.Parameters)
                {
                    var parameter =
                        sourceParameter.Copy;

                    if (parameter.TypeReference
                            .ResolvedTypeIndex > -1)
                    {
                        var resolvedType =
                            ConversionState.Instance
                                .GetResolvedType(parameter.TypeReference.ResolvedTypeIndex);

                        if (resolvedType.Length > 0)
                        {
                            TypeNameUtil.SplitType(resolvedType, out var resolvedTypeName,
                                out var resolvedTypeArguments, out var resolvedArraySuffix);

                            // The resolved type's arguments are parsed into a list and its array
                            // suffix normalized before being set on the parameter.
                            parameter.SetType(resolvedTypeName,
                                GenericUtil.ParseTypeArguments(resolvedTypeArguments),
                                TypeNameUtil
                                    .NormalizeArraySuffix(resolvedArraySuffix));
                        }
                    }

                    parameters.Add(parameter);
                }
            }

            // Parsed methods are never constructors, properties or explicit implementations, and
            // pass true as the last constructor argument, where AddMethodDeclaration passes false.
            var method =
                new MethodDeclaration(member.Name, className, false,
                    member.IsExplicit,
                    typeName, typeArguments, arraySuffix, member.HasReturnValue, false, false, false,
                    false,
                    false, false, member.IsStatic,
                    false, "", "", member.ParameterCount, member.RequiredParameterCount,
                    member.ParameterTypes, parameters,
                    false,
                    hasUnresolvedType,
                    member.IsOverride, "", "",
                    false, "",
                    RenameReason.None, false, true);

            // The declaring source file is kept on the member.
            method.SetSourceFile(member.SourceFile);

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            if (!MethodsByFile.ContainsKey(fileKey))
            {
                MethodsByFile.Add(fileKey,
                    new List<MethodDeclaration>());
            }

            MethodsByFile[fileKey].Add(method);

            // Hidden members are filed under the current file but kept out of MethodsByName, so
            // qualified calls never match them.
            if (!method.IsHidden)
            {
                if (MethodsByName.TryGetValue(member.Name, out List<MethodDeclaration>
                        sameNameMethods))
                {
                    sameNameMethods.Add(method);
                }
                else
                {
                    MethodsByName.Add(member.Name,
                        new List<MethodDeclaration>
                        {
                            method
                        });
                }
            }

            // Instance members stop here. Static ones are also added to the current class, if any,
            // as custom assembly code.
            if (!member.IsStatic)
            {
                return;
            }

            var currentClass = CurrentClass;

            // The generic flag is only set when the method returns a value whose type is generic.
            currentClass?.AddStaticMethod(
                member.Name, member.HasReturnValue,
                member.ParameterCount, member.RequiredParameterCount,
                member.HasReturnValue && member.ReturnType.IsGeneric,
                CodeOrigin.CustomAssemblyCode);
        }

        // <summary>
        // Adds a parsed property to the current file.
        // </summary>
        public void AddParsedProperty(ParsedMember member,
            string className, bool hasUnresolvedType)
        {
            string typeName;

            string typeArguments;

            string arraySuffix;

            // Same resolved-type rule as AddParsedMethod, applied to the property type.
            if (member.ResolvedTypeIndex > -1)
            {
                // Use the resolved type if one is known.

                string resolvedType =
                    ConversionState.Instance
                        .GetResolvedType(member.ResolvedTypeIndex);

                if (resolvedType.Length > 0)
                {
                    TypeNameUtil.SplitType(resolvedType, out typeName,
                        out typeArguments, out arraySuffix);

                    hasUnresolvedType = false;
                }
                else
                {
                    typeName =
                        member.ReturnType.TypeName;

                    typeArguments = "";

                    arraySuffix = "";
                }
            }
            else
            {
                typeName =
                    member.ReturnType.TypeName;

                typeArguments =
                    member.ReturnType.TypeArguments;

                arraySuffix =
                    member.ReturnType.ArraySuffix;
            }

            // Unlike AddMethodDeclaration, a component type is looked up for every parsed property
            // name that starts with a lower-case letter.
            var componentTypeName = GetComponentTypeName(member.Name, out var capitalizedName);

            // Recorded as a property with no parameters, carrying the getter and setter flags from
            // the parsed member.
            var property =
                new MethodDeclaration(member.Name, className, false,
                    member.IsExplicit,
                    typeName, typeArguments, arraySuffix, false, false, false, true,
                    member.HasGetter,
                    member.HasSetter, false,
                    member.IsStatic, false, "", "", 0, 0, null, null, false, hasUnresolvedType,
                    member.IsOverride,
                    capitalizedName, componentTypeName,
                    false, "", RenameReason.None, false, true);

            property.SetSourceFile(member.SourceFile);

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            if (!MethodsByFile.ContainsKey(fileKey))
            {
                MethodsByFile.Add(fileKey,
                    new List<MethodDeclaration>());
            }

            MethodsByFile[fileKey].Add(property);

            if (!property.IsHidden)
            {
                if (MethodsByName.TryGetValue(member.Name, out List<MethodDeclaration>
                        sameNameMethods))
                {
                    sameNameMethods.Add(property);
                }
                else
                {
                    MethodsByName.Add(member.Name,
                        new List<MethodDeclaration>
                        {
                            property
                        });
                }
            }

            // Static properties are also added to the current class, with the generic flag taken
            // from the declared type.
            if (!member.IsStatic)
            {
                return;
            }

            var currentClass =
                CurrentClass;

            if (currentClass != null)
            {
                currentClass.AddStaticProperty(member.Name,
                    member.ReturnType.IsGeneric,
                    CodeOrigin.CustomAssemblyCode);
            }
        }

        // <summary>
        // Adds a parsed field to the current file.
        // </summary>
        public void AddParsedField(
            ParsedMember member,
            string ownerKey, bool hasUnresolvedType)
        {
            string typeName;

            string typeArguments;

            string arraySuffix;

            // Same resolved-type rule as AddParsedMethod, applied to the field type.
            if (member.ResolvedTypeIndex > -1)
            {
                // Use the resolved type if one is known.

                string resolvedType =
                    ConversionState.Instance
                        .GetResolvedType(member.ResolvedTypeIndex);

                if (resolvedType.Length > 0)
                {
                    TypeNameUtil.SplitType(resolvedType, out typeName,
                        out typeArguments, out arraySuffix);

                    hasUnresolvedType = false;
                }
                else
                {
                    typeName =
                        member.ReturnType.TypeName;

                    typeArguments = "";

                    arraySuffix = "";
                }
            }
            else
            {
                typeName =
                    member.ReturnType.TypeName;

                typeArguments =
                    member.ReturnType.TypeArguments;

                arraySuffix =
                    member.ReturnType.ArraySuffix;
            }

            string
                cleanedTypeArguments;

            // The type arguments handed to AddField are the declared ones with attributes removed.
            // The type name and array suffix may come from the resolved type.
            if (member.ReturnType.TypeArguments.Length > 0)
            {
                var declaredTypeArguments =
                    member.ReturnType.TypeArguments;

                CodeCleaner.RemoveAttributes(
                    ref declaredTypeArguments);

                cleanedTypeArguments = declaredTypeArguments;
            }
            else
            {
                cleanedTypeArguments = "";
            }

            var normalizedTypeName =
                TypeNames
                    .NormalizeTypeName(typeName);

            // AddField files the field under the current file, unless an external field is being
            // added, and indexes it by name when it is not explicit.
            var field =
            AddField(member.Name, false,
                ownerKey, normalizedTypeName, false,
                member.IsStatic,
                cleanedTypeArguments, arraySuffix,
                false, member.IsExplicit, hasUnresolvedType);

            field.SetSourceFile(member.SourceFile);

            var fileKey =
                ConversionState.Instance.CurrentFileKey;

            // The Contains check keeps the field from being added twice, since AddField has
            // usually already filed it here.
            if (FieldsByFile.TryGetValue(fileKey, out var fileFields))
            {
                if (!fileFields.Contains(field))
                {
                    fileFields.Add(field);
                }
            }
            else
            {
                FieldsByFile.Add(fileKey,
                    new List<VariableDeclaration> { field });
            }

            // AddField already indexed non-explicit fields by name.
            if (!field.IsHidden && member.IsExplicit)
            {
                if (FieldsByName.TryGetValue(member.Name,
                        out List<VariableDeclaration> sameNameFields))
                {
                    sameNameFields.Add(field);
                }
                else
                {
                    FieldsByName.Add(member.Name,
                        new List<VariableDeclaration>
                        {
                            field
                        });
                }
            }

            // Static fields are also added to the current class, with the generic flag from the
            // declared type.
            if (!member.IsStatic)
            {
                return;
            }

            var currentClass =
                CurrentClass;

            if (currentClass != null)
            {
                currentClass.AddStaticField(
                    member.Name, member.ReturnType.IsGeneric,
                    CodeOrigin.CustomAssemblyCode);
            }
        }

        // <summary>
        // Adds an external event to the current file.
        // </summary>
        public void AddExternalEvent(ExternalEvent externalEvent)
        {
            // External events are filed under the current file and are never renamed,
            // shared-flagged or treated as explicit.
            string fileKey =
                ConversionState.Instance.CurrentFileKey;

            var newEvent =
                new EventDeclaration(externalEvent.Name,
                externalEvent.HandlerType, false, fileKey, false, "", false, false, externalEvent.IsStatic);

            // The handler type is replaced with the external event's accessor code.
            newEvent.SetHandlerType(externalEvent.AccessorCode);

            if (!_events.ContainsKey(fileKey))
            {
                _events.Add(fileKey, new List<EventDeclaration>());
            }

            _events[fileKey].Add(newEvent);
        }

        // <summary>
        // Determines whether the indicated field is indexed.
        // </summary>
        // <returns>Whether the indicated field is indexed.</returns>
        public bool IsIndexedField(string name)
        {
            // An unknown field gives false. Otherwise the answer is the IsIndexed flag of its
            // declared type.
            VariableDeclaration field =
                FindField(name);

            return field != null && field.DeclaredType
                .IsIndexed;
        }

        // <summary>
        // Returns the delegate with the specified name and type parameter count.
        // </summary>
        // <returns>The delegate, or null if it was not found.</returns>
        public DelegateDeclaration
            FindDelegate(string name,
                int typeParameterCount)
        {
            // The key is the name without type arguments, matching AddDelegate's bare-name keys.
            // The overload is then chosen by NameMatcher.FindByParameterCount from the given
            // arity.
            string key =
                TypeNameUtil.RemoveTypeArguments(name);

            if (_delegates.ContainsKey(key))
            {
                DelegateDeclaration
                    delegateDeclaration =
                        NameMatcher.FindByParameterCount(name,
                                typeParameterCount,
                                _delegates[key]);

                if (delegateDeclaration != null)
                {
                    return delegateDeclaration;
                }
            }

            return null;
        }

        // <summary>
        // Returns whether the specified name is a known delegate.
        // </summary>
        // <returns>Whether the specified name is a known delegate.</returns>
        public bool IsDelegate(string name,
            int typeParameterCount)
        {
            // Convenience overload that drops the full name.
            return IsDelegate(name,
                typeParameterCount, out _);
        }

        // <summary>
        // Returns whether the specified name is a known delegate, returning its full name.
        // </summary>
        // <returns>Whether the specified name is a known delegate.</returns>
        public bool IsDelegate(string name,
            int typeParameterCount,
            out string fullName)
        {
            DelegateDeclaration
                delegateDeclaration =
                    FindDelegate(name,
                        typeParameterCount);

            // The full name is the file-qualified name AddDelegate built, or "" when no delegate
            // is found.
            if (delegateDeclaration != null)
            {
                fullName = delegateDeclaration.FullName;

                return true;
            }

            fullName = "";

            return false;
        }

        // <summary>
        // Returns the delegate with the specified name and type parameter count.
        // </summary>
        // <returns>The delegate, or null if it was not found.</returns>
        public DelegateDeclaration
            GetDelegate(string name,
                int typeParameterCount)
        {
            // Same lookup as FindDelegate.
            return FindDelegate(name,
                typeParameterCount);
        }

        // <summary>
        // Returns whether the member with the specified name in the current class
        // hierarchy is both a collection and a dictionary.
        // </summary>
        // <returns>Whether the member is a keyed collection.</returns>
        public bool IsKeyedCollectionMember(string name)
        {
            // Walks the current class and then its hierarchy in the order GetClassHierarchy gives.
            foreach (var classInfo in
                     GetClassHierarchy(CurrentClass))
            {
                if (!MethodsByFile.ContainsKey(classInfo.FullName)) continue;
                {
                    List<MethodDeclaration>
                        methods =
                            MethodsByFile[classInfo.FullName];

                    if (methods == null) continue;
                    {
                        for (var index = 0;
                                 index < methods.Count;
                                 index++)
                        {
                            // Only members with the exact name are looked at.
                            if (methods[index].Name != name) continue;
                            {
                                // A collection that is also a dictionary answers true. A
                                // non-override member without both flags answers false and ends
                                // the walk, while an override lets the walk go on to base classes.
                                if (methods[index].IsCollection
                                    && methods[index].IsDictionary)
                                {
                                    return true;
                                }

                                if (!methods[index].IsOverride)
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

        // <summary>
        // Returns whether the collection with the specified name exists in the
        // specified file.
        // </summary>
        // <returns>Whether the collection with the specified name exists in the
        // specified file.</returns>
        public bool IsCollectionMember(string name,
            string fileKey)
        {
            List<MethodDeclaration>
                methods = null;

            // Same exact-key-then-IsSameFile file lookup as the other member queries.
            if (MethodsByFile.ContainsKey(fileKey))
            {
                methods = MethodsByFile[fileKey];
            }
            else
            {
                foreach (var key in
                         MethodsByFile.Keys)
                {
                    if (NameMatcher.IsSameFile(
                                fileKey,
                                key))
                    {
                        methods = MethodsByFile[key];

                        break;
                    }
                }
            }

            if (methods != null)
            {
                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // The collection and dictionary flags are exclusive here: a member flagged
                    // both is neither a plain collection nor a plain dictionary.
                    if (methods[index]
                            .IsCollection &&
                        !methods[index].IsDictionary &&
                        methods[index].Name ==
                            name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Returns whether the dictionary with the specified name exists in the
        // specified file.
        // </summary>
        // <returns>Whether the dictionary with the specified name exists in the
        // specified file.</returns>
        public bool IsDictionaryMember(string name,
            string fileKey)
        {
            List<MethodDeclaration>
                methods = null;

            if (MethodsByFile.ContainsKey(fileKey))
            {
                methods = MethodsByFile[fileKey];
            }
            else
            {
                foreach (var key in
                         MethodsByFile.Keys)
                {
                    if (NameMatcher.IsSameFile(
                                fileKey,
                                key))
                    {
                        methods = MethodsByFile[key];

                        break;
                    }
                }
            }

            if (methods != null)
            {
                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // Mirror of IsCollectionMember: dictionary without the collection flag.
                    if (!methods[index]
                            .IsCollection &&
                        methods[index].IsDictionary &&
                        methods[index]
                            .Name ==
                        name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // <summary>
        // Converts references to all known events in the line.
        // </summary>
        public void ConvertEventReferences(ref string line,
            LineKind lineKind,
            InstantVB.StatementConverter.ConversionFlags flags,
            List<string> typeParameters, int lineIndex)
        {
            // Every event of every file is offered to the line. Events whose SourceFile is the
            // current file are converted as class-level references, all others as global ones.
            foreach (var fileKey in
                     _events.Keys)
            {
                foreach (var eventDeclaration in
                         _events[fileKey])
                {
                    if (eventDeclaration.SourceFile ==
                        ConversionState.Instance.CurrentFileKey)
                    {
                        ConvertEventReference(
                            ref line, lineKind,
                            eventDeclaration, ReferenceScope.ClassLevel, typeParameters, lineIndex, flags);
                    }
                    else
                    {
                        ConvertEventReference(
                            ref line, lineKind,
                            eventDeclaration, ReferenceScope.Global, typeParameters, lineIndex, flags);
                    }
                }
            }
        }

        // <summary>
        // Converts references to the specified event in the line, renaming the event
        // and raising it with RaiseEvent where needed.
        // </summary>
        private void ConvertEventReference(
            ref string line, LineKind lineKind,
            EventDeclaration eventDeclaration,
            ReferenceScope scope, List<string> typeParameters, int lineIndex,
            InstantVB.StatementConverter.ConversionFlags flags)
        {
            string
                newName;

            bool rename = false;

            // A conflicting event is renamed only on event declaration and statement lines; other
            // line kinds keep the original name.
            if (eventDeclaration.NeedsRename)
            {
                if (lineKind ==
                    LineKind.EventDeclaration || lineKind == LineKind.Statement)
                {
                    newName = Options.Naming.GetSafeName(eventDeclaration.Name,
                        RenameStyle.None);

                    rename = true;
                }
                else
                {
                    newName = eventDeclaration.Name;
                }
            }
            else
            {
                newName = eventDeclaration.Name;
            }

            // Spacing is normalized first, with "Name (" becoming "Name(" and "Name+=" becoming
            // "Name +=", so the matches below see one layout.
            line = TextSearch.ReplaceAll(line,
                eventDeclaration.Name + " (", eventDeclaration.Name + "(", true,
                false, true);

            line = TextSearch.ReplaceAll(line,
                eventDeclaration.Name + "+=", eventDeclaration.Name + " +=", true,
                false, true);

            line = TextSearch.ReplaceAll(line,
                eventDeclaration.Name + "-=", eventDeclaration.Name + " -=", true,
                false, true);

            int position = -1;

            // First pass: finds references to the event and turns direct calls into event raises.
            while ((position = TextSearch.IndexOfCode(line, eventDeclaration.Name,
                       position + 1, false, true)) > -1)
            {
                // Remove an explicit Invoke call on the event.
                var afterName =
                position + eventDeclaration.Name.Length;

                // An explicit Invoke on the event is dropped, leaving the call parentheses.
                // Example: "Changed.Invoke(this, e)" becomes "Changed(this, e)".
                if (TextSearch.MatchesAt(line, afterName,
                        ".Invoke(", false, false, true))
                {
                    line = line.Remove(afterName, ".Invoke".Length);
                }

                // Occurrences that MemberReferenceFinder does not accept as references to this
                // event are skipped. qualifier receives any text written before the name.
                if (!MemberReferenceFinder.IsReference(line,
                        eventDeclaration.Name,
                        position, scope, eventDeclaration.IsShared,
                        eventDeclaration.SourceFile,
                        0,
                        null, out string qualifier,
                        out string _,
                        ConversionState.Instance.GetCurrentClassName(), out int _,
                        out int _,
                        eventDeclaration.IsCustom,
                        false,
                        CodeOrigin.UserCode,
                        null, false,
                        false))
                {
                    continue;
                }

                var isQualified = qualifier.Length > 0;

                // The rename keeps the reference's position, so later positions shift by the
                // length difference.
                if (rename)
                {
                    line = TextSearch.ReplaceAt(line, position,
                        eventDeclaration.Name.Length, newName);
                }

                var qualifiedName =
                isQualified ? qualifier + "." +
                                newName : newName;

                if (lineKind == LineKind.Statement)
                {
                    // A statement that starts with the (possibly qualified) event name and '(' and
                    // whose parentheses close at the end of the line is a raise of the event.
                    if (TextSearch.MatchesAt(line, 0,
                            qualifiedName + "(", true, true, true))
                    {
                        var openingIndex =
                        line.IndexOf('(');

                        if (openingIndex > -1 &&
                            BracketUtil.FindClosing(line,
                                openingIndex) ==
                            line.Length - 1)
                        {
                            // Events from other files cannot be raised directly. With a root
                            // namespace, the call goes to a raise method created once per event.
                            // Example: event "Changed" gives "RaiseChangedEvent". Without a root
                            // namespace the line is left as is.
                            if (scope == ReferenceScope.Global)
                            {
                                if (ConversionState.Instance
                                        .RootNamespace.Length > 0)
                                {
                                    var raiseMethodName = "Raise" +
                                             newName +
                                             "Event";

                                    if (!eventDeclaration.HasRaiseMethod)
                                    {
                                        eventDeclaration.CreateRaiseMethod(line, openingIndex,
                                            newName,
                                            raiseMethodName);
                                    }

                                    line = TextSearch.ReplaceAt(line, position,
                                        newName.Length, raiseMethodName);

                                    return;
                                }
                            }
                            else
                            {
                                // Class-level raise: RaiseEvent is inserted after the indent. For
                                // a qualified reference, a Keywords.This qualifier after
                                // RaiseEvent is then removed.
                                line = TextSearch
                                          .GetIndent(line) + Keywords.RaiseEvent +
                                      " " + line.Trim();

                                if (isQualified)
                                {
                                    line = TextSearch.ReplaceAll(line,
                                        Keywords.RaiseEvent +
                                        " " + Keywords
                                            .This +
                                        ".",
                                        Keywords.RaiseEvent + " ", false,
                                        true, false);
                                }
                            }

                            return;
                        }
                    }
                    else if (position > 0 && TextSearch.PreviousNonSpace(line,
                                 position - 1)
                             == ')')
                    {
                        var closingIndex = line
                            .LastIndexOf(')', position - 1);

                        var openingIndex = BracketUtil.FindOpening(line,
                            closingIndex);

                        // The event is raised within a lambda expression.
                        if (openingIndex > -1 &&
                            (TextSearch.MatchesEndingAt(line,
                                 openingIndex - 1, "Function", false, false,
                                 true)
                             || TextSearch.MatchesEndingAt(line, openingIndex - 1, "Sub",
                                 false, false, true)))
                        {
                            // Only class-level events get RaiseEvent inside a lambda; global
                            // events are left unchanged and the method returns.
                            if (scope != ReferenceScope.Global)
                            {
                                line = line.Insert(position,
                                    Keywords.RaiseEvent + " ");

                                if (isQualified)
                                {
                                    line = TextSearch.ReplaceAll(line,
                                        Keywords.RaiseEvent + " " +
                                        Keywords.This +
                                        ".",
                                        Keywords.RaiseEvent + " ", false,
                                        true, false);
                                }
                            }

                            return;
                        }
                    }
                }
            }

            // Second pass: member references that the first pass did not turn into raises.
            position = -1;

            while ((position =
                       TextSearch.IndexOfCode(line, eventDeclaration.Name, position + 1,
                           false, true)) > -1)
            {
                if (App.CancelRequested)
                {
                    return;
                }

                // IsMemberReference accepts a reference written as a member access. Its qualifier
                // is passed to the invocation conversion.
                if (MemberReferenceFinder.IsMemberReference(line,
                        eventDeclaration.Name,
                        position, scope,
                        eventDeclaration.IsShared, eventDeclaration.SourceFile,
                        0,
                        null, out string memberQualifier,
                        ConversionState.Instance.GetCurrentClassName(), out int _,
                        out int _, false,
                        CodeOrigin.UserCode,
                        false))
                {
                    if (rename)
                    {
                        line = TextSearch.ReplaceAt(line, position,
                            eventDeclaration.Name.Length, newName);
                    }

                    if (lineKind ==
                        LineKind.Statement)
                    {
                        // On statement lines the invocation is rewritten by CodeCleaner, and the
                        // method stops after the first conversion.
                        CodeCleaner.ConvertEventInvocation(
                                ref line, eventDeclaration.Name,
                                newName, memberQualifier, ref position,
                                flags, typeParameters,
                                lineIndex, out var converted);

                        if (converted)
                        {
                            return;
                        }
                    }
                }
            }
        }

        // <summary>
        // Returns the raise method lines of the event with the specified name in the
        // specified type.
        // </summary>
        // <returns>Whether the event has a raise method.</returns>
        public bool TryGetRaiseMethod(string name, string typeName,
            out List<string>
                raiseMethodLines)
        {
            // A file key matches the type when it equals the type name or ends with "." plus it.
            // Example: "NS.Form1" matches "Form1", "MyForm1" does not.
            foreach (var fileKey in
                     _events.Keys)
            {
                if (fileKey == typeName ||
                    StringUtil.EndsWith(fileKey,
                        "." + typeName))
                {
                    foreach (var eventDeclaration in
                             _events[fileKey])
                    {
                        // Only events with the exact name that already have a raise method count,
                        // and the first one found gives the lines.
                        if (!eventDeclaration.HasRaiseMethod || eventDeclaration.Name != name)
                            continue;
                        raiseMethodLines = eventDeclaration.RaiseMethodLines;

                        return true;
                    }
                }
            }

            raiseMethodLines = null;

            return false;
        }

        // <summary>
        // Returns the component type name for a member name starting with a lower-case letter.
        // </summary>
        // <returns>The component type name, or an empty string.</returns>
        private string GetComponentTypeName(string name, out string capitalizedName)
        {
            capitalizedName = "";

            string typeName = "";

            // Only names starting with a lower-case letter are looked up. Others give "" for both
            // outputs. Callers reject empty names before this reads name[0].
            if (char.IsLower(name[0]))
            {
                // Capitalizes the first letter only, so "timer1" becomes "Timer1".
                capitalizedName =
                char.ToUpper(name[0]) + name.Substring(1);

                // A component class whose full name is longer than the capitalized name, meaning
                // qualified, wins. Otherwise KnownTypes is asked for a qualified name of arity 0.
                if (TryGetComponentClass(
                        capitalizedName, out var componentClass) &&
                    componentClass.FullName.Length >
                    capitalizedName.Length)
                {
                    typeName = componentClass.FullName;
                }

                if (typeName.Length == 0)
                {
                    typeName =
                    KnownTypes.Instance.GetQualifiedName(
                        capitalizedName, 0);
                }
            }

            return typeName;
        }

        // <summary>
        // Returns the component type name for a field name starting with a lower-case letter.
        // </summary>
        // <returns>The component type name, or an empty string.</returns>
        private string GetFieldComponentTypeName(string name, out string capitalizedName)
        {
            capitalizedName = "";

            string typeName = "";

            // Same lookup as GetComponentTypeName, used by AddField and AddLocalVariable.
            if (char.IsLower(name[0]))
            {
                capitalizedName =
                char.ToUpper(name[0]) + name.Substring(1);

                if (TryGetComponentClass(
                        capitalizedName, out var componentClass) &&
                    componentClass.FullName.Length >
                    capitalizedName.Length)
                {
                    typeName = componentClass.FullName;
                }

                if (typeName.Length == 0)
                {
                    typeName =
                    KnownTypes.Instance.GetQualifiedName(
                        capitalizedName, 0);
                }
            }

            return typeName;
        }

        // <summary>
        // Returns whether the specified class defines an equality operator.
        // </summary>
        // <returns>Whether the specified class defines an equality operator.</returns>
        public bool HasEqualityOperator(string className)
        {
            // Exact, case-sensitive match against names recorded by AddMethodHeader.
            return _classesWithEqualityOperator.Contains(className);
        }

        // <summary>
        // Returns whether a method with the specified name that only handles events
        // has the indicated number of parameters.
        // </summary>
        // <returns>Whether such a method exists.</returns>
        public bool IsHandlerOnlyMethod(string name, int parameterCount,
            bool excludeFirstParameter)
        {
            // Only non-constructor members of the current file with the name are checked. The
            // first one that handles events only and has the right parameter count answers true.
            foreach (var method in
                     GetMethodsNamed(name))
            {
                if (!method.HandlesEventsOnly)
                {
                    continue;
                }

                // With excludeFirstParameter, the member must have one parameter fewer than the
                // given count. Example: 3 given, 2 required.
                if (excludeFirstParameter)
                {
                    if (method.ParameterCount != parameterCount - 1)
                    {
                        continue;
                    }
                }
                else if (method.ParameterCount != parameterCount)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        // <summary>
        // Returns whether the indicated method returns a non-generic Task.
        // </summary>
        // <returns>Whether the indicated method returns a non-generic Task.</returns>
        public bool ReturnsPlainTask(string name)
        {
            // Ambiguous or external members give false, since their return type cannot be relied
            // on.
            var method = FindMethod(
                name, true, out var isAmbiguous, out var isExternal);

            if (isAmbiguous | isExternal)
            {
                return false;
            }

            if (method != null)
            {
                // A member without a declared type counts as returning a plain Task.
                if (method.DeclaredType == null)
                {
                    return true;
                }

                // Requires the fully qualified name "System.Threading.Tasks.Task" with no type
                // arguments, so a Task with a result does not count.
                return method.DeclaredType.TypeName ==
           "System.Threading.Tasks.Task" &&
           method.DeclaredType.TypeArguments.Length == 0;
            }

            return false;
        }

        // <summary>
        // Returns whether the indicated parameter of the indicated method is of an
        // enumerable type.
        // </summary>
        // <returns>Whether the indicated parameter is of an enumerable type.</returns>
        public bool IsEnumerableParameter(string name, int parameterIndex)
        {
            var method = FindMethod(name, false,
                out _, out _);

            // The index must be inside the parameter list. The parameter's type name and type
            // argument count are then tested by TypeNames.IsEnumerableType.
            if (method != null && method.Parameters !=
        null &&
             method.Parameters.Count > parameterIndex &&
        TypeNames.IsEnumerableType(
            method.Parameters[parameterIndex].TypeName,
            GenericUtil.CountTypeArguments(method.Parameters[parameterIndex].TypeArguments)))
            {
                return true;
            }

            return false;
        }

        // <summary>
        // Returns whether the indicated delegate has a return value.
        // </summary>
        // <returns>Whether the indicated delegate has a return value.</returns>
        public bool DelegateHasReturnValue(string name, int typeParameterCount)
        {
            var delegateDeclaration = FindDelegate(name, typeParameterCount);

            // An unknown delegate gives false here, and also false from IsVoidDelegate, so the two
            // are not exact opposites.
            return delegateDeclaration != null && delegateDeclaration.HasReturnValue;
        }

        // <summary>
        // Returns the return type of the indicated delegate.
        // </summary>
        // <returns>The return type, or null if the delegate is unknown.</returns>
        public string GetDelegateReturnType(string name,
            int typeParameterCount)
        {
            var delegateDeclaration = FindDelegate(name, typeParameterCount);

            // null rather than "" marks an unknown delegate.
            if (delegateDeclaration != null)
            {
                return delegateDeclaration.ReturnType;
            }

            return null;
        }

        // <summary>
        // Returns whether the indicated delegate has no return value.
        // </summary>
        // <returns>Whether the indicated delegate has no return value.</returns>
        public bool IsVoidDelegate(string name, int typeParameterCount)
        {
            var delegateDeclaration = FindDelegate(name, typeParameterCount);

            return delegateDeclaration != null && !delegateDeclaration.HasReturnValue;
        }

        // <summary>
        // Returns the generic parameters of the specified class.
        // </summary>
        // <returns>The generic parameters, or null if the class is unknown.</returns>
        public List<GenericParameter> GetGenericParameters(string name,
            int typeParameterCount)
        {
            // An empty name gives null before any class lookup.
            if (name.Length == 0)
            {
                return null;
            }

            ClassInfo classInfo =
                FindClass(name,
                    typeParameterCount);

            if (classInfo != null)
            {
                return classInfo.GenericParameters;
            }

            return null;
        }

        // <summary>
        // Returns the non-constructor members with the specified name in the current file.
        // </summary>
        // <returns>The members with the specified name.</returns>
        private List<MethodDeclaration> GetMethodsNamed(string name)
        {
            var result =
                new List<MethodDeclaration>();

            // An empty method table or a name that is not an identifier gives an empty list.
            if (MethodsByFile.Count <= 0)
            {
                return result;
            }

            if (!IdentifierUtil.IsIdentifier(name))
            {
                return result;
            }

            if (MethodsByFile.TryGetValue(
                    ConversionState.Instance.CurrentFileKey,
                    out List<MethodDeclaration> methods))
            {
                string memberName;

                // A leading root or global namespace qualifier is stripped before matching.
                // Example: "Root.DoWork", where Root is App.RootNamespace, is matched as "DoWork".
                if (StringUtil.StartsWith(name,
                        App.RootNamespace + "."))
                {
                    memberName = name.Substring(App.RootNamespace.Length + 1);
                }
                else if (StringUtil.StartsWith(
                             name,
                             App.GlobalNamespace + "."))
                {
                    memberName = name.Substring(App.GlobalNamespace.Length + 1);
                }
                else
                {
                    memberName = name;
                }

                for (var index = 0;
                     index < methods.Count;
                     index++)
                {
                    // Constructors are never returned.
                    if (!methods[index].IsConstructor &&
                        methods[index].Name == memberName)
                    {
                        result.Add(
                            methods[index]);
                    }
                }
            }

            return result;
        }

        // <summary>
        // Adds a conversion note explaining why the specified name was renamed.
        // </summary>
        public void AddRenameNote(
            string name,
            bool isParameter, RenameReason reason)
        {
            // Writes one note per reason. Reasons without a case here, such as
            // KeywordFieldNameInDesignerFile or None, add no note.
            switch (reason)
            {
                case RenameReason.SameNameAsType:

                    if (isParameter)
                    {
                        // '@' escapes are removed from the name shown, so "@class" is reported as
                        // "class".
                        ConversionNotes.Add(
                            NoteKind.Note,
                            "The parameter " +
                            name.Replace("@", "") +
                            " was renamed since it may cause conflicts with calls to " +
                            "static members of the user-defined type with this name:");
                    }
                    else
                    {
                        ConversionNotes.Add(
                            NoteKind.Note,
                            "The variable " +
                            name.Replace("@", "") +
                            " was renamed since it may cause conflicts with calls to " +
                            "static members of the user-defined type with this name:");
                    }

                    return;
                case RenameReason.FieldSameNameAsOtherClassMember:

                    ConversionNotes.Add(
                        NoteKind.Note,
                        "The field " +
                        name.Replace("@", "") +
                        " was renamed since Visual Basic does not allow fields to have the " +
                        "same name as other class members:");

                    return;
                case RenameReason.SameNameAsEnclosingMethod:

                    if (isParameter)
                    {
                        ConversionNotes.Add(
                            NoteKind.Note,
                            "The parameter " +
                            name.Replace("@", "") +
                            " was renamed since Visual Basic will not allow parameters with " +
                            "the same name as their enclosing function or property:");
                    }
                    else
                    {
                        ConversionNotes.Add(
                            NoteKind.Note,
                            "The local variable " +
                            name.Replace("@", "") +
                            " was renamed since Visual Basic will not allow local variables with " +
                            "the same name as their enclosing function or property:");
                    }

                    return;

                case RenameReason.SameNameOtherLocal:

                    ConversionNotes.Add(
                        NoteKind.Note,
                        "The variable " +
                        name.Replace("@", "") +
                        " was renamed since Visual Basic will not allow local variables with " +
                        "the same name as parameters or other local variables:");

                    return;

                case RenameReason.LocalSameNameAsClassMember:

                    ConversionNotes.Add(
                        NoteKind.Note,
                        "The variable " +
name.Replace("@", "") +
" was renamed since Visual Basic does not handle local variables named the same " +
                        "as class members well:");

                    return;

                case RenameReason.SameNameLocalAsMethodGenericTypeParameter:

                    if (isParameter)
                    {
                        ConversionNotes.Add(
                            NoteKind.Note,
                            "The parameter " +
                            name.Replace("@", "") +
                            " was renamed since Visual Basic does not allow parameters with the same " +
                            "name as method-level generic type parameters:");
                    }
                    else
                    {
                        ConversionNotes.Add(
                            NoteKind.Note,
                            "The variable " +
                            name.Replace("@", "") +
                            " was renamed since Visual Basic does not allow local variables with the " +
                            "same name as method-level generic type parameters:");
                    }

                    return;

                case RenameReason.SameNameFieldAsClassGenericTypeParameter:

                    ConversionNotes.Add(
                        NoteKind.Note,
                        "The field " +
                        name.Replace("@", "") +
                        " was renamed since Visual Basic does not allow fields with the same name " +
                        "as class-level generic type parameters:");

                    return;

                case RenameReason.MethodSameNameAsOtherMethod:

                    ConversionNotes.Add(
                        NoteKind.Note,
                        "The method " +
                        name.Replace("@", "") +
                        " was renamed since Visual Basic does not allow same-signature methods with " +
                        "the same name:");

                    return;
            }
        }

        // <summary>
        // Identifies when a name needs to be renamed to avoid conflicts.
        // </summary>
        public void GetRenameReason(bool checkConflicts,
            string name, bool isField, string enclosingMethod, bool checkEnclosingMethod,
            int level,
            out
                RenameReason reason)
        {
            // Stays None unless checkConflicts is set and a rule below matches. Rules are tried in
            // order, and the first match returns.
            reason =
                RenameReason.None;

            if (checkConflicts)
            {
                string otherCaseName;

                ClassInfo classInfo;

                // Builds the other-case form of the name. A capitalized name is lowercased
                // entirely ("Customer" gives "customer"), and a lower-case name gets its first
                // letter raised ("customer" gives "Customer"). Callers reject empty names before
                // name[0] is read here.
                if (char.IsUpper(
                        name[0]))
                {
                    otherCaseName =
                    name.ToLower();
                }
                else
                {
                    var firstLetter = char.ToUpper(
                        name[0]);

                    otherCaseName = firstLetter +
                             name.
                                 Substring(1);
                }

                // A user-defined type with that other-case name, looked up at arity 0, forces a
                // rename of any field or local.
                classInfo =
                    FindClass(otherCaseName, 0);

                if (classInfo != null && classInfo
                        .IsUserType)
                {
                    reason =
                        RenameReason
                            .SameNameAsType;

                    return;
                }

                if (isField)
                {
                    // A field that differs only in case from another field, method or event of the
                    // file is renamed.
                    if (HasFieldDifferingInCase(name) ||
                        HasMethodDifferingInCase(name)
                        || HasEventDifferingInCase(
                            name))
                    {
                        reason =
                            RenameReason
                                .FieldSameNameAsOtherClassMember;

                        return;
                    }

                    // Visual Basic doesn't allow class fields with the same name as
                    // class-level generic type parameters.

                    var classTypeParameters =
                    ConversionState.Instance
                        .ClassTypeParameters;

                    // Class-level type parameters that differ only in case from the field name
                    // force a rename.
                    if (classTypeParameters != null)
                    {
                        foreach (var typeParameter in
                                 classTypeParameters)
                        {
                            if (TextSearch.DiffersOnlyInCase(
                                    name,
                                    typeParameter))
                            {
                                reason =
                                    RenameReason
                                        .SameNameFieldAsClassGenericTypeParameter;

                                return;
                            }
                        }
                    }

                    // Escaped names in designer files are renamed.
                    if (StringUtil.StartsWith(
                            name, '@') &&
                        DesignerFiles.Instance.
                            IsDesignerFile(
                                ConversionState.Instance.CurrentFilePath))
                    {
                        reason =
                            RenameReason
                                .KeywordFieldNameInDesignerFile;

                        return;
                    }
                }

                if (!isField)
                {
                    // Level 0 means a parameter or top-level local.
                    var isTopLevel = level == 0;

                    // A parameter or local named like its enclosing method, ignoring case, is
                    // renamed when the caller asks for that check.
                    if (checkEnclosingMethod && TextSearch.EqualsIgnoreCase(
                            name,
                            enclosingMethod))
                    {
                        reason =
                            RenameReason
                                .SameNameAsEnclosingMethod;

                        return;
                    }

                    // Only nested locals are renamed for clashing with another local, so
                    // parameters and top-level locals keep their names.
                    if (!isTopLevel && HasLocalDifferingInCase(
                            name))
                    {
                        reason =
                            RenameReason
                                .SameNameOtherLocal;

                        return;
                    }

                    // A clash with a function or field of the file renames only nested locals. For
                    // a top-level name the reason stays None, and the type parameter check below
                    // is skipped.
                    if (HasFunctionDifferingInCase(name))
                    {
                        if (!isTopLevel)
                        {
                            reason =
                                RenameReason
                                    .LocalSameNameAsClassMember;
                        }
                    }
                    else if (HasFieldDifferingInCase(
                                 name))
                    {
                        if (!isTopLevel)
                        {
                            reason =
                                RenameReason
                                    .LocalSameNameAsClassMember;
                        }
                    }
                    else
                    {
                        // Local variables cannot differ only in case from a
                        // method-level generic type parameter.
                        var methodTypeParameters =
                        ConversionState.Instance
                            .MethodTypeParameters;

                        // When no function or field clashes, a local that differs only in case
                        // from a method-level type parameter is renamed.
                        if (methodTypeParameters != null)
                        {
                            foreach (var typeParameter in
                                     methodTypeParameters)
                            {
                                if (TextSearch.DiffersOnlyInCase(
                                        name,
                                        typeParameter))
                                {
                                    reason =
                                        RenameReason
                                            .SameNameLocalAsMethodGenericTypeParameter;

                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        // <summary>
        // Determines whether a variable name needs to be changed from its original value.
        // </summary>
        // <returns>Whether the variable with the specified name will need to be named
        // differently to avoid conflicts in Visual Basic.</returns>
        public bool TryGetVariableRename(string name, out string newName,
            out
                RenameReason reason)
        {
            // An unknown variable gives false, an empty name and reason None.
            VariableDeclaration variable =
                FindVariable(name);

            if (variable != null)
            {
                // The stored reason is returned even when no new name was given. The result is
                // true only when a new name exists.
                reason = variable.ConflictReason;

                newName =
                    variable.NewName;

                return newName.Length > 0;
            }

            reason = RenameReason.None;

            newName = "";

            return false;
        }

        // <summary>
        // Identifies whether a method name has been used for an event handler earlier
        // in the file.
        // </summary>
        // <returns>Whether a method name has been used for an event handler earlier
        // in the file.</returns>
        public bool IsEventHandlerMethod(string name,
            int parameterCount)
        {
            // Only non-constructor members of the current file with the name are checked; one
            // flagged as an event handler with the exact parameter count answers true.
            foreach (var method in
                     GetMethodsNamed(name))
            {
                if (method.IsEventHandler &&
                    method.ParameterCount == parameterCount)
                {
                    return true;
                }
            }

            return false;
        }

        // <summary>
        // Determines whether the current method needs to be renamed, returning the
        // new name and the reason.
        // </summary>
        // <returns>Whether the current method will need to be named differently to
        // avoid conflicts in Visual Basic.</returns>
        public bool TryGetCurrentMethodRename(out string newName,
            out
                RenameReason
                    reason)
        {
            MethodDeclaration method =
                CurrentMethod;

            // A current method with a non-empty new name answers true with that name and its
            // reason. Otherwise the outputs are "" and None.
            if (method != null && method.NewName.Length > 0)
            {
                newName = method.NewName;

                reason = method.ConflictReason;

                return true;
            }

            newName = "";

            reason = RenameReason.None;

            return false;
        }

        #endregion
    }
}
