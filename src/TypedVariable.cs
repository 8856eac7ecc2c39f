/// <summary>
/// Holds one declared variable together with its type and rewrites references to it inside a code
/// string, recording each rename it finds. The constructor builds the type description and, when
/// that type's flag is set, looks the type up first in one registry and then in another to create a
/// helper method object used for calls through Invoke. The conversion entry points pick a scope,
/// may first swap a qualifier prefix, and then search the text for the variable's name. Each match
/// goes to ConvertReference, which lets the type edit the text and adds a rename record when
/// NewName is set. Every search loop stops early when the application-wide flag is raised.
/// </summary>
sealed class TypedVariable : _g2488 {
  /// <summary>
  /// Stays null unless the type flag is set and one of the two registry lookups returns data, so
  /// every Invoke-related path checks it first.
  /// </summary>
  readonly _g4057 invokeMethod;
  /// <summary>
  /// Both qualifier strings must be non-null because ReplaceQualifier reads their Length; an empty
  /// replacement turns qualifier swapping off.
  /// </summary>
  readonly string oldQualifier;
  readonly string newQualifier;
  public InstantVB._g4110 VariableType {get; private set;}
  public _g4154 RenameKind {get; private set;}
  public string NewName {get; private set;}

  public TypedVariable(string name, bool isShared, string declaredType, string typeName, string newName, _g4154 renameKind, int position, bool isConstant, bool isReadOnly, string typeArguments, string arraySuffix, bool isEvent, bool isGlobal, bool isNullable, string qualifierToReplace, string qualifierReplacement, bool keepOwnName) : base(name, isShared, isConstant, isReadOnly, isEvent, declaredType, position) {
    _g2463 = isGlobal;
    // With an empty inherited string the other name field is set to "" instead; keepOwnName
    // chooses between copying the inherited string and taking a shared value.
    if (Copyright_LorriVik_g2056.Length > 0) {
      if (keepOwnName)
        _g2464 = Copyright_LorriVik_g2056;
      else
        _g2464 = Copyright_LorriVik_g3746._g3600._g2364;
    } else
      _g2464 = "";
    // The rename is stored before the type is built, and newName is also passed to the helper
    // method object so both use the same target name.
    SetRename(renameKind, newName);
    oldQualifier = qualifierToReplace;
    newQualifier = qualifierReplacement;

    VariableType = new InstantVB._g4110(typeName, typeArguments, arraySuffix, new _g2034(typeName, typeArguments), isNullable);
    // The type-argument count is passed to the lookups, so types with the same name but a
    // different number of type arguments are looked up separately.
    if (VariableType._g4130) {
      int typeArgumentCount = _g2005._g2014(typeArguments);
      InstantVB._g3564 delegateInfo = _g4155._g3600.Copyright_LorriVik_g4211(typeName, typeArgumentCount);
      // The first registry wins; the second is asked only when the first returns null, and if both
      // return null the helper stays null.
      if (delegateInfo != null) {
        invokeMethod = new _g4057(_g953, Copyright_LorriVik_g2056, isEvent, isGlobal, typeName, typeArguments, arraySuffix, delegateInfo._g467, false, false, false, false, false, false, false, false, "", "", delegateInfo._g978, delegateInfo._g978, delegateInfo._g3565, delegateInfo._g2473, false, isNullable, false, "", "", false, newName, _g4154.None, false, false);
      } else {
        InstantVB._g3564 libraryDelegateInfo = _g3599._g3600.Copyright_LorriVik_g3611(typeName, typeArgumentCount);
        if (libraryDelegateInfo != null)
          invokeMethod = new _g4057(_g953, Copyright_LorriVik_g2056, isEvent, isGlobal, typeName, typeArguments, arraySuffix, libraryDelegateInfo._g467, false, false, false, false, false, false, false, false, "", "", libraryDelegateInfo._g978, libraryDelegateInfo._g978, libraryDelegateInfo._g3565, libraryDelegateInfo._g2473, false, isNullable, false, "", "", false, newName, _g4154.None, false, false);
      }
    }
  }

  /// <summary>
  /// Hides the base property with a cast, so a non-null base value that is not a TypedVariable
  /// throws InvalidCastException.
  /// </summary>
  public new TypedVariable _g343 { get { return (TypedVariable) base._g343; } }

  /// <summary>
  /// Member-type queries are answered entirely by the variable's type, always with the trailing
  /// option set to false.
  /// </summary>
  public override bool _g2304(string memberName, bool isStatic, out string typeName, out string typeArguments, out string arraySuffix) {
    return VariableType._g2304(memberName, isStatic, out typeName, out typeArguments, out arraySuffix, false);
  }
  public override bool _g2467(string memberName, out string typeName, out string typeArguments, out string arraySuffix) {
    return VariableType._g2467(memberName, out typeName, out typeArguments, out arraySuffix, false);
  }

  /// <summary>
  /// Always equal to NewName, so SetRename also changes this value.
  /// </summary>
  public string ConvertedName { get { return NewName; } }

