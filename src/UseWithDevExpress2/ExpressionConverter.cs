/*
 * Sorts one declared type into a set of flags by resolving it against project source types,
 * referenced framework or external types and built-in conversion types, then uses those flags to
 * rewrite each later reference to a value of that type within a line being converted. C#-style
 * operators and brackets in the line are replaced with VB forms such as DirectCast, Not,
 * AddHandler, .Chars and Equals calls. The constructor does all the sorting up front. For arrays,
 * generic collections and types with an indexer, it also builds child converters for the element
 * type by recursion. AdjustReference is the entry point: it walks a chain of element accesses such
 * as a[i][j], switching to the child converter at each bracket, and applies the rewrites the
 * current flags choose. Two static fields shared by all instances stop indexer converters from
 * being built endlessly.
 */
using System;
using System.Collections.Generic;

namespace UseWithDevExpress2
{
    internal class ExpressionConverter : SourceWalker
    {
        /// <summary>
        /// Marker text that DemoteAddition writes in place of a single '+' when the operand on the
        /// other side of it is a string expression.
        /// </summary>
        public const string demotedAdditionSign = "InstantVBTempAddition";
        /// <summary>
        /// Marker text that DemoteAddition writes in place of '+=' when a string expression is
        /// added to this value by compound assignment.
        /// </summary>
        public const string demotedAdditionSampleEqualTest = "InstantVBTempAdditionEquals";
        /// <summary>
        /// Built in the constructor for every type from its name, type arguments and dimensions.
        /// AdjustReference applies it on every pass, including each element reached through
        /// brackets.
        /// </summary>
        private readonly PossibleNamedConversions possibleConversions;
        /// <summary>
        /// These flags are fixed once in the constructor. AdjustReference reads them on whichever
        /// converter is current, which after a bracket access is a child converter rather than this
        /// one.
        /// </summary>
        private readonly bool isReferenceType;
        /// <summary>
        /// Consulted only when isReferenceType is set. When it is true, the reference-equality
        /// rewrite is skipped. When no framework, external or project lookup runs, it stays false.
        /// </summary>
        private readonly bool referenceTypeOverloadsEquality;
        /// <summary>
        /// Set only for types with no built-in conversion type that are neither delegates nor
        /// nullable. When set, ==, != and Is comparisons on the reference are turned into Equals
        /// calls.
        /// </summary>
        private readonly bool usesEqualsComparison;
        private readonly bool isInterfaceType;
        /// <summary>
        /// Set only for types with no built-in conversion type that are neither delegates nor
        /// nullable, when the project query reports an addition operator for the type name.
        /// </summary>
        private readonly bool needsDemotedAddition;
        /// <summary>
        /// True for every enum and every struct kind. Otherwise it is true when the project query
        /// marks the value type as needing ToString. AddToStringInConcatenation then appends
        /// .ToString() next to a string operand.
        /// </summary>
        private readonly bool needsToStringInConcatenation;
        private readonly bool isString;
        private readonly bool isDateTimeOrTimeSpan;
        private readonly bool isChar;
        private readonly bool isNumeric;
        /// <summary>
        /// Can only be true when isNumeric is true, because it is computed as isNumeric and
        /// IsUnsigned.
        /// </summary>
        private readonly bool isUnsignedNumeric;
        private readonly bool isNullable;
        /// <summary>
        /// Property names used to insert VbKeywords.MemberQualifier before a reference that is
        /// followed by a property read. It stays null when none of the three lookups runs, for
        /// example for enums, delegates, nullables, built-in types, or a source type with no
        /// framework or external name.
        /// </summary>
        private readonly HashSet<string> propertyNames;
        /// <summary>
        /// Converter for the same type with all dimensions removed. Indexing an array through every
        /// rank group at once therefore yields the plain element type. Because it is built with
        /// empty dimensions, this recursion stops after one level.
        /// </summary>
        private ExpressionConverter arrayElementConverter;
        /// <summary>
        /// Converter for the element type of a generic collection, taken from the type arguments;
        /// null when the type is not recognised as such a collection.
        /// </summary>
        private ExpressionConverter collectionElementConverter;
        /// <summary>
        /// Converter for the return type of the first indexer of a type without type arguments. It
        /// is left null while an indexer cycle is being built.
        /// </summary>
        private ExpressionConverter indexerConverter;
        /// <summary>
        /// Only ever moves from false to true. Once true, CheckForEnumerable returns at once, so
        /// the later base-type and interface checks cost nothing.
        /// </summary>
        private bool isEnumerable;
        public readonly bool IsDelegateType;

        /// <summary>
        /// Shared by every instance. While it is true, no constructor run builds another indexer
        /// converter. It is set only while building an indexer converter whose return type is the
        /// declaring type itself.
        /// </summary>
        private static bool indexerConverterIsBeingCreated;

        /// <summary>
        /// Names of the types whose indexer converters are being built, so that indexers whose
        /// return types lead back to one of them do not build converters endlessly.
        /// </summary>
        private static readonly HashSet<string> indexerTypesBeingCreated = new HashSet<string>();

