/*
 * Converts C# class declaration lines and for-loop headers into Visual Basic text as part of a
 * line-by-line block converter. For a class header it rewrites the line and decides whether the
 * type becomes a Module. It pushes one entry onto the shared block stack, which carries the
 * closing statement, and another onto the type stack, then registers the type with
 * ConversionContext. It also appends Inherits and Implements lines to the trailing statements. For
 * each implemented interface it writes forwarding events and members into generatedMembers for
 * interface members that InheritedMemberLookup finds for the type but the type does not declare
 * itself. The for-loop path peeks at the next code line, converts the header, and pushes either a
 * While block carrying the loop increment or a For block ending in Next. Both methods read the
 * stack depths at call time, so they depend on lines being processed in source order.
 */
using System.Collections.Generic;
using System.Text;

internal static partial class BlockStatementConverter
{
    /// <summary>
    /// Handles one class header line. Results come back through the ref and out parameters: the
    /// rewritten line, the new BlockInfo, extra Inherits/Implements text in trailingStatements,
    /// generated interface members, and possibly rewritten attributes. handledSeparately is true
    /// only when a special declaration was passed to SpecialDeclarationHandler, and in that case no
    /// stack entries are pushed.
    /// </summary>
    private static void ConvertClassDeclaration(ref string line, BlockProcessingBlocksClass blocks, ref BlockInfo blockInfo, List<string> lines, int lineIndex, ref string trailingStatements, List<string> generatedMembers, ref bool attributesChanged, ref string attributes, ref bool declarationProcessed, out bool handledSeparately)
    {
        handledSeparately = false;
        ConversionProgress.Update();
        // Set before the special-declaration check, so even a separately handled declaration marks
        // the enclosing blocks as containing a type.
        blocks.ContainsTypeDeclaration = true;
        // Returning here skips every push and registration below, so a special declaration gets no
        // block entry of its own from this method.
        if (DeclarationParser.IsSpecialDeclaration(line)) {
            SpecialDeclarationHandler.Convert(ref line, lines, lineIndex);
            handledSeparately = true;
            return;
        }

        // Only the normal path reports the declaration as processed.
        declarationProcessed = true;
        List<string> typeParameterNames;
        Dictionary<string, List<string>> typeParameterConstraints;
        // The parser may leave typeParameterNames null, which is why the count below uses a
        // null-conditional with a fallback of zero.
        TypeParameterParser.Parse(TypeParameterParser.ExtractTypeParameterText(line), out typeParameterNames, out typeParameterConstraints);
        List<ImplementedInterfaceInfo> implementedInterfaces = new List<ImplementedInterfaceInfo>();
        List<string> interfaceNames = new List<string>();
        string typeName;
        string typeParameters;
        string baseType;
        string baseTypeSuffix;
        bool declarationFlag;
        string className = DeclarationParser.GetTypeName(line);
        int typeParameterCount = typeParameterNames?.Count ?? 0;
        // The last argument is true for an outermost type: TypeBlocks is empty, or a namespace
        // block exists and TypeBlocks holds exactly one entry.
        DeclarationConverter.ConvertTypeDeclaration(ref line, className, typeParameterCount, interfaceNames, implementedInterfaces, blocks.TypeBlocks.Count == 0 || (ConversionContext.HasNamespaceBlock && blocks.TypeBlocks.Count == 1), out typeName, out typeParameters, out baseType, out baseTypeSuffix, out declarationFlag);
        var blockEntry = new ClassStructureBasicInfo(BlockType.ClassBlock, TextUtilities.GetIndent(line), null);

        bool isModule = false;

        // Unlike the flag passed above, this test is false when a namespace exists but TypeBlocks
        // is empty. A class nested inside another class (two entries under a namespace) never
        // becomes a module here.
        if ((ConversionContext.HasNamespaceBlock && blocks.TypeBlocks.Count == 1)
                    || (!ConversionContext.HasNamespaceBlock && blocks.TypeBlocks.Count == 0))
        {
            // A static class becomes a module only when the setting allows it, while
            // RequiresModule forces a module regardless of the setting.
            if ((ConversionSettings.StaticClassesAsModules && ModuleDetector.IsStaticClass(className, typeParameterCount)) || ModuleDetector.RequiresModule(className, typeParameterCount))
            {
                // Turn the class into a Module.
                TextUtilities.ReplaceKeyword(ref line, VbKeywords.FriendKeyword + " " + VbKeywords.ModuleKeyword, "Module", false, false, true);
                // Skipped when the class itself is named Partial, where removing "Partial " could
                // hit the name instead of the modifier.
                if (className != "Partial")
                    TextUtilities.ReplaceKeyword(ref line, "Partial ", "", false, false, true);
                blockEntry.EndStatement = "End Module";
                isModule = true;
            }
        }

        // The Resources check applies at any nesting depth, but only when the class was not
        // already turned into a module above.
        if (!isModule && className == "Resources")
        {
            // Matches a namespace named exactly Properties, or one containing ".Properties", such
            // as "MyApp.Properties".
            if (blocks.NamespaceName == "Properties" || TextUtilities.IndexOf(blocks.NamespaceName, ".Properties", 0, false, true) > -1)
            { // The Resources designer class becomes a module with its attributes.
                TextUtilities.ReplaceKeyword(ref line, VbKeywords.ModuleKeyword, "Module", false, false, true);
                blockEntry.EndStatement = "End Module";
                isModule = true;

                TextUtilities.ReplaceKeyword(ref line, VbKeywords.FriendKeyword + " " + VbKeywords.ModuleKeyword, "Module", false, false, true);

                // add naming and other attributes
                if (attributes.Length > 0)
                    attributes = attributes.TrimEnd(new char[] { '>' });
                else
                    attributes = "<";
                // The attribute list is rebuilt as an open "<..." string: its closing '>' is
                // trimmed, or it starts as "<". Each missing attribute is appended after ", _" and
                // a newline once anything follows the "<". Starting empty, the first becomes "<" +
                // indent + "Global.System.Diagnostics.DebuggerNonUserCodeAttribute()" with no
                // separator. The Contains tests match substrings, so any existing text naming the
                // attribute suppresses it.
                if (!attributes.Contains("DebuggerNonUserCodeAttribute"))
                    attributes += (attributes.Length > 1 ? ", _" + TextUtilities.NewLine : "") + TextUtilities.GetIndent(line) + "Global.System.Diagnostics.DebuggerNonUserCodeAttribute()";
                if (!attributes.Contains("CompilerGeneratedAttribute"))
                    attributes += (attributes.Length > 1 ? ", _" + TextUtilities.NewLine : "") + TextUtilities.GetIndent(line) + "Global.System.Runtime.CompilerServices.CompilerGeneratedAttribute()";
                if (!attributes.Contains("HideModuleNameAttribute"))
                    attributes += (attributes.Length > 1 ? ", _" + TextUtilities.NewLine : "") + TextUtilities.GetIndent(line) + "Global.Microsoft.VisualBasic.HideModuleNameAttribute()";
                // Closes the list reopened above; attributesChanged tells the caller the attribute
                // text was replaced.
                attributes += ">";
                attributesChanged = true;
            }
        }

        // The block entry goes on before the type entry and carries the end statement ("End
        // Module" for modules) for this block.
        blocks.BlockStack.Push(blockEntry);

        List<string> interfaceTexts = new List<string>();
        foreach (var implementedInterface in implementedInterfaces)
        {
            interfaceTexts.Add(implementedInterface.Text);
        }

        // Counted from the converted type-parameter text, not from the names parsed off the
        // original header. An empty string gives zero without calling Count.
        int declaredTypeParameterCount;
        if (typeParameters.Length > 0)
            declaredTypeParameterCount = TypeParameterParser.Count(typeParameters);
        else
            declaredTypeParameterCount = 0;

        // blockInfo is both handed back to the caller and pushed as the current type. IsModule is
        // set after construction because the constructor does not take it.
        blockInfo = new BlockInfo(className, typeName, declarationFlag, interfaceTexts, false, TextUtilities.GetIndent(line), declaredTypeParameterCount); // Returned value to calling method(s).
        blockInfo.IsModule = isModule;

        blocks.TypeBlocks.Push(blockInfo);

        // Registers the raw class name with its parameters and constraints, and the converted type
        // name with its parameter count, for later lookups.
        ConversionContext.RegisterType(className, typeParameterNames, typeParameterConstraints);
        ConversionContext.RegisterTypeName(typeName, TypeParameterParser.Count(typeParameters));
        ConversionContext.RegisterImplementedInterfaces(interfaceTexts);

        // Inherits lines and generated interface members need a converted type name. The
        // Implements list at the end is written whether or not a name came back.
        if (typeName.Length > 0)
        {
            if (baseType.Length > 0)
            {
                // Indented one unit deeper than the header so it sits inside the class body. With
                // header indent "    " and base "Base", this appends a newline, "    ", one indent
                // unit, then "Inherits Base" plus any suffix.
                trailingStatements += TextUtilities.NewLine + TextUtilities.GetIndent(line) + Indentation.IndentUnit + VbKeywords.InheritsKeyword + " " + baseType + baseTypeSuffix;
            }

            if (implementedInterfaces.Count > 0)
            {
                // Collect the interface members already written, so that each one is implemented only once.
                var addedMembers = new HashSet<string>();

                for (int interfaceIndex = 0; interfaceIndex < implementedInterfaces.Count; interfaceIndex++)
                {
                    string interfaceType = implementedInterfaces[interfaceIndex].TypeName;
                    int interfaceTypeArgumentCount = implementedInterfaces[interfaceIndex].TypeArgumentCount;
                    // Events are handled first for each interface, then the interface's other
                    // members, all sharing one addedMembers set.
                    HashSet<string> eventNames = TypeMemberRegistry.GetEventNames(interfaceType, interfaceTypeArgumentCount);

                    if (eventNames != null)
                    {
                        foreach (string eventName in eventNames)
                        {
                            // An event is generated only when the current type declares nothing
                            // with that name and InheritedMemberLookup reports a declaring type
                            // and event type for it.
                            if (TypeMemberRegistry.CountMembers(ConversionContext.CurrentTypeMembers, eventName) == 0 && InheritedMemberLookup.TryFindEvent(typeName, eventName, declaredTypeParameterCount, out string declaringType, out string eventType))
                            {
                                string shortInterfaceName = LineUtilities.GetShortTypeName(interfaceType);

                                // Skips events whose reported declaring type is the interface
                                // itself, by short name, full name or resolvable name. With no
                                // declaring type reported, it skips when the type inherits from
                                // the interface.
                                if (declaringType.Length > 0)
                                {
                                    if (declaringType == shortInterfaceName || declaringType == interfaceType || NamespaceHelper.IsResolvable(declaringType, interfaceType))
                                        continue;
                                }
                                else if (TypeHierarchy.InheritsFrom(typeName, declaredTypeParameterCount, interfaceType))
                                    continue;

                                string interfaceReference;

                                // An unqualified interface name is used as is. A qualified one
                                // such as "System.ComponentModel.INotifyPropertyChanged" is
                                // shortened to "INotifyPropertyChanged" only when NamespaceHelper
                                // accepts the short name for it.
                                if (interfaceType.IndexOf('.') == -1)
                                    interfaceReference = interfaceType;
                                else if (NamespaceHelper.IsResolvable(shortInterfaceName, interfaceType))
                                    interfaceReference = shortInterfaceName;
                                else
                                    interfaceReference = interfaceType;

                                var qualifiedEvent = interfaceReference + "." + eventName;
                                // The event name is appended to the qualified name, so
                                // "IFoo.Changed" gives the key "IFoo.ChangedChanged".
                                var eventKey = qualifiedEvent + eventName;

                                if (!addedMembers.Contains(eventKey))
                                {
                                    addedMembers.Add(eventKey);

                                    string indent = TextUtilities.GetIndent(line);

                                    // Every generated member after the first is preceded by an
                                    // extra newline element, leaving a blank line between members.
                                    if (generatedMembers.Count > 0)
                                        generatedMembers.Add(TextUtilities.NewLine);

                                    // The generated name is the short interface name, an
                                    // underscore and the event name without a leading '@', so IFoo
                                    // and @Changed give "IFoo_Changed". The Implements clause
                                    // keeps the original event name.
                                    generatedMembers.Add(TextUtilities.NewLine + indent + Indentation.IndentUnit + VbKeywords.PublicKeyword + " Event " + shortInterfaceName + "_" + eventName.TrimStart('@') + " " + VbKeywords.AsKeyword + " " + eventType + " " + VbKeywords.ImplementsKeyword + " " + qualifiedEvent);
                                }
                            }
                        }
                    }

                    // Members are looked up in project types, then framework types, then the
                    // member registry; the first non-null result is used.
                    Dictionary<string, ClassMemberBlockInfo> interfaceMembers = KnownTypes.ProjectTypes.GetMembers(interfaceType, interfaceTypeArgumentCount);

                    if (interfaceMembers == null)
                        interfaceMembers = KnownTypes.FrameworkTypes.GetMembers(interfaceType, interfaceTypeArgumentCount);

                    if (interfaceMembers == null)
                        interfaceMembers = TypeMemberRegistry.GetMembers(interfaceType, interfaceTypeArgumentCount);

                    if (interfaceMembers != null)
                    {
                        foreach (var member in interfaceMembers.Values)
                        {
                            var memberName = member.Name;
                            // Uses the same filter as events: no same-named member in the current
                            // type, an inherited member found, and not declared by the interface
                            // itself.
                            if (TypeMemberRegistry.FindMembers(ConversionContext.CurrentTypeMembers, memberName).Count == 0 && InheritedMemberLookup.TryFindMember(typeName, memberName, declaredTypeParameterCount, out string memberDeclaringType))
                            {
                                string shortInterfaceName = LineUtilities.GetShortTypeName(interfaceType);

                                if (memberDeclaringType.Length > 0)
                                {
                                    if (memberDeclaringType == shortInterfaceName || memberDeclaringType == interfaceType || NamespaceHelper.IsResolvable(memberDeclaringType, interfaceType))
                                        continue;
                                }
                                else if (TypeHierarchy.InheritsFrom(typeName, declaredTypeParameterCount, interfaceType))
                                    continue;

                                string interfaceReference;

                                if (interfaceType.IndexOf('.') == -1)
                                    interfaceReference = interfaceType;
                                else if (NamespaceHelper.IsResolvable(shortInterfaceName, interfaceType))
                                    interfaceReference = shortInterfaceName;
                                else
                                    interfaceReference = interfaceType;

                                var qualifiedMember = interfaceReference + "." + memberName;
                                // The parameter text is part of the key, so overloads with
                                // different parameter lists each get a member. The same signature
                                // reached twice through the same interface reference is written
                                // once.
                                var memberKey = qualifiedMember + member.Parameters;

                                if (!addedMembers.Contains(memberKey))
                                {
                                    addedMembers.Add(memberKey);

                                    string indent = TextUtilities.GetIndent(line);

                                    if (generatedMembers.Count > 0)
                                        generatedMembers.Add(TextUtilities.NewLine);

                                    string memberKeyword;
                                    // IsFunction is checked first, so a member flagged as both
                                    // function and property is written as a Function.
                                    if (member.IsFunction)
                                        memberKeyword = VbKeywords.FunctionKeyword;
                                    else if (member.IsProperty)
                                        memberKeyword = VbKeywords.PropertyKeyword;
                                    else
                                        memberKeyword = VbKeywords.SubKeyword;

                                    string memberStart = TextUtilities.NewLine + indent + Indentation.IndentUnit;
                                    string bodyStart = memberStart + Indentation.IndentUnit;

                                    // Declaration line
                                    if (member.IsProperty)
                                    {
                                        string propertyModifier = "";

                                        // A property that cannot be read becomes WriteOnly, and
                                        // one that is readable but not writable becomes ReadOnly.
                                        // One with both accessors gets no modifier.
                                        if (!member.CanRead)
                                            propertyModifier = VbKeywords.WriteOnlyKeyword;
                                        else if (!member.CanWrite)
                                            propertyModifier = VbKeywords.ReadOnlyKeyword;

                                        // Indexers are named after the interface with "_Item" and
                                        // implement interfaceReference.Item rather than the member
                                        // name.
                                        if (member.IsIndexer)
                                            generatedMembers.Add(memberStart + VbKeywords.PublicKeyword + " " + (propertyModifier.Length > 0 ? propertyModifier + " " : "") + memberKeyword + " " + shortInterfaceName + "_Item(" + member.Parameters + ") " + VbKeywords.AsKeyword + " " + member.ReturnType + " " + VbKeywords.ImplementsKeyword + " " + interfaceReference + ".Item");
                                        else
                                            generatedMembers.Add(memberStart + VbKeywords.PublicKeyword + " " + (propertyModifier.Length > 0 ? propertyModifier + " " : "") + memberKeyword + " " + shortInterfaceName + "_" + memberName.TrimStart('@') + "(" + member.Parameters + ") " + VbKeywords.AsKeyword + " " + member.ReturnType + " " + VbKeywords.ImplementsKeyword + " " + qualifiedMember);
                                    }
                                    else if (member.IsFunction)
                                    {
                                        generatedMembers.Add(memberStart + VbKeywords.PublicKeyword + " " + memberKeyword + " " + shortInterfaceName + "_" + memberName.TrimStart('@') + "(" + member.Parameters + ") " + VbKeywords.AsKeyword + " " + member.ReturnType + " " + VbKeywords.ImplementsKeyword + " " + qualifiedMember);
                                    }
                                    else
                                    {
                                        // Subs take no As clause because they return nothing.
                                        generatedMembers.Add(memberStart + VbKeywords.PublicKeyword + " " + memberKeyword + " " + shortInterfaceName + "_" + memberName.TrimStart('@') + "(" + member.Parameters + ") " + VbKeywords.ImplementsKeyword + " " + qualifiedMember);
                                    }

                                    // Body
                                    if (member.IsFunction)
                                    {
                                        // Each generated body forwards to MyBase using
                                        // member.Arguments, so the result comes from the inherited
                                        // implementation.
                                        generatedMembers.Add(bodyStart + VbKeywords.ReturnKeyword + " " + VbKeywords.MyBaseKeyword + "." + memberName + "(" + member.Arguments + ")");
                                    }
                                    else if (member.IsProperty)
                                    {
                                        if (member.CanRead)
                                        {
                                            // Get and Set blocks are each written only for an
                                            // accessor the member has. Their statements sit one
                                            // indent unit deeper than the accessor line.
                                            generatedMembers.Add(bodyStart + TextUtilities.FormatKeyword(VbKeywords.GetKeyword));
                                            if (member.IsIndexer)
                                                generatedMembers.Add(bodyStart + Indentation.IndentUnit + VbKeywords.ReturnKeyword + " " + VbKeywords.MyBaseKeyword + ".Item(" + member.Arguments + ")");
                                            else
                                                generatedMembers.Add(bodyStart + Indentation.IndentUnit + VbKeywords.ReturnKeyword + " " + VbKeywords.MyBaseKeyword + "." + memberName);
                                            generatedMembers.Add(bodyStart + VbKeywords.EndGetKeyword);
                                        }

                                        if (member.CanWrite)
                                        {
                                            generatedMembers.Add(bodyStart + TextUtilities.FormatKeyword(VbKeywords.SetKeyword));
                                            if (member.IsIndexer)
                                                generatedMembers.Add(bodyStart + Indentation.IndentUnit + VbKeywords.MyBaseKeyword + ".Item(" + member.Arguments + ") = " + VbKeywords.ValueKeyword);
                                            else
                                                generatedMembers.Add(bodyStart + Indentation.IndentUnit + VbKeywords.MyBaseKeyword + "." + memberName + " = " + VbKeywords.ValueKeyword);
                                            generatedMembers.Add(bodyStart + VbKeywords.EndSetKeyword);
                                        }
                                    }
                                    else
                                    {
                                        generatedMembers.Add(bodyStart + VbKeywords.MyBaseKeyword + "." + memberName + "(" + member.Arguments + ")");
                                    }

                                    // The closing line reuses the chosen keyword, giving for
                                    // example "End Property".
                                    generatedMembers.Add(memberStart + "End " + memberKeyword);
                                }
                            }
                        }
                    }
                }
            }
        }

        // interfaceNames is filled by ConvertTypeDeclaration. ["IA", "IB"] produces the trailing
        // line "Implements IA, IB" at body indentation.
        if (interfaceNames.Count > 0)
        {
            string implementsList = "";

            foreach (string interfaceName in interfaceNames)
            {
                if (implementsList.Length == 0)
                    implementsList = interfaceName;
                else
                    implementsList = implementsList + ", " + interfaceName;
            }

            trailingStatements += TextUtilities.NewLine + TextUtilities.GetIndent(line) + Indentation.IndentUnit + VbKeywords.ImplementsKeyword + " " + implementsList;
        }
    }