  /// <summary>
  /// Can be called again after construction; ConvertReference reads NewName and RenameKind when it
  /// runs, so a later call affects only conversions done after it.
  /// </summary>
  public void SetRename(_g4154 renameKind, string newName) {
    RenameKind = renameKind;
    NewName = newName;
  }

  /// <summary>
  /// Checks only the match at the given position, with no loop, and returns false at once when the
  /// inherited string is empty.
  /// </summary>
  public bool ConvertGlobalReference(ref string code, ref int position, bool inCodeBlock, InstantVB._g3939.Copyright_LorriVik_g3941 context, System.Collections.Generic.List<_g2073> references) {
    if (Copyright_LorriVik_g2056.Length > 0) {
      string typeName;
      int start, end;
      if (_g2119.Copyright_LorriVik_g2126(code, _g953, position, _g347.Global, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out typeName, Copyright_LorriVik_g3746._g3600._g2355(), out start, out end, inCodeBlock, _g345.UserCode, false)) {
        ConvertReference(ref code, _g347.Global, context, Copyright_LorriVik_g3746._g3600._g2355(), typeName, ref start, ref position, ref end, references);
        return true;
      }
      // The Invoke form is tried only when the direct match fails.
      if (invokeMethod != null && ConvertInvokeReference(ref code, context, _g347.Global, Copyright_LorriVik_g3746._g3600._g2355(), inCodeBlock, ref position, references))
        return true;
    }
    return false;
  }
  bool ConvertInvokeReference(ref string code, InstantVB._g3939.Copyright_LorriVik_g3941 context, _g347 scope, string currentNamespace, bool inCodeBlock, ref int position, System.Collections.Generic.List<_g2073> references) {
    if (invokeMethod != null) {
      int start, end;
      string typeName, arguments;
      // The "name.Invoke" form is tried first; the bare name is tried only when that form is not
      // found, so a found but unconverted ".Invoke" match returns false without trying the bare
      // name.
      if (_g2119._g2125(code, _g953 + ".Invoke", position, scope, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out typeName, out arguments, currentNamespace, out start, out end, invokeMethod.Copyright_LorriVik_g2476, inCodeBlock, _g345.UserCode, null, false, false)) {
        if (invokeMethod._g4080(ref code, _g953 + ".Invoke", typeName, arguments, scope, context, null, -1, null, currentNamespace, ref start, ref position, ref end, references))
          return true;
      } else if (_g2119._g2125(code, _g953, position, scope, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out typeName, out arguments, currentNamespace, out start, out end, invokeMethod.Copyright_LorriVik_g2476, inCodeBlock, _g345.UserCode, null, false, false) && invokeMethod._g4080(ref code, _g953, typeName, arguments, scope, context, null, -1, null, currentNamespace, ref start, ref position, ref end, references))
        return true;
    }
    return false;
  }

  public void ConvertClassLevelReferences(ref string code, bool inCodeBlock, InstantVB._g3939.Copyright_LorriVik_g3941 context, System.Collections.Generic.List<_g2073> references) {
    // Qualifier swapping runs before the name check, so names uncovered by the swap are also
    // found.
    ReplaceQualifier(ref code, false);
    // A quick scan for the name avoids the full conversion pass when the code does not contain it.
    if (_g2534._g2579(code, _g953, 0, false, true) > -1)
      ConvertReferences(ref code, _g347.ClassLevel, inCodeBlock, context, references);
  }

  public void ConvertTypeLevelReferences(ref string code, bool inCodeBlock, InstantVB._g3939.Copyright_LorriVik_g3941 context, System.Collections.Generic.List<_g2073> references) {
    // Converts at class level when the first flag is set, otherwise at global level when either of
    // the other two flags is set, and not at all otherwise; unlike its siblings, this method never
    // swaps qualifiers.
    if (_g470) {
      if (_g2534._g2579(code, _g953, 0, false, true) > -1)
        ConvertReferences(ref code, _g347.ClassLevel, inCodeBlock, context, references);
    } else if (_g2462 || _g2463) {
      if (_g2534._g2579(code, _g953, 0, false, true) > -1)
        ConvertReferences(ref code, _g347.Global, inCodeBlock, context, references);
    }
  }

  public void ConvertLocalReferences(ref string code, bool inCodeBlock, InstantVB._g3939.Copyright_LorriVik_g3941 context, System.Collections.Generic.List<_g2073> references) {
    ReplaceQualifier(ref code, true);
    // Uses a different search routine from the class-level path and returns at once when the name
    // is absent.
    if (_g2534._g2580(code, _g953, 0, true) == -1)
      return;
    ConvertReferences(ref code, _g347.Local, inCodeBlock, context, references);
  }

