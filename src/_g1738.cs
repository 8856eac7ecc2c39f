/*
 * Rewrites one declaration line, passed by reference, through a chain of text replacements and
 * then appends a clause listing what the event implements. Modifiers are converted first unless
 * the caller says they are already handled. Any initializer after '=' is dropped when it is "=
 * Nothing"; any other initializer only logs a message, and conversion goes on. The delegate type
 * is read from the text before the event name and returned through the out parameter. The clause
 * comes from an explicit implemented type if there is one, and otherwise from base types that
 * declare an event of the same name.
 */
using System.Collections.Generic;

internal static partial class _g1738
{
	// Converts a delegate declaration into an event declaration.
	public static void Copyright_LorriVik_g1755(ref string line, List<string> baseTypes, bool modifiersHandled, string modifiers, bool isPublic, out string delegateType)
	{
		bool hasModifiers;

		// ConvertModifiers is told only whether the modifiers text is non-empty.
		if (!modifiersHandled)
		{
			if (modifiers.Length == 0)
			{
				hasModifiers = false;
			}
			else
			{
				hasModifiers = true;
			}

			ConvertModifiers(ref line, false, hasModifiers);
		}
		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g2111, Copyright_LorriVik_g1950._g2082, false, false, true);
		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g1962 + " ", "", false, false, true);
		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g2078 + " ", "", false, false, true);
		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2120 + " ", "", false, false, true);
		int openParenIndex;
		openParenIndex = Copyright_LorriVik_g1155._g1192(line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2085, 0, false, true);
		if (openParenIndex > -1 && !Copyright_LorriVik_g1155._g1168(line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2085, false, true))
		{
			Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950.Copyright_LorriVik_g2085, Copyright_LorriVik_g1950._g2083, false, false, true);
		}

		Copyright_LorriVik_g1155._g1187(ref line, Copyright_LorriVik_g1950._g2063, Copyright_LorriVik_g1950._g2082, false, false, true);

		string eventName = _g346._g369(line);
		// When there is an '=', the name search starts at it, so the name before the initializer
		// is found; otherwise the search starts at the last character.
		int equalsIndex = Copyright_LorriVik_g1155._g1191(line, '=', 0);
		int nameIndex;
		if (equalsIndex > -1)
		{
			nameIndex = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, eventName, equalsIndex, false, true);
			// The test runs while the initializer is still in the line. For example, "X = Nothing"
			// is cut to the trimmed text before '=', giving "X".
			if (Copyright_LorriVik_g1145.Copyright_LorriVik_g1150(line, "= Nothing"))
			{
				// Only += and -= are valid with an event, so a null assignment is dropped.
				line = line.Substring(0, equalsIndex).TrimEnd();
			}
			else
			{
				_g857._g873(Copyright_LorriVik_g855.CannotAssignToEventsInEventDeclaration);
				// We will still convert the code below!
			}
		}
		else
		{
			nameIndex = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, eventName, line.Length - 1, false, true);
		}

		bool hasImplementedType;
		string implementedType;
		// When an implemented type is detected, nameIndex moves to that type's text, and that text
		// is replaced by the event name. The type is kept for the clause built further down.
		hasImplementedType = _g786._g793(line, nameIndex);
		if (hasImplementedType)
		{
			implementedType = _g786._g792(line.Substring(0, nameIndex + eventName.Length));
			nameIndex = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, implementedType, nameIndex + eventName.Length - 1, false, true);
			Copyright_LorriVik_g1155._g1186(ref line, implementedType, eventName, false, false, true);
		}
		else
		{
			implementedType = "";
		}

		// If no space is found from nameIndex, no delegate type can be read and delegateType is
		// returned empty.
		int spaceIndex = Copyright_LorriVik_g1155.Copyright_LorriVik_g1195(line, ' ', nameIndex);
		if (spaceIndex > -1)
		{
			delegateType = Copyright_LorriVik_g1315._g1354(line, spaceIndex, _g1306.None);

			// The message is only recorded; the rewrite below still runs.
			if (Copyright_LorriVik_g405._g414(delegateType, 0))
			{
				_g857._g873(Copyright_LorriVik_g855.EventWithNonVoidDelegateType);
			}

			if (isPublic)
			{
				Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2011, Copyright_LorriVik_g1950._g1982 + " " + Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2011), false, false, true);
			}
			else
			{
				Copyright_LorriVik_g1155._g1186(ref line, Copyright_LorriVik_g1950._g2011, Copyright_LorriVik_g1155.Copyright_LorriVik_g1175(Copyright_LorriVik_g1950._g2011), false, false, true);
			}

			// The "type name" pair is reordered so that the name comes first, followed by a token
			// and then the type.
			Copyright_LorriVik_g1155._g1186(ref line, delegateType + " " + eventName, eventName + " " + Copyright_LorriVik_g1950._g2102 + " " + delegateType, false, false, true);
		}
		else
		{
			delegateType = "";
		}

		string implementsClause;

		// An explicit implemented type takes precedence, so base types are searched only when
		// there is none.
		if (hasImplementedType)
		{
			implementsClause = " " + Copyright_LorriVik_g1950._g2029 + " " + implementedType;
		}
		else
		{
			implementsClause = ""; // Assume there is no implements clause.

			if (baseTypes != null)
			{
				bool clauseStarted = false;
				foreach (string baseType in baseTypes)
				{
					bool isGeneric;
					string typeArguments;
					// Each base type is split into a name and type-argument text, so that it can
					// be looked up by name and argument count.
					string baseTypeName = Copyright_LorriVik_g1645._g1674(baseType, out isGeneric, out typeArguments);
					int typeArgumentCount;
					if (isGeneric)
					{
						typeArgumentCount = _g756._g766(typeArguments);
						string roundedArguments = _g233._g234(typeArguments, 0, _g231.Round);
						roundedArguments.Substring(Copyright_LorriVik_g1950._g2056.Length + 1).Trim();
					}
					else
					{
						typeArgumentCount = 0;
					}
					string declaringType = "";
					bool found;
					// Three lookups are tried in order, and only the first one that knows the type
					// is asked for the event.
					if (_g2191._g172(baseTypeName, typeArgumentCount))
					{
						found = _g2191._g176(baseTypeName, eventName, typeArgumentCount, out declaringType, false);
					}
					else if (_g537._g539._g172(baseTypeName, typeArgumentCount))
					{
						found = _g537._g539._g176(baseTypeName, eventName, typeArgumentCount, out declaringType, false);
					}
					else if (_g537.Copyright_LorriVik_g540._g172(baseTypeName, typeArgumentCount))
					{
						found = _g537.Copyright_LorriVik_g540._g176(baseTypeName, eventName, typeArgumentCount, out declaringType, false);
					}
					else
					{
						found = false;
					}
					if (found && !_g2191._g2197(eventName, declaringType))
					{
						string qualifiedName;
						if (isGeneric)
						{
							qualifiedName = Copyright_LorriVik_g1315._g1338(declaringType) + typeArguments;
							declaringType = declaringType + typeArguments;
						}
						else
						{
							qualifiedName = Copyright_LorriVik_g1315._g1338(declaringType);
						}
						// An entry already in the clause is skipped, so a repeated base type adds
						// nothing.
						if (Copyright_LorriVik_g1145._g1152(implementsClause, qualifiedName + "." + eventName) == -1)
						{
							// If the declaring type text contains the base type as written, the
							// written form is used in the clause.
							if (Copyright_LorriVik_g1145._g1152(declaringType, baseType) > -1)
							{
								declaringType = baseType;
							}

							// The first entry starts the clause with its keyword, and later
							// entries are joined with ", ".
							if (clauseStarted)
							{
								implementsClause = implementsClause + ", " + declaringType + "." + eventName;
							}
							else
							{
								implementsClause = " " + Copyright_LorriVik_g1950._g2029 + " " + declaringType + "." + eventName;
								clauseStarted = true;
							}
						}
					}
				}
			}
		}

		// A clause is appended only when one was built, so the line keeps its form when nothing
		// matched.
		if (implementsClause.Length > 0)
		{
			line = line + implementsClause;
		}
	}
}
