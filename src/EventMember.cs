/*
 * Models an event member and rewrites source text where that member is used. The constructor
 * builds Signature and, when Signature._g4072 is set, looks up a type by name and generic-argument
 * count to build _invokeMember, which handles ".Invoke" calls. Each public fixing entry point
 * searches the code for the member name (_g960). Each match goes through
 * FixImplicitArgumentPassingAt, which rewrites the match through Signature and renames the
 * identifier to NewName. Code and positions are passed by ref so that later searches follow
 * earlier edits. Scanning loops return early once App._g84 is set.
 */
using System.Collections.Generic;
class EventMember : _g2493
{
    public _g4052 Signature { get; private set; }

    public _g4095 DesignerFixKind { get; private set; }

    public string NewName { get; private set; }

    private readonly _g4000 _invokeMember;
    private readonly string _oldHandlerName;
    private readonly string _newHandlerName;

    public EventMember(string name, bool flag, string text1, string text2, string typeName, string newName,
                   _g4095 designerFixKind, int index, bool option1, bool option2, string genericArguments, string signatureText, bool option3, bool option4,
                   bool option5, string oldHandlerName, string newHandlerName)
        : base(name, flag, option1, option2, option3, option4, text1, text2, index)
    {
        // Goes through the public setter, so construction and later calls store the designer fix
        // the same way.
        this.SetDesignerFix(designerFixKind, newName);
        this._oldHandlerName = oldHandlerName;
        this._newHandlerName = newHandlerName;
        this.Signature = new _g4052(typeName, genericArguments, signatureText, new _g2047(typeName, genericArguments), option5);
        // Only in this case is an invoke helper looked up; otherwise _invokeMember stays null and
        // all Invoke handling is skipped.
        if (this.Signature._g4072)
        {
            // An empty genericArguments string counts as zero arguments without calling the
            // counter.
            int genericArgumentCount = (genericArguments.Length > 0 ? _g2019._g2028(genericArguments) : 0);
            // Two registries are tried in turn; if both return null, _invokeMember stays null.
            var delegateType = Copyright_LorriVik_g4096._g3549._g4149(typeName, genericArgumentCount);
            // The helper reuses this member's name, texts, signature and newName, takes its
            // remaining values from the found type, and gets designer fix kind None.
            if (delegateType != null) this._invokeMember = new _g4000(_g960, text1, text2, option3, option4, typeName, genericArguments, signatureText,
                                                     delegateType.Copyright_LorriVik_g481, false, false, false, false, false, false, false, false, "", "",
                                                           delegateType._g985, delegateType._g985, delegateType._g3514,
                                                           delegateType.Copyright_LorriVik_g2481, false,
                                                           option5, false, "", "", newName, _g4095.None, false, false);
            else
            {
                var knownType = _g3548._g3549._g3560(typeName, genericArgumentCount);
                if (knownType != null) this._invokeMember = new _g4000(_g960, text1, text2, option3, option4, typeName, genericArguments, signatureText,
                                                         knownType.Copyright_LorriVik_g481, false, false, false, false, false, false, false, false, "", "",
                                                          knownType._g985, knownType._g985, knownType._g3514,
                                                          knownType.Copyright_LorriVik_g2481, false,
                                                          option5, false, "", "", newName, _g4095.None, false, false);
            }
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException if the base value is a non-null object that is not an
    /// EventMember.
    /// </summary>
    public new EventMember _g357 => (EventMember)base._g357;

    public override bool _g2309(string text, bool option,
                                out string part1, out string part2, out string part3)
    {
        // Parsing is delegated entirely to Signature, always with a trailing false.
        return this.Signature._g2309(text, option, out part1, out part2, out part3, false);
    }

    public override bool _g2472(string text, out string part1, out string part2, out string part3)
    {
        return this.Signature._g2472(text, out part1, out part2, out part3, false);
    }

    public void SetDesignerFix(_g4095 designerFixKind, string newName)
    {
        this.DesignerFixKind = designerFixKind;
        this.NewName = newName;
    }

    /// <summary>
    /// Does nothing and returns false when _g2069 is empty. Otherwise it first tries a plain match
    /// at position in Global scope. Only if that fails does it try the invoke helper.
    /// </summary>
    public bool TryFixInvocation(ref string code, ref int position, bool flag,
                       _g3884.Copyright_LorriVik_g3886 context)
    {
        if (this._g2069.Length > 0)
        {
            int matchStart, matchEnd;
            string matchText;
            if (_g2123.Copyright_LorriVik_g2131(code, this._g960, position, Copyright_LorriVik_g361.Global, this._g484, this._g2470, this.Copyright_LorriVik_g2471, this._g2469,
                            out matchText, _g3693._g3549._g2359(), out matchStart, out matchEnd, flag, _g359.UserCode, false))
            {
                // position is updated by ref, so the caller's cursor follows any length change
                // from the rewrite.
                this.FixImplicitArgumentPassingAt(ref code, Copyright_LorriVik_g361.Global, context, _g3693._g3549._g2359(), matchText, ref matchStart, ref position, ref matchEnd);
                return true;
            }
            else if (this._invokeMember != null && this.TryFixInvokeMember(ref code, context, Copyright_LorriVik_g361.Global, _g3693._g3549._g2359(), flag, ref position))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The "name.Invoke" form is searched first; the bare name is searched only when that search
    /// finds nothing. If the ".Invoke" search matches but _g4023 returns false, the bare form is
    /// not tried and the method returns false.
    /// </summary>
    private bool TryFixInvokeMember(ref string code, _g3884.Copyright_LorriVik_g3886 context,
                    Copyright_LorriVik_g361 scope, string lookup, bool flag, ref int position)
    {
        if (this._invokeMember != null)
        {
            int matchStart, matchEnd;
            string firstText, secondText;
            if (_g2123._g2130(code, this._g960 + ".Invoke", position, scope, this._g484, this._g2470, this.Copyright_LorriVik_g2471, this._g2469,
                         out firstText, out secondText, lookup, out matchStart, out matchEnd, this._invokeMember._g2478, flag, _g359.UserCode, null, false, false))
            {
                if (this._invokeMember._g4023(ref code, this._g960 + ".Invoke", firstText, secondText, scope, context, null, -1, null, lookup, ref matchStart, ref position, ref matchEnd))
                    return true;
            }
            else if (_g2123._g2130(code, this._g960, position, scope, this._g484, this._g2470, this.Copyright_LorriVik_g2471, this._g2469,
                         out firstText, out secondText, lookup, out matchStart, out matchEnd, this._invokeMember._g2478, flag, _g359.UserCode, null, false, false))
            {
                if (this._invokeMember._g4023(ref code, this._g960, firstText, secondText, scope, context, null, -1, null, lookup, ref matchStart, ref position, ref matchEnd))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Renames handlers without the secondary check, then runs a ClassLevel pass only if the name
    /// occurs anywhere in code.
    /// </summary>
    public void FixClassLevelUsages(ref string code, bool flag, _g3884.Copyright_LorriVik_g3886 context)
    {
        this.RenameHandlers(ref code, false);
        // The presence check from index 0 skips the full scan when the name does not appear.
        if (_g2539._g2584(code, this._g960, 0, false, true) > -1)
            this.FixImplicitArgumentPassing(ref code, Copyright_LorriVik_g361.ClassLevel, flag, context);
    }

    /// <summary>
    /// Scope depends on flags: _g484 gives ClassLevel; otherwise _g2467 or _g2468 gives Global;
    /// with none of them set nothing is changed. Unlike the other entry points, no handler rename
    /// happens here.
    /// </summary>
    public void FixUsages(ref string code, bool flag, _g3884.Copyright_LorriVik_g3886 context)
    {
        if (this._g484)
        {
            if (_g2539._g2584(code, this._g960, 0, false, true) > -1)
                this.FixImplicitArgumentPassing(ref code, Copyright_LorriVik_g361.ClassLevel, flag, context);
        }
        else if (this._g2467 || this._g2468)
        {
            if (_g2539._g2584(code, this._g960, 0, false, true) > -1)
                this.FixImplicitArgumentPassing(ref code, Copyright_LorriVik_g361.Global, flag, context);
        }
    }

    public void FixLocalUsages(ref string code, bool flag, _g3884.Copyright_LorriVik_g3886 context)
    {
        this.RenameHandlers(ref code, true);
        // Uses the _g2585 search, unlike the other entry points, and returns when it yields -1.
        if (_g2539._g2585(code, this._g960, 0, true) == -1) return;
        this.FixImplicitArgumentPassing(ref code, Copyright_LorriVik_g361.Local, flag, context);
    }

    /// <summary>
    /// Does nothing when _newHandlerName is empty. Otherwise it finds each occurrence of the old
    /// name followed by "." and replaces only the name part, keeping the dot. With checkSecondary
    /// true, an extra lookup can also block the replacement.
    /// </summary>
    private void RenameHandlers(ref string code, bool checkSecondary)
    {
        if (this._newHandlerName.Length > 0)
        {
            int index = -1;
            while ((index = _g2539._g2585(code, this._oldHandlerName + ".", index + 1, true)) > -1)
            {
                // Cancellation can leave code partly renamed.
                if (App._g84)
                    return;
                if (!Copyright_LorriVik_g4096._g3549._g954(this._oldHandlerName))
                    if (!checkSecondary || !Copyright_LorriVik_g4096._g3549._g2657(this._oldHandlerName))
                    {
                        code = _g2539._g2579(code, index, this._oldHandlerName.Length, this._newHandlerName);
                        // Moves index by the length change so the next search starts past the
                        // start of the inserted name. For example, old "h1" (2 chars) replaced by
                        // "handler" (7 chars) at 10: index becomes 15, and the search resumes at
                        // 16.
                        index += this._newHandlerName.Length - this._oldHandlerName.Length;
                    }
            }
        }
    }

    /// <summary>
    /// Rewrites one match, then optionally applies _g3414._g3470 and the NewName rename at
    /// position. Both steps require the member name to still be at position afterwards.
    /// </summary>
    private void FixImplicitArgumentPassingAt(ref string code, Copyright_LorriVik_g361 scope, _g3884.Copyright_LorriVik_g3886 context, string lookup,
                     string matchText, ref int matchStart, ref int position, ref int matchEnd)
    {
        int originalStart = matchStart;
        this.Signature._g4080(ref code, matchText, ref matchStart, ref matchEnd, "", context, lookup);
        // The Signature rewrite can shift the match. If matchStart moves from 40 to 43, position
        // advances by 3 to stay on the name.
        position = position + (matchStart - originalStart);
        // This extra rewrite runs only for ClassLevel scope or when _g2069 equals one specific
        // value.
        if (scope == Copyright_LorriVik_g361.ClassLevel || this._g2069 == _g3693._g3549.Copyright_LorriVik_g3706)
        {
            string fixedText;
            // The bounds check comes first because position may now be at or past the end of code.
            if (position < code.Length && _g2539._g2562(code, position, this._g960, false, true, true)
                && _g3414._g3470(ref code, this._g960, matchText, ref position, this._g484, context._g3893, lookup, out fixedText))
                matchText = fixedText;
        }
        if (this.NewName.Length > 0 && position < code.Length && _g2539._g2562(code, position, this._g960, false, true, true))
        {
            // For keyword field names in designer code, also rewrites every `name.Name = "name"`
            // assignment, with a leading '@' trimmed from the quoted text. For example, `@x.Name =
            // "x"` gets the string converted by _g412. This runs before the identifier at position
            // is renamed, so the pattern is built from the current name.
            if (this.DesignerFixKind == _g4095.KeywordFieldNameInDesignerFile)
                code = code.Replace($"{this._g960}.Name = \"{this._g960.TrimStart('@')}\"",
                   $"{this._g960}.Name = \"{Options._g383._g412(this._g960.TrimStart('@'), _g364.None)}\"");
            // Replaces exactly the old name's length at position with NewName.
            code = _g2539._g2579(code, position, this._g960.Length, this.NewName);
        }
    }

    /// <summary>
    /// Scans every occurrence from the start of code. index is passed by ref so the scan continues
    /// after each edit. After the scan, the invoke helper processes the ".Invoke" form and then the
    /// bare name across the whole code.
    /// </summary>
    private void FixImplicitArgumentPassing(ref string code, Copyright_LorriVik_g361 scope,
                     bool flag, _g3884.Copyright_LorriVik_g3886 context)
    {
        int index = -1;
        while ((index = _g2539._g2584(code, this._g960, index + 1, false, true)) > -1)
        {
            if (App._g84) return;
            if (_g2123.Copyright_LorriVik_g2131(code, this._g960, index, scope,
                                this._g484, this._g2470, this.Copyright_LorriVik_g2471, this._g2469,
                                out var matchText, _g3693._g3549._g2359(), out var matchStart, out var matchEnd, flag, _g359.UserCode, false))
                this.FixImplicitArgumentPassingAt(ref code, scope, context, _g3693._g3549._g2359(), matchText, ref matchStart, ref index, ref matchEnd);
        }
        if (this._invokeMember != null)
        {
            this._invokeMember._g4024(ref code, null, -1, null, this._invokeMember._g960 + ".Invoke",
                           scope, flag, context, true);
            this._invokeMember._g4024(ref code, null, -1, null, this._invokeMember._g960,
                           scope, flag, context, true);
        }
    }

    /// <summary>
    /// Does nothing unless both lists are non-null and the same length. The first name equal to
    /// Signature._g297 selects the paired signature. For example, names ["A","B"] with signatures
    /// ["s1","s2"] and _g297 "B" use "s2".
    /// </summary>
    public void SetSignatureIfFunctionName(List<string> functionNames, List<string> signatures)
    {
        if (functionNames != null && signatures != null && functionNames.Count == signatures.Count)
        {
            for (int i = 0; i < functionNames.Count; i++)
                if (this.Signature._g297 == functionNames[i])
                {
                    _g2705._g2747(signatures[i], out var typeText, out var argumentsText, out var signatureText);
                    var convertedType = _g4167.Copyright_LorriVik_g4181(typeText);
                    _g3382._g3389(ref argumentsText, ref signatureText);
                    // The rebuilt signature always gets a default _g2047 and false for the last
                    // option.
                    this.Signature = new _g4052(convertedType, argumentsText, signatureText, new _g2047(), false);
                    return;
                }
        }
    }
}
