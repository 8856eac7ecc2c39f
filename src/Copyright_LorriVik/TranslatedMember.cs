/*
 * Describes one translated member and rewrites source lines that refer to it. The constructor
 * captures flags, rename data and qualifiers, and builds ReadOnlyField only when a field name is
 * supplied. The entry points ConvertGlobalReference, ConvertAllReferences, ConvertMeNewCall,
 * ConvertMyBaseNewCall and ConvertConstructorCall locate an occurrence through _g2119._g2125 and
 * hand it to ConvertCall. ConvertCall rewrites arguments, hoists inline declarations and queues
 * renames into the caller's list rather than applying them. ApplyTypeArguments and
 * ApplyTypeArgumentsToField substitute concrete types for type parameters, and the scanning loops
 * poll App._g79 to stop early.
 */
using System;
using System.Collections.Generic;
using System.Text;
using InstantVB;
using Copyright_LorriVik;
namespace Copyright_LorriVik
{
	internal class TranslatedMember : _g2472
	{
		public InstantVB._g4110 ReadOnlyField {get; private set;}
		public _g4154 RenameKind {get; private set;}
		public string RenamedTo {get; private set;}
		public bool ConvertAsMethodCall {get; private set;}
		public bool IsParameterized {get; private set;}
		private readonly string oldQualifier;
		private readonly string newQualifier;
		public bool IsPartial {get; private set;}
		public bool IsIterator {get; private set;}
		public bool HasHandles {get; private set;}
		public string HandlesClause {get; private set;}
		public string ImplementsClause {get; private set;}
		public List<string> TypeParameters {get; private set;}
		public bool IsStatic {get; private set;}
		public bool IsReferenced {get; private set;}
		public string OriginFile {get; private set;}
		private readonly bool isExcluded;
		public TranslatedMember(string name, string typeName, bool isPublic, bool isPrivate, string fieldName, string fieldType, string fieldInitializer, bool isOverridable, bool isOverride, bool isStatic, bool isProperty, bool convertAsMethodCall, bool isParameterized, bool isExcluded, bool isGlobal, bool hasHandles, string handlesClause, string implementsClause, int startLine, int endLine, List<string> typeParameters, List<Copyright_LorriVik_g3741> parameters, bool isExtension, bool isReadOnly, bool isIterator, string oldQualifier, string newQualifier, bool keepOwnerName, string renamedTo, _g4154 renameKind, bool isPartial, bool noOriginFile)
		: base(name, isGlobal, isPublic, isPrivate, typeName, isOverridable, isOverride, isProperty, startLine, endLine, parameters, isExtension)
		{
			// OriginFile is captured once, at construction, from the trimmed App._g3; with
			// noOriginFile it is empty.
			OriginFile = noOriginFile ? "" : App._g3.Trim();
			
			// For non-properties these two flags stay false, whatever values are passed in.
			if (isProperty)
			{
				IsParameterized = isParameterized;
				ConvertAsMethodCall = convertAsMethodCall;
			}
			if (keepOwnerName)
				_g2464 = Copyright_LorriVik_g2056;
			else if (Copyright_LorriVik_g2056.Length > 0)
				_g2464 = Copyright_LorriVik_g3746._g3600._g2364;
			else
				_g2464 = "";
			this.isExcluded = isExcluded;
			IsIterator = isIterator;
			IsPartial = isPartial;
			HasHandles = hasHandles;
			HandlesClause = handlesClause;
			ImplementsClause = implementsClause;
			SetRename(renameKind, renamedTo);
			IsStatic = isStatic;
			TypeParameters = typeParameters;
			this.oldQualifier = oldQualifier;
			this.newQualifier = newQualifier;
			
			// With an empty fieldName, ReadOnlyField stays null, so _g2477 reports false and
			// ConvertCall skips its field step.
			if (fieldName.Length > 0)
			{
				string readOnlyFieldVBPropertyName = _g4230._g4244(fieldName);
				string readOnlyField = _g2005._g2018(fieldType);
				string readOnlyFieldInitialization = _g2702._g2782(fieldInitializer);
		
				ReadOnlyField = new InstantVB._g4110(readOnlyFieldVBPropertyName, readOnlyField, readOnlyFieldInitialization, new _g2034(readOnlyFieldVBPropertyName, readOnlyField), isReadOnly);
			}
		}
		/// <summary>
		/// TypeParameters on the copy is replaced with the result of _g342._g343 instead of keeping
		/// the reference that the base copy holds.
		/// </summary>
		public TranslatedMember _g343  { get {
			
			TranslatedMember copy = (TranslatedMember) base._g343;
			copy.TypeParameters = _g342._g343(TypeParameters, null);
			
			return copy;
		}}
		public override bool _g2477 {get {return ReadOnlyField != null;}}
		/// <summary>
		/// This and _g2467 forward to ReadOnlyField with a trailing false, so they need a member
		/// built with a non-empty fieldName.
		/// </summary>
		public override bool _g2304(string text, bool strict, out string typeName, out string typeArguments, out string suffix)
		{
			return ReadOnlyField._g2304(text, strict, out typeName, out typeArguments, out suffix, false);
		}
		public override bool _g2467(string text, out string typeName, out string typeArguments, out string suffix)
		{
			return ReadOnlyField._g2467(text, out typeName, out typeArguments, out suffix, false);
		}
		public void SetRename(_g4154 renameKind, string renamedTo)
		{
			RenameKind = renameKind;
			RenamedTo = renamedTo;
		}
		public void UpdateParameters(string ownerName, string parameterText, string parameterCount)
		{
			_g2465 = _g2005._g2014(parameterCount);
			
			Copyright_LorriVik_g2476._g479(parameterText);
			
			if (Copyright_LorriVik_g3746._g3600._g2340(ownerName))
				Copyright_LorriVik_g2476._g478();
		}
		public void MarkReferenced()
		{
			IsReferenced = true;
		}
		/// <summary>
		/// Acts only when _g468 is false, the member is not excluded and it has an owner. It first
		/// adds an empty argument list, then tries a full call conversion at position, and then
		/// falls back to a simple reference. It returns true if either of the two conversions
		/// handled the occurrence.
		/// </summary>
		public bool ConvertGlobalReference(ref string line, ref int position, List<string> outputLines, int lineIndex, StringBuilder output, bool strict, _g3939.Copyright_LorriVik_g3941 context, List<_g2073> renames)
		{
			if (!_g468 && !isExcluded && Copyright_LorriVik_g2056.Length > 0)
			{
				AddEmptyArgumentList(ref line, position);
				
				string qualifier, typeArguments;
				int nameStart, end;
				if (_g2119._g2125(line, _g953, position, _g347.Global, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out qualifier, out typeArguments, Copyright_LorriVik_g3746._g3600._g2355(), out nameStart, out end, Copyright_LorriVik_g2476, strict, _g345.UserCode, _g2473, _g2474, _g2475))
					if (ConvertCall(ref line, _g953, qualifier, typeArguments, _g347.Global, context, outputLines, lineIndex, output, Copyright_LorriVik_g3746._g3600._g2355(), ref nameStart, ref position, ref end, renames))
						return true;
				
				if (ConvertSimpleReference(ref line, _g953, _g347.Global, false, position))
					return true;
			}
			
			return false;
		}
		/// <summary>
		/// Nothing happens when _g468, _g469 or skip is set. A member with a positive _g2465 named
		/// "Count" is also left alone. On a match, the name at position is replaced with RenamedTo
		/// when a rename exists.
		/// </summary>
		private bool ConvertSimpleReference(ref string line, string name, _g347 scope, bool skip, int position)
		{
			if (!_g468 && !_g469 && !skip)
			{
				if (_g2465 <= 0 || name != "Count")
				{
					if (_g3815._g3859(ref line, ref position, name, scope, _g470, _g2464))
					{
						if (RenamedTo.Length > 0)
							line = _g2534._g2574(line, position, name.Length, RenamedTo);
						
						return true;
					}
				}
			}
			
			return false;
		}
		/// <summary>
		/// Runs only when _g469 and ReadOnlyField._g4130 are set, which needs a non-null
		/// ReadOnlyField. Example: in "Items(0)" with the name at 0, afterName is 5. If closeParen
		/// is 7, the last character, the line becomes "Items()(0)". No insertion happens when
		/// another '(' follows the group or when the line contains "Property".
		/// </summary>
		private void AddEmptyArgumentList(ref string line, int position)
		{
			if (_g469 && ReadOnlyField._g4130)
			{
				string qualifier;
				if (_g2042._g2050(line, position))
					qualifier = _g2702.Copyright_LorriVik_g2796(line, position);
				else
					qualifier = "";
				
				// A qualifier is read only when _g2042._g2050 allows it. An empty qualifier, or
				// one that _g2119._g2135 rejects, lets the insertion go ahead.
				if (qualifier.Length == 0 || !_g2119._g2135(_g347.Global, _g2464, _g2465, Copyright_LorriVik_g2466, _g470, qualifier, Copyright_LorriVik_g3746._g3600._g2355(), _g345.UserCode, null))
				{
					int afterName = position + _g953.Length;
					if (afterName < line.Length && line[afterName] == '(')
					{
						// Because line[afterName] is '(', openParen equals afterName here.
						int openParen = line.IndexOf('(', afterName);
						int closeParen = _g302._g310(line, openParen);
						if (closeParen > -1)
						{
							if (closeParen == line.Length - 1 || _g2534._g2595(line, closeParen + 1) != '(')
							{
								if (_g2534._g2580(line, "Property", 0, true) == -1)
									line = line.Insert(afterName, "()");
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// When newQualifier is set, each "oldQualifier." is replaced unless _g3600._g2655 claims
		/// oldQualifier. Example: "Ab" replaced by "Xyz" moves index by +1, so the next search
		/// starts past the rewritten text. After that, occurrences of the member name are converted
		/// at class-level scope.
		/// </summary>
		public void ConvertQualifiedReferences(ref string line, List<string> outputLines, int lineIndex, StringBuilder output, bool strict, _g3939.Copyright_LorriVik_g3941 context, List<_g2073> renames)
		{
			if (newQualifier.Length > 0)
			{
				int index = -1;
				while ((index = _g2534._g2580(line, oldQualifier + ".", index + 1, true)) > -1)
				{
					// A set App._g79 leaves the line partly rewritten and skips the reference
					// conversion below.
					if (App._g79)
						return;
					
					if (!_g4155._g3600._g2655(oldQualifier))
					{
						line = _g2534._g2574(line, index, oldQualifier.Length, newQualifier);
						index += newQualifier.Length - oldQualifier.Length;
					}
				}
			}
			
			if (_g2534._g2579(line, _g953, 0, false, true) > -1)
				ConvertAllReferences(ref line, outputLines, lineIndex, output, _g953, _g347.ClassLevel, strict, context, false, renames);
		}
		/// <summary>
		/// Does nothing for _g468. A _g470 member is converted with ClassLevel scope, and one with
		/// _g2462 or _g2463 with Global scope. Any other member is left unchanged, as is any line
		/// without the name.
		/// </summary>
		public void ConvertReferences(ref string line, List<string> outputLines, int lineIndex, StringBuilder output, bool strict, _g3939.Copyright_LorriVik_g3941 context, List<_g2073> renames)
		{
			if (_g468)
				return;
			
			if (_g470)
			{
				if (_g2534._g2579(line, _g953, 0, false, true) > -1)
					ConvertAllReferences(ref line, outputLines, lineIndex, output, _g953, _g347.ClassLevel, strict, context, false, renames);
			}
			else if (_g2462 || _g2463)
			{
				if (_g2534._g2579(line, _g953, 0, false, true) > -1)
					ConvertAllReferences(ref line, outputLines, lineIndex, output, _g953, _g347.Global, strict, context, false, renames);
			}
		}
		/// <summary>
		/// Searches for the literal "Me.New" and treats it as the name with ClassLevel scope.
		/// Unlike the other entry points, it does not check _g468.
		/// </summary>
		public bool ConvertMeNewCall(ref string line, List<string> outputLines, int lineIndex, StringBuilder output, string currentTypeName, bool strict, _g3939.Copyright_LorriVik_g3941 context, List<_g2073> renames)
		{
			int position = _g2534._g2580(line, "Me.New", 0, true);
			string qualifier, typeArguments;
			int nameStart, end;
			if (position > -1 && _g2119._g2125(line, "Me.New", position, _g347.ClassLevel, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out qualifier, out typeArguments, currentTypeName, out nameStart, out end, Copyright_LorriVik_g2476, strict, _g345.UserCode, _g2473, _g2474, _g2475))
				if (ConvertCall(ref line, "Me.New", qualifier, typeArguments, _g347.ClassLevel, context, outputLines, lineIndex, output, currentTypeName, ref nameStart, ref position, ref end, renames))
					return true;
			
			return false;
		}
		/// <summary>
		/// Applies only when _g468 is set and the owner _g2464 equals baseTypeName. It uses the
		/// caller's position instead of searching.
		/// </summary>
		public bool ConvertMyBaseNewCall(ref string line, ref int position, string baseTypeName, List<string> outputLines, int lineIndex, StringBuilder output, string currentTypeName, bool strict, _g3939.Copyright_LorriVik_g3941 context, List<_g2073> renames)
		{
			if (_g468 && _g2464 == baseTypeName)
			{
				string qualifier, typeArguments;
				int nameStart, end;
				if (_g2119._g2125(line, "MyBase.New", position, _g347.ClassLevel, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out qualifier, out typeArguments, currentTypeName, out nameStart, out end, Copyright_LorriVik_g2476, strict, _g345.UserCode, _g2473, _g2474, _g2475))
					if (ConvertCall(ref line, "MyBase.New", qualifier, typeArguments, _g347.ClassLevel, context, outputLines, lineIndex, output, currentTypeName, ref nameStart, ref position, ref end, renames))
						return true;
			}
			
			return false;
		}
		/// <summary>
		/// Requires _g468 and an owner. The name is searched from startIndex, and a miss passes -1
		/// to _g2125.
		/// </summary>
		public bool ConvertConstructorCall(ref string line, string name, int startIndex, List<string> outputLines, int lineIndex, StringBuilder output, string currentTypeName, bool strict, _g3939.Copyright_LorriVik_g3941 context, List<_g2073> renames)
		{
			if (_g468 && Copyright_LorriVik_g2056.Length > 0)
			{
				int position = _g2534._g2579(line, name, startIndex, false, true);
				string qualifier, typeArguments;
				int nameStart, end;
				if (_g2119._g2125(line, name, position, _g347.ClassLevel, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out qualifier, out typeArguments, currentTypeName, out nameStart, out end, Copyright_LorriVik_g2476, strict, _g345.UserCode, _g2473, _g2474, _g2475))
					if (ConvertCall(ref line, name, qualifier, typeArguments, _g347.ClassLevel, context, outputLines, lineIndex, output, currentTypeName, ref nameStart, ref position, ref end, renames))
						return true;
			}
			
			return false;
		}
		/// <summary>
		/// Works in four stages: rewriting through ReadOnlyField, rewriting arguments, converting
		/// the qualifier, and queueing a rename. It returns false only when the arguments cannot be
		/// located or parsed, or cannot be found again after a block insertion. Otherwise it
		/// returns true, even if nothing changed.
		/// </summary>
		public bool ConvertCall(ref string line, string name, string qualifier, string typeArguments, _g347 scope, _g3939.Copyright_LorriVik_g3941 context, List<string> outputLines, int lineIndex, StringBuilder output, string currentTypeName, ref int nameStart, ref int position, ref int end, List<_g2073> renames)
		{
			if (ReadOnlyField != null)
			{
				if (!_g469 || ConvertAsMethodCall)
				{
					// Type arguments are inferred with _g2005._g2008 only when _g467 is set, none
					// were given and _g978 is positive.
					if (_g467 && typeArguments.Length == 0 && _g978 > 0)
						typeArguments = _g2005._g2008(line, position, end, _g2473);
					
					int previousStart = nameStart;
					ReadOnlyField._g4139(ref line, qualifier, ref nameStart, ref end, typeArguments, context, currentTypeName);
					// Keeps position on the name after text changes ahead of it. Example:
					// nameStart moving from 10 to 14 adds 4 to position.
					position = position + (nameStart - previousStart);
				}
			}
			
			// Argument rewriting needs _g2473 and needs the name to still sit at position after
			// the field step.
			if (_g2473 != null && position < line.Length && _g2534._g2557(line, position, name, false, true, true))
			{
				int argumentsStart = _g2702.Copyright_LorriVik_g2741(line, position, name, out typeArguments);
				if (argumentsStart == -1)
					return false;
				
				string arguments = _g302._g308(line, argumentsStart);
				if (arguments.Length > 0)
				{
					bool hasNamedArguments;
					List<int> parameterIndexes;
					bool invalid;
					// _g557 may edit arguments in place and reports parameterIndexes for named
					// arguments. When invalid is set, the method returns without touching the
					// line.
					hasNamedArguments = Copyright_LorriVik_g531._g557(ref arguments, _g978, _g2473, out parameterIndexes, out invalid);
					
					if (invalid)
						return false;
					
					string[] argumentList = _g2534._g2578(arguments, ',', false);
					string result = "";
					bool changed = false;
					for (int i = 0; i < argumentList.Length; i ++)
					{
						if (i > 0)
							result += ", ";
						
						string argument = argumentList[i].Trim();
						
						_g4150 converter;
						if (Copyright_LorriVik_g2476._g474)
						{
							bool passesArray = false;
							string elementType, rank, initializer;
							
							if (i == _g473 && i == argumentList.Length - 1 && Copyright_LorriVik_g2931._g175(argument, out elementType, out rank, out initializer, false, false) && initializer.Length > 0)
								passesArray = true;
							
							if (i >= _g473)
							{
								if (!passesArray)
								{
									_g4150 paramArrayConverter = new _g4150(_g2473[_g473]._g482, _g2473[_g473]._g2308, "");
									paramArrayConverter.Copyright_LorriVik_g4151(ref argument);
								}
								
								result += argument;
								continue;
							}
						}
						
						// This applies to an argument beginning with _g733._g780 plus a space that
						// splits into exactly three parts. The argument shrinks to that keyword
						// plus the variable name, and a separate declaration "_g3326 name _g736
						// type" is emitted through _g2792. A declared type of "var" is taken from
						// parameter i's type pieces.
						if (output != null && _g2502.Copyright_LorriVik_g2506(argument, _g733._g780 + " "))
						{
							string[] declarationParts = _g2534._g2578(argument, ' ', false);
							if (declarationParts.Length == 3)
							{
								changed = true;
								string declaredType = declarationParts[1].Trim();
								string typeName, genericPart, suffix;
								if (declaredType == "var")
								{
									declaredType = _g2473[i]._g482 + _g2473[i]._g2308 + _g2473[i]._g484;
									typeName = _g2473[i]._g482;
									genericPart = _g2473[i]._g2308;
									suffix = _g2473[i]._g484;
								}
								else
									_g2702._g2743(declaredType, out typeName, out genericPart, out suffix);
								
								string variableName = declarationParts[2].Trim();
								argument = _g733._g780 + " " + variableName;
								argumentList[i] = argument;
								
								Copyright_LorriVik_g2701 lineInfo = _g2702._g2788(line);
								bool blockInserted = false;
								string declaration = _g3313.Copyright_LorriVik_g3326 + " " + variableName + " " + _g3313.Copyright_LorriVik_g736 + " " + declaredType;
								_g2702._g2792(ref line, lineInfo, output, declaration, outputLines, lineIndex, ref blockInserted, "", "");
								// The block insertion changed the line. The current top of _g3942
								// is updated, an IfBlock is pushed, and position, argumentsStart
								// and end are recomputed. If the name can no longer be found, the
								// call fails.
								if (blockInserted)
								{
									context._g3942.Peek()._g3647();
									context._g3942.Peek().Copyright_LorriVik_g3646();
									context._g3942.Push(new InstantVB._g3639(InstantVB._g3638.IfBlock, _g2534._g2552(line), null));
									position = _g2534._g2583(line, name, position + name.Length, true);
									if (position == -1)
										return false;
									
									string unusedTypeArguments;
									argumentsStart = _g2702.Copyright_LorriVik_g2741(line, position, name, out unusedTypeArguments);
									end = _g302._g310(line, argumentsStart) + 1;
								}
								
								// The hoisted variable is registered one level shallower when
								// _g565._g600 accepts the line.
								int blockDepth;
								if (_g565._g600(line))
									blockDepth = context._g3942.Count - 1;
								else
									blockDepth = context._g3942.Count;
								
								_g4155._g3600.Copyright_LorriVik_g4176(variableName, false, typeName, blockDepth, false, genericPart, suffix, true, context._g3580, context._g3950.Length > 0, false);
							}
						}
						// A leading "in " modifier is dropped, so "in x" becomes "x".
						if (_g2502.Copyright_LorriVik_g2506(argument, "in "))
						{
							argument = argument.Substring("in ".Length);
							changed = true;
						}
						
						// The converter comes from parameter i with the current qualifier and type
						// arguments. An argument counts as changed only if the converter reports
						// that it changed it.
						converter = _g2473[i]._g3745(qualifier, typeArguments);
						
						if (converter != null && converter.Copyright_LorriVik_g4151(ref argument))
							changed = true;
						
						result += argument;
					}
					
					// The converted list is split again and rebuilt in original argument order.
					// Each named entry becomes "parameterName:=" plus parts[parameterIndex].
					// Example: parameterIndexes [-1, 2] keeps parts[0] as written and writes
					// parameter 2's name with parts[2].
					if (hasNamedArguments && parameterIndexes != null)
					{
						string[] parts = _g2534._g2578(result, ',', false);
						result = "";
						for (int argumentIndex = 0; argumentIndex < parameterIndexes.Count; argumentIndex ++)
						{
							int parameterIndex = parameterIndexes[argumentIndex];
							bool isNamed = parameterIndex != -1;
							
							if (argumentIndex > 0)
								result += ", ";
							
							if (isNamed)
								result += _g2473[parameterIndex]._g953 + ":=" + parts[parameterIndex].Trim();
							else
								result += parts[argumentIndex].Trim();
						}
					}
					
					// The text strictly inside the parentheses is replaced. Example:
					// argumentsStart 4 and argumentsEnd 9 replace the 4 characters at 5–8.
					if (changed)
					{
						int argumentsEnd = _g302._g310(line, argumentsStart);
						if (argumentsEnd > -1)
							line = _g2534._g2574(line, argumentsStart + 1, argumentsEnd - argumentsStart - 1, result);
					}
				}
			}
			
			// The qualifier is converted only for members without _g468, and only at class level
			// or when the owner equals _g3600._g3759.
			if (!_g468)
			{
				if (scope == _g347.ClassLevel || Copyright_LorriVik_g2056 == Copyright_LorriVik_g3746._g3600._g3759)
				{
					string convertedQualifier;
					if (position < line.Length && _g2534._g2557(line, position, name, false, true, true) && _g3465.Copyright_LorriVik_g3521(ref line, name, qualifier, ref position, _g470, context._g3948, currentTypeName, out convertedQualifier))
						qualifier = convertedQualifier;
				}
			}
			
			// The rename is queued in renames, not applied here. The last argument is !_g469.
			if (!_g468 && RenamedTo.Length > 0 && position < line.Length && _g2534._g2557(line, position, name, false, true, true))
				renames.Add(new _g2073(qualifier, name, RenamedTo, !_g469));
			
			return true;
		}
		/// <summary>
		/// An excluded member is skipped. Empty argument lists are inserted first, then every
		/// occurrence of name goes through ConvertCall, whose result is ignored here. Finally,
		/// simple references are converted across the whole line, and "_g3315 name" is renamed when
		/// RenamedTo is set.
		/// </summary>
		public void ConvertAllReferences(ref string line, List<string> outputLines, int lineIndex, StringBuilder output, string name, _g347 scope, bool strict, _g3939.Copyright_LorriVik_g3941 context, bool skipSimple, List<_g2073> renames)
		{
			if (isExcluded)
				return;
			
			AddEmptyArgumentLists(ref line, name, scope);
			
			int position = -1;
			while ((position = _g2534._g2579(line, name, position + 1, false, true)) > -1)
			{
				if (App._g79)
					return;
				
				string qualifier, typeArguments;
				int nameStart, end;
				if (_g2119._g2125(line, name, position, scope, _g470, _g2464, _g2465, Copyright_LorriVik_g2466, out qualifier, out typeArguments, Copyright_LorriVik_g3746._g3600._g2355(), out nameStart, out end, Copyright_LorriVik_g2476, strict, _g345.UserCode, _g2473, _g2474, _g2475))
					ConvertCall(ref line, _g953, qualifier, typeArguments, scope, context, outputLines, lineIndex, output, Copyright_LorriVik_g3746._g3600._g2355(), ref nameStart, ref position, ref end, renames);
			}
			
			if (!_g468 && !_g469 && !skipSimple)
			{
				if (_g2465 <= 0 || name != "Count")
				{
					_g3815._g3858(ref line, name, _g470, _g2464, scope);
					
					if (RenamedTo.Length > 0)
						line = _g2534._g2575(line, _g3313._g3315 + " " + name, _g3313._g3315 + " " + RenamedTo, false, false, true);
				}
			}
		}
		/// <summary>
		/// Uses the same insertion rules as AddEmptyArgumentList, but across every occurrence and
		/// with the caller's scope. It likewise needs a non-null ReadOnlyField.
		/// </summary>
		private void AddEmptyArgumentLists(ref string line, string name, _g347 scope)
		{
			if (_g469 && ReadOnlyField._g4130)
			{
				int position = -1;
				while ((position = _g2534._g2579(line, name, position + 1, false, true)) > -1)
				{
					if (App._g79)
						return;
					
					string qualifier;
					if (_g2042._g2050(line, position))
						qualifier = _g2702.Copyright_LorriVik_g2796(line, position);
					else
						qualifier = "";
					
					if (qualifier.Length == 0 || !_g2119._g2135(scope, _g2464, _g2465, Copyright_LorriVik_g2466, _g470, qualifier, Copyright_LorriVik_g3746._g3600._g2355(), _g345.UserCode, null))
					{
						int afterName = position + name.Length;
						if (afterName < line.Length && line[afterName] == '(')
						{
							int openParen = line.IndexOf('(', afterName);
							int closeParen = _g302._g310(line, openParen);
							if (closeParen > -1)
							{
								if (closeParen == line.Length - 1 || _g2534._g2595(line, closeParen + 1) != '(')
								{
									if (_g2534._g2580(line, "Property", 0, true) == -1)
										line = line.Insert(afterName, "()");
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Does nothing without parameters, or when the two lists are null or differ in length.
		/// Each parameter is replaced by its _g343 result, and the first type-parameter name equal
		/// to its _g482 sets its converted type. Example: names ["T","U"] with arguments ["A","B"]
		/// give a "U" parameter the converted "B". The suffix is kept unchanged.
		/// </summary>
		public void ApplyTypeArguments(List<string> typeParameterNames, List<string> typeArguments)
		{
			if (_g2473 == null || _g2473.Count == 0)
				return;
			
			if (typeParameterNames != null && typeArguments != null && typeParameterNames.Count == typeArguments.Count)
			{
				List<Copyright_LorriVik_g3741> convertedParameters = new List<Copyright_LorriVik_g3741>();
				for (int parameterIndex = 0; parameterIndex < _g2473.Count; parameterIndex ++)
				{
					Copyright_LorriVik_g3741 parameter = _g2473[parameterIndex]._g343;
					convertedParameters.Add(parameter);
					for (int argumentIndex = 0; argumentIndex < typeParameterNames.Count; argumentIndex ++)
					{
						if (_g2473[parameterIndex]._g482 == typeParameterNames[argumentIndex])
						{
							string typeName, genericPart, suffix;
							_g2702._g2743(typeArguments[argumentIndex], out typeName, out genericPart, out suffix);
							
							string convertedGeneric;
							if (genericPart.Length > 0)
								convertedGeneric = _g2005._g2019(genericPart);
							else
								convertedGeneric = "";
							
							string convertedSuffix = suffix;
							parameter._g3744(_g4230._g4244(typeName), convertedGeneric, convertedSuffix);
							break;
						}
					}
				}
				
				// The whole parameter list is swapped at once, so parameters without a match also
				// end up as _g343 results.
				_g2473 = convertedParameters;
			}
		}
		/// <summary>
		/// The first type-parameter name that matches ReadOnlyField._g482 rebuilds ReadOnlyField
		/// from the converted name and the _g3440-adjusted generic part and suffix. A match needs a
		/// non-null ReadOnlyField, and no match leaves it unchanged.
		/// </summary>
		public void ApplyTypeArgumentsToField(List<string> typeParameterNames, List<string> typeArguments)
		{
			if (typeParameterNames != null && typeArguments != null && typeParameterNames.Count == typeArguments.Count)
			{
				for (int index = 0; index < typeParameterNames.Count; index ++)
				{
					if (ReadOnlyField._g482 == typeParameterNames[index])
					{
						string typeName, genericPart, suffix;
						_g2702._g2743(typeArguments[index], out typeName, out genericPart, out suffix);
						
						string propertyName = _g4230._g4244(typeName);
						
						_g3433._g3440(ref genericPart, ref suffix);
						
						ReadOnlyField = new _g4110(propertyName, genericPart, suffix, new _g2034(), false);
						break;
					}
				}
			}
		}
	}
}
