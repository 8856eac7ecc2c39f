/*
 * Turns C# source text into VB text in two passes that share the TypeContext, SymbolTable,
 * LocalScope and ConversionNotes singletons. MainPass walks a mutable list of lines and sends each
 * one through its local ConvertCodeLine. That function classifies the line and hands it to a
 * header, brace or statement converter, and the caller then writes the result, its attributes,
 * generated members and notes into a StringBuilder. A PassState carries the open-block stack and
 * per-member flags from line to line, so headers push blocks that ConvertBraceLine later closes;
 * converters may also insert later lines or mark them "ignore". FinalPass works on text that is
 * already VB, resolving placeholder tokens, bracket and literal syntax, joined lines and the
 * Imports block.
 */
using System;
using System.Collections.Generic;
using System.Text;

// Runs the main and final passes of the conversion from C# to VB.
internal static class ConversionPasses
{
	/// <summary>
	/// Placeholder call name that FinalPass searches for. A three-operand call whose first operand
	/// ends in " Is Nothing" and whose third operand begins with the tested target becomes a
	/// null-conditional access. Every occurrence still present once all lines are written is
	/// replaced by the VB If keyword.
	/// </summary>
	public const string SpecialIfOperatorMarker = "DorbevoTempSpecialIfOperator";

	/// <summary>
	/// Converts a fragment inside an ongoing conversion. Because isNested is true, MainPass skips
	/// the per-file reset of TypeContext, LocalScope and imports, and does not begin or flush notes
	/// for each line. When initialState is given, MainPass works on that same object, so blocks it
	/// opens or closes stay visible to the caller. The file name passed on is empty.
	/// </summary>
	public static string ConvertNested(string sourceCode, bool inExecutableCode = true, PassState initialState = null, bool trackIndent = false)
	{
		return MainPass(sourceCode, true, trackIndent, initialState, inExecutableCode, "");
	}