  void ReplaceQualifier(ref string code, bool isLocal) {
    if (newQualifier.Length > 0) {
      int position = -1;
      // Starting at -1 makes the first search begin at index 0.
      while ((position = _g2534._g2580(code, oldQualifier + ".", position + 1, true)) > -1) {
        // Returning here on the application flag leaves any replacements already made in the code.
        if (App._g79)
          return;
        // Both checks depend only on oldQualifier, so they give the same answer on every pass of
        // the loop.
        if (! _g4155._g3600._g947(oldQualifier)) {
          if (! (isLocal && _g4155._g3600._g2655(oldQualifier))) {
            code = _g2534._g2574(code, position, oldQualifier.Length, newQualifier);
            // Shifts the position by the change in length, e.g. a 3-character qualifier replaced
            // by a 7-character one at index 10 gives position 14, so the next search starts at 15.
            position = position + (newQualifier.Length - oldQualifier.Length);
          }
        }
      }
    }
  }

  void ConvertReference(ref string code, _g347 scope, InstantVB._g3939.Copyright_LorriVik_g3941 context, string currentNamespace, string typeName, ref int start, ref int position, ref int end, System.Collections.Generic.List<_g2073> references) {
    // The type's edit may insert or remove text before the match, so the position moves by the
    // same amount; for example, start going from 20 to 25 adds 5 to position.
    int originalStart = start;
    VariableType._g4139(ref code, typeName, ref start, ref end, "", context, currentNamespace);
    position = position + (start - originalStart);

    // The extra type rewrite happens only at class scope or when the inherited string equals the
    // shared value, and only if the name still sits at the adjusted position.
    if (scope == _g347.ClassLevel || Copyright_LorriVik_g2056 == Copyright_LorriVik_g3746._g3600._g3759) {
      string convertedTypeName;
      if (position < code.Length && _g2534._g2557(code, position, _g953, false, true, true) && _g3465.Copyright_LorriVik_g3521(ref code, _g953, typeName, ref position, _g470, context._g3948, currentNamespace, out convertedTypeName))
        typeName = convertedTypeName;
    }

    // A rename record is added only when a new name exists and the name is still found at the
    // adjusted position.
    if (NewName.Length > 0 && position < code.Length && _g2534._g2557(code, position, _g953, false, true, true)) {
      // This replaces every matching name-assignment line in the whole code string, with '@'
      // removed inside the quoted text, not just the current match.
      if (RenameKind == _g4154.KeywordFieldNameInDesignerFile)
        code = code.Replace(_g953 + ".Name = \"" + _g953.TrimStart(new char[] { '@' }) + "\"", _g953 + ".Name = \"" + Options._g369._g398(_g953.TrimStart(new char[] { '@' }), _g350.None) + "\"");
      references.Add(new _g2073(typeName, _g953, NewName, false));
    }
  }
  void ConvertReferences(ref string code, _g347 scope, bool inCodeBlock, InstantVB._g3939.Copyright_LorriVik_g3941 context, System.Collections.Generic.List<_g2073> references) {
    int position = -1;
    // Searches resume after the position that ConvertReference may have moved, so text inserted
    // before the match is not searched again.
    while ((position = _g2534._g2579(code, _g953, position + 1, false, true)) > -1) {
      if (App._g79)
        return;
      string typeName;
      int start, end;
      if (_g2119.Copyright_LorriVik_g2126(code, _g953, position, scope, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out typeName, Copyright_LorriVik_g3746._g3600._g2355(), out start, out end, inCodeBlock, _g345.UserCode, false))
        ConvertReference(ref code, scope, context, Copyright_LorriVik_g3746._g3600._g2355(), typeName, ref start, ref position, ref end, references);
    }

    // The helper's Invoke conversions run once, after the name scan, over the whole code: first
    // the ".Invoke" form, then the bare name.
    if (invokeMethod != null) {
      invokeMethod.Copyright_LorriVik_g4081(ref code, null, -1, null, invokeMethod._g953 + ".Invoke", scope, inCodeBlock, context, true, references);
      invokeMethod.Copyright_LorriVik_g4081(ref code, null, -1, null, invokeMethod._g953, scope, inCodeBlock, context, true, references);
    }
  }

  public void ApplyTypeReplacements(System.Collections.Generic.List<string> oldTypes, System.Collections.Generic.List<string> newTypes) {
    // Requires two non-null lists of equal length that are paired by index; otherwise nothing
    // changes.
    if (oldTypes != null && newTypes != null && oldTypes.Count == newTypes.Count) {
      for (int index = 0; index < oldTypes.Count; index++) {
        // Uses exact string equality, and only the first matching entry is applied because the
        // method returns after it.
        if (VariableType._g482 == oldTypes[index]) {
          string typeName, typeArguments, arraySuffix;
          _g2702._g2743(newTypes[index], out typeName, out typeArguments, out arraySuffix);
          string resolvedTypeName = InstantVB._g4230._g4244(typeName);
          _g3433._g3440(ref typeArguments, ref arraySuffix);
          // The new type is always built as non-nullable, with an empty second descriptor,
          // whatever was given at construction.
          VariableType = new InstantVB._g4110(resolvedTypeName, typeArguments, arraySuffix, new _g2034(), false);
          return;
        }
      }
    }
  }
}
