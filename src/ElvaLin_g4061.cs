/*
 * Describes one name that can be converted, with an optional replacement that is built on first
 * use, and rewrites source text in place. _g3943, _g3944 and _g3945 find the name at a given
 * position, check it against scope, then apply the replacement through ElvaLin_g4191._g4218. They
 * move the caller's position by however far the match start shifted. _g4072 and _g4073 instead
 * pass the call to ConvertArguments. That method splits the argument list and converts each
 * argument against its parameter entry in _g173. It can also hoist some arguments into inserted
 * statements, and it splices the rewritten list back into the text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Cecil;

internal sealed class ElvaLin_g4061 : _g158
{
	/// <summary>
	/// Stays null until _g178 builds it; replacementBuilt makes that happen at most once.
	/// </summary>
	private ElvaLin_g4191 replacement;

	private readonly string replacementName;

	private readonly string replacementTypeArgs;

	private readonly string replacementInitString;

	private readonly bool replacementOption;
	private bool replacementBuilt = false;

    public readonly bool _g4067;

    public readonly bool _g4068;

    public readonly List<string> _g3718;

    public readonly bool _g4069;

    public readonly TypeDefinition _g4070;

	public ElvaLin_g4061(_g443 _p0, string ElvaLin_p1, string _p2, bool _p3, bool _p4, TypeDefinition _p5, string ElvaLin_p6, string _p7, int _p8, bool _p9, bool _p10, string ElvaLin_p11, string _p12, List<_g3889> _p13, int _p14, _g2184 _p15, bool ElvaLin_p16, bool _p17, List<string> _p18, bool _p19, bool _p20, bool ElvaLin_p21, bool _p22) : base(_p0, ElvaLin_p1, _p3, _p4, ElvaLin_p6, _p7, _p8, _p9, _p10, _p13, _p14, _p15, ElvaLin_p16, _p20, _p22)
	{
		replacementName = _p2;
		replacementOption = _p17;
		replacementTypeArgs = ElvaLin_p11;
		replacementInitString = _p12;

		_g4069 = ElvaLin_p21;

		_g4070 = _p5;

		// Outside the _g443.Methods kind, _g4068 is never assigned and stays false.
		if (_p0 == _g443.Methods)
		{
			// A member is flagged here when the base flag from ElvaLin_p16 is off, or when the
			// target type is Task with no replacement type arguments.
			_g4068 = !ElvaLin_p16 || (ElvaLin_p16 && _p7 == "System.Threading.Tasks.Task" && ElvaLin_p11.Length == 0);
		}

	    _g4067 = _p19;

	    _g3718 = _p18;
    }

	public override ElvaLin_g4191 _g178
	{
		get
		{
			// Nothing is built while _g160 is off or replacementName is empty, so the getter may
			// return null. Once built, later changes to the inputs are ignored.
			if (_g160 && !replacementBuilt && replacementName.Length > 0)
			{
				string initString = _g2793._g2868(replacementInitString);

				string newTypeArgs = ElvaLin_g2156._g2169(replacementTypeArgs);
				replacement = new ElvaLin_g4191(replacementName, newTypeArgs, initString, _g167, replacementOption);

				replacementBuilt = true;
			}

			return replacement;
		}
	}

	/// <summary>
	/// Starts from the cached replacement and copies its three parts. If ElvaLin_g2156._g2160
	/// adjusts them for this qualifier and these type arguments, it returns a new instance with a
	/// fresh _g2184 and the option off. Otherwise it returns the shared cached object.
	/// </summary>
	private ElvaLin_g4191 GetReplacementFor(string qualifier, string typeArguments)
	{
		ElvaLin_g4191 result = _g178;
		string newCustomQualifier = result._g383;
		string newTypeArgs = result._g3245;
		string newInitString = result._g384;
		if (ElvaLin_g2156._g2160(typeArguments, result._g2460, qualifier, ref newCustomQualifier, ref newTypeArgs, ref newInitString, false))
		{
			result = new ElvaLin_g4191(newCustomQualifier, newTypeArgs, newInitString, new _g2184(), false);
		}

		return result;
	}

	public bool _g3943(ref string _p0, bool ElvaLin_p1, bool _p2, string _p3, _g4075._g4077 _p4, ref int _p5)
	{
		string mappedName;
		// The early lookup is skipped only for a name "Count" when _g165 is positive; then the
		// general match below is the only route.
		if (_g165 <= 0 || ElvaLin_g161 != "Count")
		{
			// An early true happens only when ElvaLin_g3751 has no mapping for the name and
			// _g3959._g4005 handles the text itself.
			if (!ElvaLin_g3751._g3752._g154(ElvaLin_g161, _g164, out mappedName) && _g3959._g4005(ref _p0, ref _p5, ElvaLin_g161, Scope.Global, _g162, _g164))
			{
				return true;
			}
		}

		string qualifier;
		int start;
		int end;
		string typeArguments;
		if (_g169 && _g2264._g2272(_p0, ElvaLin_g161, _p5, _g170, out qualifier, out start, out end, out typeArguments))
		{
			// The last argument before the run of false flags selects mode 2 when _p2 is set and
			// mode 1 otherwise; the other matchers use the same cast.
			if (_g2264.ElvaLin_g2276(_p0, ElvaLin_g161, _p5, Scope.Global, _g162, _g164, _g165, null, qualifier, _p3, _g170, ElvaLin_p1, (_g442)(_p2 ? 2 : 1), _g173, _g177, false, false, false))
			{
				// When the match carried no explicit type arguments but parameters are expected
				// (ElvaLin_g171 > 0), they are read from the code after the match end.
				if (typeArguments.Length == 0 && ElvaLin_g171 > 0)
				{
					typeArguments = ElvaLin_g2156._g2159(_p0, _p5, end, _g173);
				}

				ElvaLin_g4191 obj = GetReplacementFor(qualifier, typeArguments);

				int originalStart = start;
				ElvaLin_g4191._g4218(obj, ref _p0, ref start, ref end, _p4, _p3);
				// _g4218 may move start while rewriting. The caller's position shifts by the same
				// amount: if start goes from 10 to 4, _p5 drops by 6.
				_p5 = _p5 + (start - originalStart);
				return true;
			}
		}

		return false;
	}

	public bool _g3944(ref string _p0, bool ElvaLin_p1, bool _p2, string _p3, _g4075._g4077 _p4, ref int _p5)
	{
		if (!_g175)
		{
			return false;
		}

		// This step may append "()" to the name before the normal match. It applies only when the
		// replacement's _g4210 flag is set and the text at the position does not pass the _g2295
		// check.
		if (_g178._g4210)
		{
			string text;
			if (_g2192._g2200(_p0, _p5))
			{
				text = _g2264._g2275(_p0, _p5);
			}
			else
			{
				text = "";
			}

			if (text.Length == 0 || !_g2264._g2295(Scope.Global, _g164, _g165, null, _g162, text, ElvaLin_g3891._g3752._g2505(), (_g442)(_p2 ? 2 : 1), null))
			{
				// num is the index just after the name. The step only continues when that index
				// holds '(' and a closing index (num3 > -1) is found.
				int num = _p5 + ElvaLin_g161.Length;
				if (num < _p0.Length && _p0[num] == '(')
				{
					int num2 = _p0.IndexOf('(', num);
					int num3 = _g399._g407(_p0, num2);
					// The step proceeds only if the closing index is the last character, or the
					// character after it is not another '('. Even then, "()" is inserted only when
					// "Property" does not occur anywhere in _p0.
					if (num3 > -1 && (num3 == _p0.Length - 1 || _g2622.ElvaLin_g2691(_p0, num3 + 1) != '('))
					{
						if (_g2622.ElvaLin_g2676(_p0, "Property", 0, true) == -1)
						{
							_p0 = _p0.Insert(num, "()");
						}
					}
				}
			}
		}

		string qualifier;
		int start;
		int end;
		string typeArguments;
		if (!_g2264._g2272(_p0, ElvaLin_g161, _p5, _g170, out qualifier, out start, out end, out typeArguments))
		{
			return false;
		}

		// Unlike _g3943, this check receives null for the parameter list and false for _g177, and
		// type arguments are never inferred.
		if (_g2264.ElvaLin_g2276(_p0, ElvaLin_g161, _p5, Scope.Global, _g162, _g164, _g165, null, qualifier, _p3, _g170, ElvaLin_p1, (_g442)(_p2 ? 2 : 1), null, false, false, false, false))
		{
			ElvaLin_g4191 obj = GetReplacementFor(qualifier, typeArguments);

			int originalStart = start;
			ElvaLin_g4191._g4218(obj, ref _p0, ref start, ref end, _p4, _p3);
			_p5 = _p5 + (start - originalStart);
			return true;
		}

		return false;
	}

	public bool _g3945(ref string _p0, bool ElvaLin_p1, bool _p2, string _p3, _g4075._g4077 _p4, ref int _p5)
	{
		string qualifier;
		int start;
		int end;
		// This matcher yields no type arguments, so the replacement is adjusted with an empty
		// string.
		if (_g2264.ElvaLin_g2271(_p0, ElvaLin_g161, _p5, out qualifier, out start, out end))
		{
			if (_g2264._g2277(_p0, ElvaLin_g161, _p5, Scope.Global, _g162, _g164, _g165, null, qualifier, _p3, ElvaLin_p1, (_g442)(_p2 ? 2 : 1), false))
			{
				ElvaLin_g4191 obj = GetReplacementFor(qualifier, "");

				int originalStart = start;
				ElvaLin_g4191._g4218(obj, ref _p0, ref start, ref end, _p4, _p3);
				_p5 = _p5 + (start - originalStart);
				return true;
			}
		}

		return false;
	}

	public bool _g4072(ref string _p0, int ElvaLin_p1, string _p2, int _p3, StringBuilder _p4, List<string> _p5, int ElvaLin_p6, _g4075._g4077 _p7, _g2555 _p8)
	{
		if (_g3109._g3225(_p2, _g164))
		{
			string text = _g399._g405(_p0, _p3);
			if (text.Length > 0)
			{
				// The split count is checked against the allowed range, from _g172 up to
				// ElvaLin_g171, before any conversion is attempted.
				int num = _g2622._g2672(text, ',', false).Length;
				// ConvertArguments runs with forTypeName set and an empty qualifier, so it
				// searches for the type name _g163 rather than the member name.
				if (num <= ElvaLin_g171 && num >= _g172 && ConvertArguments(ref _p0, "", true, ElvaLin_p1, _p4, _p5, ElvaLin_p6, _p7, _p8))
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool _g4073(ref string _p0, int ElvaLin_p1, string _p2, bool _p3, StringBuilder _p4, List<string> _p5, int ElvaLin_p6, bool _p7, _g4075._g4077 _p8, _g2555 _p9)
	{
		string qualifier;
		int start;
		int end;
		string typeArguments;
		if (_g2264._g2272(_p0, ElvaLin_g161, ElvaLin_p1, _g170, out qualifier, out start, out end, out typeArguments) && _g2264.ElvaLin_g2276(_p0, ElvaLin_g161, ElvaLin_p1, Scope.Global, _g162, _g164, _g165, null, qualifier, _p2, _g170, _p3, (_g442)(_p7 ? 2 : 1), _g173, _g177, false, false, false))
		{
			// A matched member with no qualifier is rejected before any argument conversion.
			if (qualifier.Length == 0)
			{
				return false;
			}

			if (ConvertArguments(ref _p0, qualifier, false, ElvaLin_p1, _p4, _p5, ElvaLin_p6, _p8, _p9))
			{
				return true;
			}
		}

		return false;
	}

	private bool ConvertArguments(ref string code, string qualifier, bool forTypeName, int position, StringBuilder output, List<string> pendingLines, int lineIndex, _g4075._g4077 state, _g2555 options)
	{
		// The call is searched by the type name _g163 when forTypeName is set, and by the member
		// name otherwise.
		string text = ((!forTypeName) ? ElvaLin_g161 : _g163);
		if (_g173 == null)
		{
			return false;
		}

		string genericArguments;
		// num is the index the argument list is read from. The rewritten list is later written
		// starting one character after it, over the original argument length.
		int num = _g2793._g2830(code, position, text, out genericArguments);
		if (num == -1)
		{
			return false;
		}

		string originalCode = code;
		string argumentText = _g399._g405(code, num);
		int length = argumentText.Length;
		List<int> argumentOrder;
		bool failed;
		// ElvaLin_g671 may rewrite argumentText itself. It reports through argumentOrder where
		// each argument came from; a failure abandons the conversion with the code untouched.
		bool reordered = _g639.ElvaLin_g671(ref argumentText, ElvaLin_g171, _g173, out argumentOrder, out failed);
		if (failed)
		{
			return false;
		}

		bool flag2;
		string[] array;
		if (argumentText.Trim().Length > 0)
		{
			array = _g2622._g2672(argumentText, ',', false);
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = array[i].Trim();
			}
		}
		else
		{
			array = null;
		}

		// For type names with _g177 set, a positive _g2450 check on the split arguments declines
		// the conversion.
		if (forTypeName && _g177 && ElvaLin_g171 > 0 && array != null && _g2443._g2450(array, ElvaLin_g171, _g170, _g173))
		{
			code = originalCode;
			return false;
		}

		flag2 = false;
		// Empty argument text leaves array null, so a call with no arguments is never converted.
		if (array == null)
		{
			return false;
		}

		if (argumentText.Length > 0)
		{
			for (int j = 0; j < array.Length; j++)
			{
				string text2 = array[j].Trim();
				// Only arguments that start with the _g877._g910 keyword and split into exactly
				// three space-separated parts are handled; the first part is the keyword, the
				// second the type and the third the name.
				if (output != null && _g2600.ElvaLin_g2606(text2, _g877._g910 + " "))
				{
					string[] array2 = _g2622._g2672(text2, ' ', false);
					if (array2.Length != 3)
					{
						continue;
					}

					flag2 = true;
					string text3 = array2[1].Trim();
					string customQualifier;
					string typeArgs;
					string initString;
					if (text3 == "var")
					{
						// A "var" type is resolved first from the call's generic arguments, but
						// only for TryParse. Otherwise it comes from the qualifier's type
						// arguments when the parameter's _g2460._g2190 flag allows. As a last
						// resort it uses the parameter's declared qualifier, type arguments and
						// init string.
						if (genericArguments.Length > 0 && text == "TryParse")
						{
							text3 = ElvaLin_g2156.ElvaLin_g2171(genericArguments);
						}
						else
						{
							string parsedQualifier;
							string parsedTypeArgs;
							string parsedInitString;
							if (_g173[j]._g2460._g2190 && _g3109._g148(qualifier, out parsedQualifier, out parsedTypeArgs, out parsedInitString, false, false) && parsedTypeArgs.Length > 0)
							{
								string currentWithoutTypeArgs = ElvaLin_g2156._g2162(parsedTypeArgs, _g173[j]._g2460._g1125);
								if (currentWithoutTypeArgs.Length > 0)
								{
									text3 = currentWithoutTypeArgs;
								}
							}
						}

						if (text3 == "var")
						{
							text3 = _g173[j]._g383 + _g173[j]._g385 + _g173[j]._g384;
							customQualifier = _g173[j]._g383;
							typeArgs = _g173[j]._g385;
							initString = _g173[j]._g384;
						}
						else
						{
							_g2793._g2832(text3, out customQualifier, out typeArgs, out initString);
						}
					}
					else
					{
						_g2793._g2832(text3, out customQualifier, out typeArgs, out initString);
					}

					string text4 = array2[2].Trim();
					// The argument shrinks to keyword plus name, and the type moves into a
					// separate statement built from text4 and text3. That statement is inserted at
					// the point _g2874 picks.
					text2 = _g877._g910 + " " + text4;
					array[j] = text2;
					_g2792 insertPoint = _g2793._g2874(code);
					string expr = _g3437._g3452 + " " + text4 + " " + _g3437._g3442 + " " + text3;
					expr = _g4075._g4103(expr, true, state, false);
					bool inserted;
					_g2793._g2875(ref code, insertPoint, output, expr, pendingLines, lineIndex, out inserted, state, "", options);
					// An insertion shifts the text, so the call is searched for again, starting
					// after the old position plus the name's length; losing it aborts the
					// conversion.
					if (inserted)
					{
						position = _g2622._g2679(code, text, position + text.Length, true);
						if (position == -1)
						{
							return false;
						}

						num = _g2793._g2830(code, position, text);
						argumentText = _g399._g404(code, num);
					}

					// The name is registered with the type parts worked out above, so later code
					// can see its type.
					_g4237._g3752._g4257(text4, false, customQualifier, state._g4080.Count, false, typeArgs, initString, true, state._g3732, state.ElvaLin_g4096.Length > 0, false);
				}
			}

			for (int num2 = 0; num2 < array.Length; num2++)
			{
				// With _g174 set, every argument from index _g172 on is converted with parameter
				// _g172's type. An exception is a single last argument at index _g172 whose text
				// has a non-empty init string: it is passed through unchanged.
				if (_g174)
				{
					bool passesArray = false;
					string arrayQualifier;
					string arrayTypeArgs;
					string arrayInitString;
					if (num2 == _g172 && num2 == array.Length - 1 && _g3109._g148(array[num2], out arrayQualifier, out arrayTypeArgs, out arrayInitString, false, false) && arrayInitString.Length > 0)
					{
						passesArray = true;
					}

					if (num2 >= _g172)
					{
						if (!passesArray && array[num2] != null && new _g4228(_g173[_g172]._g383, _g173[_g172]._g385, "")._g4233(ref array[num2]))
						{
							flag2 = true;
						}

						continue;
					}
				}

				string paramQualifier = _g173[num2]._g383;
				string paramTypeArgs = _g173[num2]._g385;
				string paramInitString = _g173[num2]._g384;
				// The parameter's own converter _g3890 is used unless _g2160 adjusts the parameter
				// types for the call's generic arguments. In that case a converter is built from
				// the adjusted parts.
				_g4228 obj3 = ((!ElvaLin_g2156._g2160(genericArguments, _g173[num2]._g2460, qualifier, ref paramQualifier, ref paramTypeArgs, ref paramInitString, false)) ? _g173[num2]._g3890 : new _g4228(paramQualifier, paramTypeArgs, paramInitString));
				if (obj3 != null && array[num2] != null && !_g173[num2].ElvaLin_g2466 && obj3._g4233(ref array[num2]))
				{
					flag2 = true;
				}
			}
		}

		// The text is only rewritten when some argument changed. The method still returns true
		// when none did.
		if (flag2)
		{
			string text5 = "";
			for (int k = 0; k < array.Length; k++)
			{
				text5 += array[k];
				if (k < array.Length - 1)
				{
					text5 += ", ";
				}
			}

			// Positions holding -1 in argumentOrder keep their argument as is, and the others
			// become name:=value. For example, an order of [-1, 2] gives "a, p2name:=c" from "a,
			// b, c".
			if (reordered && argumentOrder != null)
			{
				string[] array3 = _g2622._g2672(text5, ',', false);
				text5 = "";
				for (int l = 0; l < argumentOrder.Count; l++)
				{
					int num3 = argumentOrder[l];
					bool flag5 = num3 != -1;
					if (l > 0)
					{
						text5 += ", ";
					}

					if (flag5)
					{
						text5 = text5 + _g173[num3]._g1110 + ":=" + array3[num3].Trim();
					}
					else
					{
						text5 += array3[l].Trim();
					}
				}
			}

			code = _g2600._g2602(code, num + 1, length, text5);

			// When ElvaLin_g2611 does not report the name at position, text is written over that
			// span, except for the type names "String" and "Decimal".
			if (_g2600.ElvaLin_g2611(code, text, position) != position)
			{
				if (forTypeName)
				{
					if (text != "String" && text != "Decimal")
					{
						code = _g2600._g2602(code, position, text.Length, text);
					}
				}
				else
				{
					code = _g2600._g2602(code, position, text.Length, text);
				}
			}
		}

		return true;
	}
}
