/// <summary>
/// Models a field declaration and rewrites references to it inside a program string. The
/// constructor records the field's type, replacement name and the original and translated class
/// names. If the type could be a delegate, it also builds a VBMethodDeclaration from the matching
/// delegate's signature. Class-level, external and local entry points first check that the
/// identifier appears at all, then ConvertReferences walks each occurrence and hands confirmed
/// field references to ConvertReference, which converts the type, may add a qualifier and
/// substitutes the replacement name. Delegate invocations go to the invoke method afterwards, and
/// UpdateFieldType can later swap FieldType for a type stored by an earlier conversion.
/// </summary>
internal sealed class VBFieldDeclaration : VBDeclaration
{
	/// <summary>
	/// Stays null unless the field type could be a delegate and a delegate with matching name and
	/// type-argument count was found; every delegate-invocation path checks it first.
	/// </summary>
	private readonly VBMethodDeclaration _invokeMethod;
	/// <summary>
	/// Paired with _translatedClassName by ReplaceClassQualifiers, which does nothing when the
	/// translated name is empty.
	/// </summary>
	private readonly string _originalClassName;
	private readonly string _translatedClassName;
	/// <summary>
	/// Replaced wholesale by UpdateFieldType; ConvertReference works on a local copy so
	/// per-reference adjustments never persist here.
	/// </summary>
	public FieldTypeStructure FieldType {get; private set;}
	public KeywordFieldNameActive KeywordFieldName {get; private set;}
	public string ReplacementFieldName {get; private set;}

	public VBFieldDeclaration(string declareStatement, bool userWroteImportsStatements, string classOrStructIdentifier, string keyword, string fieldType, string replacementFieldName, KeywordFieldNameActive keywordFieldName, int ranking, bool createdByMethod, bool createdByPropertyOrEvent, string typeArguments, string typeSuffix, bool entityOnlyChangeName, bool createdByClassConstructor, bool isShared, string originalClassName, string translatedClassName) : base(declareStatement, userWroteImportsStatements, createdByMethod, createdByPropertyOrEvent, entityOnlyChangeName, createdByClassConstructor, classOrStructIdentifier, keyword, ranking)
	{
		// Goes through the public setter, so later calls can change both values together.
		SetKeywordFieldName(keywordFieldName, replacementFieldName);

		_originalClassName = originalClassName;
		_translatedClassName = translatedClassName;

		// EarlierConversions is built from the raw, unconverted type name and arguments.
		FieldType = new FieldTypeStructure(fieldType, typeArguments, typeSuffix, new EarlierConversions(fieldType, typeArguments), isShared);

		if (FieldType._couldBeDelegate)
		{
			// Arity decides which delegate overload matches; an empty typeArguments string counts
			// as zero without calling the counter.
			int typeArgumentCount = typeArguments.Length > 0 ? StringFunctions.CountTypeArguments(typeArguments) : 0;
			// Project delegates take precedence, and framework delegates are searched only when no
			// project delegate matches.
			DelegateDeclaration delegateDeclaration = ProjectTypes.Instance.FindDelegate(fieldType, typeArgumentCount);

			if (delegateDeclaration == null)
				delegateDeclaration = FrameworkDelegates.Instance.FindDelegate(fieldType, typeArgumentCount);

			if (delegateDeclaration != null)
				_invokeMethod = new VBMethodDeclaration(_identifier, classOrStructIdentifier, keyword, entityOnlyChangeName, createdByClassConstructor, fieldType, typeArguments, typeSuffix, delegateDeclaration._declaration, false, false, false, false, false, false, false, false, "", "", delegateDeclaration._parameterList, delegateDeclaration._parameterList, delegateDeclaration._returnType, delegateDeclaration._accessModifier, false, isShared, false, "", "", replacementFieldName, KeywordFieldNameActive.None, false, false, delegateDeclaration._typeParameterCount > 0);
		}
	}

	/// <summary>
	/// Shadows the base member with a typed view; the cast throws if the base value is another
	/// declaration type.
	/// </summary>
	public new VBFieldDeclaration _current => (VBFieldDeclaration)base._current;

