/*
 * Converts C# type declaration headers (class, struct, interface, enum) and member modifiers to VB
 * in place, through ref strings. Each type method first splits the text at the inheritance colon
 * and keeps any trailing where clause on the header. It then rewrites access modifiers through
 * ProcessAccessModifiers, swaps keywords and converts type parameters. Finally it parses the
 * inheritance list into out values or into lists the caller supplies. The class path also consults
 * partial-type data, so it can borrow access modifiers and base or interface lists declared on
 * other parts of the same type.
 */
using System.Collections.Generic;

internal static partial class InstantVB_Converter_ForMethodModifiersAndDeclarations
{
	/// <summary>
	/// On return, declaration holds only the VB header, without the inheritance list.
	/// baseTypeName/baseTypeArguments may come from another partial part. The declared* outputs
	/// come only from this declaration's own list. Only interfaces, plus the interfaces the catalog
	/// says they inherit, are appended to baseTypes; the base class is not.
	/// </summary>
	public static void ProcessClassDeclaration(ref string declaration, string typeName, int typeParameterCount, List<string> interfaceNames, List<BaseTypeInfo> baseTypes, bool isNested, out string baseTypeName, out string baseTypeArguments, out string declaredBaseTypeName, out string declaredBaseTypeArguments, out bool isStatic)
	{
		// Defaults of "" are what callers see when no base class is found on any path.
		baseTypeName = "";
		baseTypeArguments = "";
		declaredBaseTypeName = "";
		declaredBaseTypeArguments = "";
		bool isPartialElsewhere = PartialTypeInfo.IsPartialElsewhere(typeName, typeParameterCount);

		// A part with no access modifier borrows the modifiers recorded for another part of the
		// same partial type. A type named "App" is excluded. Example: "  partial class Foo" with
		// "public" elsewhere becomes "  public partial class Foo".
		if (!DeclarationParser.HasAccessModifier(declaration))
		{
			if (isPartialElsewhere && typeName != "App")
			{
				string otherModifiers = PartialTypeInfo.GetAccessModifiers(typeName, typeParameterCount);
				if (otherModifiers.Length > 0)
				{
					declaration = InstantVB_StringHelperClass.GetLeadingWhitespace(declaration) + otherModifiers + " " + declaration.Trim();
				}
			}
		}

		int colonIndex = DeclarationParser.IndexOfInheritanceColon(declaration);

		string header;
		string inheritanceList;

		if (colonIndex > -1)
		{
			int whereIndex = InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpWhere, colonIndex, false, true);

			if (whereIndex > -1)
			{
				header = declaration.Substring(0, colonIndex).TrimEnd() + " " + declaration.Substring(whereIndex);
				inheritanceList = declaration.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
			}
			else
			{
				header = declaration.Substring(0, colonIndex).TrimEnd();
				inheritanceList = declaration.Substring(colonIndex + 1).TrimStart();
			}
		}
		else
		{
			header = declaration;
			inheritanceList = "";
		}