        /// <summary>
        /// Sorts the type in a fixed order. First comes the built-in conversion type, then the
        /// DateTime, TimeSpan and Nullable framework names. Next is the reference, enum, struct,
        /// interface or delegate kind from external or source type info. Then come the operator,
        /// property, indexer and enumerable lookups, and last the child converters. typeArguments
        /// and arrayDimensions may be empty strings. Child converters get a fresh CodeConverter
        /// each, so construction can recurse several levels deep.
        /// </summary>
        public ExpressionConverter(string typeName, string typeArguments, string arrayDimensions, CodeConverter codeConverter, bool includeImports)
        {
            this.typeName = typeName;
            this.codeConverter = codeConverter;

            SourceTypeInfo sourceType;
            ExternalTypeInfo externalType;
            string frameworkTypeName, externalTypeName;
            TypeReference baseType;
            ConversionType conversionType;

            // Type arguments are normalised before counting, so every later lookup keyed by name
            // and argument count gets a consistent text.
            if (typeArguments.Length > 0)
            {
                this.typeArguments = typeArguments;
                string normalizedTypeArguments = this.typeArguments;
                TypeArgumentFormatter.Normalize(ref normalizedTypeArguments);
                this.typeArguments = normalizedTypeArguments;
                this.typeArgumentCount = TypeResolver.GetTypeArgumentCount(this.typeArguments);
            }
            if (arrayDimensions.Length > 0)
            {
                this.isArray = true;
                this.arrayDimensions = arrayDimensions;
                // The rank is the number of '(' groups: "()()" gives 2 and "(,)" gives 1.
                // GetElementConverter uses it as the number of bracket groups one access must
                // consume.
                this.arrayRank = CodeStrings.CountOccurrences(this.arrayDimensions, '(');
            }

            // frameworkTypeName and externalTypeName are read below through Length, so they must
            // come back non-null. A non-null sourceType marks a project type.
            this.ResolveType(includeImports, out sourceType, out externalType, out frameworkTypeName, out externalTypeName);

            if (sourceType != null)
                baseType = sourceType.BaseType;
            else
                baseType = null;

            // A project source type never takes a built-in conversion type, even when its name
            // matches one. All later built-in checks are therefore skipped for it.
            if (sourceType != null)
            {
                conversionType = ConversionType.None;
            }
            else
            {
                // A known framework name takes priority; otherwise the name as written is matched
                // against the built-in types.
                if (frameworkTypeName.Length > 0)
                    conversionType = VbTypes.GetConversionTypeFromFrameworkName(frameworkTypeName);
                else
                    conversionType = VbTypes.GetConversionType(this.typeName);

                if (conversionType != ConversionType.None)
                {
                    this.isNumeric = VbTypes.IsNumeric(conversionType);
                    this.isUnsignedNumeric = this.isNumeric && VbTypes.IsUnsigned(conversionType);

                    switch (conversionType)
                    {
                        case ConversionType.Char:
                            this.isChar = true;
                            break;
                        case ConversionType.String:
                            this.isString = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            // Only types not already marked numeric, char or string are checked here.
            // System.DateTime and System.TimeSpan set isDateTimeOrTimeSpan, and System.Nullable
            // sets isNullable.
            if (!this.isNumeric && !this.isChar && !this.isString && frameworkTypeName.Length > 0)
            {
                switch (frameworkTypeName)
                {
                    case "System.DateTime":
                    case "System.TimeSpan":
                        this.isDateTimeOrTimeSpan = true;
                        break;
                    case "System.Nullable":
                        this.isNullable = true;
                        break;
                    default:
                        break;
                }
            }

            // Local only; it feeds needsToStringInConcatenation below and is not stored.
            bool isStructure = false;
            // Decides isReferenceType in priority order. Object is a reference type. Any other
            // built-in kind is a value, and so are Nullable, DateTime and TimeSpan. After that the
            // external kind is used, then the source kind, and last a lookup by name.
            if (conversionType == ConversionType.Object)
            {
                this.isReferenceType = true;
            }
            else if (conversionType != ConversionType.None)
            {
                this.isReferenceType = false;
            }
            else if (this.isNullable || this.isDateTimeOrTimeSpan)
            {
                this.isReferenceType = false;
            }
            else if (externalType != null)
            {
                // Any kind outside these five cases leaves every flag unset, so such a value is
                // treated as neither a reference type nor an enum.
                switch (externalType.Kind)
                {
                    case ConversionTypeLetter.ClassType:
                        this.isReferenceType = true;
                        break;
                    case ConversionTypeLetter.EnumType:
                        this.isEnumType = true;
                        break;
                    case ConversionTypeLetter.DotNetStructType:
                        isStructure = true;
                        break;
                    case ConversionTypeLetter.InterfaceType:
                        this.isInterfaceType = true;
                        this.isReferenceType = true;
                        break;
                    case ConversionTypeLetter.DelegateType:
                        this.IsDelegateType = true;
                        this.isReferenceType = true;
                        break;
                    default:
                        break;
                }

                // The equality-operator lookup prefers the framework name over the external name.
                // When both are empty the flag stays false, and FixReferenceEquality will later
                // run for this type.
                if (this.isReferenceType)
                {
                    if (frameworkTypeName.Length > 0)
                    {
                        this.referenceTypeOverloadsEquality = ReferencedTypes.Instance.OverloadsEqualityOperator(frameworkTypeName, this.typeArgumentCount);
                    }
                    else if (externalTypeName.Length > 0)
                    {
                        this.referenceTypeOverloadsEquality = ReferencedTypes.Instance.ExternalOverloadsEqualityOperator(externalTypeName, this.typeArgumentCount);
                    }
                }
            }
            else if (sourceType != null)
            {
                switch (sourceType.Kind)
                {
                    case ConversionTypeLetter.ClassType:
                        this.isReferenceType = true;
                        break;
                    case ConversionTypeLetter.EnumType:
                        this.isEnumType = true;
                        break;
                    case ConversionTypeLetter.DotNetStructType:
                        isStructure = true;
                        break;
                    case ConversionTypeLetter.InterfaceType:
                        this.isInterfaceType = true;
                        this.isReferenceType = true;
                        break;
                    case ConversionTypeLetter.DelegateType:
                        this.IsDelegateType = true;
                        this.isReferenceType = true;
                        break;
                    default:
                        break;
                }

                if (this.isReferenceType)
                {
                    // Project types are looked up by their declared name, not by the full name
                    // used for indexers below.
                    this.referenceTypeOverloadsEquality = ProjectTypes.Instance.OverloadsEqualityOperator(sourceType.DeclaredName);
                }
            }
            else
            {
                // With no type information at all, only names known as interfaces or delegates for
                // this argument count become reference types. Any other unknown type stays a
                // non-reference type.
                if (KnownInterfaces.IsInterface(this.typeName, this.typeArgumentCount))
                {
                    this.isInterfaceType = true;
                }
                else if (ProjectTypeQueries.IsDelegate(this.typeName, this.typeArgumentCount))
                {
                    this.IsDelegateType = true;
                }

                if (this.isInterfaceType || this.IsDelegateType)
                {
                    this.isReferenceType = true;
                    this.referenceTypeOverloadsEquality = ProjectTypes.Instance.OverloadsEqualityOperator(this.typeName);
                }
            }

            this.possibleConversions = new PossibleNamedConversions(this.typeName, this.typeArguments, this.arrayDimensions);

            // Enums only need ToString in concatenation. The operator, property, indexer and
            // enumerable lookups run only for types with no built-in conversion that are neither
            // delegates nor nullable.
            if (this.isEnumType)
            {
                this.needsToStringInConcatenation = true;
            }
            else if (!this.IsDelegateType && !this.isNullable && conversionType == ConversionType.None)
            {
                this.needsDemotedAddition = ProjectTypeQueries.HasAdditionOperator(this.typeName);
                this.usesEqualsComparison = ProjectTypeQueries.ComparesWithEquals(this.typeName);
                this.needsToStringInConcatenation = isStructure || ProjectTypeQueries.IsValueTypeNeedingToString(this.typeName);

                // Property names come from the framework name, else the external name, else a
                // plain name lookup when there is no source type. A source type reaching this
                // point with neither name keeps propertyNames null.
                if (frameworkTypeName.Length > 0)
                {
                    this.propertyNames = ReferencedTypes.Instance.GetFrameworkPropertyNames(frameworkTypeName, this.typeArgumentCount);
                }
                else if (externalTypeName.Length > 0)
                {
                    this.propertyNames = ReferencedTypes.Instance.GetExternalPropertyNames(externalTypeName, this.typeArgumentCount);
                }
                else if (sourceType == null)
                {
                    this.propertyNames = ReferencedTypes.Instance.GetPropertyNames(this.typeName, this.typeArgumentCount);
                }

                // Indexers come from the framework name, else the external name, else the project
                // type's full name. A type known only by name gets no indexer lookup here.
                if (frameworkTypeName.Length > 0)
                {
                    this.indexers = ReferencedTypes.Instance.GetFrameworkIndexers(frameworkTypeName, this.typeArgumentCount);
                }
                else if (externalTypeName.Length > 0)
                {
                    this.indexers = ReferencedTypes.Instance.GetExternalIndexers(externalTypeName, this.typeArgumentCount);
                }
                else if (sourceType != null)
                {
                    this.indexers = ProjectTypes.Instance.GetIndexers(sourceType.FullName, this.typeArgumentCount);
                }

                // hasIndexer needs at least one indexer. CreateElementConverters may also set it
                // later for generic collections.
                this.hasIndexer = this.indexers != null && this.indexers.Count > 0;

                // The declared type is checked first with its resolved names. Only one of the
                // source, framework or external lookups decides it.
                this.CheckForEnumerable(this.typeName, this.typeArgumentCount, true, sourceType != null ? sourceType.FullName : "", frameworkTypeName, externalTypeName);

                // Base types and inherited interfaces are walked only when the type is not a
                // framework type.
                if (frameworkTypeName.Length == 0)
                {
                    this.CheckBaseTypesForEnumerable(baseType, this.typeName, this.typeArgumentCount, sourceType != null);
                }
            }

            // An array gets only an element converter and returns here, so an array never carries
            // collection or indexer converters of its own.
            if (this.arrayDimensions.Length > 0)
            {
                this.arrayElementConverter = new ExpressionConverter(this.typeName, this.typeArguments, "", this.codeConverter, includeImports);
                return;
            }

            // Built-in types, delegates, enums and nullables have no elements worth converting, so
            // only other types go on to build collection or indexer converters.
            if (conversionType == ConversionType.None && !this.IsDelegateType && !this.isEnumType && !this.isNullable)
            {
                this.CreateElementConverters(includeImports);
            }
        }

        /// <summary>
        /// Sets isEnumerable from the type's ancestry. It checks each base type and, for a project
        /// base, every interface collected for it. For a referenced base, it checks that type's
        /// interface list. It then recurses into the project base's own base. Afterwards it checks
        /// the starting type's interfaces: collected ones plus their referenced parents when it is
        /// a project type, or its referenced interfaces otherwise. Recursion stops at a null base
        /// type or when App.CancelRequested is set.
        /// </summary>
        private void CheckBaseTypesForEnumerable(TypeReference baseType, string typeName, int typeArgumentCount, bool isSourceType)
        {
            if (baseType != null)
            {
                string baseTypeName = ProjectTypeQueries.GetFullName(baseType.Name);
                this.CheckForEnumerable(baseTypeName, baseType.TypeArgumentCount);

                // Names under System. are only tested directly and are not expanded into their own
                // bases or interfaces.
                if (!CodeText.StartsWith(baseTypeName, "System."))
                {
                    SourceTypeInfo baseTypeInfo;
                    if (ProjectTypes.Instance.TryGetType(baseType.Name, baseType.TypeArgumentCount, out baseTypeInfo))
                    {
                        HashSet<TypeReference> baseInterfaces = new HashSet<TypeReference>();
                        ProjectTypes.Instance.CollectAllInterfaces(baseTypeInfo.FullName, baseTypeInfo.TypeArgumentCount, baseInterfaces);
                        foreach (TypeReference baseInterface in baseInterfaces)
                        {
                            string baseInterfaceName = ProjectTypeQueries.GetFullName(baseInterface.Name);
                            this.CheckForEnumerable(baseInterfaceName, baseInterface.TypeArgumentCount);
                        }

                        // A cancel request returns before the next level and also skips the
                        // interface check of this level below.
                        if (App.CancelRequested)
                        {
                            return;
                        }

                        // Each project base is walked as a source type, so its own collected
                        // interfaces are checked on the next level.
                        this.CheckBaseTypesForEnumerable(baseTypeInfo.BaseType, baseTypeInfo.FullName, baseTypeInfo.TypeArgumentCount, true);
                    }
                    else
                    {
                        HashSet<InterfaceInfo> externalInterfaces = ReferencedTypes.Instance.GetInterfaces(baseType.Name, baseType.TypeArgumentCount);
                        if (externalInterfaces != null)
                        {
                            foreach (InterfaceInfo externalInterface in externalInterfaces)
                            {
                                string externalInterfaceName = ProjectTypeQueries.GetFullName(externalInterface.FullName);
                                this.CheckForEnumerable(externalInterfaceName, externalInterface.TypeArgumentCount);
                            }
                        }
                    }
                }
            }

            // Project types list their interfaces through CollectInterfaces. Each non-System
            // interface is then expanded one level through the referenced-type interface list.
            if (isSourceType)
            {
                HashSet<TypeReference> implementedInterfaces = new HashSet<TypeReference>();
                ProjectTypes.Instance.CollectInterfaces(typeName, typeArgumentCount, implementedInterfaces);
                foreach (TypeReference implementedInterface in implementedInterfaces)
                {
                    string implementedInterfaceName = ProjectTypeQueries.GetFullName(implementedInterface.Name);
                    this.CheckForEnumerable(implementedInterfaceName, implementedInterface.TypeArgumentCount);

                    if (!CodeText.StartsWith(implementedInterfaceName, "System."))
                    {
                        HashSet<InterfaceInfo> inheritedInterfaces = ReferencedTypes.Instance.GetInterfaces(implementedInterfaceName, implementedInterface.TypeArgumentCount);
                        if (inheritedInterfaces != null)
                        {
                            foreach (InterfaceInfo inheritedInterface in inheritedInterfaces)
                            {
                                string inheritedInterfaceName = ProjectTypeQueries.GetFullName(inheritedInterface.FullName);
                                this.CheckForEnumerable(inheritedInterfaceName, inheritedInterface.TypeArgumentCount);
                            }
                        }
                    }
                }
            }
            else if (!CodeText.StartsWith(typeName, "System."))
            {
                HashSet<InterfaceInfo> externalInterfaces = ReferencedTypes.Instance.GetInterfaces(typeName, typeArgumentCount);
                if (externalInterfaces != null)
                {
                    foreach (InterfaceInfo externalInterface in externalInterfaces)
                    {
                        string externalInterfaceName = ProjectTypeQueries.GetFullName(externalInterface.FullName);
                        this.CheckForEnumerable(externalInterfaceName, externalInterface.TypeArgumentCount);
                    }
                }
            }
        }

        /// <summary>
        /// For the declared type, the first non-empty name among source, framework and external
        /// picks a single lookup and returns. Only when all three are empty does the bare name
        /// IEnumerable with fewer than two type arguments count. For base types and interfaces, any
        /// one of several tests is enough: the two System IEnumerable names with matching argument
        /// counts, a referenced enumerable type, a project type implementing IEnumerable, or the
        /// bare name.
        /// </summary>
        private void CheckForEnumerable(string typeName, int typeArgumentCount, bool isDeclaredType = false, string sourceTypeName = "", string frameworkTypeName = "", string externalTypeName = "")
        {
            if (this.isEnumerable)
            {
                return;
            }

            if (isDeclaredType)
            {
                if (sourceTypeName.Length > 0)
                {
                    // Assigning false here has no lasting effect on a true value, since the method
                    // has already returned early when isEnumerable was true.
                    this.isEnumerable = ProjectTypes.Instance.ImplementsInterface(sourceTypeName, typeArgumentCount, "IEnumerable");
                    return;
                }
                if (frameworkTypeName.Length > 0)
                {
                    // For example, System.Collections.Generic.IEnumerable with one argument or
                    // System.Collections.IEnumerable with none counts directly; any other
                    // framework name is asked of the referenced types.
                    this.isEnumerable = (typeArgumentCount == 1 && frameworkTypeName == "System.Collections.Generic.IEnumerable") || (typeArgumentCount == 0 && frameworkTypeName == "System.Collections.IEnumerable") || ReferencedTypes.Instance.IsEnumerableFrameworkType(frameworkTypeName);
                    return;
                }
                if (externalTypeName.Length > 0)
                {
                    this.isEnumerable = ReferencedTypes.Instance.IsEnumerableExternalType(externalTypeName);
                    return;
                }
                if (typeArgumentCount < 2 && typeName == "IEnumerable")
                {
                    this.isEnumerable = true;
                }
            }
            else if ((typeArgumentCount == 1 && typeName == "System.Collections.Generic.IEnumerable") || (typeArgumentCount == 0 && typeName == "System.Collections.IEnumerable") || ReferencedTypes.Instance.IsEnumerable(typeName, typeArgumentCount) || ProjectTypes.Instance.ImplementsInterface(typeName, typeArgumentCount, "IEnumerable") || (typeArgumentCount < 2 && typeName == "IEnumerable"))
            {
                this.isEnumerable = true;
            }
        }

        /// <summary>
        /// Strings, arrays and types with an indexer can be indexed. The indexer case includes
        /// generic collections, for which CreateElementConverters sets hasIndexer.
        /// </summary>
        public bool IsIndexable
        {
            get
            {
                return this.isString || this.isArray || this.hasIndexer;
            }
        }

        /// <summary>
        /// False when no collection element converter was built, such as for arrays and non-generic
        /// types.
        /// </summary>
        public bool CollectionElementIsEnum
        {
            get
            {
                return this.collectionElementConverter != null && this.collectionElementConverter.isEnumType;
            }
        }

        /// <summary>
        /// Reports the return type of the indexer. With useNestedIndexer it reports the type
        /// returned by indexing that result again, when such a nested converter exists, and
        /// otherwise falls back to the first level. Array dimensions are always reported empty. It
        /// returns false with all outputs empty when no indexer converter exists, which includes
        /// every generic collection and array.
        /// </summary>
        public override bool TryGetIndexerType(bool useNestedIndexer, out string indexerTypeName, out string indexerTypeArguments, out string indexerArrayDimensions)
        {
            if (this.indexerConverter != null)
            {
                if (useNestedIndexer && this.indexerConverter.indexerConverter != null)
                {
                    indexerTypeName = this.indexerConverter.indexerConverter.typeName;
                    indexerTypeArguments = this.indexerConverter.indexerConverter.typeArguments;
                    indexerArrayDimensions = "";
                }
                else
                {
                    indexerTypeName = this.indexerConverter.typeName;
                    indexerTypeArguments = this.indexerConverter.typeArguments;
                    indexerArrayDimensions = "";
                }
                return true;
            }

            indexerTypeName = "";
            indexerTypeArguments = "";
            indexerArrayDimensions = "";
            return false;
        }

        /// <summary>
        /// Builds at most one child converter. A type with type arguments can get only a collection
        /// element converter. A type without them can get only an indexer converter. A generic type
        /// that fails the collection checks gets neither.
        /// </summary>
        private void CreateElementConverters(bool includeImports)
        {
            if (this.typeArguments.Length > 0)
            {
                this.isGenericCollection = ExpressionParser.IsGenericCollectionType(this.typeName);

                if (this.isGenericCollection)
                {
                    // Type arguments ending in .Enumerator, .KeyCollection or .ValueCollection are
                    // not treated as collection elements, so isGenericCollection is cleared.
                    if (CodeText.EndsWith(this.typeArguments, ".Enumerator") || CodeText.EndsWith(this.typeArguments, ".KeyCollection") || CodeText.EndsWith(this.typeArguments, ".ValueCollection"))
                    {
                        this.isGenericCollection = false;
                        return;
                    }

                    string elementType = TypeResolver.GetCollectionElementType(this.typeArguments);
                    if (elementType.Length == 0)
                    {
                        this.isGenericCollection = false;
                        return;
                    }
                    // An element type text containing '(' is rejected, so no element converter is
                    // built for such elements.
                    if (CodeText.Contains(elementType, '('))
                    {
                        this.isGenericCollection = false;
                        return;
                    }

                    // Marks the collection as indexable for IsIndexable, even when no indexers
                    // were found in the lookup.
                    this.hasIndexer = true;
                    string elementTypeName, elementTypeArguments, elementArrayDimensions;
                    ExpressionParser.SplitTypeName(elementType, out elementTypeName, out elementTypeArguments, out elementArrayDimensions);
                    // The element converter is built with its own split name, arguments and
                    // dimensions, so a List of arrays gets an array converter as its element.
                    this.collectionElementConverter = new ExpressionConverter(elementTypeName, elementTypeArguments, elementArrayDimensions, new CodeConverter(), includeImports);
                    return;
                }
            }
            else if (this.hasIndexer && !indexerConverterIsBeingCreated && !indexerTypesBeingCreated.Contains(this.typeName) && this.indexers != null)
            {
                string indexerTypeName, indexerTypeArguments, indexerArrayDimensions;
                // Only the first indexer's return type is used, even when the type declares
                // several.
                this.indexers[0].GetReturnType(out indexerTypeName, out indexerTypeArguments, out indexerArrayDimensions);
                string shortTypeName = ExpressionParser.GetShortTypeName(indexerTypeName);
                // The flag is set only when the indexer returns this same type, by short name or
                // by a trailing ".Name" match. Longer cycles through other types are blocked by
                // the set of types being built.
                indexerConverterIsBeingCreated = this.typeName == shortTypeName || CodeText.EndsWith(this.typeName, "." + shortTypeName);
                // The type stays in the set for the whole nested construction, so a chain such as
                // A indexing to B indexing to A stops at the second A.
                indexerTypesBeingCreated.Add(this.typeName);

                // The finally block clears both statics even when nested construction throws.
                // Setting the flag to false restores it, since the guard above only lets this run
                // while it was false.
                try
                {
                    TypeNameNormalizer.Normalize(ref indexerTypeArguments, ref indexerArrayDimensions);
                    string fullIndexerTypeName = ProjectTypeQueries.GetFullName(indexerTypeName);
                    this.indexerConverter = new ExpressionConverter(fullIndexerTypeName, indexerTypeArguments, indexerArrayDimensions, new CodeConverter(), includeImports);
                }
                finally
                {
                    indexerConverterIsBeingCreated = false;
                    indexerTypesBeingCreated.Remove(this.typeName);
                }
            }
        }

        /// <summary>
        /// Given a position just after an expression, it reads one bracketed access when the next
        /// non-space character is '['. It appends the bracketed text to expression, moves position
        /// past the closing bracket, reports the kind of access and returns the converter for the
        /// accessed value. In every other case it returns null.
        /// </summary>
        private ExpressionConverter GetElementConverter(ref string line, ref string expression, ref int position, out ElementAccessKind accessKind)
        {
            accessKind = ElementAccessKind.None;

            if (this.isArray)
            {
                // The access for arrays, collections and indexers is found only when a '['
                // follows; a call or member access after the expression gives null.
                if (position < line.Length && CodeStrings.NextNonSpaceChar(line, position) == '[')
                {
                    int openBracket = line.IndexOf('[', position);
                    char firstChar = CodeStrings.NextNonSpaceChar(line, openBracket + 1);

                    // Forms starting with ']', ',' or another '[' right after the opening bracket
                    // have no leading index and are not read as element access.
                    if (firstChar != ']' && firstChar != ',' && firstChar != '[')
                    {
                        int groupCount;
                        // For a rank 2 jagged access a[i][j], the search starts at the first '['
                        // and spans two groups, giving the close of "[j]" and a groupCount of 2.
                        int closeBracket = Brackets.FindClosingOfGroups(line, openBracket, this.arrayRank, out groupCount);

                        if (closeBracket > -1)
                        {
                            position = closeBracket + 1;

                            // A partial access such as a[i] on rank 2 gives a groupCount of 1, so
                            // null is returned even though position has already moved.
                            if (groupCount == this.arrayRank)
                            {
                                // The appended text starts at the '[' itself, so spaces between
                                // the name and the bracket are not copied into expression.
                                expression = expression + line.Substring(openBracket, 1 + closeBracket - openBracket);

                                if (this.arrayElementConverter != null)
                                {
                                    accessKind = ElementAccessKind.ArrayObjectType;
                                    return this.arrayElementConverter;
                                }
                                return null;
                            }
                        }
                    }
                }
            }
            else if (this.isGenericCollection)
            {
                if (this.collectionElementConverter == null)
                {
                    return null;
                }

                if (position < line.Length && CodeStrings.NextNonSpaceChar(line, position) == '[')
                {
                    int openBracket = line.IndexOf('[', position);
                    int closeBracket = Brackets.FindMatchingClose(line, openBracket);

                    if (closeBracket > -1)
                    {
                        // Here the appended text starts at position, so any spaces before '['
                        // become part of expression.
                        expression = expression + line.Substring(position, 1 + closeBracket - position);
                        position = closeBracket + 1;
                        accessKind = ElementAccessKind.CollectionElement;
                        return this.collectionElementConverter;
                    }
                }
            }
            else if (this.indexerConverter != null && position < line.Length && CodeStrings.NextNonSpaceChar(line, position) == '[')
            {
                int openBracket = line.IndexOf('[', position);

                // Empty brackets are skipped for indexers, so [] after the reference gives null.
                if (CodeStrings.NextNonSpaceChar(line, openBracket + 1) != ']')
                {
                    int closeBracket = Brackets.FindMatchingClose(line, openBracket);

                    if (closeBracket > -1)
                    {
                        expression = expression + line.Substring(position, 1 + closeBracket - position);
                        position = closeBracket + 1;
                        accessKind = ElementAccessKind.NonGenericTypeWithIndexer;
                        return this.indexerConverter;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Entry point for one occurrence of identifier, found between start and end in line. If
        /// the qualifier resolves the identifier's member type, a temporary converter for that type
        /// is used instead of this one. The loop runs once for the reference itself, then once for
        /// each element access while the current converter is an array, a generic collection or has
        /// an indexer converter. On each pass it applies the rewrites chosen by the current flags
        /// and keeps start and end on the expression inside the changed line.
        /// </summary>
        public void AdjustReference(ref string line, string identifier, ref int start, ref int end, string qualifier, StatementConverter.StatementContext statementContext, string scope)
        {
            string resolvedTypeName = this.typeName;
            string resolvedTypeArguments = this.typeArguments;
            string resolvedArrayDimensions = this.arrayDimensions;
            ExpressionConverter current;

            if (TypeResolver.TryResolveMemberType(qualifier, this.codeConverter, identifier, ref resolvedTypeName, ref resolvedTypeArguments, ref resolvedArrayDimensions, false))
            {
                current = new ExpressionConverter(resolvedTypeName, resolvedTypeArguments, resolvedArrayDimensions, new CodeConverter(), false);
            }
            else
            {
                current = this;
            }

            // When IsBracketed reports brackets around the identifier, the span grows by one
            // character on each side, so expression includes them while the rewrites run.
            bool isBracketed = ExpressionParser.IsBracketed(line, start, end);
            if (isBracketed)
            {
                end = end + 1;
                start = start - 1;
            }

            try
            {
                // expression grows as accesses are appended: for example "items" on the first
                // pass, then "items[i]" on the next.
                string expression = line.Substring(start, end - start);
                bool firstPass = true;

                // The first pass always runs. Later passes continue only while the current
                // converter can yield an element, and they end when GetElementConverter returns
                // null.
                while (firstPass || current.isGenericCollection || current.indexerConverter != null || current.isArray)
                {
                    if (firstPass)
                    {
                        firstPass = false;
                    }
                    else
                    {
                        ElementAccessKind accessKind;
                        // end is passed as the position, so after an access it points just past
                        // the closing ']'.
                        current = current.GetElementConverter(ref line, ref expression, ref end, out accessKind);
                        if (current == null)
                        {
                            return;
                        }
                    }

                    // A char reference, but not an array of chars, is handled first, and that can
                    // change the span for the conversions that follow.
                    if (current.isChar && !current.isArray)
                    {
                        ReferenceFixes.FixCharacterUsage(ref line, expression, ref start, ref end);
                    }

                    current.possibleConversions.Apply(ref line, ref start, ref end);

                    // At end of line, or before another '[', the loop runs again:
                    // GetElementConverter either steps into the element or returns null, which
                    // ends the method. Otherwise the array is used as a whole value, and only the
                    // reference-equality fix applies.
                    if (current.isArray)
                    {
                        if (end >= line.Length || CodeStrings.NextNonSpaceChar(line, end) == '[')
                        {
                            continue;
                        }

                        ReferenceFixes.FixReferenceEquality(ref line, expression, scope, ref start, ref end);
                        return;
                    }

                    if (current.isInterfaceType)
                    {
                        CastObjectMethodCalls(ref line, expression, ref start, ref end);
                    }

                    // Only one of these type-specific rewrites runs per pass, chosen in this
                    // order: string, delegate, date or time, numeric, nullable, then enumerable.
                    if (current.isString)
                    {
                        AdjustStringReference(ref line, expression, ref start, ref end);
                    }
                    else if (current.IsDelegateType)
                    {
                        AdjustDelegateAssignment(ref line, expression, current.typeName, current.typeArguments, statementContext, ref start, ref end);
                    }
                    else if (current.isDateTimeOrTimeSpan)
                    {
                        AdjustDateArithmetic(ref line, expression, current.typeName, start, end);
                    }
                    else if (current.isNumeric)
                    {
                        // This applies only when the operand after '-' is also of an unsigned
                        // type. For example, x - y with both unsigned becomes CInt(x) - y, and
                        // start and end move onto x inside the call.
                        if (current.isUnsignedNumeric && end < line.Length && CodeStrings.FollowedBy(line, end, "-", true, true, true))
                        {
                            int minusPosition = line.IndexOf('-', end);
                            string operand = ExpressionParser.GetFollowingOperand(line, minusPosition, OperandOptions.None);
                            string operandTypeName, operandTypeArguments, operandArrayDimensions;

                            if (operand.Length > 0 && VbTypes.TryGetExpressionType(operand, out operandTypeName, out operandTypeArguments, out operandArrayDimensions, false, false) && VbTypes.IsUnsigned(operandTypeName))
                            {
                                line = line.Insert(end, ")");
                                line = line.Insert(start, "CInt(");
                                start = start + "CInt(".Length;
                                // end is recomputed from start because only the expression length,
                                // not the inserted text, belongs to the span.
                                end = start + expression.Length;
                            }
                        }
                    }
                    else if (current.isNullable)
                    {
                        AdjustNullableComparison(ref line, expression, ref start, ref end);
                    }
                    else if (current.isEnumerable && end < line.Length && CodeStrings.FollowedBy(line, end, ".Count(", false, true, true))
                    {
                        int openParen = line.IndexOf('(', end);
                        int closeParen = Brackets.FindMatchingClose(line, openParen);

                        if (closeParen > -1 && Brackets.GetContents(line, openParen, closeParen).Length > 0)
                        {
                            line = line.Insert(end, ".AsEnumerable()");
                        }
                    }

                    // The three rewrites below are independent of the chain above and of each
                    // other, so one reference can receive several of them.
                    if (current.needsDemotedAddition)
                    {
                        DemoteAddition(ref line, ref start, ref end);
                    }

                    if (current.needsToStringInConcatenation)
                    {
                        AddToStringInConcatenation(ref line, ref start, ref end);
                    }

                    if (current.usesEqualsComparison)
                    {
                        ReplaceComparisonsWithEquals(ref line, expression, scope, ref start, ref end);
                    }

                    // Reference types without their own equality operator get the
                    // reference-equality fix. For other values, a comparison with Nothing is
                    // replaced by a literal; the reference is then gone from the line, so the
                    // method returns.
                    if (current.isReferenceType)
                    {
                        if (!current.referenceTypeOverloadsEquality)
                        {
                            ReferenceFixes.FixReferenceEquality(ref line, expression, scope, ref start, ref end);
                        }
                    }
                    else if (!current.isNullable && !current.isString && ReplaceValueTypeNothingComparison(ref line, ref start, ref end))
                    {
                        return;
                    }

                    // The member qualifier is added only when all of these hold: a '.' directly
                    // follows, property names are known, the expression contains no call, and
                    // there is non-blank text before the reference on the line.
                    if (end < line.Length && line[end] == '.' && current.propertyNames != null && current.propertyNames.Count > 0 && !CodeText.Contains(expression, '(') && start > 0 && line.Substring(0, start).Trim().Length > 0)
                    {
                        string memberName = Identifiers.GetIdentifierAt(line, end + 1);

                        if (memberName.Length > 0)
                        {
                            int afterMember = end + 1 + memberName.Length;
                            bool isPropertyAccess = false;

                            // A member counts as a property when it ends the line or is not
                            // followed by '('. For example, x = p.Length with Length in
                            // propertyNames gets VbKeywords.MemberQualifier inserted before p.
                            if (afterMember == line.Length)
                            {
                                isPropertyAccess = true;
                            }
                            else if (CodeStrings.NextNonSpaceChar(line, afterMember) != '(')
                            {
                                isPropertyAccess = true;
                            }

                            // Skipped when the qualifier is already there, so repeated calls do
                            // not stack it; start and end shift by the inserted length.
                            if (isPropertyAccess && current.propertyNames.Contains(memberName) && !CodeStrings.PrecededBy(line, start - 1, VbKeywords.MemberQualifier, true, true, true))
                            {
                                line = line.Insert(start, VbKeywords.MemberQualifier + " ");
                                int insertedLength = VbKeywords.MemberQualifier.Length + 1;
                                start = start + insertedLength;
                                end = end + insertedLength;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Narrows the span back inside the brackets on every exit, including the early
                // returns, so the caller's positions match the identifier again.
                if (isBracketed)
                {
                    start = start + 1;
                    end = end - 1;
                }
            }
        }

        /// <summary>
        /// For every occurrence of the expression, this removes a space before '[' and adds one
        /// before '+'. A single-index access such as name[0] becomes name.Chars[0], after
        /// FixCharacterUsage has seen the whole indexed text as a char use. Multi-index text such
        /// as s[i, j], or a bracket directly followed by a quote, is left as brackets.
        /// FixStringUsage then runs on the plain expression.
        /// </summary>
        private static void AdjustStringReference(ref string line, string expression, ref int start, ref int end)
        {
            // Removing the space puts '[' directly at end, which the bracketPosition = end step
            // below relies on.
            line = CodeStrings.ReplaceAll(line, expression + " [", expression + "[", true, false, true);
            line = CodeStrings.ReplaceAll(line, expression + "+", expression + " +", true, false, true);

            if (end < line.Length && CodeStrings.FollowedBy(line, end, '[', true))
            {
                int bracketPosition = end;

                if (line[bracketPosition + 1] != '"')
                {
                    int closeBracket = Brackets.FindMatchingClose(line, bracketPosition);

                    if (closeBracket > -1)
                    {
                        int afterBracket = closeBracket + 1;
                        int originalStart = start;
                        ReferenceFixes.FixCharacterUsage(ref line, line.Substring(start, 1 + closeBracket - start), ref start, ref afterBracket);

                        if (originalStart != start)
                        {
                            // end moves by the same amount FixCharacterUsage moved start, so the
                            // span still covers the expression.
                            end = end + (start - originalStart);
                        }

                        bracketPosition = end;
                        string index = Brackets.GetContents(line, bracketPosition);

                        if (index.Length > 0 && CodeStrings.SplitOutsideBrackets(index, ',', false).Length == 1)
                        {
                            line = CodeStrings.ReplaceAt(line, bracketPosition, 1, ".Chars[");
                        }
                    }
                }
            }

            ReferenceFixes.FixStringUsage(ref line, expression, ref start, ref end);
        }

        /// <summary>
        /// Records the nullable use, then rewrites the first matching comparison, checked in this
        /// order: expr != x, expr == x, x != expr, x == expr. Each becomes an Equals call, negated
        /// with Not for !=. For example, n != 5 becomes Not n.Equals(5), and start moves past "Not
        /// ".
        /// </summary>
        private static void AdjustNullableComparison(ref string line, string expression, ref int start, ref int end)
        {
            VbTypes.NoteNullableUsage(line, start, end);

            if (end < line.Length && CodeStrings.FollowedBy(line, end, "!=", true, true, true))
            {
                int operatorPosition = CodeText.IndexOf(line, "!=", end);
                string operand = ExpressionParser.GetFollowingOperand(line, operatorPosition + 1, OperandOptions.None);
                int operandPosition = CodeText.IndexOf(line, operand, operatorPosition + 1);
                // The replacement covers from the reference through the end of the operand, so the
                // operator and operand are consumed into the call.
                line = CodeStrings.ReplaceAt(line, start, operandPosition + operand.Length - start, "Not " + expression + ".Equals(" + operand.Trim() + ")");
                start = start + "Not ".Length;
                end = start + expression.Length;
                return;
            }

            if (end < line.Length && CodeStrings.FollowedBy(line, end, "==", true, true, true))
            {
                int operatorPosition = CodeText.IndexOf(line, "==", end);
                string operand = ExpressionParser.GetFollowingOperand(line, operatorPosition + 1, OperandOptions.None);
                int operandPosition = CodeText.IndexOf(line, operand, operatorPosition + 1);
                line = CodeStrings.ReplaceAt(line, start, operandPosition + operand.Length - start, expression + ".Equals(" + operand.Trim() + ")");
                return;
            }

            if (CodeStrings.PrecededBy(line, start - 1, "!=", true, true, true))
            {
                int operatorPosition = CodeText.LastIndexOf(line, "!=", start);
                string operand = ExpressionParser.GetPrecedingOperand(line, operatorPosition, OperandOptions.None);

                if (operand.Length > 0)
                {
                    int operandPosition = CodeText.LastIndexOf(line, operand, operatorPosition);
                    line = CodeStrings.ReplaceAt(line, operandPosition, end - operandPosition, "Not " + expression + ".Equals(" + operand.Trim() + ")");
                    // The expression is found again after the replacement, because it has moved
                    // from after the operator to the front of the call.
                    start = CodeStrings.IndexOfIdentifier(line, expression, operandPosition, true);
                    end = start + expression.Length;
                    return;
                }
            }

            if (CodeStrings.PrecededBy(line, start - 1, "==", true, true, true))
            {
                int operatorPosition = CodeText.LastIndexOf(line, "==", start);
                string operand = ExpressionParser.GetPrecedingOperand(line, operatorPosition, OperandOptions.None);

                if (operand.Length > 0)
                {
                    int operandPosition = CodeText.LastIndexOf(line, operand, operatorPosition);
                    line = CodeStrings.ReplaceAt(line, operandPosition, end - operandPosition, expression + ".Equals(" + operand.Trim() + ")");
                }
            }
        }

        /// <summary>
        /// Does nothing unless += or -= appears in the line. When the delegate reference is on the
        /// left, d += h becomes d = DirectCast(System.Delegate.Combine(d, DirectCast(h, T)), T),
        /// and -= uses Remove. When the reference is on the right of += or -=, the whole statement
        /// becomes AddHandler or RemoveHandler. The statement context is told the target only when
        /// it has a handler method name.
        /// </summary>
        private static void AdjustDelegateAssignment(ref string line, string expression, string delegateTypeName, string delegateTypeArguments, StatementConverter.StatementContext statementContext, ref int start, ref int end)
        {
            if (CodeStrings.IndexOfWord(line, "+=", 0, false, true) == -1 && CodeStrings.IndexOfWord(line, "-=", 0, false, true) == -1)
            {
                return;
            }

            bool isCombine = CodeStrings.FollowedBy(line, end, "+=", true, true, true);
            bool isRemove = !isCombine && CodeStrings.FollowedBy(line, end, "-=", true, true, true);

            if (isCombine || isRemove)
            {
                int equalsPosition = line.IndexOf('=', end);
                // Everything after the '=' is taken as the assigned value, so the rewrite assumes
                // the assignment fills the rest of the line.
                string assignedValue = line.Substring(equalsPosition + 1).TrimStart();
                string delegateMethod;

                if (isCombine)
                    delegateMethod = "Combine";
                else
                    delegateMethod = "Remove";

                // The whole line is rebuilt with only its leading whitespace kept, so any text
                // before the reference is dropped.
                line = CodeStrings.LeadingWhitespace(line) + expression + " = DirectCast(System.Delegate." + delegateMethod + "(" + expression + ", DirectCast(" + assignedValue + ", " + delegateTypeName + delegateTypeArguments + ")), " + delegateTypeName + delegateTypeArguments + ")";

                if (statementContext.HandlerMethodName.Length > 0)
                {
                    statementContext.CombinedDelegateTarget = expression;
                }
                return;
            }

            bool isAddHandler = false;
            bool isRemoveHandler = false;
            int operatorPosition = -1;

            // A preceding "+= CType(" also counts, so a handler wrapped in a conversion is
            // recognised. For example, x.Changed += handler becomes AddHandler x.Changed, handler.
            if (CodeStrings.PrecededBy(line, start - 1, "+=", true, true, true) || CodeStrings.PrecededBy(line, start - 1, "+= CType(", true, true, true))
            {
                isAddHandler = true;
                operatorPosition = CodeText.LastIndexOf(line, "+=", start);
            }
            else if (CodeStrings.PrecededBy(line, start - 1, "-=", true, true, true) || CodeStrings.PrecededBy(line, start - 1, "-= CType(", true, true, true))
            {
                isRemoveHandler = true;
                operatorPosition = CodeText.LastIndexOf(line, "-=", start);
            }

            if (!isAddHandler && !isRemoveHandler)
            {
                return;
            }

            // The event is all the text before the operator, and the handler is all the text after
            // it, trimmed.
            string eventExpression = line.Substring(0, operatorPosition).Trim();
            string handlerExpression = line.Substring(operatorPosition + 2).Trim();

            if (isAddHandler)
            {
                line = CodeStrings.LeadingWhitespace(line) + VbKeywords.AddHandler + " " + eventExpression + ", " + handlerExpression;

                if (statementContext.HandlerMethodName.Length > 0)
                {
                    statementContext.AddedHandlerTarget = eventExpression;
                }
            }
            else if (isRemoveHandler)
            {
                line = CodeStrings.LeadingWhitespace(line) + VbKeywords.RemoveHandler + " " + eventExpression + ", " + handlerExpression;
            }

            // The span is found again because the expression has moved within the rebuilt line.
            start = CodeStrings.IndexOfIdentifier(line, expression, 0, true);
            end = start + expression.Length;
        }

        /// <summary>
        /// First expands a compound assignment at the start of the line, so d += t becomes d = d +
        /// t. Then, when + or - follows the reference, it rewrites the operation as Add or Subtract
        /// for a current-time property, a new DateTime or TimeSpan, or a typed operand. Finally,
        /// when + or - comes before the reference, it looks back for a creation or current-time
        /// property directly followed by the operator and this expression, and appends the call to
        /// it. start and end are passed by value, so the caller's span is not updated by these
        /// rewrites.
        /// </summary>
        private static void AdjustDateArithmetic(ref string line, string expression, string typeName, int start, int end)
        {
            if (CodeText.StartsWith(CodeText.RemoveWhitespace(line), expression + "+="))
            {
                int operatorPosition = CodeText.IndexOf(line, "+=");
                line = CodeStrings.LeadingWhitespace(line) + expression + " = " + expression + " + " + line.Substring(operatorPosition + 2).Trim();
            }
            else if (CodeText.StartsWith(CodeText.RemoveWhitespace(line), expression + "-="))
            {
                int operatorPosition = CodeText.IndexOf(line, "-=");
                line = CodeStrings.LeadingWhitespace(line) + expression + " = " + expression + " - " + line.Substring(operatorPosition + 2).Trim();
            }

            // The following operator is read at the original end, right after any compound
            // expansion above.
            char followingOperator = CodeStrings.NextNonSpaceChar(line, end);

            if (followingOperator == '+' || followingOperator == '-')
            {
                int operatorPosition = line.IndexOf(followingOperator, end);
                string currentTimeOperand = Identifiers.GetQualifiedIdentifierAt(line, operatorPosition + 1);

                // These operands are matched by exact qualified text. For example, d -
                // DateTime.Now becomes d.Subtract(DateTime.Now).
                if (currentTimeOperand == "Date.Now" || currentTimeOperand == "DateTime.Now" || currentTimeOperand == "System.DateTime.Now" || currentTimeOperand == "Date.UtcNow" || currentTimeOperand == "DateTime.UtcNow" || currentTimeOperand == "System.DateTime.UtcNow" || currentTimeOperand == "Date.Today" || currentTimeOperand == "DateTime.Today" || currentTimeOperand == "System.DateTime.Today")
                {
                    // operandEnd is the index of the last character of the operand, hence the
                    // minus one, which matches the 1 + operandEnd - start length.
                    int operandEnd = CodeStrings.IndexOfWord(line, currentTimeOperand, operatorPosition, false, true) + currentTimeOperand.Length - 1;

                    if (followingOperator == '+')
                    {
                        line = CodeStrings.ReplaceAt(line, start, 1 + operandEnd - start, expression + ".Add(" + currentTimeOperand + ")");
                        return;
                    }
                    if (followingOperator == '-')
                    {
                        line = CodeStrings.ReplaceAt(line, start, 1 + operandEnd - start, expression + ".Subtract(" + currentTimeOperand + ")");
                    }
                    return;
                }

                string operand = ExpressionParser.GetFollowingOperand(line, operatorPosition, OperandOptions.None).Trim();
                if (operand.Length == 0)
                {
                    return;
                }

                // For example, d + new TimeSpan(1, 0, 0) becomes d.Add(...) wrapping the creation
                // text exactly as it appears in the line.
                if (CodeText.StartsWithIgnoreCase(operand, CSharpKeywords.New + " "))
                {
                    bool isDateOrTimeSpanCreation = false;
                    int newPosition = CodeStrings.IndexOfIdentifier(line, VbKeywords.New, end, true);
                    string createdType = line.Substring(newPosition + VbKeywords.New.Length + 1).Trim();

                    if (CodeText.StartsWith(createdType, "DateTime(") || CodeText.StartsWith(createdType, "System.DateTime("))
                    {
                        // A new DateTime is combined only when this reference is itself a
                        // DateTime. A new TimeSpan is combined with either a DateTime or a
                        // TimeSpan reference.
                        if (typeName == "DateTime" || typeName == "System.DateTime")
                        {
                            isDateOrTimeSpanCreation = true;
                        }
                    }
                    else if (CodeText.StartsWith(createdType, "TimeSpan(") || CodeText.StartsWith(createdType, "System.TimeSpan("))
                    {
                        isDateOrTimeSpanCreation = true;
                    }

                    if (isDateOrTimeSpanCreation)
                    {
                        int openParen = line.IndexOf('(', newPosition);
                        int closeParen = Brackets.FindMatchingClose(line, openParen);

                        if (closeParen > -1)
                        {
                            // A creation followed by a member access, such as new TimeSpan(1, 0,
                            // 0).Ticks, is not a TimeSpan operand, so it is left alone.
                            if (closeParen < line.Length - 1 && line[closeParen + 1] == '.')
                            {
                                return;
                            }

                            string creation = line.Substring(newPosition, 1 + closeParen - newPosition);

                            if (followingOperator == '+')
                            {
                                line = CodeStrings.ReplaceAt(line, start, 1 + closeParen - start, expression + ".Add(" + creation + ")");
                            }
                            else if (followingOperator == '-')
                            {
                                line = CodeStrings.ReplaceAt(line, start, 1 + closeParen - start, expression + ".Subtract(" + creation + ")");
                            }
                        }
                    }
                }
                else
                {
                    string operandType = VbTypes.GetExpressionType(operand, false);

                    if (operandType.Length > 0)
                    {
                        // DateTime minus DateTime becomes Subtract. DateTime plus DateTime is left
                        // unchanged.
                        if ((typeName == "DateTime" || typeName == "System.DateTime") && (operandType == "DateTime" || operandType == "System.DateTime"))
                        {
                            if (followingOperator == '-')
                            {
                                int operandPosition = CodeStrings.IndexOfIdentifier(line, operand, end, true);
                                line = CodeStrings.ReplaceAt(line, start, operandPosition + operand.Length - start, expression + ".Subtract(" + operand + ")");
                            }
                        }
                        else if (operandType == "TimeSpan" || operandType == "System.TimeSpan")
                        {
                            int operandPosition = CodeStrings.IndexOfIdentifier(line, operand, end, true);

                            if (followingOperator == '-')
                            {
                                line = CodeStrings.ReplaceAt(line, start, operandPosition + operand.Length - start, expression + ".Subtract(" + operand + ")");
                            }
                            else if (followingOperator == '+')
                            {
                                line = CodeStrings.ReplaceAt(line, start, operandPosition + operand.Length - start, expression + ".Add(" + operand + ")");
                            }
                        }
                    }
                }
            }

            // Handles the reference on the right of the operator, where the call must be appended
            // to the text on the left instead.
            if (start > 0)
            {
                char precedingOperator = CodeStrings.PreviousNonSpaceChar(line, start - 1);

                if (precedingOperator == '+' || precedingOperator == '-')
                {
                    string operatorAndExpression = precedingOperator.ToString() + expression;

                    // Date, then DateTime, then System.DateTime is tried. The first spelling found
                    // before start is the one used.
                    int dateCreation = CodeStrings.LastIndexOfWord(line, "New Date(", start, true);
                    if (dateCreation == -1)
                    {
                        dateCreation = CodeStrings.LastIndexOfWord(line, "New DateTime(", start, true);
                    }
                    if (dateCreation == -1)
                    {
                        dateCreation = CodeStrings.LastIndexOfWord(line, "New System.DateTime(", start, true);
                    }

                    if (dateCreation > -1)
                    {
                        int openParen = line.IndexOf('(', dateCreation);
                        int closeParen = Brackets.FindMatchingClose(line, openParen);

                        // Only applies when the text after the creation's ')', with whitespace
                        // removed, starts with the operator and this expression. For example, New
                        // TimeSpan(1, 0, 0) + t becomes New TimeSpan(1, 0, 0).Add(t).
                        if (CodeText.StartsWith(CodeText.RemoveWhitespace(line.Substring(closeParen + 1)), operatorAndExpression))
                        {
                            if (precedingOperator == '-')
                            {
                                line = CodeStrings.ReplaceAt(line, closeParen + 1, end - closeParen - 1, ".Subtract(" + expression + ")");
                                return;
                            }
                            if (precedingOperator == '+')
                            {
                                line = CodeStrings.ReplaceAt(line, closeParen + 1, end - closeParen - 1, ".Add(" + expression + ")");
                            }
                            return;
                        }
                    }

                    int timeSpanCreation = CodeStrings.LastIndexOfWord(line, "New TimeSpan(", start, true);
                    if (timeSpanCreation == -1)
                    {
                        timeSpanCreation = CodeStrings.LastIndexOfWord(line, "New System.TimeSpan(", start, true);
                    }

                    if (timeSpanCreation > -1)
                    {
                        int openParen = line.IndexOf('(', timeSpanCreation);
                        int closeParen = Brackets.FindMatchingClose(line, openParen);

                        if (CodeText.StartsWith(CodeText.RemoveWhitespace(line.Substring(closeParen + 1)), operatorAndExpression))
                        {
                            if (precedingOperator == '-')
                            {
                                line = CodeStrings.ReplaceAt(line, closeParen + 1, end - closeParen - 1, ".Subtract(" + expression + ")");
                                return;
                            }
                            if (precedingOperator == '+')
                            {
                                line = CodeStrings.ReplaceAt(line, closeParen + 1, end - closeParen - 1, ".Add(" + expression + ")");
                            }
                            return;
                        }
                    }

                    // The current-time properties are tried in the order Now, UtcNow, Today. Each
                    // is tried in the Date, DateTime and System.DateTime spellings, and
                    // currentTimeMember records which property matched.
                    string currentTimeMember = "";
                    int currentTimePosition = CodeStrings.LastIndexOfWord(line, "Date.Now", start, true);
                    if (currentTimePosition == -1)
                    {
                        currentTimePosition = CodeStrings.LastIndexOfWord(line, "DateTime.Now", start, true);
                    }
                    if (currentTimePosition == -1)
                    {
                        currentTimePosition = CodeStrings.LastIndexOfWord(line, "System.DateTime.Now", start, true);
                    }
                    if (currentTimePosition > -1)
                    {
                        currentTimeMember = "Now";
                    }

                    if (currentTimePosition == -1)
                    {
                        currentTimePosition = CodeStrings.LastIndexOfWord(line, "Date.UtcNow", start, true);
                        if (currentTimePosition == -1)
                        {
                            currentTimePosition = CodeStrings.LastIndexOfWord(line, "DateTime.UtcNow", start, true);
                        }
                        if (currentTimePosition == -1)
                        {
                            currentTimePosition = CodeStrings.LastIndexOfWord(line, "System.DateTime.UtcNow", start, true);
                        }
                        if (currentTimePosition > -1)
                        {
                            currentTimeMember = "UtcNow";
                        }
                    }

                    if (currentTimePosition == -1)
                    {
                        currentTimePosition = CodeStrings.LastIndexOfWord(line, "Date.Today", start, true);
                        if (currentTimePosition == -1)
                        {
                            currentTimePosition = CodeStrings.LastIndexOfWord(line, "DateTime.Today", start, true);
                        }
                        if (currentTimePosition == -1)
                        {
                            currentTimePosition = CodeStrings.LastIndexOfWord(line, "System.DateTime.Today", start, true);
                        }
                        if (currentTimePosition > -1)
                        {
                            currentTimeMember = "Today";
                        }
                    }

                    if (currentTimePosition > -1)
                    {
                        // The member name is searched from the property's position, so memberEnd
                        // lands on the last character of Now, UtcNow or Today.
                        int memberEnd = CodeStrings.IndexOfWord(line, currentTimeMember, currentTimePosition, false, true) + currentTimeMember.Length - 1;

                        if (CodeText.StartsWith(CodeText.RemoveWhitespace(line.Substring(memberEnd + 1)), operatorAndExpression))
                        {
                            if (precedingOperator == '-')
                            {
                                line = CodeStrings.ReplaceAt(line, memberEnd + 1, end - memberEnd - 1, ".Subtract(" + expression + ")");
                                return;
                            }
                            if (precedingOperator == '+')
                            {
                                line = CodeStrings.ReplaceAt(line, memberEnd + 1, end - memberEnd - 1, ".Add(" + expression + ")");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps an interface-typed reference as DirectCast(expr, Object) before .Equals(arg) or
        /// before a parameterless GetType, GetHashCode, ToString or MemberwiseClone call. start and
        /// end move by the prefix length, so they stay on the expression inside the cast. For
        /// Equals, a reference directly after ')' is left alone.
        /// </summary>
        private static void CastObjectMethodCalls(ref string line, string expression, ref int start, ref int end)
        {
            if (end < line.Length && CodeStrings.FollowedBy(line, end, ".Equals(", false, true, true))
            {
                if (start > 0 && line[start - 1] == ')')
                {
                    return;
                }

                int openParen = line.IndexOf('(', end);

                if (Brackets.GetEnclosedText(line, openParen).Length > 0 && CodeStrings.SplitOutsideBrackets(line, ',', false).Length == 1)
                {
                    line = CodeStrings.ReplaceAt(line, start, expression.Length, "DirectCast(" + expression + ", Object)");
                    start = start + "DirectCast(".Length;
                    end = end + "DirectCast(".Length;
                }
            }
            else
            {
                // Every listed name is checked in turn against the text after end, which is the
                // position after any earlier wrap.
                foreach (string methodName in objectMethodNames)
                {
                    if (end < line.Length && CodeStrings.FollowedBy(line, end, "." + methodName + "()", false, true, true))
                    {
                        line = CodeStrings.ReplaceAt(line, start, expression.Length + ".".Length + methodName.Length + "()".Length, "DirectCast(" + expression + ", Object)." + methodName + "()");
                        start = start + "DirectCast(".Length;
                        end = end + "DirectCast(".Length;
                    }
                }
            }
        }

        /// <summary>
        /// When '+' follows the reference, it pads the operator with spaces. If the operand after
        /// the '+' is a string expression, the '+' becomes demotedAdditionSign, or '+=' becomes
        /// demotedAdditionSampleEqualTest. When '+' comes before the reference next to a string
        /// operand, that '+' is padded and replaced the same way, and start and end move with each
        /// insert. For example, s + v becomes s InstantVBTempAddition v, and the span moves right
        /// by 20, the marker length minus one.
        /// </summary>
        private static void DemoteAddition(ref string line, ref int start, ref int end)
        {
            // A line without any '+' cannot need either rewrite.
            if (line.IndexOf('+') == -1)
            {
                return;
            }

            if (CodeStrings.NextNonSpaceChar(line, end) == '+')
            {
                int plusPosition = line.IndexOf('+', start);

                if (line[plusPosition - 1] != ' ')
                {
                    line = line.Insert(plusPosition, " ");
                    plusPosition++;
                }
                if (plusPosition + 1 < line.Length && line[plusPosition + 1] != ' ')
                {
                    line = line.Insert(plusPosition + 1, " ");
                }

                int operatorEnd;
                bool isCompoundAssignment;

                // A compound assignment takes the operand after '=', while a plain addition takes
                // it after the '+'.
                if (CodeStrings.FollowedBy(line, end, "+=", true, true, true))
                {
                    operatorEnd = line.IndexOf('=', end);
                    isCompoundAssignment = true;
                }
                else
                {
                    operatorEnd = line.IndexOf('+');
                    isCompoundAssignment = false;
                }

                if (VbTypes.IsStringExpression(ExpressionParser.GetFollowingOperand(line, operatorEnd, OperandOptions.None).Trim()))
                {
                    if (isCompoundAssignment)
                    {
                        int compoundPosition = CodeText.IndexOf(line, "+=", end);
                        line = CodeStrings.ReplaceAt(line, compoundPosition, "+=".Length, demotedAdditionSampleEqualTest);
                    }
                    else
                    {
                        int additionPosition = line.IndexOf('+', end);
                        line = CodeStrings.ReplaceAt(line, additionPosition, 1, demotedAdditionSign);
                    }
                }
            }

            // This is checked after the following case, so positions here are read on the line as
            // already changed above.
            if (start > 0 && CodeStrings.PreviousNonSpaceChar(line, start - 1) == '+')
            {
                int plusPosition = line.LastIndexOf('+', start);

                if (VbTypes.IsStringExpression(ExpressionParser.GetPrecedingOperand(line, plusPosition, OperandOptions.None).Trim()))
                {
                    if (plusPosition > 0 && line[plusPosition - 1] != ' ')
                    {
                        line = line.Insert(plusPosition, " ");
                        plusPosition++;
                        start = start + 1;
                        end = end + 1;
                    }
                    if (plusPosition + 1 < line.Length && line[plusPosition + 1] != ' ')
                    {
                        line = line.Insert(plusPosition + 1, " ");
                        start = start + 1;
                        end = end + 1;
                    }

                    line = CodeStrings.ReplaceAt(line, plusPosition, 1, demotedAdditionSign);
                    start = start + demotedAdditionSign.Length - 1;
                    end = end + demotedAdditionSign.Length - 1;
                }
            }
        }

        /// <summary>
        /// Replaces Is, == and != comparisons on the expression with Equals calls through
        /// ReplaceOperatorWithMethod, in that order. A line with neither == nor != is left
        /// unchanged, even if it contains Is.
        /// </summary>
        private static void ReplaceComparisonsWithEquals(ref string line, string expression, string scope, ref int start, ref int end)
        {
            if (CodeText.IndexOf(line, "==") == -1 && CodeText.IndexOf(line, "!=") == -1)
            {
                return;
            }

            ReferenceFixes.ReplaceOperatorWithMethod(ref line, expression, "Is", "", "Equals", scope, ref start, ref end);
            ReferenceFixes.ReplaceOperatorWithMethod(ref line, expression, "==", "", "Equals", scope, ref start, ref end);
            ReferenceFixes.ReplaceOperatorWithMethod(ref line, expression, "!=", "", "Equals", scope, ref start, ref end);
        }

        /// <summary>
        /// Uses the same padding and string-operand test as DemoteAddition, but appends .ToString()
        /// after the reference instead of replacing the operator. For example, label + e with a
        /// string label becomes label + e.ToString().
        /// </summary>
        private static void AddToStringInConcatenation(ref string line, ref int start, ref int end)
        {
            if (line.IndexOf('+') == -1)
            {
                return;
            }

            if (end < line.Length && CodeStrings.NextNonSpaceChar(line, end) == '+')
            {
                int plusPosition = line.IndexOf('+', start);

                if (line[plusPosition - 1] != ' ')
                {
                    line = line.Insert(plusPosition, " ");
                    plusPosition++;
                }
                if (plusPosition + 1 < line.Length && line[plusPosition + 1] != ' ')
                {
                    line = line.Insert(plusPosition + 1, " ");
                }

                int operatorEnd;
                if (CodeStrings.FollowedBy(line, end, "+=", true, true, true))
                {
                    operatorEnd = line.IndexOf('=', end);
                }
                else
                {
                    operatorEnd = line.IndexOf('+');
                }

                if (VbTypes.IsStringExpression(ExpressionParser.GetFollowingOperand(line, operatorEnd, OperandOptions.None).Trim()))
                {
                    line = line.Insert(end, ".ToString()");
                }
            }

            if (start > 0 && CodeStrings.PreviousNonSpaceChar(line, start - 1) == '+')
            {
                // A reference already followed by '.' is using a member, so no ToString is
                // appended for the preceding case.
                if (end == line.Length || CodeStrings.NextNonSpaceChar(line, end) != '.')
                {
                    int plusPosition = line.LastIndexOf('+', start);

                    if (VbTypes.IsStringExpression(ExpressionParser.GetPrecedingOperand(line, plusPosition, OperandOptions.None).Trim()))
                    {
                        if (plusPosition > 0 && line[plusPosition - 1] != ' ')
                        {
                            line = line.Insert(plusPosition, " ");
                            plusPosition++;
                            start = start + 1;
                            end = end + 1;
                        }
                        if (plusPosition + 1 < line.Length && line[plusPosition + 1] != ' ')
                        {
                            line = line.Insert(plusPosition + 1, " ");
                            start = start + 1;
                            end = end + 1;
                        }

                        // At end of line the text is appended, because Insert at end works only
                        // while end is still inside the line.
                        if (end == line.Length)
                        {
                            line = line + ".ToString()";
                            return;
                        }

                        line = line.Insert(end, ".ToString()");
                    }
                }
            }
        }

        /// <summary>
        /// A non-nullable value compared with null is false for == and true for !=. The whole
        /// comparison, from start through Nothing, becomes that literal, and a note is recorded. It
        /// returns true because the reference is gone from the line. Only "== Nothing" and "!=
        /// Nothing" with a single space match, after leading spaces are trimmed.
        /// </summary>
        private static bool ReplaceValueTypeNothingComparison(ref string line, ref int start, ref int end)
        {
            if (end < line.Length)
            {
                string remainder = line.Substring(end).TrimStart();

                if (CodeText.StartsWith(remainder, "== Nothing"))
                {
                    int comparisonEnd = CodeText.IndexOf(line, "Nothing", end) + "Nothing".Length;
                    line = CodeStrings.ReplaceAt(line, start, comparisonEnd - start, "False");
                    ConversionNotes.Add(NoteType.ValueTypeComparedWithNull);
                    return true;
                }

                if (CodeText.StartsWith(remainder, "!= Nothing"))
                {
                    int comparisonEnd = CodeText.IndexOf(line, "Nothing", end) + "Nothing".Length;
                    line = CodeStrings.ReplaceAt(line, start, comparisonEnd - start, "True");
                    ConversionNotes.Add(NoteType.ValueTypeComparedWithNull);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parameterless Object methods that CastObjectMethodCalls looks for after an
        /// interface-typed reference.
        /// </summary>
        private static readonly List<string> objectMethodNames = new List<string>() { "GetType", "GetHashCode", "ToString", "MemberwiseClone" };
    }
}
