/*
 * Rewrites one C# member declaration header (method, constructor, finalizer, operator, indexer,
 * property or delegate) into its Visual Basic form. The new text comes back through the ref
 * DeclarationInCSharp, and the block kind, name, return type, extension flag and any property
 * initializer come back through out parameters. Modifiers, async, generic parentheses and indexer
 * brackets are normalized first. The text is then split into modifiers, return type, name and
 * parameters and rebuilt as a Sub, Function, Operator or Property header, after which a generic
 * return suffix and the Handles, Implements, Overloads and Iterator keywords are added. Along the
 * way it can insert statements into OutputStatementList, reads and updates the shared
 * ProjectTypes, LibraryTypes, TypeResolver and Options state, and reports constructs without a VB
 * equivalent through ExceptionHelper.LeaveException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Instant_VB
{
	internal static partial class MethodsToVisualBasic
	{
		/// <summary>
		/// NextStatementIndex locates the statements after this declaration in OutputStatementList.
		/// The accessor scans, the synthesized accessors, the brace lookup for handler guards and
		/// the yield search all start from it, so the list and the index must describe the same
		/// state when this is called. PositionToAddFunctionResult is only passed on to
		/// ApplyBaseClassModifiers.
		/// </summary>
		public static void PerformMethodsConversion(ref string DeclarationInCSharp, List<string> OutputStatementList, int NextStatementIndex, StringBuilder ClassStatement, out SubFunctionPropertyShared.BlockType BlockType, string CurrentClassName, bool IsAbstract, bool IsAutoProperty, bool IsInInterface, out string ReturnType, string ReturnTypeAttributes, List<string> ImplementedInterfaces, string BaseClassName, int PositionToAddFunctionResult, out bool IsConstructor, bool RemoveEmptyBody, List<string> PropertyBackingVariableReplacements, out string MethodName, out bool IsExtensionMethod, bool IsDelegate, Dictionary<string, string> CombinedAttributes, out string PropertyInitializer, out ReturnTypeInfo ReturnTypeDescription)
		{
			// Every out parameter except BlockType gets a default here. This way the early
			// finalizer return still leaves them assigned, and so does the property path, which
			// never sets IsConstructor or IsExtensionMethod.
			IsConstructor = false;
			MethodName = "";
			ReturnType = "";
			IsExtensionMethod = false;
			PropertyInitializer = "";
			ReturnTypeDescription = null;

			// A readonly modifier on a struct member is stripped outright and a conversion note is
			// left in its place.
			if (StatementHelper.RemoveReadOnlyModifier(ref DeclarationInCSharp))
			{
				ExceptionHelper.LeaveException(ConversionExceptionCommentItem.NoEquivalentToReadOnlyStructMembers);
			}

			int parameterCount = 0;
			string methodReturnType;
			List<string> parameterTypes = null;

			string CSharpType;

			// Only an async with no '(' before it is rewritten, so one that follows a parenthesis
			// is left alone. Example: "public async Task Run()" becomes "public Async Task Run()".
			int asyncIndex = InternalUtil.IndexOfWord(DeclarationInCSharp, "async ", 0, true);
			if (asyncIndex > -1 && DeclarationInCSharp.LastIndexOf('(', asyncIndex) == -1)
			{
				DeclarationInCSharp = StringHelper.ReplaceAt(DeclarationInCSharp, asyncIndex, "async ".Length, "Async ");
			}

			// parenthesesIndex points at the opening parenthesis of the parameter list, skipping
			// those of generic "(Of ...)" lists. The text and the index are both passed by ref to
			// ExtractConstraintsAndSetGenericData, which hands back the method's own generic
			// parameter text in methodGenericParams for reuse in the rebuilt header.
			int parenthesesIndex = SymbolHelper.IndexOfParenthesesNotInGenericParens(DeclarationInCSharp);
			string methodGenericParams;
			ExtractConstraintsAndSetGenericData(ref DeclarationInCSharp, ref parenthesesIndex, CombinedAttributes, out methodGenericParams);
			// Receives the "(Of ...)" of an explicitly implemented generic interface, which is put
			// back into the Implements clause near the end.
			string interfaceTypeParams = "";

			// A "(Of" found here is kept only if it comes before the parameter list and no other
			// '(' appears ahead of it. Otherwise overIndex is reset to -1 and the text is left as
			// it is.
			int overIndex = InternalUtil.IndexOf(DeclarationInCSharp, "(Of", 0, false, true);
			if (overIndex > -1)
			{
				if (parenthesesIndex > -1 && overIndex > parenthesesIndex)
				{
					overIndex = -1;
				}
				else
				{
					int openIndex = DeclarationInCSharp.IndexOf('(');
					if (openIndex > -1 && openIndex < overIndex)
					{
						overIndex = -1;
					}
				}
			}
			// Holds generic arguments taken off the return type. They are cut out now so the
			// return type parses as a plain name, and they are re-attached after the header is
			// built.
			string csharpGenericParenthesis = "";
			if (overIndex > -1)
			{
				// When the generic list is followed by '.', it checks the word after the dot. If
				// that word ends the text, or is directly followed by '[' or by a '(' that does
				// not start "(Of ", the word is the member and the "(Of ...)" belongs to an
				// interface. For "int IFoo(Of T).Get(T x)" the next word is "Get" followed by '(',
				// so "(Of T)" moves to interfaceTypeParams.
				int closeOverIndex = CSharpGenericParenthesesExtractor.GetEndOfCSharpGenericParens(DeclarationInCSharp, overIndex);
				if (InternalUtil.Peek(DeclarationInCSharp, closeOverIndex + 1) == '.')
				{
					int methodNameIndex = DeclarationInCSharp.IndexOf('.', closeOverIndex + 1);
					string methodSplit = WordHelper.GetNextWord(DeclarationInCSharp, methodNameIndex + 1);
					int methodSplitEnd = methodNameIndex + methodSplit.Length + 1;
					if (methodSplitEnd == DeclarationInCSharp.Length || (InternalUtil.Peek(DeclarationInCSharp, methodSplitEnd) == '(' && !InternalUtil.IsTextAt(DeclarationInCSharp, methodSplitEnd, "(Of ", true, true, true)) || InternalUtil.Peek(DeclarationInCSharp, methodSplitEnd) == '[')
					{
						interfaceTypeParams = DeclarationInCSharp.Substring(overIndex, closeOverIndex - overIndex + 1);
						DeclarationInCSharp = DeclarationInCSharp.Substring(0, overIndex) + DeclarationInCSharp.Substring(closeOverIndex + 1);
					}
					else
					{
						// Any other dotted case treats the generic list as part of a longer return
						// type. A type suffix read from just before it is captured, and that many
						// characters are cut at the generic list.
						csharpGenericParenthesis = TypeHelper.GetTypeSuffix(DeclarationInCSharp, overIndex - 1, TypeScanMode.UnaryOps);
						DeclarationInCSharp = DeclarationInCSharp.Remove(overIndex, csharpGenericParenthesis.Length);
					}
				}
				else
				{
					// Without a following dot, the generic list ends the return type. A space is
					// forced after it so the type and the name stay separate words, e.g. "List(Of
					// T)Foo(" becomes "List(Of T) Foo(". parenthesesIndex moves one place to match
					// the inserted character.
					if (closeOverIndex + 1 < DeclarationInCSharp.Length && DeclarationInCSharp[closeOverIndex + 1] != ' ')
					{
						DeclarationInCSharp = DeclarationInCSharp.Insert(closeOverIndex + 1, " ");
						if (parenthesesIndex > -1)
						{
							parenthesesIndex++;
						}
					}

					csharpGenericParenthesis = DeclarationInCSharp.Substring(overIndex, closeOverIndex - overIndex + 1);

					DeclarationInCSharp = DeclarationInCSharp.Substring(0, overIndex) + DeclarationInCSharp.Substring(closeOverIndex + 1);

					// Once the return type's generics are removed, a second "(Of" directly
					// followed by '.' is the generic interface of an explicit implementation. For
					// example, in "List(Of T) IBar(Of T).Get(" the second list moves to
					// interfaceTypeParams.
					overIndex = InternalUtil.IndexOf(DeclarationInCSharp, "(Of", 0, false, true);
					if (overIndex > -1)
					{
						closeOverIndex = CSharpGenericParenthesesExtractor.GetEndOfCSharpGenericParens(DeclarationInCSharp, overIndex);
						if (InternalUtil.Peek(DeclarationInCSharp, closeOverIndex + 1) == '.')
						{
							interfaceTypeParams = DeclarationInCSharp.Substring(overIndex, closeOverIndex - overIndex + 1);

							DeclarationInCSharp = DeclarationInCSharp.Substring(0, overIndex) + DeclarationInCSharp.Substring(closeOverIndex + 1);
						}
					}
				}
			}

			// Access modifiers are settled only for members outside interfaces; interface members
			// get none added.
			if (!IsInInterface)
			{
				bool needsAccessModifier;
				bool isTopLevelDelegate = false;

				// Any static member in which the word Main appears gets no added access modifier,
				// and a leading private becomes Public.
				if (InternalUtil.IndexOfWord(DeclarationInCSharp, "Main", 0, true) > -1 && InternalUtil.IndexOfWord(DeclarationInCSharp, CSharpKeywords.Static, 0, true) > -1)
				{
					needsAccessModifier = false;
					if (InternalUtil.IsTextAt(DeclarationInCSharp, 0, "private ", true, true, true))
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, "private ", "Public ", false, true);
					}
				}
				else if (IsDelegate)
				{
					needsAccessModifier = true;
					// A delegate with no enclosing class name is flagged top-level for
					// ConvertAccessLevel.
					if (CurrentClassName.Length == 0)
					{
						isTopLevelDelegate = true;
					}
				}
				else if (CurrentClassName.Length > 0)
				{
					// When the class name occurs before the parameter list, the member is handled
					// as a constructor here, and static ones are given no access modifier.
					int classNameIndex = InternalUtil.IndexOf(DeclarationInCSharp, CurrentClassName, 0, false, true);
					if (classNameIndex > -1 && classNameIndex < parenthesesIndex)
					{ // constructor
						if (InternalUtil.IndexOfWord(DeclarationInCSharp, CSharpKeywords.Static, 0, true) > -1)
						{
							needsAccessModifier = false;
						}
						else
						{
							// A destructor (leading '~') is replaced as a whole line by the
							// finalizer override, and the method returns at once. The Handles,
							// Implements and Overloads steps never run for it, and MethodName
							// stays empty.
							if (InternalUtil.IsTextAt(DeclarationInCSharp, 0, '~', true))
							{
								DeclarationInCSharp = InternalUtil.GetLeadingWhitespace(DeclarationInCSharp) + "Protected Overrides Sub Finalize()";
								BlockType = SubFunctionPropertyShared.BlockType.SubBlock;
								return;
							}
							needsAccessModifier = true;
						}
					}
					else
					{
						needsAccessModifier = true;
					}
				}
				else
				{
					// Outside any class and not a delegate, no access modifier is forced.
					needsAccessModifier = false;
				}

				ConvertAccessLevel(ref DeclarationInCSharp, isTopLevelDelegate, needsAccessModifier);
			}

			// static becomes Shared unless "static" is the last word of the declaration, in which
			// case it stays untouched.
			if (InternalUtil.IndexOfWord(DeclarationInCSharp, CSharpKeywords.Static, 0, true) > -1 && !InternalUtil.EndsWithText(DeclarationInCSharp, -1, CSharpKeywords.Static, false, false, true))
			{
				DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, CSharpKeywords.Static, VBKeywords.Shared, false, true);
			}

			ConvertModifiers(ref DeclarationInCSharp);

			// Read after the modifier rewrites; it is reused as the prefix of the rebuilt header
			// and as the base indentation of inserted statements.
			string indentation = InternalUtil.GetLeadingWhitespace(DeclarationInCSharp);

			// property_F marks an indexer. An explicit interface indexer (".this[") is renamed to
			// ".Item" and its bracket pair becomes parentheses, so the later parameter-list search
			// treats indexer parameters like method parameters. Example: "int IList.this[int i]"
			// becomes "int IList.Item(int i)".
			bool property_F;
			if (InternalUtil.IndexOf(DeclarationInCSharp, "." + CSharpKeywords.This + "[", 0, false, true) > -1)
			{
				property_F = true;
				DeclarationInCSharp = InternalUtil.ReplaceFirst(DeclarationInCSharp, "." + CSharpKeywords.This, ".Item", false, false, true);

				int propertyNameIndex = InternalUtil.IndexOf(DeclarationInCSharp, ".Item", 0, false, true);
				int propertyOpenIndex = DeclarationInCSharp.IndexOf('[', propertyNameIndex);
				int propertyCloseIndex = CSharpGenericParenthesesExtractor.GetEndOfCSharpGenericParens(DeclarationInCSharp, propertyOpenIndex);
				if (propertyCloseIndex > -1)
				{
					DeclarationInCSharp = StringHelper.ReplaceCharAtIndexWithString(DeclarationInCSharp, propertyCloseIndex, ')');
					DeclarationInCSharp = StringHelper.ReplaceCharAtIndexWithString(DeclarationInCSharp, propertyOpenIndex, '(');
				}
			}
			else
			{
				// Otherwise an indexer written as Me[...] has a space before its bracket removed
				// and only its brackets swapped. Its name then reads as Me, which the Implements
				// and Overloads steps compare against VBKeywords.Me.
				DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Me + " [", VBKeywords.Me + "[", false, true);

				if (InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.Me + "[", 0, true) > -1)
				{
					property_F = true;
					int meIndex = InternalUtil.IndexOf(DeclarationInCSharp, VBKeywords.Me + "[", 0, false, true);
					int propertyOpenIndex = DeclarationInCSharp.IndexOf('[', meIndex);
					int propertyCloseIndex = CSharpGenericParenthesesExtractor.GetEndOfCSharpGenericParens(DeclarationInCSharp, propertyOpenIndex);
					if (propertyCloseIndex > -1)
					{
						DeclarationInCSharp = StringHelper.ReplaceCharAtIndexWithString(DeclarationInCSharp, propertyCloseIndex, ')');
						DeclarationInCSharp = StringHelper.ReplaceCharAtIndexWithString(DeclarationInCSharp, propertyOpenIndex, '(');
					}
				}
				else
				{
					property_F = false;
				}
			}

			bool isUnaryOperation = false;

			// Recomputed because the text has changed. A result of -1 means there is no parameter
			// list, which sends the declaration to the property branch further down.
			parenthesesIndex = SymbolHelper.IndexOfParenthesesNotInGenericParens(DeclarationInCSharp);
			if (parenthesesIndex > -1)
			{
				string methodFullMethodName = DeclarationInCSharp.Substring(0, parenthesesIndex).Trim();
				// The last identifier before the parameter list, which may still be dotted like
				// "IFoo.Bar"; the explicit-implementation step later splits it.
				MethodName = InternalUtil.GetLastIdentifier(methodFullMethodName);
				bool constructorDeclaredOutsideOfClass = false;
				int wordCount = InternalUtil.Split(methodFullMethodName, ' ', false).Length;
				// At file level, some declarations are read as a constructor written outside its
				// class, and a note is left. These are a single word before '(' ("Foo("), or two
				// words where the name is a class name or Shared precedes the parameters.
				if (CurrentClassName.Length == 0 && wordCount <= 2)
				{
					if (wordCount == 2)
					{
						int sharedIndex = InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.Shared, 0, true);
						if (CSharpMethodAndConstructorHelper.NameOfMethodIsAClassName(DeclarationInCSharp) || (sharedIndex > -1 && sharedIndex < parenthesesIndex))
						{
							constructorDeclaredOutsideOfClass = true;
						}
					}
					else if (wordCount == 1)
					{
						constructorDeclaredOutsideOfClass = true;
					}
					if (constructorDeclaredOutsideOfClass)
					{
						ExceptionHelper.LeaveException(ConversionExceptionCommentItem.ConstructorDeclaredOutsideOfClass);
					}
				}

				// The operator check stops a conversion operator whose target equals the class
				// name, such as "implicit operator Foo(", from being taken for a constructor. A
				// constructor's name becomes New, and the parameter index is searched again
				// because the name's length changed.
				if ((MethodName == CurrentClassName || constructorDeclaredOutsideOfClass) && InternalUtil.IndexOfWord(DeclarationInCSharp, CSharpKeywords.Operator, 0, true) == -1)
				{
					IsConstructor = true;
					string newMethodName = VBKeywords.New;
					DeclarationInCSharp = InternalUtil.ReplaceFirst(DeclarationInCSharp, MethodName, newMethodName, false, false, true);
					MethodName = newMethodName;
					parenthesesIndex = InternalUtil.IndexOf(DeclarationInCSharp, '(', 0);
					methodFullMethodName = DeclarationInCSharp.Substring(0, parenthesesIndex).Trim();
				}

				// Whatever precedes the name: modifiers followed by the return type.
				string textBeforeMethodName = methodFullMethodName.Substring(0, methodFullMethodName.Length - MethodName.Length).Trim();
				// Any prefix ending in the operator keyword takes this path. isUnaryOperation is
				// set for binary operators too, and later it skips the Implements step. Overloads
				// of ++ and -- get notes because VB cannot overload them.
				if (InternalUtil.EndsWithText(textBeforeMethodName, -1, CSharpKeywords.Operator, false, false, true))
				{
					isUnaryOperation = true;
					string allTokens = StringHelper.RemoveWhitespace(DeclarationInCSharp);
					if (allTokens.Contains("operator++"))
					{
						ExceptionHelper.LeaveException(ConversionExceptionCommentItem.OverloadingIncrementOperator);
					}
					else if (allTokens.Contains("operator--"))
					{
						ExceptionHelper.LeaveException(ConversionExceptionCommentItem.OverloadingDecrementOperator);
					}

					textBeforeMethodName = textBeforeMethodName.Substring(0, textBeforeMethodName.Length - CSharpKeywords.Operator.Length).Trim();
					// In a conversion operator, the word after operator is the target type, so it
					// becomes the return type and the VB name becomes CType, with implicit mapped
					// to Widening and explicit to Narrowing. Example: "implicit operator int(Foo
					// f)" yields return type int.
					if (StringHelper.IndexOf(textBeforeMethodName, "implicit") > -1)
					{
						textBeforeMethodName = InternalUtil.ReplaceFirst(textBeforeMethodName, "implicit", VBKeywords.Widening, false, false, true);
						methodReturnType = MethodName;
						MethodName = VBKeywords.CType;
						CSharpType = textBeforeMethodName;
					}
					else if (StringHelper.IndexOf(textBeforeMethodName, "explicit") > -1)
					{
						textBeforeMethodName = InternalUtil.ReplaceFirst(textBeforeMethodName, "explicit", VBKeywords.Narrowing, false, false, true);
						methodReturnType = MethodName;
						MethodName = VBKeywords.CType;
						CSharpType = textBeforeMethodName;
					}
					else
					{
						// Ordinary operators take the return type from the end of the prefix and
						// keep the rest as modifier text.
						methodReturnType = NameHelper.GetTypeFromEndOfQualifiedName(textBeforeMethodName);
						CSharpType = textBeforeMethodName.Substring(0, textBeforeMethodName.Length - methodReturnType.Length).Trim();
					}
				}
				else
				{
					isUnaryOperation = false;
					if (IsConstructor)
					{
						methodReturnType = "";
					}
					else
					{
						// The return type is the last type in the prefix, and the remainder goes
						// to CSharpType as modifier text. For the prefix "Shared int" the return
						// type is "int" and CSharpType is "Shared"; constructors keep the whole
						// prefix.
						methodReturnType = NameHelper.GetTypeFromEndOfQualifiedName(textBeforeMethodName);
					}
					CSharpType = textBeforeMethodName.Substring(0, textBeforeMethodName.Length - methodReturnType.Length).Trim();
				}

				if (!IsInInterface)
				{
					// Members left with no modifier default to Private, but indexers default to
					// Public and have a Private raised to Public; interface members keep none.
					if (CSharpType.Length == 0)
					{
						if (property_F)
						{
							CSharpType = VBKeywords.Public;
						}
						else
						{
							CSharpType = VBKeywords.Private;
						}
					}
					else if (property_F)
					{
						CSharpType = InternalUtil.ReplaceFirstWord(CSharpType, VBKeywords.Private, VBKeywords.Public, false, true);
					}
				}

				string DeclarationParameters = "";

				// Inside the parentheses, a first parameter starting with "Me " marks an extension
				// method, and that Me is dropped. ConvertParameterList then turns the rest into VB
				// parameter text and also returns the types and count used by the overload and
				// interface lookups below.
				string afterMethodDeclaration = CSharpGenericParenthesesExtractor.GetParenthesesContents(DeclarationInCSharp, parenthesesIndex);
				if (afterMethodDeclaration.Length > 0)
				{
					IsExtensionMethod = StringHelper.StartsWith(afterMethodDeclaration, VBKeywords.Me + " ");
					if (IsExtensionMethod)
					{
						afterMethodDeclaration = afterMethodDeclaration.Substring(VBKeywords.Me.Length + 1);
					}

					DeclarationParameters = ConvertParameterList(afterMethodDeclaration, RemoveEmptyBody, PropertyBackingVariableReplacements, out parameterTypes, out parameterCount, MethodName, !IsConstructor && methodReturnType != CSharpKeywords.Void, DeclarationInCSharp.Contains("Public ") || DeclarationInCSharp.Contains("Protected "), false, -1, false);

					if (IsDelegate && InternalUtil.IndexOfWord(DeclarationParameters, "Optional", 0, true) > -1)
					{
						ExceptionHelper.LeaveException(ConversionExceptionCommentItem.DelegateOptionalParameter);
					}

					// VB cannot overload on ByRef alone, so a note is left when ProjectTypes
					// reports an overload differing only that way.
					if (ProjectTypes.Instance.HasOverloadDifferingOnlyByRef(MethodName, parameterCount))
					{
						ExceptionHelper.LeaveException(ConversionExceptionCommentItem.MethodHasOverloadWhichDiffersOnlyInParameterByRef);
					}
				}

				// Constructors and void methods become Sub headers, with methodGenericParams
				// placed between the name and the parameters.
				if (IsConstructor || methodReturnType == CSharpKeywords.Void)
				{
					BlockType = SubFunctionPropertyShared.BlockType.SubBlock;
					DeclarationInCSharp = indentation + (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.Sub + " " + MethodName + methodGenericParams + "(" + DeclarationParameters + ")";
				}
				else
				{
					string CSharpReturnTypeNullableChar, CSharpReturnTypeNullableBrackets, CSharpReturnType;
					// A trailing bracket group is split off so only the element type goes through
					// ConvertType. "int[]" gives brackets "[]" and base "int", and "int[,]" gives
					// "[,]".
					if (StringHelper.EndsWith(methodReturnType, ']'))
					{
						int index = CSharpGenericParenthesesExtractor.GetPositionOfMatchingOpenBracket(methodReturnType, methodReturnType.Length - 1);
						CSharpReturnTypeNullableBrackets = methodReturnType.Substring(index);
						CSharpReturnTypeNullableChar = methodReturnType.Substring(0, index).TrimEnd(System.Array.Empty<char>());
					}
					else
					{
						CSharpReturnTypeNullableBrackets = "";
						CSharpReturnTypeNullableChar = methodReturnType;
					}

					// A return type starting with '(' is a tuple. Its element list is converted
					// through ConvertParameterList and wrapped in parentheses again, and no
					// ReturnTypeInfo is created, so ReturnTypeDescription stays null.
					if (StringHelper.StartsWith(CSharpReturnTypeNullableChar, '('))
					{
						string converted;
						int tupleParameterCount;
						List<string> tupleParameterTypes;
						converted = ConvertParameterList(CSharpGenericParenthesesExtractor.GetParenthesesContents(CSharpReturnTypeNullableChar, 0), false, null, out tupleParameterTypes, out tupleParameterCount, "", false, false, false, -1, true);
						CSharpReturnType = "(" + converted + ")" + CSharpReturnTypeNullableBrackets;
						ReturnType = CSharpReturnType;
					}
					else
					{
						// The header gets the converted type plus brackets. The ReturnType out
						// also carries the generic suffix removed earlier, which the header only
						// receives in the generic step after it is built.
						string ConvertedType = TypeConverter.ConvertType(CSharpReturnTypeNullableChar);
						CSharpReturnType = ConvertedType + CSharpReturnTypeNullableBrackets;
						ReturnType = ConvertedType + csharpGenericParenthesis + CSharpReturnTypeNullableBrackets;
						ReturnTypeDescription = new ReturnTypeInfo(ConvertedType, csharpGenericParenthesis, CSharpReturnTypeNullableBrackets);
					}

					if (isUnaryOperation)
					{
						BlockType = SubFunctionPropertyShared.BlockType.OperatorBlock;
						// C# operator true and false map to VB's IsTrue and IsFalse.
						if (MethodName == "True")
						{
							MethodName = "IsTrue";
						}
						else if (MethodName == "False")
						{
							MethodName = "IsFalse";
						}

						if (methodGenericParams.Length > 0)
						{
							ExceptionHelper.LeaveException(ConversionExceptionCommentItem.GenericOperators);
						}

						DeclarationInCSharp = indentation + (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.Operator + " " + MethodName + "(" + DeclarationParameters + ") " + VBKeywords.As + " " + (ReturnTypeAttributes.Length > 0 ? ReturnTypeAttributes + " " : "") + CSharpReturnType;
					}
					else if (property_F)
					{
						// Abstract, auto and interface indexers carry their accessors inline, so
						// the text from '{' is cut off and scanned. Other indexers are checked
						// through the statements following NextStatementIndex. A missing setter
						// gives ReadOnly; a missing getter gives WriteOnly only when a setter
						// exists.
						BlockType = SubFunctionPropertyShared.BlockType.PropertyBlock;
						if (IsAbstract || IsAutoProperty || IsInInterface)
						{
							int curly = DeclarationInCSharp.IndexOf('{');
							string afterString = DeclarationInCSharp.Substring(curly);
							DeclarationInCSharp = DeclarationInCSharp.Substring(0, curly).TrimEnd(new char[] {' '});
							bool hasGetter, hasSetter;
							SymbolHelper.HasGetterSetter(afterString, out hasGetter, out hasSetter);
							if (!hasSetter)
							{
								CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.ReadOnly;
							}
							else if (!hasGetter)
							{
								CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.WriteOnly;
							}
						}
						else
						{
							bool hasGetter, hasSetter;
							int getterStatementIndex, setterStatementIndex;
							SymbolHelper.HasGetterSetter(OutputStatementList, NextStatementIndex, out hasGetter, out hasSetter, out getterStatementIndex, out setterStatementIndex);
							bool isReadOnly = !hasSetter;
							bool isWriteOnly = !hasGetter;
							if (isReadOnly)
							{
								CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.ReadOnly;
							}
							else if (isWriteOnly)
							{
								CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.WriteOnly;
							}
						}

						if (methodGenericParams.Length > 0)
						{
							ExceptionHelper.LeaveException(ConversionExceptionCommentItem.GenericIndexers);
						}

						// This branch names every indexer Item and marks it Default; explicit
						// implementations lose Default later.
						DeclarationInCSharp = indentation + VBKeywords.Default + " " + (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.Property + " Item(" + DeclarationParameters + ") " + VBKeywords.As + " " + (ReturnTypeAttributes.Length > 0 ? ReturnTypeAttributes + " " : "") + CSharpReturnType;
					}
					else
					{
						BlockType = SubFunctionPropertyShared.BlockType.FunctionBlock;
						DeclarationInCSharp = indentation + (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.Function + " " + MethodName + methodGenericParams + "(" + DeclarationParameters + ") " + VBKeywords.As + " " + (ReturnTypeAttributes.Length > 0 ? ReturnTypeAttributes + " " : "") + CSharpReturnType;
					}
				}
			}
			else
			{
				// Without a parameter list the declaration is a property. For abstract, auto and
				// interface properties, the inline accessor block is cut out, and anything after
				// its closing brace becomes PropertyInitializer. "int X { get; set; } = 5;" leaves
				// "int X", accessors "{ get; set; }" and initializer " = 5;". Nothing is cut if no
				// matching brace is found.
				BlockType = SubFunctionPropertyShared.BlockType.PropertyBlock;
				StatementHelper.RemoveBlankLastToken(ref DeclarationInCSharp);
				string AfterMethodDeclaration = "";

				if (IsAbstract || IsAutoProperty || IsInInterface)
				{
					int curlyIndex = DeclarationInCSharp.IndexOf('{');
					int endBraceIndex = CSharpGenericParenthesesExtractor.GetEndOfCSharpGenericParens(DeclarationInCSharp, curlyIndex);
					if (endBraceIndex > -1)
					{
						AfterMethodDeclaration = DeclarationInCSharp.Substring(curlyIndex, 1 + endBraceIndex - curlyIndex);
						if (endBraceIndex < DeclarationInCSharp.Length - 1)
						{
							PropertyInitializer = DeclarationInCSharp.Substring(endBraceIndex + 1);
						}
						DeclarationInCSharp = DeclarationInCSharp.Substring(0, curlyIndex).TrimEnd(new char[] {' '});
					}
				}

				// The name is the last word, and the return type is read from the end of what
				// precedes it. "Shared int X" gives name X, return type int and modifiers Shared;
				// an empty modifier text becomes Private outside interfaces.
				MethodName = WordHelper.GetLastWord(DeclarationInCSharp, -1);
				int propertyNameIndex = InternalUtil.LastIndexOfWord(DeclarationInCSharp, MethodName, -1, true);
				string CSharpType2 = DeclarationInCSharp.Substring(0, propertyNameIndex).Trim();
				methodReturnType = NameHelper.GetTypeFromEndOfQualifiedName(CSharpType2);
				CSharpType = CSharpType2.Substring(0, CSharpType2.Length - methodReturnType.Length).Trim();
				if (CSharpType.Length == 0 && !IsInInterface)
				{
					CSharpType = VBKeywords.Private;
				}

				string CSharpReturnTypeNullableChar, CSharpReturnTypeNullableBrackets;
				if (StringHelper.EndsWith(methodReturnType, ']'))
				{
					int index = CSharpGenericParenthesesExtractor.GetPositionOfMatchingOpenBracket(methodReturnType, methodReturnType.Length - 1);
					CSharpReturnTypeNullableBrackets = methodReturnType.Substring(index);
					CSharpReturnTypeNullableChar = methodReturnType.Substring(0, index).TrimEnd(System.Array.Empty<char>());
				}
				else
				{
					CSharpReturnTypeNullableBrackets = "";
					CSharpReturnTypeNullableChar = methodReturnType;
				}

				if (PropertyInitializer.Length > 0)
				{
					// The initializer is converted with the element type, the generic suffix and
					// the array brackets handed over separately.
					StatementHelper.ConvertPropertyInitializer(ref PropertyInitializer, CSharpReturnTypeNullableChar, csharpGenericParenthesis, CSharpReturnTypeNullableBrackets);
				}

				string CSharpReturnType = TypeConverter.ConvertType(CSharpReturnTypeNullableChar);
				string VBReturnType = CSharpReturnType + CSharpReturnTypeNullableBrackets;
				ReturnType = CSharpReturnType + csharpGenericParenthesis + CSharpReturnTypeNullableBrackets;
				// ReturnType includes the generic suffix. VBReturnType, used in the header, does
				// not, since the suffix is appended after the header is built.
				ReturnTypeDescription = new ReturnTypeInfo(CSharpReturnType, csharpGenericParenthesis, CSharpReturnTypeNullableBrackets);

				if (IsAbstract || IsAutoProperty || IsInInterface)
				{
					bool hasGetter, hasSetter;
					SymbolHelper.HasGetterSetter(AfterMethodDeclaration, out hasGetter, out hasSetter);
					if (!hasSetter)
					{
						CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.ReadOnly;
					}
					else if (!hasGetter)
					{
						CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.WriteOnly;
					}
				}
				else
				{
					bool hasGetter, hasSetter;
					int getterStatementIndex, setterStatementIndex;
					SymbolHelper.HasGetterSetter(OutputStatementList, NextStatementIndex, out hasGetter, out hasSetter, out getterStatementIndex, out setterStatementIndex);
					bool isReadOnly = !hasSetter;
					bool isWriteOnly = !hasGetter;
					// A read-only override whose base property has both accessors gets a setter
					// forwarding to MyBase, inserted into the statement list, instead of being
					// marked ReadOnly. The four Insert calls use the same index, so they are
					// issued in reverse: for property Name the list reads "set", "{", "MyBase.Name
					// = value;", "}". Without an insertion point the property is marked ReadOnly
					// as usual.
					if (isReadOnly)
					{
						bool addedSetter = false;
						if (BaseClassName.Length > 0 && InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.Overrides, 0, true) > -1 && ProjectTypes.Instance.BaseClassPropertyHasBothAccessors(MethodName))
						{
							int statementIndex = BlockHelper.GetAccessorInsertionIndex(OutputStatementList, NextStatementIndex);
							if (statementIndex > -1)
							{
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + "}");
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + Indentation.Unit + "MyBase." + MethodName + " = value;");
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + "{");
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + "set");

								addedSetter = true;
							}
						}

						if (!addedSetter)
						{
							CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.ReadOnly;
						}
					}
					else if (isWriteOnly)
					{
						// A write-only override gets a getter returning MyBase instead, built in
						// the same reverse order.
						bool addedGetter = false;
						if (BaseClassName.Length > 0 && InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.Overrides, 0, true) > -1 && ProjectTypes.Instance.BaseClassPropertyHasBothAccessors(MethodName))
						{
							int statementIndex = BlockHelper.GetAccessorInsertionIndex(OutputStatementList, NextStatementIndex);
							if (statementIndex > -1)
							{
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + "}");
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + Indentation.Unit + "Return MyBase." + MethodName + ";");
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + "{");
								OutputStatementList.Insert(statementIndex, indentation + Indentation.Unit + "get");

								addedGetter = true;
							}
						}

						if (!addedGetter)
						{
							CSharpType = (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.WriteOnly;
						}
					}
				}

				if (methodGenericParams.Length > 0)
				{
					ExceptionHelper.LeaveException(ConversionExceptionCommentItem.GenericProperties);
				}

				// The property header gets empty parentheses after the name, before As and the
				// return type.
				DeclarationInCSharp = indentation + (CSharpType.Length > 0 ? CSharpType + " " : "") + VBKeywords.Property + " " + MethodName + "() " + VBKeywords.As + " " + (ReturnTypeAttributes.Length > 0 ? ReturnTypeAttributes + " " : "") + VBReturnType;
			}

			// Generic arguments taken off the return type are re-attached. For an auto property
			// still carrying '=' they go before the '='; otherwise before a trailing bracket
			// group, or at the end. Example: "As List[]" with "(Of T)" becomes "As List(Of T)[]".
			if (csharpGenericParenthesis.Length > 0)
			{
				bool genericsInserted = false;
				if (IsAutoProperty)
				{
					int equalsIndex = DeclarationInCSharp.IndexOf('=');
					if (equalsIndex > -1)
					{
						DeclarationInCSharp = DeclarationInCSharp.Substring(0, equalsIndex).TrimEnd(System.Array.Empty<char>()) + csharpGenericParenthesis + " " + DeclarationInCSharp.Substring(equalsIndex);
						genericsInserted = true;
					}
				}

				if (!genericsInserted)
				{
					if (StringHelper.EndsWith(DeclarationInCSharp, ']'))
					{
						int openBracketIndex = CSharpGenericParenthesesExtractor.GetPositionOfMatchingOpenBracket(DeclarationInCSharp, DeclarationInCSharp.Length - 1);
						if (openBracketIndex > -1)
						{
							DeclarationInCSharp = DeclarationInCSharp.Insert(openBracketIndex, csharpGenericParenthesis);
						}
					}
					else
					{
						DeclarationInCSharp = DeclarationInCSharp + csharpGenericParenthesis;
					}
				}
			}

			bool isExplicitImplementation;
			string explicitInterfaceName;
			// A dotted name is an explicit interface implementation. For "IFoo.Bar", shortName is
			// "Bar" and explicitInterfaceName is "IFoo": the length minus the dot and the short
			// name. A leading '@' escape is removed, and the short name replaces the dotted name
			// in the header.
			if (MethodName.IndexOf('.') > -1)
			{
				isExplicitImplementation = true;
				string shortName = WordHelper.GetLastQualifiedPart(MethodName, -1);
				explicitInterfaceName = MethodName.Substring(0, MethodName.Length - 1 - shortName.Length);
				shortName = shortName.TrimStart(new char[] {'@'});
				DeclarationInCSharp = InternalUtil.ReplaceFirst(DeclarationInCSharp, MethodName, shortName, false, false, true);
				MethodName = shortName;
			}
			else
			{
				isExplicitImplementation = false;
				explicitInterfaceName = "";
				if (!IsConstructor)
				{
					// Only members that are neither explicit implementations nor constructors go
					// through ApplyBaseClassModifiers.
					ApplyBaseClassModifiers(ref DeclarationInCSharp, MethodName, BaseClassName, BlockType, PositionToAddFunctionResult);
				}
			}

			// When Handles clauses are enabled and handlers are recorded for this name, they are
			// joined into " Handles a.Click, b.Click" and appended. The name's entries are then
			// removed from ProjectTypes.
			if (Options.Current.UseHandlesClauses && ProjectTypes.Instance.HasEventHandlers(MethodName))
			{
				List<string> handledEvents = ProjectTypes.Instance.GetEventHandlers(MethodName);
				if (handledEvents.Count > 0)
				{
					int openBraceIndex;
					// Guard lines need an opening brace at the first non-empty statement after
					// NextStatementIndex. Without one, no guards are inserted, but the Handles
					// clause is still added.
					int nextStatementIndex = TypeHelper.GetNextNonEmptyStatementIndex(OutputStatementList, NextStatementIndex + 1, true);
					if (nextStatementIndex > -1 && OutputStatementList[nextStatementIndex].Trim() == "{")
					{
						openBraceIndex = nextStatementIndex;
					}
					else
					{
						openBraceIndex = -1;
					}

					string bodyIndentation = InternalUtil.GetLeadingWhitespace(DeclarationInCSharp) + Indentation.Unit;
					HashSet<string> checkedSources = new HashSet<string>();
					string handlesClause = " " + VBKeywords.Handles;
					for (int handlerIndex = 0; handlerIndex < handledEvents.Count; handlerIndex++)
					{
						if (handlerIndex == 0)
						{
							handlesClause = handlesClause + " " + handledEvents[handlerIndex];
						}
						else
						{
							handlesClause = handlesClause + ", " + handledEvents[handlerIndex];
						}

						if (Options.Current.AddHandleCreatedChecks && openBraceIndex > -1)
						{
							string eventSource;
							// The event source is the text before the handled event's last dot
							// ("button1.Click" gives "button1"). Events without a dot, the Me and
							// MyBase sources, and sources already in checkedSources are skipped.
							int lastDotIndex = handledEvents[handlerIndex].LastIndexOf('.');
							if (lastDotIndex > -1)
							{
								eventSource = handledEvents[handlerIndex].Substring(0, lastDotIndex);
								if (!checkedSources.Contains(eventSource) && eventSource != "Me" && eventSource != "MyBase")
								{
									bool isForm;
									// Guards are added only in classes based on
									// System.Windows.Forms.Form, named in full or as a Form that
									// resolves to it. The source's member type must also be a
									// System.Windows.Forms control type.
									if (BaseClassName == "System.Windows.Forms.Form")
									{
										isForm = true;
									}
									else if (BaseClassName == "Form" && TypeResolver.ResolvesTo("Form", "System.Windows.Forms.Form"))
									{
										isForm = true;
									}
									else
									{
										isForm = false;
									}

									bool isControl = false;
									string sourceTypeName, sourceTypeArguments, sourceTypeSuffix;
									if (isForm && TypeResolver.TryGetMemberType(eventSource, out sourceTypeName, out sourceTypeArguments, out sourceTypeSuffix, false, false) && StringHelper.StartsWith(sourceTypeName, "System.Windows.Forms") && IsControlType(sourceTypeName, GenericTypeHelper.CountTypeArguments(sourceTypeArguments)))
									{
										isControl = true;
									}

									if (isControl)
									{
										// Both inserts go right after the brace, so the guard ends
										// up first and the blank line after it, e.g. "If Not
										// Me.button1.IsHandleCreated Then Return". Dotted sources
										// are written as they are, without Me.
										OutputStatementList.Insert(openBraceIndex + 1, "");
										if (eventSource.IndexOf('.') > -1)
										{
											OutputStatementList.Insert(openBraceIndex + 1, bodyIndentation + "If Not " + eventSource + ".IsHandleCreated Then Return");
										}
										else
										{
											OutputStatementList.Insert(openBraceIndex + 1, bodyIndentation + "If Not Me." + eventSource + ".IsHandleCreated Then Return");
										}
										checkedSources.Add(eventSource);
									}
								}
							}
						}
					}

					DeclarationInCSharp = DeclarationInCSharp + handlesClause;
					ProjectTypes.Instance.RemoveEventHandlers(MethodName);
				}
			}

			if (!isUnaryOperation)
			{
				if (isExplicitImplementation)
				{
					// The member is renamed with the last part of the interface name, adding
					// "Generic" when the interface has type arguments. "IDisposable.Dispose"
					// becomes "Sub IDisposable_Dispose() Implements IDisposable.Dispose". The
					// clause keeps the short name because only the first word match, the one in
					// the header, is replaced.
					DeclarationInCSharp = DeclarationInCSharp + " " + VBKeywords.Implements + " " + explicitInterfaceName + interfaceTypeParams + "." + MethodName;
					if (interfaceTypeParams.Length > 0)
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, MethodName, WordHelper.GetLastQualifiedPart(explicitInterfaceName, -1) + "Generic_" + MethodName.TrimStart(new char[] {'@'}), false, true);
					}
					else
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, MethodName, WordHelper.GetLastQualifiedPart(explicitInterfaceName, -1) + "_" + MethodName.TrimStart(new char[] {'@'}), false, true);
					}

					if (property_F)
					{
						// Explicit indexers only lose Default. Other explicit members look up the
						// interface member to copy its parameter names and method type parameters.
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Default + " ", "", false, true);
					}
					else
					{
						string interfaceTypeArguments;
						if (interfaceTypeParams.Length > 0)
						{
							// Drops the leading "Of" and its space from the text
							// GetGenericArgumentsText returns, e.g. leaving "T" for "(Of T)".
							interfaceTypeArguments = CSharpGenericParenthesesExtractor.GetGenericArgumentsText(interfaceTypeParams, 0).Substring("Of".Length + 1).Trim();
						}
						else
						{
							interfaceTypeArguments = "";
						}

						string returnTypeSignature, mappedTypeArguments;
						List<string> parameterNames;
						bool memberFound;
						string interfaceName, methodTypeParameters;
						int interfaceTypeArgumentCount;
						bool isGenericInterface, hasMappedTypeArguments;
						// The signature used for matching is "Void" for void. Otherwise
						// FormatReturnType builds it, told whether the base type is a type
						// parameter in scope and, if so, its owner and position.
						if (methodReturnType == CSharpKeywords.Void)
						{
							returnTypeSignature = "Void";
						}
						else
						{
							string baseType, typeArguments, typeSuffix;
							TypeHelper.SplitType(methodReturnType, out baseType, out typeArguments, out typeSuffix);
							bool isTypeParameter;
							int typeParameterOwner, typeParameterPosition;
							if (GenericTypeHelper.TryFindTypeParameter(TypeParameterContext.Instance.TypeParameters, baseType, typeArguments, out typeParameterOwner, out typeParameterPosition))
							{
								isTypeParameter = true;
							}
							else
							{
								isTypeParameter = false;
							}
							returnTypeSignature = SymbolHelper.FormatReturnType(baseType, csharpGenericParenthesis, typeSuffix, isTypeParameter, typeParameterOwner, typeParameterPosition);
						}

						parameterNames = null;
						// Lookup order is project types, then library interfaces, then library
						// classes, each keyed by name and type-argument count; an unknown type
						// leaves the header unchanged.
						interfaceTypeArgumentCount = interfaceTypeParams.Length > 0 ? GenericTypeHelper.CountTypeArguments(interfaceTypeParams) : 0;
						if (ProjectTypes.Instance.ContainsType(explicitInterfaceName, interfaceTypeArgumentCount))
						{
							memberFound = ProjectTypes.Instance.FindMember(explicitInterfaceName, interfaceTypeArguments, interfaceTypeArgumentCount, MethodName, parameterCount, parameterTypes, returnTypeSignature, out isGenericInterface, out interfaceName, out hasMappedTypeArguments, out mappedTypeArguments, out parameterNames, out methodTypeParameters, false);
						}
						else if (LibraryTypes.Instance.ContainsInterface(explicitInterfaceName, interfaceTypeArgumentCount))
						{
							memberFound = LibraryTypes.Instance.FindInterfaceMember(explicitInterfaceName, interfaceTypeArguments, interfaceTypeArgumentCount, MethodName, parameterCount, parameterTypes, returnTypeSignature, out isGenericInterface, out interfaceName, out hasMappedTypeArguments, out mappedTypeArguments, out parameterNames, out methodTypeParameters, false);
						}
						else if (LibraryTypes.Instance.ContainsClass(explicitInterfaceName, interfaceTypeArgumentCount))
						{
							memberFound = LibraryTypes.Instance.FindClassMember(explicitInterfaceName, interfaceTypeArguments, interfaceTypeArgumentCount, MethodName, parameterCount, parameterTypes, returnTypeSignature, out isGenericInterface, out interfaceName, out hasMappedTypeArguments, out mappedTypeArguments, out parameterNames, out methodTypeParameters, false);
						}
						else
						{
							memberFound = false;
							methodTypeParameters = "";
						}

						if (memberFound)
						{
							// On a match the interface's parameter names are applied, and the
							// method's generic parameter text is swapped for the interface
							// member's.
							ApplyInterfaceParameterNames(ref DeclarationInCSharp, parameterNames, parameterCount);
							if (methodGenericParams.Length > 0 && methodTypeParameters.Length > 0)
							{
								DeclarationInCSharp = DeclarationInCSharp.Replace(methodGenericParams, methodTypeParameters);
							}
						}
					}
				}
				else if (!IsConstructor && ImplementedInterfaces != null)
				{
					bool implementsAdded = false;
					string implementsClause = "";
					// Filled with resolved interface names, so two written names that resolve to
					// the same interface do not both produce an entry.
					HashSet<string> implementedTypes = new HashSet<string>();
					foreach (string implementedInterface in ImplementedInterfaces)
					{
						if (!implementedTypes.Contains(implementedInterface))
						{
							string interfaceTypeArguments;
							string convertedTypeArguments = "";
							string interfaceBaseName;
							bool isGeneric;
							string genericPart;
							// For a generic interface, the raw argument text is used for lookup,
							// while the normalized and converted copy is what gets written out.
							interfaceBaseName = CSharpMethodAndConstructorHelper.SplitGenericType(implementedInterface, out isGeneric, out genericPart);
							int interfaceTypeArgumentCount;
							if (isGeneric)
							{
								interfaceTypeArguments = CSharpGenericParenthesesExtractor.GetGenericArgumentsText(genericPart, 0).Substring("Of".Length + 1).Trim();
								InternalUtil.Split(interfaceTypeArguments, ',', false);
								convertedTypeArguments = genericPart;
								NormalizeTypeArguments(ref convertedTypeArguments);
								ConvertTypeArguments(ref convertedTypeArguments);
								interfaceTypeArgumentCount = GenericTypeHelper.CountTypeArguments(genericPart);
							}
							else
							{
								interfaceTypeArguments = "";
								interfaceTypeArgumentCount = 0;
							}

							string returnTypeSignature, interfaceName;
							bool memberFound;
							string memberName;
							bool isGenericInterface, hasMappedTypeArguments;
							string mappedTypeArguments;
							List<string> parameterNames;
							string methodTypeParameters;
							if (methodReturnType == CSharpKeywords.Void)
							{
								returnTypeSignature = "Void";
							}
							else
							{
								string baseType, typeArguments, typeSuffix;
								TypeHelper.SplitType(methodReturnType, out baseType, out typeArguments, out typeSuffix);
								bool isTypeParameter;
								int typeParameterOwner, typeParameterPosition;
								if (GenericTypeHelper.TryFindTypeParameter(TypeParameterContext.Instance.TypeParameters, baseType, typeArguments, out typeParameterOwner, out typeParameterPosition))
								{
									isTypeParameter = true;
								}
								else
								{
									isTypeParameter = false;
								}
								returnTypeSignature = SymbolHelper.FormatReturnType(baseType, csharpGenericParenthesis, typeSuffix, isTypeParameter, typeParameterOwner, typeParameterPosition);
							}

							interfaceName = "";
							// An indexer, still named Me at this point, is looked up as get_Item
							// and written into the clause as Item.
							if (MethodName == VBKeywords.Me)
							{
								memberName = "get_Item";
							}
							else
							{
								memberName = MethodName;
							}

							isGenericInterface = false;
							hasMappedTypeArguments = false;
							mappedTypeArguments = "";
							parameterNames = null;
							if (ProjectTypes.Instance.ContainsType(interfaceBaseName, interfaceTypeArgumentCount))
							{
								memberFound = ProjectTypes.Instance.FindMember(interfaceBaseName, interfaceTypeArguments, interfaceTypeArgumentCount, memberName, parameterCount, parameterTypes, returnTypeSignature, out isGenericInterface, out interfaceName, out hasMappedTypeArguments, out mappedTypeArguments, out parameterNames, out methodTypeParameters, false);
							}
							else if (LibraryTypes.Instance.ContainsInterface(interfaceBaseName, interfaceTypeArgumentCount))
							{
								memberFound = LibraryTypes.Instance.FindInterfaceMember(interfaceBaseName, interfaceTypeArguments, interfaceTypeArgumentCount, memberName, parameterCount, parameterTypes, returnTypeSignature, out isGenericInterface, out interfaceName, out hasMappedTypeArguments, out mappedTypeArguments, out parameterNames, out methodTypeParameters, false);
							}
							else if (LibraryTypes.Instance.ContainsClass(interfaceBaseName, interfaceTypeArgumentCount))
							{
								memberFound = LibraryTypes.Instance.FindClassMember(interfaceBaseName, interfaceTypeArguments, interfaceTypeArgumentCount, memberName, parameterCount, parameterTypes, returnTypeSignature, out isGenericInterface, out interfaceName, out hasMappedTypeArguments, out mappedTypeArguments, out parameterNames, out methodTypeParameters, false);
							}
							else
							{
								memberFound = false;
							}

							if (memberFound && !implementedTypes.Contains(interfaceName))
							{
								implementedTypes.Add(interfaceName);
								string typeArgumentsText;
								// For a generic interface found through mapping, the mapped
								// arguments are converted and used, falling back to the written
								// ones when the mapping is empty. A generic interface with no
								// mapping gets no arguments, and a non-generic result uses the
								// written converted arguments.
								if (isGenericInterface)
								{
									if (hasMappedTypeArguments)
									{
										if (mappedTypeArguments.Length > 0)
										{
											ConvertTypeArguments(ref mappedTypeArguments);
											typeArgumentsText = "(Of " + GenericTypeHelper.FormatTypeArguments(mappedTypeArguments) + ")";
										}
										else
										{
											typeArgumentsText = convertedTypeArguments;
										}
									}
									else
									{
										typeArgumentsText = "";
									}
								}
								else
								{
									typeArgumentsText = convertedTypeArguments;
								}

								// Members that ProjectTypes reports as already implemented with
								// these arguments add nothing to the clause.
								if (!ProjectTypes.Instance.IsAlreadyImplemented(MethodName, interfaceName, typeArgumentsText, parameterCount, parameterTypes))
								{
									if (!property_F)
									{
										ApplyInterfaceParameterNames(ref DeclarationInCSharp, parameterNames, parameterCount);
									}
									TypeHelper.StripTypeArguments(interfaceName);
									string interfaceDisplayName, implementedMemberName;
									// interfaceDisplayName is used to detect a duplicate entry in
									// the clause, while interfaceName receives the same generic
									// suffix for the text actually written.
									if (typeArgumentsText.Length > 0)
									{
										if (mappedTypeArguments.Length > 0)
										{
											string mappedGenericPart = "(Of " + GenericTypeHelper.FormatTypeArguments(mappedTypeArguments) + ")";
											interfaceDisplayName = TypeHelper.StripTypeArguments(interfaceName) + mappedGenericPart;
											interfaceName += mappedGenericPart;
										}
										else
										{
											interfaceDisplayName = TypeHelper.StripTypeArguments(interfaceName) + genericPart;
											interfaceName += genericPart;
										}
									}
									else
									{
										interfaceDisplayName = TypeHelper.StripTypeArguments(interfaceName);
									}

									if (memberName == "get_Item")
									{
										implementedMemberName = "Item";
									}
									else
									{
										implementedMemberName = memberName;
									}

									if (StringHelper.IndexOf(implementsClause, interfaceDisplayName + "." + implementedMemberName) == -1)
									{
										// When the written interface name appears inside the
										// resolved one and resolves to it, the shorter written
										// form is used.
										if (StringHelper.IndexOf(interfaceName, implementedInterface) > -1 && TypeResolver.ResolvesTo(implementedInterface, interfaceName))
										{
											interfaceName = implementedInterface;
										}

										if (implementsAdded)
										{
											implementsClause = implementsClause + ", " + interfaceName + "." + implementedMemberName;
										}
										else
										{
											implementsClause = " " + VBKeywords.Implements + " " + interfaceName + "." + implementedMemberName;
											implementsAdded = true;
										}
									}
								}
							}
						}
					}

					if (implementsClause.Length > 0)
					{
						// When IList resolves to System.Collections.Generic, that namespace prefix
						// is stripped from the whole clause.
						if (StringHelper.IndexOf(implementsClause, "System.Collections.Generic.") > -1 && TypeResolver.ResolvesTo("IList", "System.Collections.Generic.IList"))
						{
							DeclarationInCSharp = DeclarationInCSharp + implementsClause.Replace("System.Collections.Generic.", "");
						}
						else
						{
							DeclarationInCSharp = DeclarationInCSharp + implementsClause;
						}
					}
				}
			}

			// Members listed in MethodsNeedingOverloads get Overloads unless they already have it.
			// An existing Shadows is replaced; otherwise Overloads goes before Sub, Function or
			// Property, ahead of ReadOnly. Operator blocks are left alone, and indexers are
			// matched as get_Item.
			if (InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.Overloads, 0, true) == -1)
			{
				string overloadName;
				if (MethodName == VBKeywords.Me)
				{
					overloadName = "get_Item";
				}
				else
				{
					overloadName = MethodName;
				}

				MemberNameSet overloadedMembers = ProjectTypes.Instance.MethodsNeedingOverloads;
				if (overloadedMembers != null && overloadedMembers.Contains(overloadName))
				{
					int shadowsIndex = InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.Shadows, 0, true);
					if (shadowsIndex > -1)
					{
						DeclarationInCSharp = StringHelper.ReplaceAt(DeclarationInCSharp, shadowsIndex, VBKeywords.Shadows.Length, VBKeywords.Overloads);
					}
					else if (BlockType == SubFunctionPropertyShared.BlockType.SubBlock)
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Sub, VBKeywords.Overloads + " " + VBKeywords.Sub, false, true);
					}
					else if (BlockType == SubFunctionPropertyShared.BlockType.FunctionBlock)
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Function, VBKeywords.Overloads + " " + VBKeywords.Function, false, true);
					}
					else if (BlockType == SubFunctionPropertyShared.BlockType.PropertyBlock)
					{
						if (InternalUtil.IndexOfWord(DeclarationInCSharp, VBKeywords.ReadOnly + " " + VBKeywords.Property, 0, true) > -1)
						{
							DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.ReadOnly + " " + VBKeywords.Property, VBKeywords.Overloads + " " + VBKeywords.ReadOnly + " " + VBKeywords.Property, false, true);
						}
						else
						{
							DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Property, VBKeywords.Overloads + " " + VBKeywords.Property, false, true);
						}
					}
				}
			}

			// A parameterized property recorded as renamed for this parameter count takes the name
			// Options gives it.
			if (BlockType == SubFunctionPropertyShared.BlockType.PropertyBlock && ProjectTypes.Instance.IsRenamedParameterizedProperty(MethodName, parameterCount))
			{
				DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, MethodName + "(", Options.Current.GetParameterizedPropertyName(MethodName) + "(", false, true);
			}

			// Functions and non-auto properties whose following block contains "yield " are marked
			// Iterator.
			if ((BlockType == SubFunctionPropertyShared.BlockType.PropertyBlock && !IsAutoProperty) || BlockType == SubFunctionPropertyShared.BlockType.FunctionBlock)
			{
				int convertedIteratorReturnIndex;
				if (BlockHelper.BlockContains(OutputStatementList, "yield ", NextStatementIndex + 1, false, true, out convertedIteratorReturnIndex, "", false))
				{
					if (BlockType == SubFunctionPropertyShared.BlockType.PropertyBlock)
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Property, "Iterator " + VBKeywords.Property, false, true);
					}
					else if (BlockType == SubFunctionPropertyShared.BlockType.FunctionBlock)
					{
						DeclarationInCSharp = InternalUtil.ReplaceFirstWord(DeclarationInCSharp, VBKeywords.Function, "Iterator " + VBKeywords.Function, false, true);
					}
				}
			}
		}
	}
}