    /// <summary>
    /// Converts a for-loop header and pushes a block entry that says how the loop is closed.
    /// </summary>
    private static void ConvertForLoop(ref string line, BlockProcessingBlocksClass blocks, StringBuilder originalLine, List<string> lines, int lineIndex)
    {
        bool isWhileLoop = false;
        string loopVariable;
        bool nextLineEndsStatement = false;
        bool nextLineOpensBlock = false;

        // Looks at the first code line after the header to learn the shape of the loop body.
        int nextLineIndex = LineUtilities.NextCodeLineIndex(lines, lineIndex + 1);
        string nextLine;
        string nextLineComment;

        if (nextLineIndex > -1)
        {
            nextLine = lines[nextLineIndex].Trim();
            // The comment is split off first, so a "{" followed by a comment still counts as
            // opening a block.
            LineUtilities.SplitComment(ref nextLine, out nextLineComment, false);

            // A lone "{" means a braced body, and a line ending in ';' means a single-statement
            // body. Either case is passed to ConvertForStatement as true.
            if (nextLine == "{")
                nextLineOpensBlock = true;
            else if (CharUtilities.EndsWith(nextLine, ';'))
                nextLineEndsStatement = true;
        }

        DeclarationConverter.ConvertForStatement(ref line, lines, lineIndex, blocks.BlockStack.Count, nextLineOpensBlock || nextLineEndsStatement, out loopVariable, out isWhileLoop, out string nextVariable);

        // When ConvertForStatement cannot express the loop as a For, it is rewritten as a While.
        // The increment is kept on the block entry rather than written into the header.
        if (isWhileLoop)
        {
            var blockEntry = new ClassStructureBasicInfo(BlockType.WhileBlock, TextUtilities.GetIndent(line), null);
            DeclarationConverter.ConvertForToWhile(ref line, originalLine, blocks.BlockStack.Count, out string loopIncrement, blocks);
            blockEntry.LoopIncrement = loopIncrement;

            blocks.BlockStack.Push(blockEntry);
        }
        else
        {
            var blockEntry = new ClassStructureBasicInfo(BlockType.ForBlock, TextUtilities.GetIndent(line), null);

            // With NextIncludesVariable on, the variable reported by ConvertForStatement is
            // preferred, with the loop variable as fallback. A loop over i without a reported
            // variable ends with "Next i".
            if (OutputOptions.NextIncludesVariable)
            {
                if (nextVariable.Length > 0)
                    blockEntry.EndStatement = VbKeywords.NextKeyword + " " + nextVariable;
                else
                    blockEntry.EndStatement = VbKeywords.NextKeyword + " " + loopVariable;
            }
            else
                blockEntry.EndStatement = VbKeywords.NextKeyword;

            blocks.BlockStack.Push(blockEntry);
        }
    }
}