	public void SetKeywordFieldName(KeywordFieldNameActive keywordFieldName, string replacementFieldName)
	{
		KeywordFieldName = keywordFieldName;
		ReplacementFieldName = replacementFieldName;
	}

	/// <summary>
	/// Examines only the occurrence at index and only for fields that have a module name; returns
	/// true once either a field reference or a delegate invocation there has been converted,
	/// otherwise false.
	/// </summary>
	public bool ConvertGlobalReference(ref string program, ref int index, bool doNotConvertInsideAttributes, ReferenceConversion.Settings settings)
	{
		if (_moduleName.Length > 0)
		{
			string qualifier;
			int startIndex;
			int endIndex;
			if (ReferenceFinder.TryGetQualifier(program, _identifier, index, out qualifier, out startIndex, out endIndex) && ReferenceFinder.IsReferenceToField(program, _identifier, index, Scope.Global, _isShared, _isPrivate, _isProtected, _isProtectedFriend, qualifier, ConversionState.Instance.GetCurrentMethodName(), doNotConvertInsideAttributes, CodeOrigin.UserCode, false))
			{
				ConvertReference(ref program, Scope.Global, settings, ConversionState.Instance.GetCurrentMethodName(), qualifier, ref startIndex, ref index, ref endIndex);
				return true;
			}

			// Delegate invocation is tried only when the position is not a plain field reference.
			if (_invokeMethod != null && ConvertDelegateInvocation(ref program, settings, Scope.Global, ConversionState.Instance.GetCurrentMethodName(), doNotConvertInsideAttributes, ref index))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Tries the explicit "name.Invoke" form first and then the bare name used as a call. Because
	/// of the else-if, a position where the Invoke form matches but its conversion returns false is
	/// not retried as the bare form.
	/// </summary>
	private bool ConvertDelegateInvocation(ref string program, ReferenceConversion.Settings settings, Scope scope, string methodName, bool doNotConvertInsideAttributes, ref int index)
	{
		if (_invokeMethod != null)
		{
			string invokeReference = _identifier + ".Invoke";

			int startIndex;
			int endIndex;
			string qualifier;
			string suffix;

			if (ReferenceFinder.TryGetMemberQualifier(program, invokeReference, index, _invokeMethod._lowerLevelPartOfLine, out qualifier, out startIndex, out endIndex, out suffix) && ReferenceFinder.IsReferenceToMember(program, invokeReference, index, scope, _isShared, _isPrivate, _isProtected, _isProtectedFriend, qualifier, methodName, _invokeMethod._lowerLevelPartOfLine, doNotConvertInsideAttributes, CodeOrigin.UserCode, null, false, false, false, false))
			{
				if (_invokeMethod.ConvertReference(ref program, invokeReference, qualifier, suffix, scope, settings, null, -1, null, methodName, ref startIndex, ref index, ref endIndex, null))
					return true;
			}
			else if (ReferenceFinder.TryGetMemberQualifier(program, _identifier, index, _invokeMethod._lowerLevelPartOfLine, out qualifier, out startIndex, out endIndex, out suffix) && ReferenceFinder.IsReferenceToMember(program, _identifier, index, scope, _isShared, _isPrivate, _isProtected, _isProtectedFriend, qualifier, methodName, _invokeMethod._lowerLevelPartOfLine, doNotConvertInsideAttributes, CodeOrigin.UserCode, null, false, false, false, false) && _invokeMethod.ConvertReference(ref program, _identifier, qualifier, suffix, scope, settings, null, -1, null, methodName, ref startIndex, ref index, ref endIndex, null))
			{
				return true;
			}
		}
		return false;
	}

	public void ConvertClassLevelReferences(ref string program, bool doNotConvertInsideAttributes, ReferenceConversion.Settings settings)
	{
		// Class qualifiers are rewritten before searching, so the word search sees the translated
		// qualifiers.
		ReplaceClassQualifiers(ref program, false);
		if (CodeSearch.FindWord(program, _identifier, 0, false, true) > -1)
			ConvertReferences(ref program, Scope.ClassLevel, doNotConvertInsideAttributes, settings);
	}

	/// <summary>
	/// Shared fields are converted at class-level scope, non-shared public or friend fields at
	/// global scope, and every other field is left untouched.
	/// </summary>
	public void ConvertExternalReferences(ref string program, bool doNotConvertInsideAttributes, ReferenceConversion.Settings settings)
	{
		if (_isShared)
		{
			if (CodeSearch.FindWord(program, _identifier, 0, false, true) > -1)
				ConvertReferences(ref program, Scope.ClassLevel, doNotConvertInsideAttributes, settings);
		}
		else if (_isPublic || _isFriend)
		{
			if (CodeSearch.FindWord(program, _identifier, 0, false, true) > -1)
				ConvertReferences(ref program, Scope.Global, doNotConvertInsideAttributes, settings);
		}
	}

	public void ConvertLocalReferences(ref string program, bool doNotConvertInsideAttributes, ReferenceConversion.Settings settings)
	{
		// Passing true makes ReplaceClassQualifiers also skip names that collide with a local.
		ReplaceClassQualifiers(ref program, true);
		if (CodeSearch.FindLocalWord(program, _identifier, 0, true) == -1)
			return;

		ConvertReferences(ref program, Scope.Local, doNotConvertInsideAttributes, settings);
	}

	/// <summary>
	/// Rewrites each "OriginalName." occurrence to the translated name unless the project has a
	/// class with the original name or, in local scope, a local of that name. With a 5-character
	/// original and an 8-character translation, index moves 3 forward so the next search starts
	/// relative to the edited text.
	/// </summary>
	private void ReplaceClassQualifiers(ref string program, bool localScope)
	{
		if (_translatedClassName.Length > 0)
		{
			int index = -1;
			while ((index = CodeSearch.FindLocalWord(program, _originalClassName + ".", index + 1, true)) > -1)
			{
				// Cancellation is checked on every iteration and leaves any replacements already
				// made in place.
				if (App.CancelRequested)
					return;

				if (!ProjectTypes.Instance.HasClassNamed(_originalClassName))
				{
					if (!localScope || !ProjectTypes.Instance.HasLocalNamed(_originalClassName))
					{
						program = StringEdit.ReplaceAt(program, index, _originalClassName.Length, _translatedClassName);
						index += _translatedClassName.Length - _originalClassName.Length;
					}
				}
			}
		}
	}

	private void ConvertReference(ref string program, Scope scope, ReferenceConversion.Settings settings, string methodName, string qualifier, ref int startIndex, ref int index, ref int endIndex)
	{
		//local variable because we should never change the actual field type
		FieldTypeStructure fieldType = FieldType;
		string typeName = fieldType._typeName;
		string typeArguments = fieldType._typeArguments;
		string typeSuffix = fieldType._typeSuffix;
		// When text before the class name changes the type parts, a new structure is built from
		// them with empty earlier conversions and not shared.
		if (StringFunctions.StringsOrCharactersExistBeforeClassName("", fieldType._earlierConversions, qualifier, ref typeName, ref typeArguments, ref typeSuffix, false))
			fieldType = new FieldTypeStructure(typeName, typeArguments, typeSuffix, new EarlierConversions(), false);

		// ConvertTypeReference can move startIndex by editing text before the identifier. Index is
		// shifted by the same amount so it still points at the identifier; a startIndex of 10
		// becoming 13 moves an index of 15 to 18.
		int originalStartIndex = startIndex;
		FieldTypeStructure.ConvertTypeReference(fieldType, ref program, ref startIndex, ref endIndex, settings, methodName);
		index += startIndex - originalStartIndex;

		// Only unqualified references get a qualifier, and only at class-level scope or inside the
		// field's own module.
		if (qualifier.Length == 0)
		{
			if (scope == Scope.ClassLevel || _moduleName.Length > 0 && _moduleName == ConversionState.Instance.CurrentModuleName)
			{
				string newQualifier;
				// IsWordAt confirms the identifier still sits at index after the type conversion
				// before qualifying it.
				if (index < program.Length && CodeSearch.IsWordAt(program, index, _identifier, false, true, true) && ReferenceQualifier.TryQualify(ref program, _identifier, qualifier, ref index, _isShared, settings.IsDesignerFile, methodName, out newQualifier))
					qualifier = newQualifier;
			}
		}

		//need second conditional because index changed
		if (ReplacementFieldName.Length > 0 && index < program.Length && CodeSearch.IsWordAt(program, index, _identifier, false, true, true))
		{
			// For keyword-named fields in designer files, the Name string literal is rewritten
			// program-wide. TrimStart('@') drops the escape prefix, so "@Class" matches the text
			// `@Class.Name = "Class"`.
			if (KeywordFieldName == KeywordFieldNameActive.KeywordFieldNameInDesignerFile)
				program = program.Replace(_identifier + ".Name = \"" + _identifier.TrimStart('@') + "\"", _identifier + ".Name = \"" + Options._convertCase.ConvertKeywordFieldName(_identifier.TrimStart('@'), LocalVariableCreationTypes.None) + "\"");

			// Only the identifier at index is replaced, and any qualifier added above is kept.
			program = StringEdit.ReplaceAt(program, index, _identifier.Length, ReplacementFieldName);
		}
	}

	/// <summary>
	/// The local scope uses local-word search with an empty qualifier, while other scopes read the
	/// qualifier before checking field references. Each search resumes after index, which
	/// ConvertReference has adjusted for its edits. A cancellation returns before the delegate
	/// pass.
	/// </summary>
	private void ConvertReferences(ref string program, Scope scope, bool doNotConvertInsideAttributes, ReferenceConversion.Settings settings)
	{
		int index = -1;
		if (scope == Scope.Local)
		{
			while ((index = CodeSearch.FindLocalWord(program, _identifier, index + 1, true)) > -1)
			{
				if (App.CancelRequested)
					return;

				int startIndex = index;
				int endIndex = index + _identifier.Length;
				if (ReferenceFinder.IsLocalReference(program, _identifier, index, doNotConvertInsideAttributes, false))
					ConvertReference(ref program, scope, settings, ConversionState.Instance.GetCurrentMethodName(), "", ref startIndex, ref index, ref endIndex);
			}
		}
		else
		{
			while ((index = CodeSearch.FindWord(program, _identifier, index + 1, false, true)) > -1)
			{
				if (App.CancelRequested)
					return;

				string qualifier;
				int startIndex;
				int endIndex;
				if (ReferenceFinder.TryGetQualifier(program, _identifier, index, out qualifier, out startIndex, out endIndex) && ReferenceFinder.IsReferenceToField(program, _identifier, index, scope, _isShared, _isPrivate, _isProtected, _isProtectedFriend, qualifier, ConversionState.Instance.GetCurrentMethodName(), doNotConvertInsideAttributes, CodeOrigin.UserCode, false))
					ConvertReference(ref program, scope, settings, ConversionState.Instance.GetCurrentMethodName(), qualifier, ref startIndex, ref index, ref endIndex);
			}
		}

		// Runs after all field references are converted, covering both the "name.Invoke" and
		// bare-call forms.
		if (_invokeMethod != null)
		{
			_invokeMethod.ConvertReferences(ref program, null, -1, null, _invokeMethod._identifier + ".Invoke", scope, doNotConvertInsideAttributes, settings, true, null);
			_invokeMethod.ConvertReferences(ref program, null, -1, null, _invokeMethod._identifier, scope, doNotConvertInsideAttributes, settings, true, null);
		}
	}

	/// <summary>
	/// Acts only when an earlier conversion recorded a stored-type index and the stored type is
	/// non-empty. The stored type is split, its name and generic arguments converted, and FieldType
	/// rebuilt with empty earlier conversions and not shared.
	/// </summary>
	public void UpdateFieldType()
	{
		if (FieldType._earlierConversions._storedTypeIndex > -1)
		{
			string storedType = ConversionState.Instance.GetStoredType(FieldType._earlierConversions._storedTypeIndex);
			if (storedType.Length > 0)
			{
				string typeName;
				string typeArguments;
				string typeSuffix;
				TypeNameParser.Split(storedType, out typeName, out typeArguments, out typeSuffix);
				string convertedTypeName = TypeNameConversion.ConvertTypeName(typeName);
				GenericArgumentConversion.Convert(ref typeArguments, ref typeSuffix);
				FieldType = new FieldTypeStructure(convertedTypeName, typeArguments, typeSuffix, new EarlierConversions(), false);
			}
		}
	}
}
