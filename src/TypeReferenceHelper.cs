/*
 * Rewrites statements and gathers type relationships for a code converter. FixComparisonOperands
 * finds the comparison or assignment operator on either side of a name inside a statement and lets
 * a NameConverter rewrite the operand on the other side in place. CollectRelatedTypes adds a
 * declaration's mapped name, its alias targets and its base types to a TypeInfo. Framework names
 * beginning with "System.", "std::" (for C++) or "java." (for Java) are not expanded further.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Windows.Forms;

internal static class TypeReferenceHelper
{
	/// <summary>
	/// Looks right of the name first, then left. Only the left-side replacement shifts nameStart
	/// and nameEnd, because the right-side text lies after the name. A name preceded by ')' is left
	/// alone.
	/// </summary>
	public static void FixComparisonOperands(ref string statement, NameConverter converter, ref int nameStart, ref int nameEnd)
	{
		if (nameStart > 0 && StringUtil.PreviousNonSpaceChar(statement, nameStart - 1) == ')')
		{
			return;
		}

		char nextChar = StringUtil.NextNonSpaceChar(statement, nameEnd);
		if (nameEnd < statement.Length)
		{
			string restOfStatement = statement.Substring(nameEnd).TrimStart(new char[0]);
			string oper = "";
			if (nextChar == '=')
			{
				int eqPos = statement.IndexOf('=', nameEnd);
				int i = eqPos + 1;
				char following = StringUtil.NextNonSpaceChar(statement, i);
				// "==" is equality, while a lone '=' is taken as assignment.
				if (following == '=')
				{
					oper = "==";
				}
				else
				{
					oper = "=";
				}
			}
			else if (nextChar == '!' && TextMatch.StartsWith(restOfStatement, "!="))
			{
				oper = "!=";
			}
			else if (nextChar == '<')
			{
				int st = statement.IndexOf('<', nameEnd);
				int i = st + 1;
				char following = StringUtil.NextNonSpaceChar(statement, i);
				if (following == '=')
				{
					oper = "<=";
				}
				else if (following == '>')
				{
					// "<>" is accepted as an inequality operator, and "<<" is a shift, so it
					// yields no operator.
					oper = "<>";
				}
				else if (following != '<')
				{
					oper = "<";
				}
			}
			else if (nextChar == '>')
			{
				int st = statement.IndexOf('>', nameEnd);
				int i = st + 1;
				char following = StringUtil.NextNonSpaceChar(statement, i);
				if (following == '=')
				{
					oper = ">=";
				}
				else if (following != '>')
				{
					oper = ">";
				}
			}

			// With no operator next to the name, looks for a declaration with an initializer, such
			// as "x As T = v", "x[...] As T = v" or "x As T(Of U) = v". Only the '=' after the
			// declared type counts.
			if (oper.Length == 0)
			{
				bool dimDetected = false;
				int asStart = -1;
				if (nextChar == '[')
				{
					int st = statement.IndexOf('[', nameEnd);
					int end = BracketUtil.FindClosingOfGroup(statement, st, BracketKind.Square);
					if (end > -1 && TextMatch.StartsWith(statement.Substring(end + 1), " As "))
					{
						dimDetected = true;
						asStart = statement.IndexOf('=', nameEnd);
					}
				}
				else if (TextMatch.StartsWith(statement.Substring(nameEnd), " As "))
				{
					dimDetected = true;
					asStart = statement.IndexOf('=', nameEnd);
				}

				if (dimDetected && asStart > -1)
				{
					int asPos = TextMatch.IndexOfWord(statement, "As", nameEnd);
					int i = asPos + "As".Length;
					string declaredType = TokenUtil.GetFirstToken(statement.Substring(i));
					if (declaredType.Length > 0)
					{
						int st = TextMatch.IndexOfWord(statement, declaredType, i);
						int afterType = st + declaredType.Length;
						if (afterType < statement.Length)
						{
							char nextAfterType = StringUtil.NextNonSpaceChar(statement, afterType);
							if (nextAfterType == '=')
							{
								oper = "=";
							}
							else if (TextMatch.StartsWith(statement.Substring(afterType), "(Of "))
							{
								int begin = statement.IndexOf('(', i);
								int ends = BracketUtil.FindClosing(statement, begin, BracketKind.Round);
								if (ends > -1)
								{
									if ((ends + 1 < statement.Length && StringUtil.NextNonSpaceChar(statement, ends + 1) == '='))
									{
										oper = "=";
									}
								}
							}
						}
					}
				}
			}

			// For "a == b" with name "a", oper is "==" and the following name "b" is offered to
			// the converter and replaced in place if it changes.
			if (oper.Length > 0)
			{
				int opStart = TextMatch.IndexOfWord(statement, oper, nameEnd);
				int i = opStart + oper.Length;
				string name = TypeParser.GetFollowingName(statement, i - 1, NameOptions.None).Trim();
				int bareNameLen = name.Length;
				if (bareNameLen == 0)
				{
					return;
				}
				int nameIndex = TextMatch.IndexOfWord(statement, name, i);

				if (converter.TryConvertName(ref name))
				{
					StringUtil.ReplaceAt(ref statement, nameIndex, bareNameLen, name);
				}
			}
		}

		if (nameStart > 0)
		{
			// Don't modify Enum members by mistake with an erroneous test:
			if (nameEnd < statement.Length && nextChar == '.')
			{
				return;
			}
			// get the oper and prior token

			string precedingText = statement.Substring(0, nameStart).TrimEnd(new char[0]);
			if (precedingText.Length > 0)
			{
				string oper = "";
				if (TextMatch.EndsWith(precedingText, "=="))
				{
					oper = "==";
				}
				else if (TextMatch.EndsWith(precedingText, "<="))
				{
					oper = "<=";
				}
				else if (TextMatch.EndsWithChar(precedingText, '<'))
				{
					oper = "<";
				}
				else if (TextMatch.EndsWith(precedingText, ">="))
				{
					oper = ">=";
				}
				else if (TextMatch.EndsWith(precedingText, "<>"))
				{
					oper = "<>";
				}
				else if (TextMatch.EndsWithChar(precedingText, '>'))
				{
					// with this greater than operator, make sure it's not a closing generic argument:
					if (BracketUtil.FindGenericOpening(statement, statement.LastIndexOf('>', nameStart - 1)) == -1)
					{
						oper = ">";
					}
				}
				else if (TextMatch.EndsWith(precedingText, "!="))
				{
					oper = "!=";
				}
				// The operand before the operator is converted and replaced. nameStart and nameEnd
				// then move by the length change; a 1-character operand that becomes 3 characters
				// shifts both by 2.
				if (oper.Length > 0)
				{
					int name = TextMatch.LastIndexOfWord(statement, oper, nameStart - 1);
					string operand = TypeParser.GetPrecedingName(statement, name, NameOptions.None).Trim();
					int bareNameLen = operand.Length;
					if (bareNameLen == 0)
					{
						return;
					}
					// in the unlikely case that this name appears in the comparision:
					int bareNameStart = TextMatch.LastIndexOfWord(statement, operand, name);
					if (converter.TryConvertName(ref operand))
					{
						StringUtil.ReplaceAt(ref statement, bareNameStart, bareNameLen, operand);
	
						nameStart = nameStart + operand.Length - bareNameLen;
						nameEnd = nameEnd + operand.Length - bareNameLen;
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds the declaration's mapped name. If that name is not a framework type, follows its alias
	/// to add the alias target's base types and recurses into the alias declaration unless
	/// App.StopAtFirstLevel is set; without an alias it adds the direct base types from the source
	/// registry. includeBaseTypes then selects between collecting typeName's base types through
	/// TypeAliases and looking up only its direct registry base types.
	/// </summary>
	public static void CollectRelatedTypes(TypeDeclaration declaration, string typeName, TypeInfo relatedTypes, int scope, bool includeBaseTypes)
	{
		if (declaration != null)
		{
			string p7 = TypeNameMapper.MapTypeName(declaration.Name);
			relatedTypes.AddRelatedType(p7, declaration.Scope, false, "", "", "");
			if (!TextMatch.StartsWith(p7, "System."))
			{
				if (App.SourceLanguage != CodeLanguage.CPlusCode || !TextMatch.StartsWith(p7, "std::"))
				{
					// Because && binds tighter than ||, "java." names are skipped here when either
					// the source or the target language is Java.
					if (App.TargetLanguage != CodeLanguage.JavaCode && App.SourceLanguage != CodeLanguage.JavaCode || !TextMatch.StartsWith(p7, "java."))
					{
						AliasEntry p5;
						if (TypeAliases.TryGetAlias(declaration.Name, declaration.Scope, out p5))
						{
							HashSet<TypeDeclaration> hashSet = new HashSet<TypeDeclaration>();
							TypeAliases.CollectBaseTypes(p5.TargetName, p5.Scope, hashSet);
							foreach (TypeDeclaration p3 in hashSet)
							{
								string p4 = TypeNameMapper.MapTypeName(p3.Name);
								relatedTypes.AddRelatedType(p4, p3.Scope, false, "", "", "");
							}
							if (App.StopAtFirstLevel)
							{
								return;
							}
							// The recursive call always passes includeBaseTypes as true, so the
							// alias target's base types are collected at the next level as well.
							CollectRelatedTypes(p5.Declaration, p5.TargetName, relatedTypes, p5.Scope, true);
						}
						else
						{
							HashSet<BaseTypeEntry> dic = TypeRegistry.SourceTypes.GetBaseTypes(declaration.Name, declaration.Scope);
							if (dic != null)
							{
								foreach (BaseTypeEntry p2 in dic)
								{
									string p3 = TypeNameMapper.MapTypeName(p2.Name);
									relatedTypes.AddRelatedType(p3, p2.Scope, false, "", "", "");
								}
							}
						}
					}
				}
			}
		}
		if (includeBaseTypes)
		{
			HashSet<TypeDeclaration> baseTypes = new HashSet<TypeDeclaration>();
			TypeAliases.CollectBaseTypes(typeName, scope, baseTypes);
			foreach (TypeDeclaration baseType in baseTypes)
			{
				string p7 = TypeNameMapper.MapTypeName(baseType.Name);
				relatedTypes.AddRelatedType(p7, baseType.Scope, false, "", "", "");
				if (!TextMatch.StartsWith(p7, "System."))
				{
					if (App.SourceLanguage != CodeLanguage.CPlusCode || !TextMatch.StartsWith(p7, "std::"))
					{
						if (App.SourceLanguage != CodeLanguage.JavaCode || !TextMatch.StartsWith(p7, "java."))
						{
							// Each collected base type also contributes its own direct base types
							// from the source registry, one level deeper.
							HashSet<BaseTypeEntry> dic = TypeRegistry.SourceTypes.GetBaseTypes(p7, baseType.Scope);
							if (dic != null)
							{
								foreach (BaseTypeEntry p2 in dic)
								{
									string p3 = TypeNameMapper.MapTypeName(p2.Name);
									relatedTypes.AddRelatedType(p3, p2.Scope, false, "", "", "");
								}
							}
						}
					}
				}
			}
		}
		else if (!TextMatch.StartsWith(typeName, "System."))
		{
			if (App.SourceLanguage != CodeLanguage.CPlusCode || !TextMatch.StartsWith(typeName, "std::"))
			{
				if (App.SourceLanguage != CodeLanguage.JavaCode || !TextMatch.StartsWith(typeName, "java."))
				{
					HashSet<BaseTypeEntry> dic = TypeRegistry.SourceTypes.GetBaseTypes(typeName, scope);
					if (dic != null)
					{
						foreach (BaseTypeEntry p2 in dic)
						{
							string p3 = TypeNameMapper.MapTypeName(p2.Name);
							relatedTypes.AddRelatedType(p3, p2.Scope, false, "", "", "");
						}
					}
				}
			}
		}
	}
}