		// Default access is suppressed only when the type is partial elsewhere and is named "App".
		// This matches the exclusion used when borrowing modifiers above.
		ProcessAccessModifiers(ref header, isNested, !isPartialElsewhere || typeName != "App");

		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpClass, Keywords.VBClass, false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpAbstract, Keywords.VBMustInherit, false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpSealed, Keywords.VBNotInheritable, false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpNew, Keywords.VBShadows, false, false, true);
		// The trailing space on both sides limits the match to "partial" used as a modifier.
		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpPartial + " ", Keywords.VBPartial + " ", false, false, true);

		// "static" is removed from the header and remembered, because the flag drives the
		// NotInheritable insertion near the end.
		if (InstantVB_StringHelperClass.IndexOfWord(header, Keywords.CSharpStatic + " ", 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceFirstWord(ref header, Keywords.CSharpStatic + " ", "", false, false, true);
			isStatic = true;
		}
		else
		{
			isStatic = false;
		}

		// 'Partial' goes ahead of the access modifiers
		if (InstantVB_StringHelperClass.IndexOfPhrase(header, Keywords.VBPublic + " " + Keywords.VBPartial, 0, false, true) > -1)
		{
			// "Protected Private Partial" must be tested before "Private Partial", which is
			// contained in it. Otherwise it would become "Protected Partial Private". Only the
			// first matching form is rewritten.
			InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.VBPublic + " " + Keywords.VBPartial, Keywords.VBPartial + " " + Keywords.VBPublic, false, false, true);
		}
		else if (InstantVB_StringHelperClass.IndexOfPhrase(header, Keywords.VBFriend + " " + Keywords.VBPartial, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.VBFriend + " " + Keywords.VBPartial, Keywords.VBPartial + " " + Keywords.VBFriend, false, false, true);
		}
		else if (InstantVB_StringHelperClass.IndexOfPhrase(header, Keywords.VBProtected + " " + Keywords.VBPrivate + " " + Keywords.VBPartial, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.VBProtected + " " + Keywords.VBPrivate + " " + Keywords.VBPartial, Keywords.VBPartial + " " + Keywords.VBProtected + " " + Keywords.VBPrivate, false, false, true);
		}
		else if (InstantVB_StringHelperClass.IndexOfPhrase(header, Keywords.VBPrivate + " " + Keywords.VBPartial, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.VBPrivate + " " + Keywords.VBPartial, Keywords.VBPartial + " " + Keywords.VBPrivate, false, false, true);
		}
		else if (InstantVB_StringHelperClass.IndexOfPhrase(header, Keywords.VBProtected + " " + Keywords.VBPartial, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.VBProtected + " " + Keywords.VBPartial, Keywords.VBPartial + " " + Keywords.VBProtected, false, false, true);
		}

		// Converts the header's generic parameter list; the null second argument is passed as is.
		ConvertTypeParameters(ref header, null);

		// This is measured on declaration, which still holds the full text at this point, not on
		// the stripped header.
		colonIndex = DeclarationParser.IndexOfInheritanceColon(declaration);
		List<string> fullNames = new List<string>();
		List<string> names = new List<string>();
		List<int> typeArgumentCounts = new List<int>();

		if (colonIndex == -1)
		{
			// This part has no inheritance list, so the base type and interfaces come from the
			// partial record. The lookup qualifies the name with the current namespace when there
			// is one. The declared* outputs stay "" because they describe this part only.
			if (isPartialElsewhere)
			{
				string unused;
				PartialTypeInfo partialInfo;
				if (ConversionContext.CurrentNamespace.Length > 0)
				{
					partialInfo = TypeLookup.FindPartialType(ConversionContext.CurrentNamespace + "." + typeName, typeParameterCount, out unused);
				}
				else
				{
					partialInfo = TypeLookup.FindPartialType(typeName, typeParameterCount, out unused);
				}

				if (partialInfo != null)
				{
					if (partialInfo.BaseType != null)
					{
						baseTypeName = partialInfo.BaseType.Name;
						baseTypeArguments = partialInfo.BaseType.GenericArguments;
					}
					if (partialInfo.Interfaces != null)
					{
						for (int interfaceIndex = 0; interfaceIndex < partialInfo.Interfaces.Count; interfaceIndex++)
						{
							// fullNames, names and typeArgumentCounts are filled in step so the
							// same index refers to the same interface in all three.
							fullNames.Add(partialInfo.Interfaces[interfaceIndex].Name + partialInfo.Interfaces[interfaceIndex].GenericSuffix);
							names.Add(partialInfo.Interfaces[interfaceIndex].Name);
							typeArgumentCounts.Add(partialInfo.Interfaces[interfaceIndex].GenericParameterCount);
						}
					}
				}
			}
		}
		else
		{
			// Splitting only outside brackets keeps commas inside generic arguments, such as "(Of
			// K, V)", within one item.
			string[] items = InstantVB_StringHelperClass.SplitOutsideBrackets(inheritanceList, ',');
			string firstItem = items[0].Trim();
			string firstTypeArguments = "";
			string firstTypeName;
			// Items are searched for VB "(Of ", so generic arguments here are expected already in
			// VB form. For the first item, everything from "(Of " to the end is taken as its
			// arguments.
			int ofIndex = StringSearch.IndexOf(firstItem, "(Of ");
			if (ofIndex > -1)
			{
				BracketMatcher.FindClosing(firstItem, ofIndex, BracketKind.Round);
				firstTypeArguments = firstItem.Substring(ofIndex);
				firstTypeName = firstItem.Substring(0, ofIndex).TrimEnd();
			}
			else
			{
				firstTypeName = firstItem;
			}

			int firstTypeArgumentCount = TypeArgumentCounter.CountTypeArguments(firstTypeArguments);
			bool firstIsInterface;
			// The first item is treated as the base class unless it is recognised as an interface;
			// an empty name also falls to the base-class branch. Example: "Base, IDisposable" sets
			// baseTypeName "Base", and the loop below starts at index 1.
			if (firstTypeName.Length > 0 && DeclarationParser.IsInterface(firstTypeName, firstTypeArgumentCount))
			{
				firstIsInterface = true;
			}
			else
			{
				firstIsInterface = false;
				baseTypeName = firstTypeName;
				baseTypeArguments = firstTypeArguments;
				declaredBaseTypeName = firstTypeName;
				declaredBaseTypeArguments = firstTypeArguments;
			}

			// The loop starts at 0 when the first item is an interface, so no item is lost. Each
			// item is also added to the caller's interfaceNames.
			for (int itemIndex = firstIsInterface ? 0 : 1; itemIndex < items.Length; itemIndex++)
			{
				string item = items[itemIndex].Trim();
				interfaceNames.Add(item);
				fullNames.Add(item);
				string itemName;
				int itemOfIndex = StringSearch.IndexOf(item, "(Of ");
				if (itemOfIndex > -1)
				{
					int closeIndex = BracketMatcher.FindClosing(item, itemOfIndex, BracketKind.Round);
					itemName = item.Substring(0, itemOfIndex).TrimEnd();
					// The substring runs from "(Of" through its matching close paren. Example:
					// "IList(Of T)" gives name "IList" and arguments "(Of T)" for counting.
					string itemArguments = item.Substring(itemOfIndex, 1 + closeIndex - itemOfIndex);
					typeArgumentCounts.Add(TypeArgumentCounter.CountTypeArguments(itemArguments));
				}
				else
				{
					itemName = item;
					typeArgumentCounts.Add(0);
				}
				names.Add(itemName);
			}
		}

		// Each interface is added together with the interfaces the catalog reports it inherits,
		// which are stored by qualified name. A null catalog result adds nothing extra.
		for (int typeIndex = 0; typeIndex < fullNames.Count; typeIndex++)
		{
			baseTypes.Add(new BaseTypeInfo(fullNames[typeIndex], names[typeIndex], typeArgumentCounts[typeIndex]));
			List<TypeReferenceInfo> inheritedInterfaces = InterfaceCatalog.GetInheritedInterfaces(names[typeIndex], typeArgumentCounts[typeIndex]);
			if (inheritedInterfaces != null)
			{
				foreach (TypeReferenceInfo inheritedInterface in inheritedInterfaces)
				{
					baseTypes.Add(new BaseTypeInfo(inheritedInterface.QualifiedName + inheritedInterface.GenericSuffix, inheritedInterface.QualifiedName, inheritedInterface.GenericParameterCount));
				}
			}
		}

		// The inheritance list is dropped here; callers receive it through the out values and
		// lists.
		declaration = header;

		// A C# static class becomes NotInheritable, inserted before the Class keyword unless it is
		// already present. Example: "Public static class Util" ends as "Public NotInheritable
		// Class Util".
		if (isStatic && StringSearch.IndexOf(declaration, Keywords.VBNotInheritable) == -1)
		{
			InstantVB_StringHelperClass.ReplaceFirstWord(ref declaration, Keywords.VBClass, Keywords.VBNotInheritable + " " + Keywords.VBClass, false, false, true);
		}
	}

	/// <summary>
	/// Every inheritance entry is treated as an interface, with no base-class check.
	/// implementedTypes receives each item plus its catalog-inherited interfaces, while
	/// interfaceNames receives only the items as written.
	/// </summary>
	public static void ProcessStructDeclaration(ref string declaration, List<string> interfaceNames, List<string> implementedTypes, bool isNested)
	{
		// The readonly and ref struct modifiers are removed from the text and recorded as used
		// features instead of being converted.
		if (InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpReadOnly, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpReadOnly + " ", "", false, false, true);
			FeatureTracker.Register(CSharpFeature.ReadOnlyStruct);
		}
		if (InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpRef, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpRef + " ", "", false, false, true);
			FeatureTracker.Register(CSharpFeature.RefStruct);
		}

		int colonIndex = DeclarationParser.IndexOfInheritanceColon(declaration);

		string header;
		string inheritanceList;

		if (colonIndex > -1)
		{
			int whereIndex = InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpWhere, colonIndex, false, true);

			if (whereIndex > -1)
			{
				header = declaration.Substring(0, colonIndex).TrimEnd() + " " + declaration.Substring(whereIndex);
				inheritanceList = declaration.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
			}
			else
			{
				header = declaration.Substring(0, colonIndex).TrimEnd();
				inheritanceList = declaration.Substring(colonIndex + 1).TrimStart();
			}
		}
		else
		{
			header = declaration;
			inheritanceList = "";
		}

		// Structs always receive default access when none is written, subject to the partial-type
		// setting.
		ProcessAccessModifiers(ref header, isNested, true);

		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpStruct, Keywords.VBStructure, false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpPartial + " ", Keywords.VBPartial + " ", false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpNew, Keywords.VBShadows, false, false, true);

		ConvertTypeParameters(ref header, null);

		// Again measured on the unchanged declaration, so a colon that appears only in a
		// constraint clause still counts as having a list.
		colonIndex = DeclarationParser.IndexOfInheritanceColon(declaration);
		if (colonIndex > -1)
		{
			foreach (string entry in InstantVB_StringHelperClass.SplitOutsideBrackets(inheritanceList, ','))
			{
				string item = entry.Trim();
				interfaceNames.Add(item);
				string itemName;
				int typeArgumentCount;
				int ofIndex = StringSearch.IndexOf(item, "(Of ");
				if (ofIndex > -1)
				{
					int closeIndex = BracketMatcher.FindClosing(item, ofIndex, BracketKind.Round);
					itemName = item.Substring(0, ofIndex).TrimEnd();
					string itemArguments = item.Substring(ofIndex, 1 + closeIndex - ofIndex);
					typeArgumentCount = TypeArgumentCounter.CountTypeArguments(itemArguments);
				}
				else
				{
					itemName = item;
					typeArgumentCount = 0;
				}
				// The item is added with its generic arguments; the catalog lookup uses only the
				// bare name and argument count.
				implementedTypes.Add(item);
				List<TypeReferenceInfo> inheritedInterfaces = InterfaceCatalog.GetInheritedInterfaces(itemName, typeArgumentCount);
				if (inheritedInterfaces != null)
				{
					foreach (TypeReferenceInfo inheritedInterface in inheritedInterfaces)
					{
						implementedTypes.Add(inheritedInterface.QualifiedName + inheritedInterface.GenericSuffix);
					}
				}
			}
		}

		declaration = header;
	}

	public static void ProcessInterfaceDeclaration(ref string declaration, bool isNested, out string inheritsClause)
	{
		// The clause is "" when the interface has no inheritance list.
		inheritsClause = "";
		int colonIndex = DeclarationParser.IndexOfInheritanceColon(declaration);

		string header;
		string inheritanceList;

		if (colonIndex > -1)
		{
			int whereIndex = InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpWhere, colonIndex, false, true);

			if (whereIndex > -1)
			{
				header = declaration.Substring(0, colonIndex).TrimEnd() + " " + declaration.Substring(whereIndex);
				inheritanceList = declaration.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
			}
			else
			{
				header = declaration.Substring(0, colonIndex).TrimEnd();
				inheritanceList = declaration.Substring(colonIndex + 1).TrimStart();
			}
		}
		else
		{
			header = declaration;
			inheritanceList = "";
		}

		ProcessAccessModifiers(ref header, isNested, true);

		InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpNew, Keywords.VBShadows, false, false, true);
		// The interface keyword is capitalised in place rather than mapped through a VB keyword
		// constant.
		InstantVB_StringHelperClass.ReplaceFirstWord(ref header, Keywords.CSharpInterface, InstantVB_StringHelperClass.Capitalize(Keywords.CSharpInterface), false, false, true);

		if (InstantVB_StringHelperClass.IndexOfWord(header, Keywords.CSharpPartial, 0, false, true) > -1)
		{
			InstantVB_StringHelperClass.ReplaceWord(ref header, Keywords.CSharpPartial + " ", Keywords.VBPartial + " ", false, false, true);
		}

		ConvertTypeParameters(ref header, null);

		colonIndex = DeclarationParser.IndexOfInheritanceColon(declaration);
		if (colonIndex > -1)
		{
			string[] items = InstantVB_StringHelperClass.SplitOutsideBrackets(inheritanceList, ',');
			// The items are joined into a single clause. Example: "IA, IB(Of T)" becomes "Inherits
			// IA, IB(Of T)".
			inheritsClause = Keywords.VBInherits + " " + items[0].Trim();
			for (int itemIndex = 1; itemIndex < items.Length; itemIndex++)
			{
				string item = items[itemIndex].Trim();
				inheritsClause = inheritsClause + ", " + item;
			}
		}

		declaration = header;
	}

	public static void ProcessEnumDeclaration(ref string declaration, bool isNested)
	{
		// Enums have no inheritance list, so access modifiers are processed on the whole
		// declaration.
		ProcessAccessModifiers(ref declaration, isNested, true);

		InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpNew, Keywords.VBShadows, false, false, true);
		InstantVB_StringHelperClass.ReplaceFirstWord(ref declaration, Keywords.CSharpEnum, InstantVB_StringHelperClass.Capitalize(Keywords.CSharpEnum), false, false, true);

		// A plain character search is used here, since any colon in an enum header introduces the
		// underlying type.
		int colonIndex = declaration.IndexOf(':');
		if (colonIndex > -1)
		{
			// The space before the colon is removed so that the inserted " As " leaves no double
			// space. Example: "Enum Color : byte" becomes "Enum Color As " plus the converted
			// type.
			if (declaration[colonIndex - 1] == ' ')
			{
				declaration = declaration.Remove(colonIndex - 1, 1);
				colonIndex--;
			}

			string underlyingType = DeclarationTools.ConvertTypeName(declaration.Substring(colonIndex + 1).Trim());
			// Only the listed integral names pass through; any other converted name becomes
			// "Integer".
			switch (underlyingType)
			{
				case "Byte":
				case "Short":
				case "Integer":
				case "Long":
				case "SByte":
				case "UInteger":
				case "ULong":
				case "UShort":
				case "System.SByte":
				case "System.UInt32":
				case "System.UInt64":
				case "System.UInt16":
					break;
				default:
					underlyingType = "Integer";
					break;
			}

			// Everything from the colon to the end of the text is replaced by the As clause.
			InstantVB_StringHelperClass.ReplaceAt(ref declaration, colonIndex, declaration.Length - colonIndex, " " + Keywords.VBAs + " " + underlyingType);
		}
	}

	/// <summary>
	/// With no access modifier and addDefaultAccess set, this adds Private for nested types and
	/// Friend otherwise. The partial-type setting can skip the addition. When modifiers are
	/// present, each C# modifier is mapped to VB.
	/// </summary>
	private static void ProcessAccessModifiers(ref string declaration, bool isNested, bool addDefaultAccess)
	{
		if (!DeclarationParser.HasAccessModifier(declaration))
		{
			if (addDefaultAccess)
			{
				// When the setting is on, a partial type gets no default access added, whether it
				// is nested or not.
				if (ConverterSettings.IsOn(ConverterSetting.OmitDefaultAccessOnPartialTypes) && InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpPartial, 0, false, true) > -1)
				{
					return;
				}
				if (isNested)
				{
					declaration = InstantVB_StringHelperClass.GetLeadingWhitespace(declaration) + Keywords.VBPrivate + " " + declaration.Trim();
					return;
				}
				declaration = InstantVB_StringHelperClass.GetLeadingWhitespace(declaration) + Keywords.VBFriend + " " + declaration.Trim();
			}
		}
		else
		{
			// "internal protected" is handled as a pair and returns early, so the single-word
			// replacements below do not run on it. "protected internal" instead goes through those
			// replacements and becomes "Protected Friend".
			if (InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.CSharpInternal + " " + Keywords.CSharpProtected, 0, false, true) > -1)
			{
				InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpInternal + " " + Keywords.CSharpProtected, Keywords.VBFriend + " " + Keywords.VBProtected, false, false, true);
				return;
			}
			InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpPublic, Keywords.VBPublic, false, false, true);
			InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpProtected, Keywords.VBProtected, false, false, true);
			InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpPrivate, Keywords.VBPrivate, false, false, true);
			InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpInternal, Keywords.VBFriend, false, false, true);
		}
	}

	private static void ProcessMethodModifiers(ref string declaration)
	{
		int newIndex;
		// A position-based replace changes only the occurrence the helper located, not every "new"
		// word in the text.
		if (DeclarationTools.TryFindNewModifier(declaration, out newIndex))
		{
			InstantVB_StringHelperClass.ReplaceAt(ref declaration, newIndex, Keywords.CSharpNew.Length, Keywords.VBShadows);
		}
		// Example: "override public void M" becomes "Overrides Public void M", and the reordering
		// below turns it into "Public Overrides void M".
		InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpVirtual, InstantVB_StringHelperClass.Capitalize(Keywords.VBOverridable), false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpSealed, Keywords.VBNotOverridable, false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpOverride, Keywords.VBOverrides, false, false, true);
		InstantVB_StringHelperClass.ReplaceWord(ref declaration, Keywords.CSharpAbstract, Keywords.VBMustOverride, false, false, true);

		// access modifiers go ahead of 'Overrides'
		if (InstantVB_StringHelperClass.IndexOfWord(declaration, Keywords.VBOverrides, 0, false, true) > -1)
		{
			// Each swap handles one access keyword directly after Overrides; at most the first
			// occurrence of each pair is moved.
			InstantVB_StringHelperClass.ReplaceFirstWord(ref declaration, Keywords.VBOverrides + " " + Keywords.VBPublic, Keywords.VBPublic + " " + Keywords.VBOverrides, false, false, true);
			InstantVB_StringHelperClass.ReplaceFirstWord(ref declaration, Keywords.VBOverrides + " " + Keywords.VBFriend, Keywords.VBFriend + " " + Keywords.VBOverrides, false, false, true);
			InstantVB_StringHelperClass.ReplaceFirstWord(ref declaration, Keywords.VBOverrides + " " + Keywords.VBPrivate, Keywords.VBPrivate + " " + Keywords.VBOverrides, false, false, true);
		}
	}
}