	/// <summary>
	/// Converts every line of sourceCode and returns the VB text, or an empty string once
	/// App.Cancelled turns true. Each iteration resets its per-line flags and converts the line
	/// through ConvertCodeLine. It then writes notes, attributes, the line, its trailing comment, a
	/// closing statement, type members and pending stubs, in that order. An exception on one line
	/// is reported into the output, and the loop goes on with the next line.
	/// </summary>
	public static string MainPass(string sourceCode, bool isNested, bool trackIndent, PassState initialState, bool inExecutableCode, string fileName)
	{
		// Read only to log the pass duration when tracing is on.
		int startTime = Environment.TickCount;
		// Namespaces already imported by using directives in this pass; ConvertUsingDirective
		// skips a repeated plain import.
		HashSet<string> importedNamespaces = new HashSet<string>();
		// Set by ConvertUsingDirective when a directive names the root namespace's Properties
		// namespace; handed to ConvertMyNamespaceReferences for later lines.
		bool skipPropertiesImport = false;
		// Parameter renames for the current member, filled by the member header converters and
		// emptied by ResetMemberState when the member's closing brace is met.
		Dictionary<string, string> localRenames = new Dictionary<string, string>();
		StringBuilder output = new StringBuilder();
		PassState state;
		// A nested call uses the caller's state object itself rather than a copy; otherwise a
		// fresh state starts with the given executable-code flag.
		if (isNested && initialState != null)
		{
			state = initialState;
		}
		else
		{
			state = new PassState();
			state.InExecutableCode = inExecutableCode;
		}
		// Saved states and type contexts for preprocessor branches. ConvertDirective receives them
		// together with the state by reference, so a directive may swap in a different state
		// object.
		Stack<PassState> savedStates = new Stack<PassState>();
		Stack<TypeContext> savedContexts = new Stack<TypeContext>();
		// When false, later lines rewrite get_Item to Item. Only a non-nested call reads
		// SymbolTable.HasGetItem, so nested calls always rewrite.
		bool hasGetItem = false;
		// Lines generated for the current line, such as interface stubs from ConvertClassHeader.
		// Each entry starts with its own line break, and the list is cleared at the start of every
		// line.
		List<string> pendingLines = new List<string>();
		// The list is edited while it is walked. Converters insert lines after the current one or
		// overwrite consumed lines with "ignore", and the loop re-reads lines.Count each time, so
		// inserted lines are converted too.
		List<string> lines = new List<string>(StringUtil.SplitLines(sourceCode));
		PreprocessorState preprocessor = new PreprocessorState();
		bool tracing;
		int index;
		if (!isNested)
		{
			// Each non-nested call starts a new file: the shared TypeContext is reset and given
			// the file name, and LocalScope is initialized, cleared and reset, so nothing carries
			// over from the previous file.
			TypeContext.Instance.Reset();
			TypeContext.Instance.SetFileName(fileName);
			hasGetItem = SymbolTable.Instance.HasGetItem;
			LocalScope.Initialize();
			LocalScope.Clear();
			LocalScope.Reset();
			// When the project's imports were collected earlier, each entry is run through
			// ConvertUsingDirective only to fill state.StaticUsings and state.UsingAliases. The
			// converted text and the other outputs are thrown away. Otherwise the imports are
			// collected from this file's lines.
			if (ProjectSettings.Instance.ImportsCollected)
			{
				foreach (ImportEntry entry in NamespaceImports.Entries)
				{
					string importText = entry.Text;
					bool importIsRedundant;
					string importNamespace, importExtraLine;
					LineConverter.ConvertUsingDirective(ref importText, state.StaticUsings, state.UsingAliases, out importIsRedundant, out importNamespace, out importExtraLine);
				}
			}
			else
			{
				NamespaceImports.Collect(lines);
			}
		}
		tracing = Tracing.Enabled;
		// index starts at -1 and is incremented first thing inside the try, so a continue or an
		// exception still moves on to the next line. The loop ends after the entry at lines.Count
		// - 1.
		index = -1;
		while (index < lines.Count - 1)
		{
			if (App.Cancelled)
				return "";
			if (!isNested)
				ConversionNotes.BeginLine();
			// Per-line results that ConvertCodeLine sets and the emitting code below reads.
			// ConvertCodeLine is a local function that captures these variables. Declaring them in
			// the loop body resets them for every line.
			string trailingComment = "";
			bool isUncheckedField = false;
			bool hasAttributes = false;
			string attributes = "";
			string originalAttributes = "";
			string memberAttributes = "";
			bool isExtension = false;
			string typeMembers = "";
			bool typeHeaderHandled = false;
			string closingStatement = "";
			string apiClosingStatement = "";
			bool convertedInterfaceMethod = false;
			bool convertedInterfaceProperty = false;
			bool isLocalFunction = false;
			bool isDeclaration = false;
			bool isLocalDeclaration = false;
			bool closedDoWhile = false;
			try
			{
				index++;
				// Index of the last source line consumed so far. Helpers that merge or read
				// following lines advance it by reference, while the loop itself moves on only
				// through index.
				int lastIndex = index;
				string line = lines[index].TrimEnd('\r');
				// Lines overwritten with "ignore" were already consumed by an earlier converter
				// and produce no output.
				if (line == "ignore")
					continue;
				if (!isNested)
					App.CurrentSourceLine = line;
				if (tracing)
					Tracing.LogLine(line, "MainPass", fileName, isNested);
				// The indentation is recorded for top-level passes, and for nested ones that ask
				// for it through trackIndent.
				if (!isNested | trackIndent)
					StringUtil.CurrentIndent = StringUtil.GetIndent(line);
				// Adjusts indentation when the root namespace is omitted. While the current
				// namespace is exactly the root, one indent unit is removed, because
				// ConvertNamespace drops the root namespace line; with a four-space unit, "
				// class A" becomes "class A". Outside it, once OpenGlobalNamespace has opened a
				// global namespace, every non-empty line except a namespace statement gains one
				// unit.
				if (!App.IsSnippet && Options.Conversion.OmitRootNamespace && ProjectSettings.Instance.RootNamespace.Length > 0)
				{
					if (state.InRootNamespace)
					{
						if (TypeContext.Instance.CurrentNamespace == ProjectSettings.Instance.RootNamespace && TextUtil.StartsWith(line, Formatting.IndentUnit))
							line = line.Substring(Formatting.IndentUnit.Length);
					}
					else if (line.Length > 0 && state.GlobalNamespaceOpened && !StringUtil.StartsWith(line, 0, "namespace ", true, true, true))
					{
						line = Formatting.IndentUnit + line;
					}
				}
				pendingLines.Clear();
				// Lines starting with the comment prefix skip all conversion and are written out
				// below as they stand.
				if (!StringUtil.StartsWith(line, 0, App.CommentPrefix, true, true, true))
				{
					// A line whose first non-blank character is '#' is a directive; the IndexOf
					// test is only a quick filter before StartsWith.
					if (line.IndexOf('#') > -1 && StringUtil.StartsWith(line, 0, '#', true))
					{
						preprocessor.ProcessDirective(line);
						if (state.InExecutableCode)
						{
							if (StringUtil.StartsWith(line, 0, "#Region", true, true, true) || StringUtil.StartsWith(line, 0, "#End Region", true, true, true))
								line = LineUtil.CommentOut(line);
						}
						Formatting.ConvertDirective(line.TrimStart(), lines, index, savedStates, ref state, savedContexts);
					}
					else if (line.Trim().Length != 0)
					{
						// fixed statements have no VB form. A FixedBlock is pushed so
						// ConvertBraceLine can match its braces, a note is added, and the header
						// line is commented out. Whitespace is removed before the test, so "fixed
						// (" and "fixed(" both match.
						if (line.IndexOf('(') > -1 && TextUtil.StartsWith(TextUtil.RemoveWhitespace(line), "fixed("))
						{
							state.InExecutableCode = true;
							state.Blocks.Push(new Block(BlockKind.FixedBlock, StringUtil.GetIndent(line), null));
							ConversionNotes.Add(NoteKind.FixedBlock);
							line = LineUtil.CommentOut(line);
						}
						else if (StringUtil.StartsWith(line, 0, "extern alias", true, true, true))
						{
							// extern alias only records a note; the line is written out unchanged.
							ConversionNotes.Add(NoteKind.ExternAlias);
						}
						else if (ConvertCodeLine())
						{
							continue;
						}
					}
				}
				// Emits a pending private parameterless constructor just before this line, at the
				// type's indent plus one unit, with a line break after it when the next source
				// line has text. On the line that handled a type header the request is held back,
				// so the constructor lands after that header. Modules are skipped.
				// ClearPrivateConstructor then clears the request so it is written once.
				if (!typeHeaderHandled && !TypeContext.Instance.SuppressPrivateConstructor)
				{
					if (TypeContext.Instance.NeedsPrivateConstructor && !TypeContext.Instance.IsModule)
					{
						string constructorIndent = TypeContext.Instance.PrivateConstructorIndent + Formatting.IndentUnit;
						output.Append("\r\n\r\n" + constructorIndent + VBKeywords.Private + " " + VBKeywords.Sub + " " + VBKeywords.New + "()\r\n" + constructorIndent + VBKeywords.EndSub);
						if (index + 1 < lines.Count && lines[index + 1].Trim().Length > 0)
							output.Append("\r\n");
					}
					TypeContext.Instance.ClearPrivateConstructor();
				}
				// Notes gathered while converting the line are flushed before the line itself, so
				// they appear above it.
				if (!isNested)
					ConversionNotes.Flush(output);
				// Attributes go on their own lines above the declaration, one per entry from
				// AttributeUtil.Split, each ending in " _" unless implicit line continuation is
				// on. A commented-out local function instead gets its unconverted C# attributes,
				// commented out as well.
				if (hasAttributes)
				{
					if (isLocalFunction)
					{
						output.Append("\r\n" + LineUtil.CommentOut(StringUtil.GetIndent(App.CurrentLine) + originalAttributes));
					}
					else
					{
						foreach (string attribute in AttributeUtil.Split(attributes))
						{
							if (Options.Formatting.UseImplicitLineContinuation)
								output.Append("\r\n" + StringUtil.GetIndent(line) + attribute);
							else
								output.Append("\r\n" + StringUtil.GetIndent(line) + attribute + " _");
						}
					}
				}
				// Extension methods get the Extension attribute on a separate line, continued with
				// " _" onto the declaration.
				if (isExtension)
					output.Append("\r\n" + StringUtil.GetIndent(line) + "<System.Runtime.CompilerServices.Extension> _");
				// XmlCommentConverter.TryAppend gets the first chance to write the line. Otherwise
				// the line is added, preceded by a line break unless it is the first text, so the
				// output does not begin with an empty line.
				if (!XmlCommentConverter.TryAppend(ref line, output, state))
				{
					if (output.Length == 0)
						output.Append(line);
					else
						output.Append("\r\n" + line);
				}
				// The comment split off by ConvertCodeLine is re-attached after the converted
				// code.
				if (trailingComment.Length > 0)
					output.Append(" " + App.CommentPrefix + trailingComment);
				// At most one closing statement is written; the one from an extern declaration
				// takes precedence over the one from a partial method.
				if (apiClosingStatement.Length > 0)
					output.Append(apiClosingStatement);
				else if (closingStatement.Length > 0)
					output.Append(closingStatement);
				// After "} while (...)" was converted into the loop's closing line, the
				// DoWhileBlock still on the stack is closed here. BlockCloser.Close gets false,
				// where a plain closing brace passes true. RemoveLocalsAbove then gets the new
				// block count plus one, as in ConvertBraceLine.
				if (closedDoWhile && state.Blocks.Count > 0)
				{
					bool closedClass, closedStruct, closedMember, closedInterface, closedNamespace, closedCustomEvent;
					BlockCloser.Close(state, lines, index, false, out closedClass, out closedStruct, out closedMember, out closedInterface, out closedNamespace, out closedCustomEvent);
					SymbolTable.Instance.RemoveLocalsAbove(state.Blocks.Count + 1);
				}
				// Inherits and Implements lines built by a type header follow the header line. If
				// the next source line starts with an opening brace and the one after it has text,
				// an extra line break separates them from the first member.
				if (typeMembers.Length > 0)
				{
					bool followedByCode = false;
					if (index + 2 < lines.Count && StringUtil.StartsWith(lines[index + 1], 0, '{', true) && lines[index + 2].Trim().Length > 0)
						followedByCode = true;
					if (followedByCode)
						output.Append(typeMembers + "\r\n");
					else
						output.Append(typeMembers);
				}
				// Generated stub lines are written after everything else for the line, followed by
				// one more line break.
				if (pendingLines.Count > 0)
				{
					foreach (string pendingLine in pendingLines)
					{
						output.Append(pendingLine);
					}
					output.Append("\r\n");
					pendingLines.Clear();
				}

				// Returns true when nothing more is to be written for the line.
				bool ConvertCodeLine()
				{
					// The trailing comment is split off first, so no later rewrite touches comment
					// text; it is re-attached after emission.
					LineUtil.SplitComment(ref line, out trailingComment);
					LocalScope.BeginStatement();
					// Following physical lines of the same statement may be merged into this one,
					// which advances lastIndex.
					if (Options.Formatting.MergeMultilineStatements)
						Options.Formatting.MergeStatementLines(line, lines, index, ref lastIndex);
					// Using aliases and static-using names are applied before conversion; only the
					// static-using replacements are reversed by RestoreAliases at the end.
					SymbolTable.Instance.ApplyAliases(ref line, state.UsingAliases);
					SymbolTable.Instance.ApplyAliases(ref line, state.StaticUsings);
					StatementConverter.ConvertStringLiterals(ref line, lines, index, ref trailingComment);
					LineConverter.ConvertCasts(ref line);
					XmlCommentConverter.Convert(ref line, lines, index, ref lastIndex, state, output);
					bool hasTerminator;
					LineKind kind;
					bool isDiscard, opensIfBlock, isUnchecked;
					bool hasEmbeddedStatement;
					ControlStatements.NormalizeBraces(ref line, out hasEmbeddedStatement);
					bool handledAsBrace, skipBraceLine;
					// A line starting with '[' begins with attributes. ExtractAttributes moves
					// them into attributes and memberAttributes for emission above the
					// declaration. When nothing else is left on the line, false is returned, so
					// the caller writes the leftover text; ExtractAttributes may have set that
					// text to the attributes themselves.
					if (line.IndexOf('[') > -1 && StringUtil.StartsWith(line, 0, '[', true))
					{
						bool attributesOnly;
						ExtractAttributes(ref line, lines, index, out hasAttributes, out attributes, out memberAttributes, out attributesOnly, out originalAttributes);
						if (attributesOnly)
							return false;
					}
					// App.CurrentLine keeps the line as it was before the main rewrites; several
					// branches later use it to comment out the unconverted text.
					if (!isNested)
						App.CurrentLine = line;
					StatementConverter.ConvertInterpolatedStrings(ref line);
					// ConvertBraceLine deals with braces and with block keywords such as try,
					// else, get or do. skipLine means it wrote or dropped everything, and handled
					// means the rewritten line is written with no further conversion.
					ConvertBraceLine(ref line, state, out handledAsBrace, out skipBraceLine, isNested, output, lines, index, ref lastIndex, ref trailingComment, ref closedDoWhile, localRenames, preprocessor);
					if (skipBraceLine)
						return true;
					if (handledAsBrace)
						return false;

					// Inside an enum, members go to ConvertEnumMember, which may write them
					// itself; otherwise the line continues down the general path.
					if (state.InEnum)
					{
						bool enumMemberHandled;
						LineConverter.ConvertEnumMember(line, output, ref trailingComment, hasAttributes, attributes, out enumMemberHandled);
						if (enumMemberHandled)
							return true;
					}
					else if (state.InInterface)
					{
						line = line.TrimEnd(';', ' ');
						if (line.Length == 0)
							return false;
						LineKind memberKind = LineClassifier.Classify(line, BlockScanner.HasBody(line, lines, index), "");
						if (memberKind == LineKind.FieldDeclaration)
						{
							line = LineUtil.CommentOut(line);
							ConversionNotes.Add(NoteKind.NoEquivalentToInterfaceFields);
							return false;
						}
						if (memberKind == LineKind.MethodHeader)
						{
							BlockScanner.CommentOutBlock(ref line, lines, index);
							if (StringUtil.IndexOfWord(line, CSharpKeywords.Static, 0, true) > -1)
							{
								ConversionNotes.Add(NoteKind.NoEquivalentToInterfaceStaticMethods);
								return false;
							}
							if (StringUtil.IndexOfWord(line, CSharpKeywords.Private, 0, true) > -1)
							{
								ConversionNotes.Add(NoteKind.NoEquivalentToInterfacePrivateMethods);
								return false;
							}
							ConversionNotes.Add(NoteKind.NoEquivalentToInterfaceDefaultMethods);
							return false;
						}
						if (LineClassifier.IsUnconvertible(line))
						{
							line = LineUtil.CommentOut(line);
							return false;
						}
						if (memberKind == LineKind.EventDeclaration)
						{
							LineConverter.ConvertEventDeclaration(ref line, state, true, false);
							SymbolTable.Instance.RestoreAliases(ref line, state.StaticUsings);
							DynamicConverter.Convert(ref line);
							return false;
						}
						if (LineClassifier.IsUnsupportedMember(line))
						{
							ConversionNotes.Add(NoteKind.UnsupportedMember);
							line = LineUtil.CommentOut(line);
							return false;
						}
						TypeContext.Instance.BeginMember(StringUtil.GetPrecedingLines(lines, index));
						BlockKind interfaceBlockKind;
						string interfaceMemberType;
						bool interfaceIsConstructor;
						string interfaceMemberName, interfaceInitializer;
						ReturnTypeDetails interfaceReturnDetails;
						LineConverter.ConvertMemberHeader(ref line, lines, index, output, out interfaceBlockKind, "", false, memberKind == LineKind.AutomaticProperty, true, out interfaceMemberType, memberAttributes, null, "", 0, out interfaceIsConstructor, false, null, out interfaceMemberName, out isExtension, false, null, out interfaceInitializer, out interfaceReturnDetails);
						TypeContext.Instance.EndMember();
						// memberAttributes belongs to this header only and is cleared so a later
						// member does not pick it up.
						memberAttributes = "";
						if (memberKind == LineKind.AutomaticProperty)
							convertedInterfaceProperty = true;
						else
							convertedInterfaceMethod = true;
					}

					// Converted interface members already lost their semicolons. For other lines
					// the trailing ';' is removed and remembered in hasTerminator, which the while
					// branch uses to spot a loop with an empty body. A line that was only ';'
					// returns at once and is written as blank text.
					if (convertedInterfaceMethod | convertedInterfaceProperty)
					{
						hasTerminator = false;
					}
					else
					{
						hasTerminator = TextUtil.EndsWith(line, ';');
						if (hasTerminator)
							line = line.TrimEnd(';', ' ');
						if (line.Trim().Length == 0)
							return false;
					}
					// Inside executable code every line is treated as a statement (LineKind.Other)
					// without classification; only outside it is the line classified as a
					// declaration.
					if (state.InExecutableCode)
					{
						kind = LineKind.Other;
					}
					else if (convertedInterfaceMethod)
					{
						kind = LineKind.MethodHeader;
					}
					else if (convertedInterfaceProperty)
					{
						kind = LineKind.AutomaticProperty;
					}
					else
					{
						bool hasBody = BlockScanner.HasBody(line, lines, index);
						kind = LineClassifier.Classify(line, hasBody, TypeContext.Instance.GetCurrentTypeName());
						// Each declaration converter reports whether it commented the line out;
						// false is then returned so the commented text is written as is. Type,
						// delegate and enum headers first call OpenGlobalNamespace, so a
						// declaration outside any namespace is wrapped when the root namespace is
						// omitted.
						switch (kind)
						{
							case LineKind.PartialMethodDefinition:
								bool partialCommentedOut;
								ConvertPartialMethod(ref line, lines, index, output, ref memberAttributes, out isExtension, out closingStatement, out partialCommentedOut);
								if (partialCommentedOut)
									return false;
								break;
							case LineKind.AbstractMethodHeader:
								bool abstractCommentedOut;
								ConvertAbstractMethod(ref line, state, lines, index, output, ref memberAttributes, out isExtension, out abstractCommentedOut);
								if (abstractCommentedOut)
									return false;
								break;
							case LineKind.AutomaticProperty:
								bool propertyExpanded, propertyCommentedOut;
								ConvertAutoProperty(ref line, state, output, lines, index, hasAttributes, attributes, ref memberAttributes, out isExtension, out propertyExpanded, out propertyCommentedOut);
								if (propertyCommentedOut)
									return false;
								// An expanded auto-property has already been written in full,
								// backing field included, so its notes are flushed and the caller
								// writes nothing more.
								if (propertyExpanded)
								{
									ConversionNotes.Flush(output);
									return true;
								}
								break;
							case LineKind.APIDeclaration:
								bool apiCommentedOut;
								ConvertApiDeclaration(ref line, lines, index, output, state, originalAttributes, ref hasAttributes, ref attributes, ref memberAttributes, out isExtension, out apiClosingStatement, out apiCommentedOut);
								if (apiCommentedOut)
									return false;
								break;
							case LineKind.DelegateDeclaration:
								OpenGlobalNamespace(ref line, state, output);
								bool delegateCommentedOut;
								ConvertDelegate(ref line, state, lines, index, output, ref memberAttributes, out isExtension, out delegateCommentedOut);
								if (delegateCommentedOut)
									return false;
								break;
							case LineKind.MethodHeader:
								bool skipMethodLine, methodCommentedOut;
								ConvertMethodHeader(ref line, state, hasBody, output, lines, index, out isExtension, ref hasAttributes, ref attributes, ref memberAttributes, out skipMethodLine, out methodCommentedOut, localRenames);
								if (skipMethodLine)
									return true;
								if (methodCommentedOut)
									return false;
								break;
							case LineKind.ClassHeader:
								OpenGlobalNamespace(ref line, state, output);
								bool classCommentedOut;
								ConvertClassHeader(ref line, state, lines, index, ref typeMembers, pendingLines, ref hasAttributes, ref attributes, ref typeHeaderHandled, out classCommentedOut);
								if (classCommentedOut)
									return false;
								break;
							case LineKind.StructureHeader:
								OpenGlobalNamespace(ref line, state, output);
								bool structCommentedOut;
								ConvertStructHeader(ref line, state, lines, index, ref typeMembers, out structCommentedOut);
								if (structCommentedOut)
									return false;
								break;
							case LineKind.InterfaceHeader:
								OpenGlobalNamespace(ref line, state, output);
								bool interfaceCommentedOut;
								ConvertInterfaceHeader(ref line, state, lines, index, ref typeMembers, out interfaceCommentedOut);
								if (interfaceCommentedOut)
									return false;
								break;
							case LineKind.RecordHeader:
								// Records are not converted: a note is added and the record, with
								// its body when it has one, is commented out.
								ConversionNotes.Add(NoteKind.RecordsNotConverted);
								if (hasBody)
								{
									BlockScanner.CommentOutBlock(ref line, lines, index);
									return false;
								}
								line = LineUtil.CommentOut(line);
								return false;
							case LineKind.EnumHeader:
								OpenGlobalNamespace(ref line, state, output);
								// An enum header sets InEnum, so the following lines go to
								// ConvertEnumMember, and pushes an EnumBlock for its braces.
								state.DeclarationStarted = true;
								state.InEnum = true;
								LineConverter.ConvertEnumHeader(ref line);
								state.Blocks.Push(new Block(BlockKind.EnumBlock, StringUtil.GetIndent(line), null));
								break;
							case LineKind.EventDeclaration:
								if (LineClassifier.IsUnconvertible(line))
								{
									line = LineUtil.CommentOut(line);
									return false;
								}
								LineConverter.ConvertEventDeclaration(ref line, state, false, false);
								WarnIfLambda(line);
								isDeclaration = true;
								// An event carrying a NonSerialized attribute gets a note, and its
								// unconverted attributes are written commented out. The attributes
								// are then cleared so the caller does not emit them again.
								if (hasAttributes && attributes.Contains("NonSerialized"))
								{
									ConversionNotes.AppendNote(output, NoteKind.NonSerializedAttributeOnEvents);
									output.Append("\r\n" + LineUtil.CommentOut(StringUtil.GetIndent(line) + originalAttributes));
									hasAttributes = false;
									attributes = "";
								}
								break;
							case LineKind.ExplicitEventHeader:
								if (LineClassifier.IsUnconvertible(line))
								{
									BlockScanner.CommentOutBlock(ref line, lines, index);
									return false;
								}
								// An event with explicit add and remove accessors opens executable
								// code, so the label and switch counters restart for this member.
								state.InExecutableCode = true;
								state.LabelCounter = 0;
								state.SwitchCounter = 0;
								LineConverter.ConvertEventDeclaration(ref line, state, false, true);
								state.Blocks.Push(new Block(BlockKind.ExplicitEventBlock, StringUtil.GetIndent(line), null));
								break;
							case LineKind.FieldDeclaration:
								if (LineClassifier.IsUnconvertible(line))
								{
									line = LineUtil.CommentOut(line);
									return false;
								}
								// A field containing the word fixed and ending in ']' is a
								// fixed-size buffer; only a note is added, and conversion of the
								// line stops here.
								if (StringUtil.IndexOfWord(line, "fixed", 0, true) > -1 && TextUtil.EndsWith(line.TrimEnd(';', ' '), ']'))
								{
									ConversionNotes.Add(NoteKind.FixedSizeBuffers);
									return false;
								}
								StatementConverter.ConvertUncheckedExpressions(ref line, out isUncheckedField);
								LineConverter.ConvertFieldDeclaration(ref line, false);
								isDeclaration = true;
								break;
							case LineKind.UsingDirective:
								bool skipUsingLine;
								// Using directives and namespace statements end conversion for the
								// line; their converters decide whether it is skipped.
								ConvertUsingDirective(ref line, state, output, importedNamespaces, ref skipPropertiesImport, out skipUsingLine);
								return skipUsingLine;
							case LineKind.NamespaceStatement:
								bool skipNamespaceLine;
								ConvertNamespace(ref line, state, lines, index, output, out skipNamespaceLine);
								return skipNamespaceLine;
						}
					}

					// From here the steps apply by kind: Other covers statements, while
					// declarations get only the rewrites listed for their kind.
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration)
						LineConverter.ConvertMyNamespaceReferences(ref line, state, skipPropertiesImport);
					if (kind == LineKind.Other)
					{
						StatementConverter.ConvertThrowExpressions(ref line);
						LineClassifier.ConvertPatternMatching(ref line);
					}
					isDiscard = false;
					// Local declarations are recognized only among statements; when isDiscard is
					// set, the line goes to ConvertDiscard instead of ConvertLocalDeclaration.
					isLocalDeclaration = kind == LineKind.Other && LineUtil.IsLocalDeclaration(line, out isDiscard);
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration || kind == LineKind.AutomaticProperty)
					{
						StatementConverter.ConvertLambdas(ref line);
						LineConverter.ConvertInitializers(ref line, isLocalDeclaration, state);
						StatementConverter.ConvertAnonymousTypes(ref line);
						if (App.IsSnippet)
							SnippetAnalyzer.Analyze(line);
					}
					if (kind == LineKind.Other)
					{
						// Any statement line puts the state into executable code.
						state.InExecutableCode = true;
						StatementConverter.ConvertUncheckedExpressions(ref line, out isUncheckedField);
						bool opensNestedIf;
						int equalsIndex;
						if (isLocalDeclaration)
						{
							if (isDiscard)
								LineConverter.ConvertDiscard(ref line);
							else
								LineConverter.ConvertLocalDeclaration(ref line, state, lines, ref lastIndex, localRenames);
						}
						else if (ControlStatements.IsIfStatement(line))
						{
							// An if header such as "if (x > 0)" becomes "If x > 0 Then". Both
							// spacing forms of the keyword are replaced, the last ')' is removed,
							// Then is appended, and an IfBlock is pushed for its braces.
							ControlStatements.EnsureBraces(lines, index);
							line = StringUtil.ReplaceToken(line, CSharpKeywords.If + " (", VBKeywords.If + " ", false, false, true);
							line = StringUtil.ReplaceToken(line, CSharpKeywords.If + "(", VBKeywords.If + " ", false, false, true);
							line = StringUtil.RemoveLast(line, ')');
							line = line + " " + VBKeywords.Then;
							PushConditionalBlock(state, BlockKind.IfBlock, "#Else", lines, index, line, preprocessor);
						}
						else if (ControlStatements.IsElseIfStatement(line))
						{
							line = StringUtil.ReplaceToken(line, CSharpKeywords.ElseIf + " (", VBKeywords.ElseIf + " ", false, false, true);
							line = StringUtil.ReplaceToken(line, CSharpKeywords.ElseIf + "(", VBKeywords.ElseIf + " ", false, false, true);
							line = StringUtil.RemoveLast(line, ')');
							line = line + " " + VBKeywords.Then;
							PushConditionalBlock(state, BlockKind.ElseIfBlock, "#If ", lines, index, line, preprocessor);
						}
						else if (ControlStatements.IsForStatement(line))
						{
							ControlStatements.EnsureBraces(lines, index);
							ConvertForStatement(ref line, state, output, lines, index);
						}
						else
						{
							bool isAwaitForEach;
							if (LineClassifier.IsForEach(line, out isAwaitForEach))
							{
								// For "await foreach", await is taken out before ConvertForEach
								// and put back after the indentation of the converted line, with a
								// note. The ForEachBlock keeps the loop variable and the
								// collection.
								if (isAwaitForEach)
								{
									line = StringUtil.ReplaceWord(line, "await ", "", false, true);
									ConversionNotes.Add(NoteKind.NoEquivalentToAwaitForEach);
								}
								ControlStatements.EnsureBraces(lines, index);
								string loopVariable, loopCollection;
								LineConverter.ConvertForEach(ref line, state.Blocks.Count, out loopVariable, out loopCollection);
								Block forEachBlock = new Block(BlockKind.ForEachBlock, StringUtil.GetIndent(line), null);
								forEachBlock.SetForEachParts(loopCollection, loopVariable);
								state.Blocks.Push(forEachBlock);
								if (isAwaitForEach)
									line = StringUtil.GetIndent(line) + "await " + line.TrimStart();
							}
							else
							{
								bool isWhile, isDoWhileEnd;
								if (ControlStatements.IsWhileStatement(line, out isWhile, out isDoWhileEnd))
								{
									if (isWhile)
									{
										// A while header that ended in ';' has an empty body, as
										// in "while (Step());". A line holding only ';', indented
										// one unit deeper, is inserted after it so the loop gets a
										// body, and the terminator flag is cleared.
										if (hasTerminator)
										{
											lines.Insert(index + 1, StringUtil.GetIndent(line) + Formatting.IndentUnit + ";");
											hasTerminator = false;
										}
										ControlStatements.EnsureBraces(lines, index);
										string whileKeyword = VBKeywords.While + " ";
										line = StringUtil.ReplaceToken(line, CSharpKeywords.While + " (", whileKeyword, false, false, true);
										line = StringUtil.ReplaceToken(line, CSharpKeywords.While + "(", whileKeyword, false, false, true);
										line = StringUtil.RemoveLast(line, ')');
										Block whileBlock = new Block(BlockKind.WhileBlock, StringUtil.GetIndent(line), null);
										state.Blocks.Push(whileBlock);
									}
									else if (isDoWhileEnd && state.Blocks.Count > 0)
									{
										Block doBlock = state.Blocks.Peek();
										if (doBlock.Kind == BlockKind.DoWhileBlock)
										{
											closedDoWhile = true;
											SyntaxConverter.ConvertDoWhileEnd(ref line, TextUtil.StartsWith(TextUtil.RemoveWhitespace(line.TrimStart()), "}while"), doBlock.Text, output);
										}
									}
								}
								else if (StringUtil.StartsWith(line, 0, VBKeywords.Return, true, false, true))
								{
									// When the current member has a ReturnConverter, the returned
									// expression, minus any ';', is offered to AdjustReturnValue;
									// the line is rebuilt only if it reports a change.
									if (state.ReturnConverter != null)
									{
										int returnIndex = TextUtil.IndexOf(line, VBKeywords.Return);
										if (returnIndex > -1)
										{
											string returnValue = line.Substring(returnIndex + VBKeywords.Return.Length).TrimStart().TrimEnd(';', ' ');
											if (state.ReturnConverter.AdjustReturnValue(ref returnValue))
												line = StringUtil.GetIndent(line) + VBKeywords.Return + " " + returnValue;
										}
									}
								}
								else if (StringUtil.StartsWith(line, 0, CSharpKeywords.Catch, true, false, true))
								{
									LineConverter.ConvertCatch(ref line, state, lines, index);
									state.Blocks.Push(new Block(BlockKind.CatchBlock, StringUtil.GetIndent(line), null));
								}
								else if (StringUtil.StartsWith(line, 0, CSharpKeywords.Throw, true, false, true))
								{
									line = StringUtil.ReplaceToken(line, CSharpKeywords.Throw, VBKeywords.Throw, false, false, true);
								}
								else if (StringUtil.StartsWith(line, 0, CSharpKeywords.Case, true, false, true))
								{
									bool skipCaseLine;
									// ConvertCaseStatement folds following case labels into this
									// line; when it asks to skip, nothing is written for it.
									ConvertCaseStatement(ref line, state, lines, index, out skipCaseLine);
									if (skipCaseLine)
										return true;
								}
								else if (StringUtil.StartsWith(line, 0, CSharpKeywords.Switch, true, false, true))
								{
									// A switch over several values, such as "switch (a, b)",
									// splits into more than one top-level part. That switch and
									// its body are commented out with a note, using the text kept
									// in App.CurrentLine.
									int switchParenthesis = line.IndexOf('(');
									if (StringUtil.SplitTopLevel(BracketUtil.GetBracketContents(line, switchParenthesis), ',', false).Length > 1)
									{
										ConversionNotes.Add(NoteKind.SwitchOnTuplePattern);
										line = LineUtil.CommentOut(App.CurrentLine);
										BlockScanner.CommentOutBody(lines, index);
										return false;
									}
									// Otherwise a SwitchBlock is pushed, and AnalyzeSwitch may
									// update SwitchCounter by reference.
									SyntaxConverter.ConvertSwitch(ref line);
									state.Blocks.Push(new Block(BlockKind.SwitchBlock, StringUtil.GetIndent(line), null));
									StatementConverter.AnalyzeSwitch(lines, index, ref state.SwitchCounter);
								}
								else if (TextUtil.RemoveWhitespace(line) == CSharpKeywords.Default + ":")
								{
									// PrepareDefaultCase may edit the lines around "default:". If
									// the default case is reported merged, index is lowered by
									// one, so the loop's index++ revisits the same position on the
									// next iteration, and nothing is written now.
									SyntaxConverter.PrepareDefaultCase(lines, index);
									if (SyntaxConverter.IsDefaultCaseMerged(lines, index))
									{
										index--;
										return true;
									}
									// Otherwise "default:" becomes Case Else without the colon,
									// and RemoveLocalsAbove is called with the current depth, as
									// ConvertCaseStatement does for a case label.
									line = StringUtil.ReplaceToken(line, CSharpKeywords.Default, VBKeywords.CaseElse, false, false, true);
									line = line.TrimEnd(':');
									SymbolTable.Instance.RemoveLocalsAbove(state.Blocks.Count);
								}
								else if (StringUtil.StartsWith(line, 0, "yield", true, false, true))
								{
									line = StringUtil.ReplaceWord(line, "yield Return", VBKeywords.Yield, false, true);
									line = StringUtil.ReplaceWord(line, "yield break", VBKeywords.Return, false, true);
								}
								else if (StringUtil.StartsWith(line, 0, "lock", true, false, true))
								{
									ControlStatements.EnsureBraces(lines, index);
									LineConverter.ConvertLock(ref line);
									state.Blocks.Push(new Block(BlockKind.LockBlock, StringUtil.GetIndent(line), null));
								}
								else
								{
									// A using statement or declaration is handled entirely by
									// ConvertUsingDeclaration and ConvertUsingStatement, which
									// decide whether the line is written.
									if (StringUtil.StartsWith(line, 0, CSharpKeywords.Using, true, false, true))
									{
										StatementConverter.ConvertUsingDeclaration(ref line, lines, index);
										bool skipUsingStatement;
										ConvertUsingStatement(ref line, state, lines, index, output, out skipUsingStatement);
										return skipUsingStatement;
									}
									// A local function with a body is commented out whole with a
									// note; isLocalFunction makes the caller comment out its
									// attributes too.
									if (BlockScanner.HasBody(line, lines, index) && LineClassifier.IsLocalFunction(line, ""))
									{
										ConversionNotes.Add(NoteKind.LocalFunction);
										BlockScanner.CommentOutBlock(ref line, lines, index);
										isLocalFunction = true;
										return false;
									}
								}
							}
						}
						// An empty statement stops here and is written as it stands.
						if (LineClassifier.IsEmptyStatement(line))
							return false;
						SyntaxConverter.ConvertEmbeddedIf(ref line, lines, index, output, out opensNestedIf);
						if (opensNestedIf)
							NestImplicitIfBlock(state, lines, index, line, preprocessor);
						// A call written as AddHandler(, RemoveHandler( or RaiseEvent( is
						// qualified with MyBase, and Stop( with Me, because these names are VB
						// statements and would otherwise be read as such.
						line = StringUtil.ReplaceWord(line, VBKeywords.AddHandler + "(", VBKeywords.MyBase + "." + VBKeywords.AddHandler + "(", true, true);
						line = StringUtil.ReplaceWord(line, VBKeywords.RemoveHandler + "(", VBKeywords.MyBase + "." + VBKeywords.RemoveHandler + "(", true, true);
						line = StringUtil.ReplaceWord(line, VBKeywords.RaiseEvent + "(", VBKeywords.MyBase + "." + VBKeywords.RaiseEvent + "(", true, true);
						line = StringUtil.ReplaceWord(line, "Stop(", VBKeywords.Me + ".Stop(", true, true);
						if (!hasGetItem)
							line = StringUtil.ReplaceToken(line, "get_Item", "Item", true, false, true);
						SyntaxConverter.ConvertTernary(ref line);
						LineConverter.ConvertCompoundStatements(ref line);
						// Assigning to an event field becomes a subscription: a '+' is inserted
						// before the first '=', so "Changed = handler" turns into "Changed +=
						// handler". Only a plain identifier on the left qualifies.
						equalsIndex = line.IndexOf('=');
						if (equalsIndex > -1)
						{
							string assignmentTarget = line.Substring(0, equalsIndex).Trim();
							if (IdentifierUtil.IsIdentifier(assignmentTarget) && SymbolTable.Instance.IsEventField(assignmentTarget))
								line = line.Insert(equalsIndex, "+");
						}
						// AddHandler and RemoveHandler statements get their VB form; inside
						// InitializeComponent, ConvertAddHandler may drop the line.
						if (StatementMatcher.IsStatement(line, StatementKind.AddHandlerStatement, state.InInitializeComponent, output))
						{
							bool skipHandlerLine;
							ConvertAddHandler(ref line, state, output, out skipHandlerLine);
							if (skipHandlerLine)
								return true;
						}
						else if (StatementMatcher.IsStatement(line, StatementKind.RemoveHandlerStatement, false, output))
						{
							ConvertRemoveHandler(ref line);
						}
						WarnIfLambda(line);
						QualifyDialogResult(ref line);
						StatementConverter.ConvertCollectionInitializers(ref line, kind);
					}
					// Type references are converted here and restored by RestoreTypeReferences
					// after the later rewrites, for the same set of kinds.
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration || kind == LineKind.AbstractMethodHeader || kind == LineKind.MethodHeader || kind == LineKind.DelegateDeclaration)
						NamespaceImports.ConvertTypeReferences(ref line, isDeclaration | isLocalDeclaration);
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration || kind == LineKind.AutomaticProperty)
					{
						LineClassifier.CheckUnsupportedSyntax(line);
						LineConverter.ConvertExpressions(ref line);
						StatementConverter.ConvertArrayCreation(ref line);
					}
					if (kind == LineKind.Other)
						ExpressionRewriter.Rewrite(ref line);
					LineConverter.ConvertNamespaceReferences(ref line, state.NamespaceName);
					if (StringUtil.IndexOfText(line, "Assembly.GetManifestResourceNames", 0, false, true) > -1)
						ConversionNotes.Add(NoteKind.DifferentFormatsForEmbeddedResourceNames);
					if (StringUtil.IndexOfWord(line, "stackalloc", 0, true) > -1)
						ConversionNotes.Add(NoteKind.StackAlloc);
					if (kind == LineKind.Other)
						FrameworkTypes.Instance.ConvertMemberAccess(ref line, isDeclaration | isLocalDeclaration, state, lines, index);
					if (kind == LineKind.Other || kind == LineKind.EventDeclaration)
					{
						// ConvertMemberReferences can turn the whole line into "ignore". The line
						// is then dropped, and an IfBlock on top of the stack is popped.
						SymbolTable.Instance.ConvertMemberReferences(ref line, kind, state, lines, index);
						if (line == "ignore")
						{
							if (state.Blocks.Count > 0 && state.Blocks.Peek().Kind == BlockKind.IfBlock)
								state.Blocks.Pop();
							return true;
						}
					}
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration)
					{
						LineConverter.ConvertTypeOf(ref line);
						// GetType( calls become Me.GetType(, so they are not read as the VB
						// GetType operator.
						line = StringUtil.ReplaceWord(line, "GetType(", "Me.GetType(", true, true);
						LineConverter.ConvertObjectCreation(ref line, output, lines, index, state);
						LineConverter.ConvertIsOperators(ref line);
						string currentTypeName = TypeContext.Instance.GetCurrentTypeName();
						if (TextUtil.IndexOf(line, "==") > -1 || TextUtil.IndexOf(line, "!=") > -1)
							LineConverter.ConvertEqualityOperators(ref line, currentTypeName);
						SyntaxConverter.ConvertNullCoalescing(ref line);
						SyntaxConverter.ConvertAssignments(ref line, lines, index, false);
						FrameworkTypes.Instance.ConvertMethodCalls(ref line, isDeclaration | isLocalDeclaration, currentTypeName, output, lines, index, state);
						FrameworkTypes.Instance.ConvertPropertyAccess(ref line, currentTypeName, isDeclaration | isLocalDeclaration, state);
						LineConverter.ConvertThisReferences(ref line, state, currentTypeName);
						LineConverter.ConvertBaseReferences(ref line, state, currentTypeName);
					}
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration)
					{
						bool opensConditionalIf;
						LineConverter.ConvertConditionalStatements(ref line, output, lines, index, state, out opensConditionalIf);
						if (opensConditionalIf)
							NestImplicitIfBlock(state, lines, index, line, preprocessor);
					}
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration || kind == LineKind.MethodHeader)
						SymbolTable.Instance.ConvertMethodReferences(ref line, isDeclaration | isLocalDeclaration, state);
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration)
					{
						SymbolTable.Instance.ConvertPropertyReferences(ref line, isDeclaration | isLocalDeclaration, state);
						SymbolTable.Instance.ConvertFieldReferences(ref line, isDeclaration | isLocalDeclaration, state);
						if (kind == LineKind.Other)
							SymbolTable.Instance.ConvertLocalReferences(ref line, isLocalDeclaration, state);
						SymbolTable.Instance.ConvertIndexerAccess(ref line, lines, index, output, isDeclaration | isLocalDeclaration, state);
						SymbolTable.Instance.ConvertDelegateInvocations(ref line, lines, index, output, isDeclaration | isLocalDeclaration, state);
						SymbolTable.Instance.ConvertGenericReferences(ref line, lines, index, output, isDeclaration | isLocalDeclaration, state);
						SymbolTable.Instance.ConvertOutArguments(ref line, lines, index, output, isDeclaration | isLocalDeclaration, state);
						CastConverter.Convert(ref line);
						FrameworkTypes.Instance.ConvertConstants(ref line);
						// A declaration of several names may be split. For a non-local declaration
						// the caller writes nothing after EmitSplitDeclarations; a local one
						// continues down the chain with the rewritten line.
						List<string> splitDeclarations = null;
						string unsplitLine = line;
						SyntaxConverter.SplitMultipleDeclarations(ref line, ref splitDeclarations, isDeclaration);
						if (splitDeclarations != null)
						{
							SyntaxConverter.EmitSplitDeclarations(ref line, unsplitLine, splitDeclarations, isLocalDeclaration, lines, ref lastIndex);
							if (!isLocalDeclaration)
								return true;
						}
					}
					// Outside statements, Shared is removed inside modules, whose members are
					// shared already, and from extension members in snippets. The test reads as
					// IsModule || (IsSnippet & isExtension).
					if (kind != LineKind.Other)
					{
						if (TypeContext.Instance.IsModule || App.IsSnippet & isExtension)
							line = StringUtil.ReplaceWord(line, VBKeywords.Shared + " ", "", false, true);
					}
					LineConverter.ConvertEmbeddedStatements(ref line, kind, output, lines, ref lastIndex, out opensIfBlock);
					if (opensIfBlock)
						NestImplicitIfBlock(state, lines, index, line, preprocessor);
					if (line == "ignore")
						return true;
					if (kind != LineKind.MethodHeader)
						SyntaxConverter.ConvertTypeNames(ref line);
					// Restores the ampersand placeholder left by an earlier step to '&'.
					line = line.Replace("ConverterTempAmpersand", "&");
					SyntaxConverter.ConvertCharLiterals(ref line);
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration)
						LineConverter.ConvertIncrementOperators(ref line);
					// Numeric casts are converted in unchecked mode for a field flagged by
					// ConvertUncheckedExpressions or inside an unchecked block.
					isUnchecked = isUncheckedField || state.Blocks.Count > 0 && state.Blocks.Peek().Kind == BlockKind.UncheckedBlock;
					SyntaxConverter.ConvertNumericCasts(ref line, isUnchecked);
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration)
					{
						LineConverter.ConvertStringConcatenation(ref line);
						StatementConverter.ConvertCharComparisons(ref line);
					}
					if (kind == LineKind.Other || kind == LineKind.FieldDeclaration || kind == LineKind.AbstractMethodHeader || kind == LineKind.MethodHeader || kind == LineKind.DelegateDeclaration)
						NamespaceImports.RestoreTypeReferences(ref line);
					if (!isNested && kind == LineKind.Other)
						SymbolTable.Instance.EndStatement();
					if (kind == LineKind.Other)
					{
						bool opensPatternIf;
						StatementConverter.ConvertPatternStatements(ref line, output, lines, index, state.Blocks.Count, out opensPatternIf);
						if (opensPatternIf)
							NestImplicitIfBlock(state, lines, index, line, preprocessor);
					}
					// An identifier carrying the underscore placeholder is renamed "underscore" in
					// the output, while App.CurrentLine shows '_' again. A known local or field
					// gets the identifier note; any other use in a statement gets the discard
					// note.
					if (StringUtil.IndexOfWord(line, "Dorbevo_underscore", 0, true) > -1)
					{
						App.CurrentLine = StringUtil.ReplaceWord(App.CurrentLine, "Dorbevo_underscore", "_", true, true);
						line = StringUtil.ReplaceWord(line, "Dorbevo_underscore", "underscore", true, true);
						if (SymbolTable.Instance.IsLocal("Dorbevo_underscore") || SymbolTable.Instance.IsField("Dorbevo_underscore"))
							ConversionNotes.Add(NoteKind.UnderscoreIdentifier);
						else if (kind == LineKind.Other)
							ConversionNotes.Add(NoteKind.UnderscoreDiscard);
					}
					SyntaxConverter.ConvertOutParameters(ref line);
					// Optional style rewrites, each controlled by its own conversion option, run
					// in this fixed order.
					if (Options.Conversion.SimplifyQualifiedNames)
						LineConverter.SimplifyQualifiedNames(ref line);
					if (Options.Conversion.UseIsNotOperator)
						LineConverter.UseIsNotOperator(ref line);
					if (Options.Conversion.UseShortCircuitOperators)
						LineConverter.UseShortCircuitOperators(ref line);
					if (Options.Conversion.RemoveRedundantParentheses)
						LineConverter.RemoveRedundantParentheses(ref line);
					// The static-using replacements applied at the start are reversed here.
					SymbolTable.Instance.RestoreAliases(ref line, state.StaticUsings);
					DynamicConverter.Convert(ref line);
					// A statement starting with if, right after an else-if that is still waiting
					// for its opening brace, is nested as an implicit block.
					if (kind == LineKind.Other && state.Blocks.Count > 0 && state.Blocks.Peek().Kind == BlockKind.ElseIfBlock && state.Blocks.Peek().State == BraceState.WaitingForOpeningBrace && TextUtil.StartsWith(line.TrimStart(), "if"))
						NestImplicitIfBlock(state, lines, index, line, preprocessor);
					return false;
				}
			}
			catch (Exception ex)
			{
				// An error on one line is reported into the output, and conversion continues with
				// the next line.
				ConversionNotes.ReportError(output, isNested, ex);
			}
		}
		if (tracing)
			Tracing.LogTiming(fileName, Environment.TickCount - startTime, "MP");
		// Closes the global namespace opened by OpenGlobalNamespace when no later namespace
		// statement closed it.
		if (!App.IsSnippet && state.GlobalNamespaceOpened && Options.Conversion.OmitRootNamespace && ProjectSettings.Instance.RootNamespace.Length > 0)
			output.Append("\r\nEnd Namespace");
		return output.ToString();
	}

	/// <summary>
	/// Rewrites already converted VB text into its final form, one line at a time, and returns it.
	/// Non-comment, non-directive lines go through placeholder resolution and bracket, keyword,
	/// generic and literal rewrites; comment lines get only comment handling. A line may be joined
	/// to the previous output line, and an event inside a class may insert generated lines right
	/// after itself. After the loop, leftover placeholders are removed from the whole text, Imports
	/// and snippet Option statements are prepended, and a file header is added.
	/// </summary>
	public static string FinalPass(string code, string fileName, bool ignoreLineLimit = false)
	{
		int startTime = Environment.TickCount;
		StringBuilder output = new StringBuilder();
		ImportsCollector imports = new ImportsCollector();
		// Imports are written into this file for snippets, when project-level imports are off, or
		// for a standalone file.
		bool insertImports = App.IsSnippet || !Options.Conversion.UseProjectImports || ProjectSettings.Instance.IsStandaloneFile;
		// Output offset for the Imports block: the start of the first Namespace line. When text
		// precedes it, the offset is the current length plus 2, skipping the line break written
		// before that line. With 120 characters already out, imports go at 122.
		int importsPosition = -1;
		// Names of the enclosing Class or Structure declarations, innermost on top; event lines
		// look up generated implementations for the type on top.
		Stack<string> typeNames = new Stack<string>();
		List<string> lines = new List<string>(StringUtil.SplitLines(code));
		// Index of a line to append to the previous output line with a single space instead of a
		// line break; -1 means none is pending. joinedLineComment holds the comment to write after
		// the joined text.
		int joinedLineIndex = -1;
		string joinedLineComment = "";
		int lineCount = 0;
		bool tracing = Tracing.Enabled;
		int index = -1;
		string result;
		while (index < lines.Count - 1)
		{
			if (App.Cancelled)
				return "";
			index++;
			int currentIndex = index;
			string line = lines[index].TrimEnd('\r');
			if (line == "ignore")
				continue;
			if (tracing)
				Tracing.LogLine(line, "FinalPass", fileName, false);
			ConversionNotes.BeginLine();
			string comment = "";
			try
			{
				bool isComment = false;
				// Blank lines and directives skip all rewrites below but are still normalized and
				// written; comment lines only pass through the comment handling.
				if (line.Trim().Length != 0 && !StringUtil.StartsWith(line, 0, '#', true))
				{
					if (StringUtil.StartsWith(line, 0, App.CommentPrefix, true, true, true))
					{
						isComment = true;
					}
					else
					{
						// Resolves marker calls from right to left, so a replacement does not
						// shift an earlier match. For operands "a Is Nothing, Nothing, a.Name" the
						// target is "a", the false part starts with it, and the whole call becomes
						// "a?.Name". A target whose own parentheses enclose it whole, as "(a)", is
						// unwrapped first. When the false part instead begins with the target in
						// parentheses, "(target)" is kept and "?" follows it.
						int position = line.Length;
						int typeNameStart;
						while ((position = StringUtil.LastIndexOfText(line, "DorbevoTempSpecialIfOperator(", position - 1, true)) > -1)
						{
							if (App.Cancelled)
								return "";
							int openParenthesis = line.IndexOf('(', position);
							int closeParenthesis = BracketUtil.FindClosingBracket(line, openParenthesis);
							if (closeParenthesis > -1)
							{
								string[] operands = StringUtil.SplitTopLevel(BracketUtil.Substring(line, openParenthesis, closeParenthesis), ',', false);
								if (operands.Length == 3)
								{
									string condition = operands[0].Trim();
									if (TextUtil.EndsWith(condition, " Is Nothing"))
									{
										string target = condition.Substring(0, condition.Length - " Is Nothing".Length);
										string falsePart = operands[2].Trim();
										if (TextUtil.StartsWith(falsePart, target))
										{
											string memberAccess = falsePart.Substring(target.Length);
											if (TextUtil.StartsWith(target, '(') && BracketUtil.FindClosingBracket(target, 0) == target.Length - 1)
												target = target.Substring(1, target.Length - 2).Trim();
											string conditionalAccess = target + "?" + memberAccess;
											line = StringUtil.ReplaceAt(line, position, 1 + closeParenthesis - position, conditionalAccess);
										}
										else
										{
											string parenthesizedTarget = "(" + target + ")";
											if (TextUtil.StartsWith(falsePart, parenthesizedTarget))
											{
												string parenthesizedMember = falsePart.Substring(parenthesizedTarget.Length);
												string parenthesizedAccess = parenthesizedTarget + "?" + parenthesizedMember;
												line = StringUtil.ReplaceAt(line, position, 1 + closeParenthesis - position, parenthesizedAccess);
											}
										}
									}
								}
							}
						}
						// When App.IsTrialVersion is set and ignoreLineLimit is false, each code
						// line is counted; once App.CheckTrialLimit returns true, the loop stops
						// and the remaining lines are not written.
						if (!ignoreLineLimit && App.IsTrialVersion)
						{
							lineCount++;
							if (App.CheckTrialLimit(lineCount, output))
								break;
						}
						App.CurrentLine = line;
						// With OmitEmptyPropertyParentheses, the first "() As " outside round
						// brackets on a Property line is shortened, so "Property Name() As String"
						// becomes "Property Name As String".
						if (Options.Conversion.OmitEmptyPropertyParentheses && StringUtil.IndexOfWord(line, "Property", 0, true) > -1)
						{
							string emptyParameters = "() As ";
							int parametersIndex = StringUtil.IndexOfText(line, emptyParameters, 0, false, true);
							if (parametersIndex > -1 && !BracketUtil.IsInsideBrackets(line, parametersIndex, BracketKind.Round))
								line = StringUtil.ReplaceAt(line, parametersIndex, emptyParameters.Length, " As ");
						}
						LineUtil.SplitComment(ref line, out comment);
						// The Imports position is recorded once, at the first Namespace line, and
						// only when Imports are to be inserted.
						if (insertImports && importsPosition == -1 && StringUtil.StartsWith(line, 0, VBKeywords.Namespace + " ", true, false, true))
						{
							if (output.Length == 0)
								importsPosition = 0;
							else
								importsPosition = output.Length + 2;
						}
						imports.Collect(ref line);
						LineConverter.ConvertFinalSyntax(ref line);
						ExpressionRewriter.RewriteFinal(ref line, lines, index);
						// If the line continues onto the next one, TryJoinContinuation takes over
						// and nothing is written now; a join pending for this index moves to the
						// next one.
						if (LineUtil.TryJoinContinuation(line, lines, ref currentIndex, comment))
						{
							if (joinedLineIndex == index)
								joinedLineIndex++;
							continue;
						}
						SyntaxConverter.ConvertFinalKeywords(ref line);
						// Class and Structure headers push the name that follows the keyword and
						// one space; End Class or End Structure pops it. Within a type, a
						// non-custom Event line other than End Event looks up generated
						// implementation lines for that event and type. Those lines are inserted
						// right after the current line, so they are converted next.
						typeNameStart = -1;
						if (StringUtil.IndexOfWord(line, VBKeywords.Class, 0, true) > -1)
							typeNameStart = StringUtil.IndexOfWord(line, VBKeywords.Class + " ", 0, true) + VBKeywords.Class.Length + 1;
						else if (StringUtil.IndexOfWord(line, VBKeywords.Structure, 0, true) > -1)
							typeNameStart = StringUtil.IndexOfWord(line, VBKeywords.Structure + " ", 0, true) + VBKeywords.Structure.Length + 1;
						if (typeNameStart > -1)
						{
							string typeName = IdentifierUtil.GetIdentifierAt(line, typeNameStart);
							if (typeName.Length > 0)
								typeNames.Push(typeName);
						}
						else if (typeNames.Count > 0)
						{
							if (line.Trim() == VBKeywords.EndClass || line.Trim() == VBKeywords.EndStructure)
							{
								typeNames.Pop();
							}
							else
							{
								int eventIndex = StringUtil.IndexOfWord(line, VBKeywords.Event, 0, true);
								if (eventIndex > -1 && line.Trim() != VBKeywords.EndEvent && StringUtil.IndexOfWord(line, "Custom", 0, true) == -1)
								{
									// The name is read one character past the keyword's length, so
									// a single space after Event is expected.
									int eventNameStart = eventIndex + "event".Length + 1;
									string eventName = IdentifierUtil.GetIdentifierAt(line, eventNameStart);
									if (eventName.Length > 0)
									{
										string containingType = typeNames.Peek();
										List<string> implementationLines;
										if (SymbolTable.Instance.TryGetEventImplementation(eventName, containingType, out implementationLines))
											lines.InsertRange(index + 1, implementationLines);
									}
								}
							}
						}
						// Lower-case async modifiers get VB casing.
						line = StringUtil.ReplaceWord(line, "async Sub", "Async Sub", false, true);
						line = StringUtil.ReplaceWord(line, "async Function", "Async Function", false, true);
						// A bare Do whose matching "Loop While" tests a temporary flag gets "Dim
						// <flag> As Boolean" written before it at the same indent. The flag is a
						// lone identifier starting with Formatting.TempVariablePrefix.
						if (line.Trim() == "Do")
						{
							int loopIndex = LoopAnalyzer.FindLoopWhileLine(lines, index);
							if (loopIndex > -1)
							{
								string loopCondition = lines[loopIndex].TrimStart().Substring("Loop While ".Length).Trim();
								if (TextUtil.StartsWith(loopCondition, Formatting.TempVariablePrefix) && IdentifierUtil.IsIdentifier(loopCondition))
								{
									string flagDeclaration = StringUtil.GetIndent(line) + "Dim " + loopCondition + " As Boolean";
									flagDeclaration = StringUtil.NormalizeLine(flagDeclaration);
									output.Append("\r\n" + flagDeclaration);
								}
							}
						}
						// C# "::" qualifiers become '.', MyBase indexing becomes MyBase.Item(...),
						// and remaining square brackets become parentheses. The MyBase step runs
						// before the bracket swap, which would otherwise leave "MyBase(x)".
						line = StringUtil.ReplaceToken(line, "::", ".", true, false, true);
						if (TextUtil.IndexOf(line, VBKeywords.MyBase + "[") > -1)
							line = StringUtil.ReplaceWord(line, VBKeywords.MyBase + "[", VBKeywords.MyBase + ".Item(", true, true);
						line = StringUtil.ReplaceToken(line, "[", "(", true, false, true);
						line = StringUtil.ReplaceToken(line, "]", ")", true, false, true);
						// volatile and unsafe modifiers are dropped.
						line = StringUtil.ReplaceWord(line, CSharpKeywords.Volatile + " ", "", true, true);
						line = StringUtil.ReplaceWord(line, CSharpKeywords.Unsafe + " ", "", true, true);
						GenericConverter.Convert(ref line);
						line = StringUtil.ReplaceWord(line, "goto", "GoTo", false, true);
						SyntaxConverter.ConvertGenericSyntax(ref line);
						SyntaxConverter.ConvertArraySyntax(ref line);
						// The addition placeholders turn back into "+=" and "+". The longer one is
						// replaced first, since its prefix matches the shorter one and would
						// otherwise leave a stray "Equals".
						line = line.Replace("InstantVBTempAdditionEquals", "+=");
						line = line.Replace("InstantVBTempAddition", "+");
						SyntaxConverter.ConvertOperatorsFinal(ref line);
						// Numeric literal suffixes are mapped to VB: D (double) to R, M (decimal)
						// to D, f to F, U to UI and LU to UL. D is handled before M; otherwise a
						// decimal that had just been given D would then be turned into R.
						NumericLiterals.ReplaceSuffix(ref line, "D", "R");
						NumericLiterals.ReplaceSuffix(ref line, "M", "D");
						NumericLiterals.ReplaceSuffix(ref line, "f", "F");
						NumericLiterals.ReplaceSuffix(ref line, "U", "UI");
						NumericLiterals.ReplaceSuffix(ref line, "LU", "UL");
						LineUtil.ConvertOperators(ref line);
						SyntaxConverter.ConvertLoopSyntax(ref line);
						// An endless "Do While True" becomes a plain Do.
						if (line.Trim() == "Do While True")
							line = StringUtil.GetIndent(line) + "Do";
						// A var type is removed so the declaration relies on inference: "Dim x As
						// var = 5" becomes "Dim x = 5".
						line = StringUtil.ReplaceToken(line, " As var =", " =", true, false, true);
						line = StringUtil.ReplaceToken(line, " As var=", " =", true, false, true);
						if (Options.Conversion.InferLocalTypes)
							LineConverter.ConvertToInferredTypes(ref line);
						if (Options.Conversion.ExpandCompoundAssignments)
							LineConverter.ExpandCompoundAssignments(ref line);
						if (Options.Conversion.UseAndAlsoOrElse)
							LineConverter.UseAndAlsoOrElse(ref line);
						if (Options.Formatting.SimplifyLoops)
							SyntaxConverter.SimplifyLoops(ref line);
						// A single-line block join is prepared only when no join is already
						// pending.
						if (Options.Formatting.JoinSingleLineBlocks && joinedLineIndex == -1)
							SyntaxConverter.PrepareLineJoin(line, lines, index, ref joinedLineIndex, ref comment, out joinedLineComment);
						KeywordEscaper.Escape(ref line);
						// Member calls named New, as in "obj.New(", are escaped to "[New]" so they
						// are not read as constructor calls. Me.New and MyBase.New are left as
						// constructor chaining. The search resumes one character past each match.
						if (line.IndexOf('.') > -1)
						{
							int newIndex = -1;
							while ((newIndex = StringUtil.IndexOfText(line, ".New(", newIndex + 1, false, true)) > -1)
							{
								string qualifier = LineUtil.GetQualifier(line, newIndex + 1);
								if (qualifier != "Me" && qualifier != "MyBase")
									line = StringUtil.ReplaceAt(line, newIndex + 1, "New".Length, "[New]");
							}
						}
						SyntaxConverter.ConvertReservedWords(ref line);
						ConversionNotes.Flush(output);
					}
				}
				LineConverter.ConvertCommentSyntax(ref line, isComment);
				// In comment lines the interpolation marker argument is removed. In any line, the
				// global-scope placeholder followed by '.' becomes Global.; the length check skips
				// lines too short to contain it.
				if (isComment)
					line = line.Replace(", DorbevoStringInterpolationMarker", "");
				if (line.IndexOf('.') > -1 && line.Length > "DorbevoGlobalScope".Length)
					line = StringUtil.ReplaceWord(line, "DorbevoGlobalScope.", "Global.", true, true);
				if (isComment)
					CommentConverter.Convert(ref line, ref comment);
				line = StringUtil.NormalizeLine(line);
				if (!isComment && !StringUtil.StartsWith(line, 0, '#', true))
					Options.Naming.ApplyCustomReplacements(ref line, lines, index);
				// The line is written after a line break, or appended to the previous line with a
				// space when it is the pending joined line. In that case the joined line's comment
				// follows it and the join is cleared.
				if (output.Length == 0)
				{
					output.Append(line);
				}
				else if (index == joinedLineIndex)
				{
					output.Append(" " + line.Trim());
					if (joinedLineComment.Length > 0)
					{
						output.Append(" " + App.CommentPrefix + joinedLineComment);
						joinedLineComment = "";
					}
					joinedLineIndex = -1;
				}
				else
				{
					output.Append("\r\n" + line);
				}
				if (comment.Length > 0)
					output.Append(" " + App.CommentPrefix + comment);
			}
			catch
			{
				ConversionNotes.ReportError(output);
			}
		}
		// Placeholders are cleaned from the whole text at once: the underscore name becomes
		// "underscore", flag prefixes are removed, and any marker call left unresolved becomes If.
		output.Replace("Dorbevo_underscore", "underscore");
		output.Replace("DorbevoTempFlag_", "");
		output.Replace("VBTargetTempConditionalFlag_", "");
		output.Replace(SpecialIfOperatorMarker, VBKeywords.If);
		result = output.ToString();
		// Imports built from the collected names go at the recorded Namespace position; with no
		// position, they go at the top, followed by a blank line.
		if (insertImports)
		{
			string importsText = imports.BuildImports(output);
			if (importsText.Length > 0)
			{
				if (importsPosition > -1)
					result = result.Insert(importsPosition, importsText + "\r\n");
				else
					result = importsText + "\r\n\r\n" + result;
			}
		}
		// Snippets get Option Infer On when type inference was used, and Option Strict Off with a
		// note when dynamic typing was used, ahead of everything else.
		if (App.IsSnippet)
		{
			string optionStatements = "";
			if (SyntaxConverter.UsesTypeInference)
				optionStatements += "Option Infer On\r\n";
			if (DynamicConverter.UsesDynamic)
			{
				ConversionNotes.AddToText(ref optionStatements, NoteKind.OptionStrictOffForDynamicTyping);
				optionStatements += "\r\nOption Strict Off\r\n";
			}
			if (optionStatements.Length > 0)
				result = optionStatements + "\r\n" + result;
		}
		// StringReplacements run last on the whole text; a configured file header is added only
		// for a named file.
		StringReplacements.Apply(ref result);
		if (tracing)
			Tracing.LogTiming(fileName, Environment.TickCount - startTime, "FP");
		if (fileName.Length > 0 && Options.Naming.FileHeader.Length > 0)
			return Options.Naming.FileHeader + result;
		return result;
	}

	/// <summary>
	/// Pushes an if, else-if or else block. When the nearest preceding code line starts with
	/// precedingDirective ("#Else" for an if, "#If " for else parts), the block gets no
	/// preprocessor state. Otherwise it keeps a reference to the current preprocessor state.
	/// </summary>
	private static void PushConditionalBlock(PassState state, BlockKind kind, string precedingDirective, List<string> lines, int index, string line, PreprocessorState preprocessor)
	{
		int previous = LineUtil.PreviousCodeLineIndex(lines, index - 1);
		if (previous > -1 && StringUtil.StartsWith(lines[previous], 0, precedingDirective, true, true, true))
			state.Blocks.Push(new Block(kind, StringUtil.GetIndent(line), null));
		else
			state.Blocks.Push(new Block(kind, StringUtil.GetIndent(line), preprocessor));
	}

	/// <summary>
	/// Marks the current top block as implicit and opened, then pushes an IfBlock above it for the
	/// if that the line opens. The stack must not be empty, since Stack.Peek throws otherwise.
	/// </summary>
	private static void NestImplicitIfBlock(PassState state, List<string> lines, int index, string line, PreprocessorState preprocessor)
	{
		state.Blocks.Peek().MarkImplicit();
		state.Blocks.Peek().OpenBrace();
		PushConditionalBlock(state, BlockKind.IfBlock, "#Else", lines, index, line, preprocessor);
	}

	/// <summary>
	/// Called when a closing brace ends a member. Clears the executable-code and per-member fields,
	/// empties localRenames, and ends the member in TypeContext and LocalScope, so nothing carries
	/// into the next member.
	/// </summary>
	private static void ResetMemberState(PassState state, Dictionary<string, string> localRenames)
	{
		state.InExecutableCode = false;
		state.IsStaticMember = false;
		state.InInitializeComponent = false;
		state.MemberName = "";
		state.PropertyType = "";
		state.ReturnConverter = null;
		localRenames.Clear();
		TypeContext.Instance.EndMember();
		LocalScope.Reset();
	}

	/// <summary>
	/// Converts a method, constructor, property or indexer header and opens its block. Unsupported
	/// or unconvertible members are commented out, body included when there is one. Otherwise the
	/// state enters executable code with fresh label and switch counters. ConvertMemberHeader
	/// writes the member name and property type into the state, a pending rename is applied, a
	/// ReturnValueConverter is prepared from the return details, and the reported block kind is
	/// pushed.
	/// </summary>
	private static void ConvertMethodHeader(ref string line, PassState state, bool hasBody, StringBuilder output, List<string> lines, int index, out bool isExtension, ref bool hasAttributes, ref string attributes, ref string memberAttributes, out bool skipLine, out bool commentedOut, Dictionary<string, string> localRenames)
	{
		skipLine = false;
		commentedOut = false;
		isExtension = false;
		if (LineClassifier.IsUnsupportedMember(line))
		{
			if (hasBody)
				BlockScanner.CommentOutBlock(ref line, lines, index);
			else
				line = LineUtil.CommentOut(line);
			ConversionNotes.Add(NoteKind.UnsupportedMember);
			commentedOut = true;
			return;
		}
		if (LineClassifier.IsUnconvertible(line))
		{
			BlockScanner.CommentOutBlock(ref line, lines, index);
			commentedOut = true;
			return;
		}
		line = StringUtil.ReplaceWord(line, CSharpKeywords.Extern + " ", "", false, true);
		state.InExecutableCode = true;
		state.IsStaticMember = StringUtil.IndexOfWord(line, CSharpKeywords.Static, 0, true) > -1;
		state.LabelCounter = 0;
		state.SwitchCounter = 0;
		line = StringUtil.ReplaceWord(line, "partial ", "", false, true);
		TypeContext.Instance.BeginMember(StringUtil.GetPrecedingLines(lines, index));
		int parameterStart, parameterEnd;
		LineClassifier.GetParameterBounds(line, LineClassifier.FindParameterList(line), out parameterStart, out parameterEnd);
		List<string> renamedParameters = new List<string>();
		BlockKind blockKind;
		bool isConstructor;
		string initializer;
		ReturnTypeDetails returnDetails;
		LineConverter.ConvertMemberHeader(ref line, lines, index, output, out blockKind, TypeContext.Instance.GetCurrentTypeName(), false, false, false, out state.PropertyType, memberAttributes, TypeContext.Instance.CurrentTypeSymbol, TypeContext.Instance.CurrentTypeParameters, TypeContext.Instance.CurrentTypeParameterCount, out isConstructor, true, renamedParameters, out state.MemberName, out isExtension, false, localRenames, out initializer, out returnDetails);
		string newName;
		RenameKind renameKind;
		if (!isConstructor && SymbolTable.Instance.TryGetPendingRename(out newName, out renameKind))
		{
			if (renameKind != RenameKind.None)
				SymbolTable.Instance.RegisterRename(state.MemberName, false, renameKind);
			line = StringUtil.ReplaceWord(line, state.MemberName, newName, false, true);
			state.MemberName = newName;
		}
		if (returnDetails != null)
			state.ReturnConverter = new ReturnValueConverter(returnDetails.TypeName, returnDetails.IsTuple, returnDetails.ElementNames);
		else
			state.ReturnConverter = null;
		// Renamed parameters are also updated in param tags already written to output, so XML doc
		// comments above the header keep matching.
		foreach (string parameter in renamedParameters)
		{
			output.Replace("param name=\"" + parameter + "\"", "param name=\"" + Options.Naming.AdjustIdentifier(parameter, IdentifierContext.None) + "\"");
		}
		// A non-static constructor is commented out, using the text in App.CurrentLine, when
		// TypeContext reports a module at a nesting level above zero. Its attributes are dropped
		// and the state leaves executable code.
		if (isConstructor && TypeContext.Instance.TypeNestingLevel > 0 && TypeContext.Instance.IsModule && !state.IsStaticMember)
		{
			line = App.CurrentLine;
			BlockScanner.CommentOutBlock(ref line, lines, index);
			attributes = "";
			hasAttributes = false;
			state.InExecutableCode = false;
			commentedOut = true;
			return;
		}
		// A Sub named InitializeComponent sets InInitializeComponent, which makes
		// ConvertAddHandler drop event wiring lines inside it.
		if (StringUtil.MatchesAt(line, -1, "InitializeComponent()", true, true, true) && StringUtil.IndexOfWord(line.Trim(), VBKeywords.Sub, 0, true) > -1)
			state.InInitializeComponent = true;
		memberAttributes = "";
		if (blockKind == BlockKind.PropertyBlock)
			state.InProperty = true;
		state.Blocks.Push(new Block(blockKind, StringUtil.GetIndent(line), null));
	}

	/// <summary>
	/// Splits leading attributes off the line. When nothing else remains, the attributes are not
	/// held for the next line. An assembly attribute becomes the line's whole text. Attributes
	/// followed by a directive other than #Region become the text, with " _" unless implicit
	/// continuation is on. In any other case the line stays empty. attributesOnly tells
	/// ConvertCodeLine to stop there.
	/// </summary>
	private static void ExtractAttributes(ref string line, List<string> lines, int index, out bool hasAttributes, out string attributes, out string memberAttributes, out bool attributesOnly, out string originalAttributes)
	{
		attributesOnly = false;
		App.CurrentLine = line;
		LineConverter.ConvertAttributes(ref line, out attributes, out memberAttributes, out hasAttributes, out originalAttributes);
		if (line.Trim().Length == 0)
		{
			if (StringUtil.StartsWith(TextUtil.RemoveWhitespace(attributes), 0, "<Assembly:", false, false, false))
			{
				line = attributes;
			}
			else
			{
				int next = LineUtil.NextNonEmptyLineIndex(lines, index + 1);
				if (next > -1 && StringUtil.StartsWith(lines[next], 0, "#", true, true, true) && !StringUtil.StartsWith(lines[next], 0, "#Region", true, false, false))
					line = attributes + (Options.Formatting.UseImplicitLineContinuation ? "" : " _");
			}
			attributes = "";
			hasAttributes = false;
			attributesOnly = true;
		}
	}

	private static void ConvertDelegate(ref string line, PassState state, List<string> lines, int index, StringBuilder output, ref string memberAttributes, out bool isExtension, out bool commentedOut)
	{
		isExtension = false;
		commentedOut = false;
		if (LineClassifier.IsUnconvertible(line))
		{
			line = LineUtil.CommentOut(line);
			commentedOut = true;
			return;
		}
		TypeContext.Instance.BeginMember(StringUtil.GetPrecedingLines(lines, index));
		state.DeclarationStarted = true;
		BlockKind blockKind;
		string returnType;
		bool isConstructor;
		string memberName, initializer;
		ReturnTypeDetails returnDetails;
		LineConverter.ConvertMemberHeader(ref line, lines, index, output, out blockKind, TypeContext.Instance.GetCurrentTypeName(), false, false, false, out returnType, memberAttributes, null, "", 0, out isConstructor, false, null, out memberName, out isExtension, true, null, out initializer, out returnDetails);
		TypeContext.Instance.EndMember();
		memberAttributes = "";
		line = StringUtil.ReplaceToken(line, "delegate", VBKeywords.Delegate, false, false, true);
		line = StringUtil.ReplaceWord(line, VBKeywords.ParamArray, "<@ParamArray>", false, true);
	}

	/// <summary>
	/// Converts an extern declaration. An unconvertible one is commented out together with its
	/// unconverted attributes and a restored ';', and the attributes are cleared so they are not
	/// written again. Otherwise the extern keyword is removed. An End Sub, End Function or End
	/// Property matching the reported block kind is handed back for the caller to write after the
	/// line.
	/// </summary>
	private static void ConvertApiDeclaration(ref string line, List<string> lines, int index, StringBuilder output, PassState state, string originalAttributes, ref bool hasAttributes, ref string attributes, ref string memberAttributes, out bool isExtension, out string closingStatement, out bool commentedOut)
	{
		isExtension = false;
		closingStatement = "";
		commentedOut = false;
		if (LineClassifier.IsUnconvertible(line))
		{
			line = LineUtil.CommentOut(StringUtil.GetIndent(line) + originalAttributes + " " + line.TrimStart() + ";");
			hasAttributes = false;
			attributes = "";
			commentedOut = true;
			return;
		}
		BlockKind blockKind;
		string returnType;
		bool isConstructor;
		string memberName, initializer;
		ReturnTypeDetails returnDetails;
		LineConverter.ConvertMemberHeader(ref line, lines, index, output, out blockKind, TypeContext.Instance.GetCurrentTypeName(), false, false, false, out returnType, memberAttributes, null, "", 0, out isConstructor, false, null, out memberName, out isExtension, false, null, out initializer, out returnDetails);
		memberAttributes = "";
		line = StringUtil.ReplaceToken(line, CSharpKeywords.Extern + " ", "", false, false, true);
		switch (blockKind)
		{
			case BlockKind.SubBlock:
				closingStatement = "\r\n" + StringUtil.GetIndent(line) + VBKeywords.EndSub;
				return;
			case BlockKind.FunctionBlock:
				closingStatement = "\r\n" + StringUtil.GetIndent(line) + VBKeywords.EndFunction;
				return;
			case BlockKind.PropertyBlock:
				closingStatement = "\r\n" + StringUtil.GetIndent(line) + VBKeywords.EndProperty;
				return;
			default:
				return;
		}
	}

	/// <summary>
	/// Converts an automatic property. Without accessor-level modifiers it stays a single line with
	/// any initializer appended. With them, it is expanded in output to a backing field plus
	/// explicit Get and Set blocks that carry their own modifiers. expanded tells the caller the
	/// text is already written.
	/// </summary>
	private static void ConvertAutoProperty(ref string line, PassState state, StringBuilder output, List<string> lines, int index, bool hasAttributes, string attributes, ref string memberAttributes, out bool isExtension, out bool expanded, out bool commentedOut)
	{
		isExtension = false;
		expanded = false;
		commentedOut = false;
		if (LineClassifier.IsUnconvertible(line))
		{
			line = LineUtil.CommentOut(line);
			commentedOut = true;
			return;
		}
		int braceIndex = line.IndexOf('{');
		string accessors = BracketUtil.GetBracketContents(line, braceIndex);
		bool hasGetter = accessors.Contains("get;");
		bool hasSetter = accessors.Contains("set;");
		string getterAccess = "";
		string setterAccess = "";
		if (hasGetter)
		{
			// Combined modifiers are tested before the single keywords they end with: "protected
			// internal get;" also contains "internal get;", so testing Internal first would lose
			// Protected.
			if (accessors.Contains(CSharpKeywords.Private + " get;"))
				getterAccess = VBKeywords.Private;
			else if (accessors.Contains(CSharpKeywords.PrivateProtected + " get;"))
				getterAccess = VBKeywords.PrivateProtected;
			else if (accessors.Contains(CSharpKeywords.Protected + " " + CSharpKeywords.Internal + " get;"))
				getterAccess = VBKeywords.Protected + " " + VBKeywords.Friend;
			else if (accessors.Contains(CSharpKeywords.Protected + " get;"))
				getterAccess = VBKeywords.Protected;
			else if (accessors.Contains(CSharpKeywords.Internal + " get;"))
				getterAccess = VBKeywords.Friend;
		}
		if (hasSetter)
		{
			if (accessors.Contains(CSharpKeywords.Private + " set;"))
				setterAccess = VBKeywords.Private;
			else if (accessors.Contains(CSharpKeywords.PrivateProtected + " set;"))
				setterAccess = VBKeywords.PrivateProtected;
			else if (accessors.Contains(CSharpKeywords.Protected + " " + CSharpKeywords.Internal + " set;"))
				setterAccess = VBKeywords.Protected + " " + VBKeywords.Friend;
			else if (accessors.Contains(CSharpKeywords.Protected + " set;"))
				setterAccess = VBKeywords.Protected;
			else if (accessors.Contains(CSharpKeywords.Internal + " set;"))
				setterAccess = VBKeywords.Friend;
		}
		bool isStatic = StringUtil.IndexOfWord(line, CSharpKeywords.Static, 0, true) > -1;
		BlockKind blockKind;
		string propertyType;
		bool isConstructor;
		string propertyName, initializer;
		ReturnTypeDetails returnDetails;
		LineConverter.ConvertMemberHeader(ref line, lines, index, output, out blockKind, TypeContext.Instance.GetCurrentTypeName(), false, true, false, out propertyType, memberAttributes, TypeContext.Instance.CurrentTypeSymbol, TypeContext.Instance.CurrentTypeParameters, TypeContext.Instance.CurrentTypeParameterCount, out isConstructor, false, null, out propertyName, out isExtension, false, null, out initializer, out returnDetails);
		SymbolTable.Instance.ConvertIndexerAccess(ref line, lines, index, output, false, state);
		if (getterAccess.Length == 0 && setterAccess.Length == 0)
		{
			if (initializer.Length > 0)
				line = line + initializer;
			SymbolTable.Instance.ConvertMethodReferences(ref line, false, state);
			return;
		}
		expanded = true;
		memberAttributes = "";
		string indent = StringUtil.GetIndent(line);
		// The backing field name is "private" plus the property name without a leading '@', so
		// Name gives privateName. It is Shared only for a static property outside a module, and it
		// carries the initializer.
		string backingField = "private" + propertyName.TrimStart('@');
		if (isStatic && !TypeContext.Instance.IsModule)
			output.Append("\r\n" + indent + "Private " + (isStatic ? VBKeywords.Shared + " " : "") + backingField + " As " + propertyType + initializer);
		else
			output.Append("\r\n" + indent + "Private " + backingField + " As " + propertyType + initializer);
		if (TypeContext.Instance.IsModule)
			line = StringUtil.ReplaceWord(line, VBKeywords.Shared + " ", "", false, true);
		if (hasAttributes)
		{
			if (Options.Formatting.UseImplicitLineContinuation)
				output.Append("\r\n" + indent + attributes);
			else
				output.Append("\r\n" + indent + attributes + " _");
		}
		output.Append("\r\n" + line);
		if (hasGetter)
		{
			output.Append("\r\n" + indent + Formatting.IndentUnit + (getterAccess.Length > 0 ? getterAccess + " " : "") + "Get");
			output.Append("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + "Return " + backingField);
			output.Append("\r\n" + indent + Formatting.IndentUnit + "End Get");
		}
		if (hasSetter)
		{
			output.Append("\r\n" + indent + Formatting.IndentUnit + (setterAccess.Length > 0 ? setterAccess + " " : "") + "Set(ByVal value As " + propertyType + ")");
			output.Append("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + backingField + " = value");
			output.Append("\r\n" + indent + Formatting.IndentUnit + "End Set");
		}
		output.Append("\r\n" + indent + VBKeywords.EndProperty);
	}

	/// <summary>
	/// Converts a class header, pushes its ClassBlock and enters the type in TypeContext. Some
	/// classes become a Module: a top-level class known to be static when
	/// ConvertStaticClassesToModules is on, one the symbol table marks as a module, and a Resources
	/// class in a Properties namespace, which also gets designer attributes. With a base type,
	/// Inherits goes into typeMembers and private stubs are generated for interface members the
	/// base already provides. The Implements line is added last.
	/// </summary>
	private static void ConvertClassHeader(ref string line, PassState state, List<string> lines, int index, ref string typeMembers, List<string> implementationLines, ref bool hasAttributes, ref string attributes, ref bool typeHeaderHandled, out bool commentedOut)
	{
		commentedOut = false;
		LocalScope.Clear();
		state.DeclarationStarted = true;
		if (LineClassifier.IsUnconvertible(line))
		{
			BlockScanner.CommentOutBlock(ref line, lines, index);
			commentedOut = true;
			return;
		}
		typeHeaderHandled = true;
		List<string> typeParameters;
		Dictionary<string, List<string>> constraints;
		GenericUtil.ParseTypeParameters(GenericUtil.NormalizeTypeParameters(line), out typeParameters, out constraints);
		List<ImplementedInterface> interfaces = new List<ImplementedInterface>();
		List<string> implementsList = new List<string>();
		string className = LineClassifier.GetClassName(line);
		bool isMustInherit;
		int typeParameterCount;
		if (typeParameters != null)
			typeParameterCount = typeParameters.Count;
		else
			typeParameterCount = 0;
		TypeDetails typeDetails;
		string baseType, baseTypeArguments;
		Block block;
		bool isModule;
		List<string> interfaceNames;
		if (className.Length > 0)
		{
			// Builds the lookup name: the enclosing name plus "." plus the class name, unless the
			// enclosing name already is the class name or ends with it. At namespace level the
			// namespace is used, so class "Main" in namespace "App" gives "App.Main".
			string qualifiedName = TypeContext.Instance.EnclosingTypeName;
			if (qualifiedName.Length > 0)
			{
				if (qualifiedName == TypeContext.Instance.FullNamespace)
					qualifiedName = qualifiedName + "." + className;
				else if (qualifiedName != className && !TextUtil.EndsWith(qualifiedName, "." + className))
					qualifiedName = qualifiedName + "." + className;
			}
			else
			{
				qualifiedName = className;
			}
			typeDetails = SymbolTable.Instance.FindType(qualifiedName, typeParameterCount);
		}
		else
		{
			typeDetails = null;
		}
		LineConverter.ConvertClassHeader(ref line, className, typeParameterCount, implementsList, interfaces, typeDetails, out baseType, out baseTypeArguments, out isMustInherit);
		block = new Block(BlockKind.ClassBlock, StringUtil.GetIndent(line), null);
		isModule = false;
		if (TypeContext.Instance.TypeNestingLevel == 0 && (Options.Conversion.ConvertStaticClassesToModules && typeDetails != null && typeDetails.IsStaticClass || typeDetails != null && typeDetails.IsModule))
		{
			line = StringUtil.ReplaceWord(line, VBKeywords.NotInheritable + " " + VBKeywords.Class, VBKeywords.Module, false, true);
			if (className != "Partial")
				line = StringUtil.ReplaceWord(line, "Partial ", "", false, true);
			block.MarkAsModule();
			isModule = true;
		}
		else if (className == "Resources" && (state.NamespaceName == "Properties" || StringUtil.IndexOfText(state.NamespaceName, ".Properties", 0, false, true) > -1))
		{
			line = StringUtil.ReplaceWord(line, VBKeywords.Class, VBKeywords.Module, false, true);
			block.MarkAsModule();
			isModule = true;
			line = StringUtil.ReplaceWord(line, VBKeywords.NotInheritable + " " + VBKeywords.Class, VBKeywords.Module, false, true);
			// The designer attributes are merged into one attribute list. The closing '>' is
			// removed, or '<' is started, each absent attribute is added with a ", _" continuation
			// after the first, and '>' closes the list.
			if (attributes.Length > 0)
				attributes = attributes.TrimEnd('>');
			else
				attributes = "<";
			if (!attributes.Contains("DebuggerNonUserCodeAttribute"))
				attributes = attributes + (attributes.Length > 1 ? ", _\r\n" : "") + StringUtil.GetIndent(line) + "Global.System.Diagnostics.DebuggerNonUserCodeAttribute()";
			if (!attributes.Contains("CompilerGeneratedAttribute"))
				attributes = attributes + (attributes.Length > 1 ? ", _\r\n" : "") + StringUtil.GetIndent(line) + "Global.System.Runtime.CompilerServices.CompilerGeneratedAttribute()";
			if (!attributes.Contains("HideModuleNameAttribute"))
				attributes = attributes + (attributes.Length > 1 ? ", _\r\n" : "") + StringUtil.GetIndent(line) + "Global.Microsoft.VisualBasic.HideModuleNameAttribute()";
			attributes = attributes + ">";
			hasAttributes = true;
		}
		state.Blocks.Push(block);
		interfaceNames = new List<string>();
		foreach (ImplementedInterface implemented in interfaces)
		{
			interfaceNames.Add(implemented.Text);
		}
		TypeContext.Instance.EnterType(className, typeParameters, constraints, TypeKind.ClassType, isMustInherit, interfaceNames, false, StringUtil.GetIndent(line), isModule);
		TypeContext.Instance.SetBaseType(baseType, baseTypeArguments);
		TypeContext.Instance.SetBaseTypeArgumentCount(baseType, GenericUtil.CountTypeArguments(baseTypeArguments));
		TypeContext.Instance.SetImplementedInterfaces(interfaceNames);
		if (baseType.Length > 0)
		{
			if (baseType.Length > 0)
				typeMembers = typeMembers + "\r\n" + StringUtil.GetIndent(line) + Formatting.IndentUnit + VBKeywords.Inherits + " " + baseType + baseTypeArguments;
			if (interfaces.Count > 0)
			{
				// For each implemented interface, an event or member with no implementation
				// recorded in this class is looked up in the base type. A stub is generated when
				// the base declares it under a type other than the interface and the base is not
				// known to inherit the interface. The stub is a Private member named
				// Interface_Member that implements it and forwards to MyBase. Keys in generated
				// stop a repeat for the same name and parameters.
				int baseTypeArgumentCount = baseTypeArguments.Length > 0 ? GenericUtil.CountTypeArguments(baseTypeArguments) : 0;
				HashSet<string> generated = new HashSet<string>();
				for (int interfaceIndex = 0; interfaceIndex < interfaces.Count; interfaceIndex++)
				{
					string interfaceName = interfaces[interfaceIndex].Name;
					int interfaceArgumentCount = interfaces[interfaceIndex].TypeArgumentCount;
					HashSet<string> interfaceEvents = SymbolTable.Instance.GetInterfaceEvents(interfaceName, interfaceArgumentCount);
					Dictionary<string, InterfaceMember> interfaceMembers;
					if (interfaceEvents != null)
					{
						foreach (string eventName in interfaceEvents)
						{
							string declaringName, eventType;
							if (SymbolTable.Instance.CountEventImplementations(eventName) == 0 && TryFindBaseEvent(baseType, eventName, baseTypeArgumentCount, out declaringName, out eventType))
							{
								string simpleName = LineUtil.GetSimpleName(interfaceName);
								if (declaringName.Length > 0)
								{
									if (declaringName == simpleName || declaringName == interfaceName)
										continue;
									if (TypeNames.AreEquivalent(declaringName, interfaceName))
										continue;
								}
								else if (SymbolTable.Instance.InheritsFrom(baseType, baseTypeArgumentCount, interfaceName))
								{
									continue;
								}
								// The qualifier is the interface name as written, shortened to its
								// simple name when TypeNames.AreEquivalent says both name the same
								// type.
								string qualifier;
								if (interfaceName.IndexOf('.') == -1)
									qualifier = interfaceName;
								else if (TypeNames.AreEquivalent(simpleName, interfaceName))
									qualifier = simpleName;
								else
									qualifier = interfaceName;
								string implementedEvent = qualifier + "." + eventName;
								string key = implementedEvent + eventName;
								if (!generated.Contains(key))
								{
									generated.Add(key);
									string indent = StringUtil.GetIndent(line);
									if (implementationLines.Count > 0)
										implementationLines.Add("\r\n");
									// An event stub reads like "Private Event IFoo_Changed As
									// Handler Implements IFoo.Changed"; a blank line separates
									// stubs after the first.
									implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + VBKeywords.Private + " Event " + simpleName + "_" + eventName.TrimStart('@') + " " + VBKeywords.As + " " + eventType + " " + VBKeywords.Implements + " " + implementedEvent);
								}
							}
						}
					}
					interfaceMembers = FrameworkTypes.Instance.GetInterfaceMembers(interfaceName, interfaceArgumentCount);
					if (interfaceMembers == null)
						interfaceMembers = SymbolTable.Instance.GetInterfaceMembers(interfaceName, interfaceArgumentCount);
					if (interfaceMembers != null)
					{
						foreach (InterfaceMember member in interfaceMembers.Values)
						{
							string memberName = member.Name;
							if (SymbolTable.Instance.GetImplementations(memberName).Count == 0)
							{
								string declaringName;
								if (SymbolTable.Instance.TryFindImplementation(baseType, memberName, out declaringName) || FrameworkTypes.Instance.TryFindImplementation(baseType, memberName, baseTypeArgumentCount))
								{
									string simpleName = LineUtil.GetSimpleName(interfaceName);
									if (declaringName.Length > 0)
									{
										if (declaringName == simpleName || declaringName == interfaceName)
											continue;
										if (TypeNames.AreEquivalent(declaringName, interfaceName))
											continue;
									}
									else if (SymbolTable.Instance.InheritsFrom(baseType, baseTypeArgumentCount, interfaceName))
									{
										continue;
									}
									string qualifier;
									if (interfaceName.IndexOf('.') == -1)
										qualifier = interfaceName;
									else if (TypeNames.AreEquivalent(simpleName, interfaceName))
										qualifier = simpleName;
									else
										qualifier = interfaceName;
									string implementedMember = qualifier + "." + memberName;
									string key = implementedMember + member.Parameters;
									if (!generated.Contains(key))
									{
										generated.Add(key);
										string indent = StringUtil.GetIndent(line);
										if (implementationLines.Count > 0)
											implementationLines.Add("\r\n");
										string memberKind;
										if (member.IsFunction)
											memberKind = VBKeywords.Function;
										else if (member.IsProperty)
											memberKind = VBKeywords.Property;
										else
											memberKind = VBKeywords.Sub;
										// Properties lacking a getter become WriteOnly and those
										// lacking a setter ReadOnly. Indexers are named
										// Interface_Item and implement Interface.Item. Functions
										// return MyBase.Member(arguments), properties forward Get
										// and Set to MyBase, and subs call
										// MyBase.Member(arguments). Each stub ends with "End" plus
										// its kind.
										if (member.IsProperty)
										{
											string accessModifier = "";
											if (!member.HasGetter)
												accessModifier = VBKeywords.WriteOnly;
											else if (!member.HasSetter)
												accessModifier = VBKeywords.ReadOnly;
											if (member.IsIndexer)
												implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + VBKeywords.Private + " " + (accessModifier.Length > 0 ? accessModifier + " " : "") + memberKind + " " + simpleName + "_Item(" + member.Parameters + ") " + VBKeywords.As + " " + member.Type + " " + VBKeywords.Implements + " " + qualifier + ".Item");
											else
												implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + VBKeywords.Private + " " + (accessModifier.Length > 0 ? accessModifier + " " : "") + memberKind + " " + simpleName + "_" + memberName.TrimStart('@') + "(" + member.Parameters + ") " + VBKeywords.As + " " + member.Type + " " + VBKeywords.Implements + " " + implementedMember);
										}
										else if (member.IsFunction)
										{
											implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + VBKeywords.Private + " " + memberKind + " " + simpleName + "_" + memberName.TrimStart('@') + "(" + member.Parameters + ") " + VBKeywords.As + " " + member.Type + " " + VBKeywords.Implements + " " + implementedMember);
										}
										else
										{
											implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + VBKeywords.Private + " " + memberKind + " " + simpleName + "_" + memberName.TrimStart('@') + "(" + member.Parameters + ") " + VBKeywords.Implements + " " + implementedMember);
										}
										if (member.IsFunction)
										{
											implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.Return + " " + VBKeywords.MyBase + "." + memberName + "(" + member.Arguments + ")");
										}
										else if (member.IsProperty)
										{
											if (member.HasGetter)
											{
												implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.Get);
												if (member.IsIndexer)
													implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.Return + " " + VBKeywords.MyBase + ".Item(" + member.Arguments + ")");
												else
													implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.Return + " " + VBKeywords.MyBase + "." + memberName);
												implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.EndGet);
											}
											if (member.HasSetter)
											{
												implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.Set);
												if (member.IsIndexer)
													implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.MyBase + ".Item(" + member.Arguments + ") = " + CSharpKeywords.Value);
												else
													implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.MyBase + "." + memberName + " = " + CSharpKeywords.Value);
												implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.EndSet);
											}
										}
										else
										{
											implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + VBKeywords.MyBase + "." + memberName + "(" + member.Arguments + ")");
										}
										implementationLines.Add("\r\n" + indent + Formatting.IndentUnit + "End " + memberKind);
									}
								}
							}
						}
					}
				}
			}
		}
		// All implemented interfaces go on one Implements line, separated by commas.
		if (implementsList.Count > 0)
		{
			string implementsText = "";
			foreach (string implemented in implementsList)
			{
				if (implementsText.Length == 0)
					implementsText = implemented;
				else
					implementsText = implementsText + ", " + implemented;
			}
			typeMembers = typeMembers + "\r\n" + StringUtil.GetIndent(line) + Formatting.IndentUnit + VBKeywords.Implements + " " + implementsText;
		}
	}

	/// <summary>
	/// Converts a for header and pushes its loop block. The next code line is checked first: an
	/// opening brace, or a statement ending in ';', tells ConvertForHeader that a body follows.
	/// When ConvertForHeader reports convertedToWhile, a WhileBlock is pushed instead, with setup
	/// text from ConvertForToWhile. The initializer, increment and setup are stored on the block.
	/// </summary>
	private static void ConvertForStatement(ref string line, PassState state, StringBuilder output, List<string> lines, int index)
	{
		bool endsWithSemicolon = false;
		bool followedByBrace = false;
		int next = LineUtil.NextCodeLineIndex(lines, index + 1, true);
		string increment;
		bool convertedToWhile;
		string initializer;
		Block block;
		string whileSetup;
		if (next > -1)
		{
			string nextLine = lines[next].Trim();
			string nextComment;
			LineUtil.SplitComment(ref nextLine, out nextComment);
			if (nextLine == "{")
				followedByBrace = true;
			else if (TextUtil.EndsWith(nextLine, ';'))
				endsWithSemicolon = true;
		}
		LineConverter.ConvertForHeader(ref line, lines, index, state.Blocks.Count, followedByBrace | endsWithSemicolon, out increment, out convertedToWhile, out initializer);
		if (convertedToWhile)
		{
			block = new Block(BlockKind.WhileBlock, StringUtil.GetIndent(line), null);
			LineConverter.ConvertForToWhile(ref line, output, state.Blocks.Count, state, out whileSetup);
		}
		else
		{
			whileSetup = "";
			block = new Block(BlockKind.ForBlock, StringUtil.GetIndent(line), null);
		}
		block.SetLoopParts(initializer, increment, whileSetup);
		state.Blocks.Push(block);
	}

	/// <summary>
	/// Handles braces and block keywords recognized by ClassifyBraceLine. An opening brace opens
	/// the waiting block or starts a new one. A closing brace closes blocks through BlockCloser and
	/// writes the closing text. Keywords such as else, try, get, set, do, add and remove push their
	/// blocks. handled is false for any other line, and skipLine means the caller writes nothing
	/// more.
	/// </summary>
	private static void ConvertBraceLine(ref string line, PassState state, out bool handled, out bool skipLine, bool isNested, StringBuilder output, List<string> lines, int index, ref int lastIndex, ref string trailingComment, ref bool closedDoWhile, Dictionary<string, string> localRenames, PreprocessorState preprocessor)
	{
		skipLine = false;
		bool isTry, isCatch, isFinally, isGet, isSet, isElse, isDo, isChecked, isUnchecked, isUnsafe, isOpeningBrace, isClosingBrace, isBreak, isContinue, isAdd, isRemove;
		LineConverter.ClassifyBraceLine(ref line, state.InEnum, state.Blocks, out handled, out isTry, out isCatch, out isFinally, out isGet, out isSet, out isElse, out isDo, out isChecked, out isUnchecked, out isUnsafe, out isOpeningBrace, out isClosingBrace, out isBreak, out isContinue, out isAdd, out isRemove);
		if (!handled)
			return;
		line = line.TrimEnd(';', ' ');
		if (isOpeningBrace)
		{
			Block current;
			if (state.Blocks.Count > 0)
				current = state.Blocks.Peek();
			else
				current = new Block(BlockKind.UnknownBlock, "", null);
			// A checked, unchecked or fixed block not yet waiting for its closing brace takes the
			// brace, which is not written, since those headers were commented out.
			if (state.Blocks.Count > 0 && current.State != BraceState.WaitingForClosingBrace && (current.Kind == BlockKind.CheckedBlock || current.Kind == BlockKind.UncheckedBlock || current.Kind == BlockKind.FixedBlock))
			{
				current.OpenBrace();
			}
			else if (state.Blocks.Count == 0 || current.State != BraceState.WaitingForOpeningBrace)
			{
				// A brace that opens no waiting block starts an unknown block in declarations or
				// directly inside a switch. In executable code a bare block is written as "If True
				// Then", giving the braces a VB block to map to.
				if (!state.InExecutableCode || state.Blocks.Count > 0 && current.Kind == BlockKind.SwitchBlock)
				{
					state.Blocks.Push(new Block(BlockKind.UnknownBlock, BraceState.WaitingForClosingBrace, StringUtil.GetIndent(line)));
				}
				else if (state.InExecutableCode)
				{
					string indent = StringUtil.GetIndent(line);
					state.Blocks.Push(new Block(BlockKind.IfBlock, BraceState.WaitingForClosingBrace, indent));
					output.Append("\r\n" + indent + VBKeywords.If + " True " + VBKeywords.Then);
				}
			}
			else if (current.State == BraceState.WaitingForOpeningBrace)
			{
				current.OpenBrace();
			}
			// The brace itself is not written, so a comment on it is appended to the output
			// directly.
			if (trailingComment.Length > 0)
			{
				output.Append(" " + App.CommentPrefix + trailingComment);
				trailingComment = "";
			}
			skipLine = true;
			return;
		}
		if (isClosingBrace)
		{
			if (state.Blocks.Count > 0)
			{
				bool closedClass, closedStruct, closedMember, closedInterface, closedNamespace, closedCustomEvent;
				BlockCloser.Close(state, lines, index, true, out closedClass, out closedStruct, out closedMember, out closedInterface, out closedNamespace, out closedCustomEvent);
				// When the brace ended a member, the per-member state is reset. For a custom
				// event, the RaiseEvent accessor is generated from the event's delegate parameters
				// before End RaiseEvent.
				if (closedMember)
				{
					ResetMemberState(state, localRenames);
					if (closedCustomEvent)
					{
						string parameters;
						// For a generic event type, the delegate is looked up by its name before
						// "(Of " and by its type-argument count. When the arguments end in an
						// EventArgs type, their last type name replaces the type after the last "
						// As ". For example, with "ByVal sender As Object, ByVal e As T" and "(Of
						// MyEventArgs)", the last parameter becomes "ByVal e As MyEventArgs". An
						// unknown delegate falls back to sender and EventArgs parameters.
						int genericStart = StringUtil.IndexOfText(state.EventType, "(Of ", 0, false, true);
						string typeArguments;
						if (genericStart > -1)
						{
							typeArguments = state.EventType.Substring(genericStart);
							parameters = GetDelegateParameters(state.EventType.Substring(0, genericStart), GenericUtil.CountTypeArguments(typeArguments));
						}
						else
						{
							typeArguments = "";
							parameters = GetDelegateParameters(state.EventType, 0);
						}
						string indent = StringUtil.GetIndent(line) + Formatting.IndentUnit;
						if (parameters == null)
						{
							parameters = "ByVal sender As Object, ByVal e As EventArgs";
						}
						else
						{
							bool replacedArgumentsType = false;
							if (typeArguments.Length > 0 && TextUtil.EndsWith(typeArguments, "EventArgs)"))
							{
								string argumentsType = IdentifierUtil.GetLastTypeName(typeArguments.Substring(0, typeArguments.Length - 1), -1);
								int asIndex = TextUtil.LastIndexOf(parameters, " As ");
								if (asIndex > -1)
								{
									replacedArgumentsType = true;
									parameters = parameters.Substring(0, asIndex) + " As " + argumentsType;
								}
							}
							if (!replacedArgumentsType)
								parameters += typeArguments;
						}
						output.Append("\r\n" + indent + VBKeywords.RaiseEvent + "(" + parameters + ")");
						if (state.AddHandlerTarget.Length > 0 || state.DelegateField.Length > 0)
						{
							// Argument lists are built from the parameter names: allArguments
							// holds all of them and eventArguments all but the first, so "sender,
							// e" gives "sender, e" and "e". A target on MyBase calls MyBase.On
							// plus the event name with eventArguments. An unqualified or Me target
							// raises the event with allArguments. A delegate field is invoked only
							// when it is not Nothing.
							string[] parameterList = StringUtil.SplitTopLevel(parameters, ',', false);
							string allArguments = "";
							string eventArguments = "";
							for (int parameterIndex = 0; parameterIndex < parameterList.Length; parameterIndex++)
							{
								if (parameterIndex > 0)
									allArguments += ", ";
								if (parameterIndex > 1)
									eventArguments += ", ";
								int asIndex = TextUtil.IndexOf(parameterList[parameterIndex], " As ");
								if (asIndex > -1)
								{
									string parameterName = IdentifierUtil.GetLastIdentifier(parameterList[parameterIndex].Substring(0, asIndex), -1);
									allArguments += parameterName;
									if (parameterIndex > 0)
										eventArguments += parameterName;
								}
							}
							if (state.AddHandlerTarget.Length > 0)
							{
								if (TextUtil.StartsWith(state.AddHandlerTarget, VBKeywords.MyBase + "."))
								{
									int dotIndex = state.AddHandlerTarget.IndexOf('.');
									string raiseMethod = VBKeywords.MyBase + ".On" + state.AddHandlerTarget.Substring(dotIndex + 1);
									output.Append("\r\n" + indent + Formatting.IndentUnit + raiseMethod + "(" + eventArguments + ")");
								}
								else if (state.AddHandlerTarget.IndexOf('.') == -1 || TextUtil.StartsWith(state.AddHandlerTarget, VBKeywords.Me + "."))
								{
									string targetEvent = IdentifierUtil.GetLastIdentifier(state.AddHandlerTarget, -1);
									output.Append("\r\n" + indent + Formatting.IndentUnit + VBKeywords.RaiseEvent + " " + targetEvent + "(" + allArguments + ")");
								}
							}
							else if (state.DelegateField.Length > 0)
							{
								string fieldName = IdentifierUtil.GetLastIdentifier(state.DelegateField, -1);
								RenameKind renameKind;
								SymbolTable.Instance.ResolveMember(true, fieldName, true, state.MemberName, false, 0, out renameKind);
								string fieldReference;
								// A delegate field renamed by the naming options is referenced
								// under its adjusted name, keeping any qualifier before the last
								// dot.
								if (renameKind != RenameKind.None)
								{
									int lastDot = state.DelegateField.LastIndexOf('.');
									if (lastDot > -1)
										fieldReference = state.DelegateField.Substring(0, lastDot) + "." + Options.Naming.AdjustIdentifier(fieldName, IdentifierContext.None);
									else
										fieldReference = Options.Naming.AdjustIdentifier(fieldName, IdentifierContext.None);
								}
								else
								{
									fieldReference = state.DelegateField;
								}
								output.Append("\r\n" + indent + Formatting.IndentUnit + "If " + fieldReference + " IsNot Nothing Then");
								output.Append("\r\n" + indent + Formatting.IndentUnit + Formatting.IndentUnit + fieldReference + ".Invoke(" + allArguments + ")");
								output.Append("\r\n" + indent + Formatting.IndentUnit + "End If");
							}
						}
						output.Append("\r\n" + indent + "End " + VBKeywords.RaiseEvent);
						// The custom-event fields are cleared so the next event starts empty.
						state.EventType = "";
						state.AddHandlerTarget = "";
						state.DelegateField = "";
					}
				}
				if (closedInterface)
					state.InterfaceName = "";
				// Leaving a class, structure or interface exits the type context; leaving a class
				// or structure also clears LocalScope.
				if (closedClass | closedStruct | closedInterface)
					TypeContext.Instance.ExitType();
				if (closedClass | closedStruct)
				{
					LocalScope.Clear();
				}
				else if (closedNamespace && TypeContext.Instance.NamespaceDepth > 0)
				{
					string closedNamespaceName = TypeContext.Instance.ExitNamespace();
					if (!App.IsSnippet && TypeContext.Instance.FullNamespace.Length == 0 && state.InRootNamespace)
					{
						state.InRootNamespace = false;
						if (closedNamespaceName == ProjectSettings.Instance.RootNamespace && Options.Conversion.OmitRootNamespace)
						{
							skipLine = true;
							return;
						}
					}
				}
				if (!isNested)
					ConversionNotes.Flush(output);
				// Otherwise BlockCloser.AppendClosing writes the closing text, and
				// RemoveLocalsAbove gets the remaining block count plus one.
				BlockCloser.AppendClosing(lines, index, output, preprocessor, ref trailingComment);
				SymbolTable.Instance.RemoveLocalsAbove(state.Blocks.Count + 1);
				skipLine = true;
				return;
			}
			SymbolTable.Instance.RemoveLocalsAbove(state.Blocks.Count + 1);
			return;
		}
		if (state.Blocks.Count > 0)
		{
			// A continue first writes the enclosing loop's stored Text, if there is any, on its
			// own line at the continue's indentation.
			if (isContinue)
			{
				Block loop = StatementMatcher.FindEnclosingLoop(state.Blocks);
				if (loop != null && loop.Text.Length > 0)
					output.Append("\r\n" + StringUtil.GetIndent(line) + loop.Text.TrimStart());
			}
			// A break right before another case or default is dropped, since a VB Case section
			// ends without it. So is a break that directly precedes the switch's closing brace,
			// whether it sits in the switch itself or in a bare braced block inside it. Any other
			// break that has a following code line becomes Exit Select.
			if (isBreak)
			{
				int next = LineUtil.NextCodeLineIndex(lines, index + 1, true);
				if (next > -1)
				{
					if (StringUtil.StartsWith(lines[next], 0, CSharpKeywords.Case, true, false, true) || StringUtil.StartsWith(lines[next], 0, CSharpKeywords.Default, true, false, true))
					{
						skipLine = true;
						return;
					}
					Block[] blocks = state.Blocks.ToArray();
					Block innermost = blocks[0];
					Block outer;
					if (state.Blocks.Count > 1)
						outer = blocks[1];
					else
						outer = null;
					if (innermost.Kind == BlockKind.SwitchBlock && innermost.State == BraceState.WaitingForClosingBrace && StringUtil.StartsWith(lines[next], 0, '}', true))
					{
						skipLine = true;
						return;
					}
					if (outer != null && outer.Kind == BlockKind.SwitchBlock && outer.State == BraceState.WaitingForClosingBrace && innermost.Kind == BlockKind.UnknownBlock && innermost.State == BraceState.WaitingForClosingBrace && StringUtil.StartsWith(lines[next], 0, '}', true))
					{
						skipLine = true;
						return;
					}
					line = StringUtil.ReplaceWord(line, CSharpKeywords.Break, VBKeywords.ExitSelect, false, true);
				}
			}
		}
		if (isElse)
		{
			PushConditionalBlock(state, BlockKind.ElseBlock, "#If ", lines, index, line, preprocessor);
			return;
		}
		if (isTry)
		{
			state.InExecutableCode = true;
			state.Blocks.Push(new Block(BlockKind.TryBlock, StringUtil.GetIndent(line), null));
			return;
		}
		if (isCatch)
		{
			state.Blocks.Push(new Block(BlockKind.CatchBlock, StringUtil.GetIndent(line), null));
			return;
		}
		if (isFinally)
		{
			state.Blocks.Push(new Block(BlockKind.FinallyBlock, StringUtil.GetIndent(line), null));
			return;
		}
		if (isGet)
		{
			state.InExecutableCode = true;
			state.Blocks.Push(new Block(BlockKind.GetBlock, StringUtil.GetIndent(line), null));
			return;
		}
		if (isSet)
		{
			state.InExecutableCode = true;
			state.Blocks.Push(new Block(BlockKind.SetBlock, StringUtil.GetIndent(line), null));
			string propertyType;
			string arraySuffix = "";
			string baseTypeName, genericArguments;
			int genericStart;
			// Splits the property type for the value local: "Integer[]" gives base Integer and
			// suffix "[]", and "Dictionary(Of String, Integer)" gives base Dictionary and generic
			// arguments "(Of String, Integer)". value is registered as a local at the current
			// depth. The set accessor then gets a value parameter of the full property type, with
			// ByVal unless OmitByVal is on.
			if (TextUtil.EndsWith(state.PropertyType, ']'))
			{
				int bracketIndex = BracketUtil.FindOpeningBracket(state.PropertyType, state.PropertyType.Length - 1);
				if (bracketIndex > -1)
				{
					arraySuffix = state.PropertyType.Substring(bracketIndex);
					propertyType = state.PropertyType.Substring(0, bracketIndex).TrimEnd();
				}
				else
				{
					propertyType = state.PropertyType;
				}
			}
			else
			{
				propertyType = state.PropertyType;
			}
			genericArguments = "";
			genericStart = TextUtil.IndexOf(propertyType, "(Of ");
			if (genericStart > -1)
			{
				baseTypeName = propertyType.Substring(0, genericStart).TrimEnd();
				int genericEnd = BracketUtil.FindClosingBracket(propertyType, genericStart);
				if (genericEnd > -1)
					genericArguments = propertyType.Substring(genericStart, 1 + genericEnd - genericStart);
			}
			else
			{
				baseTypeName = propertyType;
			}
			SymbolTable.Instance.AddLocal(CSharpKeywords.Value, true, baseTypeName, state.Blocks.Count, false, genericArguments, arraySuffix, false, "", false, false);
			if (state.PropertyType.Length > 0)
			{
				if (Options.Formatting.OmitByVal)
				{
					line = line + "(" + CSharpKeywords.Value + " " + VBKeywords.As + " " + state.PropertyType + ")";
					return;
				}
				line = line + "(" + VBKeywords.ByVal + " " + CSharpKeywords.Value + " " + VBKeywords.As + " " + state.PropertyType + ")";
				return;
			}
		}
		else
		{
			// Reached only when the line is not a set accessor. Checked and unchecked headers are
			// commented out with a note but still push blocks, so their braces match; an unsafe
			// block is commented out whole.
			if (isDo)
			{
				state.InExecutableCode = true;
				ControlStatements.EnsureBraces(lines, index);
				state.Blocks.Push(new Block(BlockKind.DoWhileBlock, StringUtil.GetIndent(line), null));
				return;
			}
			if (isChecked)
			{
				state.InExecutableCode = true;
				state.Blocks.Push(new Block(BlockKind.CheckedBlock, StringUtil.GetIndent(line), null));
				ConversionNotes.Add(NoteKind.CheckedBlock);
				line = LineUtil.CommentOut(line);
				return;
			}
			if (isUnchecked)
			{
				state.InExecutableCode = true;
				state.Blocks.Push(new Block(BlockKind.UncheckedBlock, StringUtil.GetIndent(line), null));
				ConversionNotes.Add(NoteKind.UncheckedBlock);
				line = LineUtil.CommentOut(line);
				return;
			}
			if (isUnsafe)
			{
				state.InExecutableCode = true;
				ConversionNotes.Add(NoteKind.CSharpUnsafeCode);
				BlockScanner.CommentOutBlock(ref line, lines, index);
				return;
			}
			// Custom event add and remove accessors get a value parameter typed with the event
			// type, registered as a local at depth 0, and push their handler blocks. With no known
			// event type, the parameter list is left out.
			if (isAdd | isRemove)
			{
				state.InExecutableCode = true;
				string valueParameter;
				if (state.EventType.Length > 0)
				{
					if (Options.Formatting.OmitByVal)
						valueParameter = "(" + CSharpKeywords.Value + " " + VBKeywords.As + " " + state.EventType + ")";
					else
						valueParameter = "(" + VBKeywords.ByVal + " " + CSharpKeywords.Value + " " + VBKeywords.As + " " + state.EventType + ")";
					SymbolTable.Instance.AddLocal(CSharpKeywords.Value, true, state.EventType, 0, false, "", "", false, "", false, false);
				}
				else
				{
					valueParameter = "";
				}
				if (isAdd)
				{
					line = StringUtil.ReplaceToken(line, "add", VBKeywords.AddHandler + valueParameter, false, false, true);
					state.Blocks.Push(new Block(BlockKind.EventAddHandlerBlock, StringUtil.GetIndent(line), null));
					return;
				}
				if (isRemove)
				{
					line = StringUtil.ReplaceToken(line, "remove", VBKeywords.RemoveHandler + valueParameter, false, false, true);
					state.Blocks.Push(new Block(BlockKind.EventRemoveHandlerBlock, StringUtil.GetIndent(line), null));
				}
			}
		}
	}

	/// <summary>
	/// Looks the delegate up in the project's symbols first, then in framework types, and returns
	/// null when neither knows it; the custom-event code then uses a default signature.
	/// </summary>
	private static string GetDelegateParameters(string delegateName, int typeArgumentCount)
	{
		if (SymbolTable.Instance.IsDelegate(delegateName, typeArgumentCount))
			return SymbolTable.Instance.GetDelegateParameters(delegateName, typeArgumentCount);
		if (FrameworkTypes.Instance.IsDelegate(delegateName, typeArgumentCount))
			return FrameworkTypes.Instance.GetDelegateParameters(delegateName, typeArgumentCount);
		return null;
	}

	/// <summary>
	/// Converts a namespace statement and pushes its block. A Properties namespace with a Resources
	/// class ahead is renamed My.Resources, or My when a Settings class is ahead. Any open global
	/// namespace is closed first. With a root namespace set outside snippets, the root itself is
	/// skipped when OmitRootNamespace is on. A top-level statement naming a child of the root, such
	/// as "Root.Data", loses the "Root." prefix.
	/// </summary>
	private static void ConvertNamespace(ref string line, PassState state, List<string> lines, int index, StringBuilder output, out bool skipLine)
	{
		skipLine = false;
		state.DeclarationStarted = true;
		line = StringUtil.ReplaceToken(line, "namespace", "Namespace", false, false, true);
		state.NamespaceName = line.Trim().Substring("namespace".Length).Trim();
		TypeContext.Instance.EnterNamespace(state.NamespaceName);
		if (state.NamespaceName == "Properties" || StringUtil.IndexOfText(state.NamespaceName, ".Properties", 0, false, true) > -1)
		{
			int foundIndex;
			if (BlockScanner.FindAhead(lines, "class Resources", index, false, false, out foundIndex, "", false))
				line = StringUtil.ReplaceToken(line, state.NamespaceName, "My.Resources", false, false, true);
			else if (BlockScanner.FindAhead(lines, "class Settings", index, false, false, out foundIndex, "", false))
				line = StringUtil.ReplaceToken(line, state.NamespaceName, "My", false, false, true);
		}
		state.Blocks.Push(new Block(BlockKind.NamespaceBlock, StringUtil.GetIndent(line), null));
		if (!App.IsSnippet && state.GlobalNamespaceOpened && Options.Conversion.OmitRootNamespace && ProjectSettings.Instance.RootNamespace.Length > 0)
			output.Append("\r\nEnd Namespace\r\n");
		state.GlobalNamespaceOpened = false;
		if (!App.IsSnippet && ProjectSettings.Instance.RootNamespace.Length > 0)
		{
			if (TypeContext.Instance.FullNamespace == ProjectSettings.Instance.RootNamespace)
			{
				state.InRootNamespace = true;
				if (Options.Conversion.OmitRootNamespace)
				{
					skipLine = true;
					return;
				}
			}
			else if (TextUtil.StartsWith(TypeContext.Instance.FullNamespace, ProjectSettings.Instance.RootNamespace + ".") && state.NamespaceName == TypeContext.Instance.FullNamespace)
			{
				state.InRootNamespace = true;
				if (Options.Conversion.OmitRootNamespace)
					line = StringUtil.ReplaceWord(line, ProjectSettings.Instance.RootNamespace + ".", "", false, true);
			}
		}
	}

	/// <summary>
	/// Converts a using directive. The root namespace's Properties import is dropped and recorded,
	/// a redundant directive becomes "ignore", and a repeated import without '=' is skipped. Before
	/// any declaration, the converted line stays in place with any extra line after it. After a
	/// declaration, an alias is written where it stands. A plain import is moved to the top of the
	/// output, first qualified against the enclosing namespaces when NamespaceImports does not know
	/// it.
	/// </summary>
	private static void ConvertUsingDirective(ref string line, PassState state, StringBuilder output, HashSet<string> importedNamespaces, ref bool skipPropertiesImport, out bool skipLine)
	{
		skipLine = false;
		int aliasCount = state.UsingAliases.Count;
		bool isRedundant;
		string namespaceName, additionalLine;
		LineConverter.ConvertUsingDirective(ref line, state.StaticUsings, state.UsingAliases, out isRedundant, out namespaceName, out additionalLine);
		if (ProjectSettings.Instance.RootNamespace.Length > 0 && namespaceName == ProjectSettings.Instance.RootNamespace + ".Properties")
		{
			skipPropertiesImport = true;
			skipLine = true;
			return;
		}
		if (isRedundant)
		{
			line = "ignore";
			skipLine = true;
			return;
		}
		// An alias is recognized by ConvertUsingDirective having added an entry to UsingAliases.
		bool isAlias = state.UsingAliases.Count > aliasCount;
		if (importedNamespaces.Contains(namespaceName) && line.IndexOf('=') == -1)
		{
			skipLine = true;
			return;
		}
		if (!importedNamespaces.Contains(namespaceName))
			importedNamespaces.Add(namespaceName);
		if (state.DeclarationStarted)
		{
			ConversionNotes.Flush(output);
			if (isAlias)
			{
				output.Append("\r\n" + line);
			}
			else
			{
				if (!isAlias && !NamespaceImports.Contains(namespaceName))
				{
					string currentNamespace = TypeContext.Instance.FullNamespace;
					bool found = false;
					// Tries the enclosing namespaces from the innermost outward. In namespace
					// "A.B" with using "C", it checks "A.B.C", then "A.C", and stops once the
					// candidate has no dot. A hit replaces the name in the line and in
					// NamespaceImports.
					string candidate = currentNamespace;
					while (!found)
					{
						if (App.Cancelled)
							return;
						string qualifiedName = candidate + "." + namespaceName;
						if (NamespaceImports.Contains(qualifiedName))
						{
							line = StringUtil.ReplaceWord(line, namespaceName, qualifiedName, false, true);
							NamespaceImports.Remove(namespaceName);
							NamespaceImports.Add(qualifiedName);
							found = true;
						}
						else
						{
							int lastDot = candidate.LastIndexOf('.');
							if (lastDot <= -1)
								break;
							candidate = candidate.Substring(0, lastDot);
						}
					}
				}
				// The import goes at the very top, followed by a blank line unless the output
				// already starts with Imports.
				if (StringUtil.StartsWith(output.ToString(), 0, "Imports ", true, true, true))
					output.Insert(0, line.TrimStart() + "\r\n");
				else
					output.Insert(0, line.TrimStart() + "\r\n\r\n");
			}
			skipLine = true;
			return;
		}
		if (additionalLine.Length > 0)
			output.Append("\r\n" + additionalLine);
	}

	/// <summary>
	/// Converts an interface header. Sets InInterface and InterfaceName, so following lines take
	/// the interface path in ConvertCodeLine, pushes an InterfaceBlock, adds any inherited
	/// interfaces to typeMembers, and enters the type in TypeContext.
	/// </summary>
	private static void ConvertInterfaceHeader(ref string line, PassState state, List<string> lines, int index, ref string typeMembers, out bool commentedOut)
	{
		commentedOut = false;
		state.DeclarationStarted = true;
		if (LineClassifier.IsUnconvertible(line))
		{
			BlockScanner.CommentOutBlock(ref line, lines, index);
			commentedOut = true;
			return;
		}
		List<string> typeParameters;
		Dictionary<string, List<string>> constraints;
		GenericUtil.ParseTypeParameters(GenericUtil.NormalizeTypeParameters(line), out typeParameters, out constraints);
		state.InInterface = true;
		state.InterfaceName = LineClassifier.GetInterfaceName(line);
		string inheritsText;
		LineConverter.ConvertInterfaceHeader(ref line, out inheritsText);
		state.Blocks.Push(new Block(BlockKind.InterfaceBlock, StringUtil.GetIndent(line), null));
		if (inheritsText.Length > 0)
			typeMembers = typeMembers + "\r\n" + StringUtil.GetIndent(line) + Formatting.IndentUnit + inheritsText;
		TypeContext.Instance.EnterType(state.InterfaceName, typeParameters, constraints, TypeKind.InterfaceType, false, new List<string>(), false, StringUtil.GetIndent(line), false);
	}

	/// <summary>
	/// Converts a structure header, pushes its block, enters the type, and adds an Implements line
	/// listing its interfaces to typeMembers.
	/// </summary>
	private static void ConvertStructHeader(ref string line, PassState state, List<string> lines, int index, ref string typeMembers, out bool commentedOut)
	{
		commentedOut = false;
		LocalScope.Clear();
		state.DeclarationStarted = true;
		if (LineClassifier.IsUnconvertible(line))
		{
			BlockScanner.CommentOutBlock(ref line, lines, index);
			commentedOut = true;
			return;
		}
		List<string> typeParameters;
		Dictionary<string, List<string>> constraints;
		// Type parameters are parsed after "(Of " and ')' are turned into angle brackets, so
		// "Pair(Of T)" reads as "Pair<T>".
		GenericUtil.ParseTypeParameters(line.Replace("(Of ", "<").Replace(')', '>'), out typeParameters, out constraints);
		List<string> implementsList = new List<string>();
		List<string> interfaceNames = new List<string>();
		string structName = LineClassifier.GetStructName(line);
		LineConverter.ConvertStructHeader(ref line, implementsList, interfaceNames);
		state.Blocks.Push(new Block(BlockKind.StructBlock, StringUtil.GetIndent(line), null));
		TypeContext.Instance.EnterType(structName, typeParameters, constraints, TypeKind.DotNetStructType, false, interfaceNames, true, StringUtil.GetIndent(line), false);
		TypeContext.Instance.SetImplementedInterfaces(interfaceNames);
		if (implementsList.Count > 0)
		{
			string implementsText = "";
			foreach (string implemented in implementsList)
			{
				if (implementsText.Length == 0)
					implementsText = implemented;
				else
					implementsText = implementsText + ", " + implemented;
			}
			typeMembers = typeMembers + "\r\n" + StringUtil.GetIndent(line) + Formatting.IndentUnit + VBKeywords.Implements + " " + implementsText;
		}
	}

	/// <summary>
	/// Converts an abstract member header through ConvertMemberHeader without opening a block;
	/// unsupported or unconvertible ones are commented out.
	/// </summary>
	private static void ConvertAbstractMethod(ref string line, PassState state, List<string> lines, int index, StringBuilder output, ref string memberAttributes, out bool isExtension, out bool commentedOut)
	{
		isExtension = false;
		commentedOut = false;
		if (LineClassifier.IsUnsupportedMember(line))
		{
			ConversionNotes.Add(NoteKind.UnsupportedMember);
			line = LineUtil.CommentOut(line);
			commentedOut = true;
			return;
		}
		if (LineClassifier.IsUnconvertible(line))
		{
			line = LineUtil.CommentOut(line);
			commentedOut = true;
			return;
		}
		TypeContext.Instance.BeginMember(StringUtil.GetPrecedingLines(lines, index));
		BlockKind blockKind;
		string returnType;
		bool isConstructor;
		string memberName, initializer;
		ReturnTypeDetails returnDetails;
		LineConverter.ConvertMemberHeader(ref line, lines, index, output, out blockKind, TypeContext.Instance.GetCurrentTypeName(), true, false, false, out returnType, memberAttributes, TypeContext.Instance.CurrentTypeSymbol, TypeContext.Instance.CurrentTypeParameters, TypeContext.Instance.CurrentTypeParameterCount, out isConstructor, false, null, out memberName, out isExtension, false, null, out initializer, out returnDetails);
		TypeContext.Instance.EndMember();
		memberAttributes = "";
	}

	/// <summary>
	/// Converts a partial method declaration into "Partial Private" form. VB partial methods need
	/// an empty body, so the matching End Sub, End Function or End Property is handed back in
	/// closingStatement for the caller to write after the line.
	/// </summary>
	private static void ConvertPartialMethod(ref string line, List<string> lines, int index, StringBuilder output, ref string memberAttributes, out bool isExtension, out string closingStatement, out bool commentedOut)
	{
		isExtension = false;
		closingStatement = "";
		commentedOut = false;
		if (LineClassifier.IsUnsupportedMember(line))
		{
			ConversionNotes.Add(NoteKind.UnsupportedMember);
			line = LineUtil.CommentOut(line);
			commentedOut = true;
			return;
		}
		if (LineClassifier.IsUnconvertible(line))
		{
			line = LineUtil.CommentOut(line);
			commentedOut = true;
			return;
		}
		TypeContext.Instance.BeginMember(StringUtil.GetPrecedingLines(lines, index));
		BlockKind blockKind;
		string returnType;
		bool isConstructor;
		string memberName, initializer;
		ReturnTypeDetails returnDetails;
		LineConverter.ConvertMemberHeader(ref line, lines, index, output, out blockKind, "", false, false, false, out returnType, memberAttributes, null, "", 0, out isConstructor, false, null, out memberName, out isExtension, false, null, out initializer, out returnDetails);
		TypeContext.Instance.EndMember();
		memberAttributes = "";
		line = StringUtil.ReplaceWord(line, "partial", VBKeywords.Partial + " " + VBKeywords.Private, false, true);
		switch (blockKind)
		{
			case BlockKind.SubBlock:
				closingStatement = "\r\n" + StringUtil.GetIndent(line) + VBKeywords.EndSub;
				return;
			case BlockKind.FunctionBlock:
				closingStatement = "\r\n" + StringUtil.GetIndent(line) + VBKeywords.EndFunction;
				return;
			case BlockKind.PropertyBlock:
				closingStatement = "\r\n" + StringUtil.GetIndent(line) + VBKeywords.EndProperty;
				return;
			default:
				return;
		}
	}

	/// <summary>
	/// Converts a case label and folds the following case labels into it: "case 1:" then "case 2:"
	/// becomes "Case 1, 2", and each folded line is set to "ignore". Blank and comment lines are
	/// passed over, and any other code stops the scan. If "default:" follows the labels, skipLine
	/// is set and this line is not written. A pattern variable gets a note, and so does a
	/// positional pattern.
	/// </summary>
	private static void ConvertCaseStatement(ref string line, PassState state, List<string> lines, int index, out bool skipLine)
	{
		skipLine = false;
		bool hasPatternVariable, hasPositionalPattern;
		LineClassifier.AnalyzeCasePattern(line, out hasPatternVariable, out hasPositionalPattern);
		if (hasPatternVariable)
			ConversionNotes.Add(NoteKind.CasePatternVariable);
		else if (hasPositionalPattern)
			ConversionNotes.Add(NoteKind.CasePositionalPattern);
		SymbolTable.Instance.RemoveLocalsAbove(state.Blocks.Count);
		line = StringUtil.ReplaceToken(line, CSharpKeywords.Case, VBKeywords.Case, false, false, true);
		line = line.TrimEnd(':');
		for (int next = index + 1; next < lines.Count; next++)
		{
			string nextLine = lines[next].Trim();
			if (StringUtil.StartsWith(nextLine, 0, CSharpKeywords.Case, false, false, true))
			{
				string nextComment;
				LineUtil.SplitComment(ref nextLine, out nextComment);
				line = line + ", " + nextLine.Substring(CSharpKeywords.Case.Length).Trim().TrimEnd(':');
				lines[next] = "ignore";
			}
			else
			{
				if (TextUtil.RemoveWhitespace(nextLine) == CSharpKeywords.Default + ":")
				{
					skipLine = true;
					return;
				}
				if (nextLine.Length > 0 && !TextUtil.StartsWith(nextLine, App.CommentPrefix))
					break;
			}
		}
	}

	/// <summary>
	/// Converts a RemoveHandler statement. A fully parsed statement is rebuilt as "RemoveHandler
	/// event, handler". Otherwise, when the event name is not a known event, the statement text is
	/// replaced, with AddressOf before the handler unless the handler is itself an event and not a
	/// method.
	/// </summary>
	private static void ConvertRemoveHandler(ref string line)
	{
		string eventName, handler;
		bool isComplete;
		int statementStart, statementEnd;
		SymbolTable.Instance.ParseHandlerStatement(line, StatementKind.RemoveHandlerStatement, out eventName, out handler, out isComplete, out statementStart, out statementEnd);
		if (isComplete)
		{
			line = StringUtil.GetIndent(line) + VBKeywords.RemoveHandler + " " + eventName + ", " + handler;
			return;
		}
		if (!SymbolTable.Instance.IsEvent(eventName))
		{
			if (SymbolTable.Instance.IsEvent(handler) && !SymbolTable.Instance.IsMethod(handler))
			{
				line = StringUtil.ReplaceAt(line, statementStart, 1 + statementEnd - statementStart, VBKeywords.RemoveHandler + " " + eventName + ", " + handler);
				return;
			}
			line = StringUtil.ReplaceAt(line, statementStart, 1 + statementEnd - statementStart, VBKeywords.RemoveHandler + " " + eventName + ", " + VBKeywords.AddressOf + " " + handler);
		}
	}

	/// <summary>
	/// Works like ConvertRemoveHandler for AddHandler, also checking framework events. Inside
	/// InitializeComponent the wiring line is dropped with a note. Inside a custom event, the event
	/// name is kept in AddHandlerTarget for the RaiseEvent accessor generated at the closing brace.
	/// </summary>
	private static void ConvertAddHandler(ref string line, PassState state, StringBuilder output, out bool skipLine)
	{
		skipLine = false;
		if (state.InInitializeComponent)
		{
			ConversionNotes.Add(NoteKind.InitializeComponentEventWireupsConvertedToHandles);
			ConversionNotes.Flush(output);
			skipLine = true;
			return;
		}
		string eventName, handler;
		bool isComplete;
		int statementStart, statementEnd;
		SymbolTable.Instance.ParseHandlerStatement(line, StatementKind.AddHandlerStatement, out eventName, out handler, out isComplete, out statementStart, out statementEnd);
		if (state.EventType.Length > 0)
			state.AddHandlerTarget = eventName;
		if (isComplete)
		{
			line = StringUtil.GetIndent(line) + VBKeywords.AddHandler + " " + eventName + ", " + handler;
			return;
		}
		if (!SymbolTable.Instance.IsEvent(eventName) && !FrameworkTypes.Instance.IsEvent(eventName))
		{
			if (SymbolTable.Instance.IsEvent(handler) && !SymbolTable.Instance.IsMethod(handler))
			{
				line = StringUtil.ReplaceAt(line, statementStart, 1 + statementEnd - statementStart, VBKeywords.AddHandler + " " + eventName + ", " + handler);
				return;
			}
			line = StringUtil.ReplaceAt(line, statementStart, 1 + statementEnd - statementStart, VBKeywords.AddHandler + " " + eventName + ", " + VBKeywords.AddressOf + " " + handler);
		}
	}

	/// <summary>
	/// Converts a using statement and pushes a UsingBlock. "using(Nothing)" is dropped; when it has
	/// a body, its opening and closing braces become "ignore", leaving the body in the enclosing
	/// block. Otherwise ConvertUsingHeader may return setup text, which is written before the line.
	/// </summary>
	private static void ConvertUsingStatement(ref string line, PassState state, List<string> lines, int index, StringBuilder output, out bool skipLine)
	{
		skipLine = false;
		ControlStatements.EnsureBraces(lines, index);
		int openingLine, closingLine;
		if (TextUtil.RemoveWhitespace(line) == "using(Nothing)")
		{
			if (BlockScanner.HasBody(line, lines, index))
			{
				openingLine = LineUtil.NextCodeLineIndex(lines, index + 1, true);
				closingLine = BlockScanner.FindClosingBrace(lines, openingLine);
				if (closingLine > -1)
				{
					lines[openingLine] = "ignore";
					lines[closingLine] = "ignore";
				}
			}
			skipLine = true;
			return;
		}
		string prelude;
		SyntaxConverter.ConvertUsingHeader(ref line, out prelude);
		if (prelude.Length > 0)
			output.Append(prelude);
		Block block = new Block(BlockKind.UsingBlock, StringUtil.GetIndent(line), null);
		state.Blocks.Push(block);
	}

	/// <summary>
	/// Finds an event in the base type. Project symbols give both the declaring type and the event
	/// type. Framework types give only the event type and leave declaringName empty, which makes
	/// ConvertClassHeader check inheritance instead.
	/// </summary>
	private static bool TryFindBaseEvent(string baseType, string eventName, int baseTypeArgumentCount, out string declaringName, out string eventType)
	{
		declaringName = "";
		eventType = "";
		BaseEventInfo baseEvent = SymbolTable.Instance.FindBaseEvent(baseType, eventName);
		if (baseEvent != null)
		{
			declaringName = baseEvent.DeclaringTypeName;
			eventType = baseEvent.EventType;
			return true;
		}
		string frameworkEventType = FrameworkTypes.Instance.GetEventType(baseType, eventName, baseTypeArgumentCount);
		if (frameworkEventType.Length > 0)
		{
			eventType = frameworkEventType;
			return true;
		}
		return false;
	}

	/// <summary>
	/// At namespace depth zero, records that the global namespace is open. When the root namespace
	/// is omitted outside snippets, it also writes "Namespace Global" and indents the declaration
	/// one unit. MainPass closes it at the end, or ConvertNamespace does when a namespace statement
	/// follows.
	/// </summary>
	private static void OpenGlobalNamespace(ref string line, PassState state, StringBuilder output)
	{
		if (TypeContext.Instance.NamespaceDepth == 0)
		{
			state.GlobalNamespaceOpened = true;
			if (!App.IsSnippet && Options.Conversion.OmitRootNamespace && ProjectSettings.Instance.RootNamespace.Length > 0)
			{
				if (output.Length == 0)
					output.Append("Namespace Global");
				else
					output.Append("\r\nNamespace Global");
				line = Formatting.IndentUnit + line;
			}
		}
	}

	/// <summary>
	/// Adds a note when the line still contains "=&gt;", and returns whether it did.
	/// </summary>
	private static bool WarnIfLambda(string line)
	{
		if (StringUtil.IndexOfText(line, "=>", 0, false, true) > -1)
		{
			ConversionNotes.Add(NoteKind.LambdaExpressionsNotConvertedIfLocalsReferenced);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Inside a type whose base is Form or ends in .Form, DialogResult member names are fully
	/// qualified unless the project or framework symbols declare a DialogResult. They then refer to
	/// the System.Windows.Forms enum rather than the form's DialogResult property.
	/// </summary>
	private static void QualifyDialogResult(ref string line)
	{
		string baseTypeName = TypeContext.Instance.BaseTypeName;
		if (baseTypeName == "Form" || TextUtil.EndsWith(baseTypeName, ".Form"))
		{
			if (line.Contains("DialogResult") && !SymbolTable.Instance.IsDeclared("DialogResult") && !FrameworkTypes.Instance.IsDeclared("DialogResult"))
			{
				line = StringUtil.ReplaceWord(line, "DialogResult.Abort", "System.Windows.Forms.DialogResult.Abort", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.Cancel", "System.Windows.Forms.DialogResult.Cancel", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.Ignore", "System.Windows.Forms.DialogResult.Ignore", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.No", "System.Windows.Forms.DialogResult.No", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.None", "System.Windows.Forms.DialogResult.None", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.OK", "System.Windows.Forms.DialogResult.OK", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.Retry", "System.Windows.Forms.DialogResult.Retry", true, true);
				line = StringUtil.ReplaceWord(line, "DialogResult.Yes", "System.Windows.Forms.DialogResult.Yes", true, true);
			}
		}
	}

	/// <summary>
	/// State carried from line to line within a pass: the stack of open blocks, flags for the kind
	/// of code being converted, and details of the current member, namespace and custom event.
	/// </summary>
	internal class PassState
	{
		public bool InInterface;
		/// <summary>
		/// True while converting statements, when every line is classified as LineKind.Other;
		/// member headers and accessors set it, and ResetMemberState clears it.
		/// </summary>
		public bool InExecutableCode;
		public bool IsStaticMember;
		public bool InInitializeComponent;
		public ReturnValueConverter ReturnConverter;
		public bool InEnum;
		public bool InProperty;
		/// <summary>
		/// Label and switch counters restart at zero for each method or explicit event.
		/// </summary>
		public int LabelCounter;
		public int SwitchCounter;
		/// <summary>
		/// Set by namespace and type headers; after that, ConvertUsingDirective moves plain imports
		/// to the top of the output.
		/// </summary>
		public bool DeclarationStarted;
		/// <summary>
		/// InRootNamespace is true while inside the project's root namespace; GlobalNamespaceOpened
		/// records a global namespace that MainPass or ConvertNamespace must close.
		/// </summary>
		public bool InRootNamespace;
		public bool GlobalNamespaceOpened;

		/// <summary>
		/// Returns a copy whose Blocks stack holds a copy of each block made by Block.Copy;
		/// MemberwiseClone leaves the dictionaries shared with the source object.
		/// </summary>
		public PassState Copy
		{
			get
			{
				PassState copy = (PassState)MemberwiseClone();
				copy.Blocks = StackUtil.Copy<Block>(Blocks, block => block.Copy);
				return copy;
			}
		}

		public Stack<Block> Blocks = new Stack<Block>();
		public Dictionary<string, string> UsingAliases = new Dictionary<string, string>();
		public Dictionary<string, string> StaticUsings = new Dictionary<string, string>();
		public string InterfaceName = "";
		public string MemberName = "";
		/// <summary>
		/// PropertyType is written by ConvertMethodHeader and types the set accessor's value
		/// parameter.
		/// </summary>
		public string PropertyType = "";
		/// <summary>
		/// EventType, AddHandlerTarget and DelegateField describe the custom event being converted;
		/// the closing brace uses them to write the RaiseEvent accessor and then clears them.
		/// </summary>
		public string EventType = "";
		public string AddHandlerTarget = "";
		public string DelegateField = "";
		public string NamespaceName = "";

		public PassState()
		{
		}
	}
}
