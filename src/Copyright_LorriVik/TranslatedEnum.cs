/*
 * Holds the translation state of one enum type. The constructor or the setters supply its nesting,
 * underlying type and Flags attribute, while MarkReferenced, MarkBitwiseUsed and
 * AddReferencedMember record what scanning later finds. IsBitwiseFlags combines the declared
 * attribute with observed bitwise use, and IsMemberReferenced looks up recorded member names.
 */
using System;
using System.Collections.Generic;
using Copyright_LorriVik;
namespace Copyright_LorriVik
{
	internal class TranslatedEnum : _g2483
	{
		public bool HasFlagsAttribute {get; private set;}
		private bool bitwiseUsed;
		private readonly HashSet<string> referencedMembers = new HashSet<string>();
		public bool IsNested {get; private set;}
		public string UnderlyingType {get; private set;}
		public bool IsReferenced {get; private set;}
		public TranslatedEnum(string name, string containingType, _g349 access, bool isNested, string underlyingType, bool hasFlagsAttribute, List<string> modifiers)
		: base(name, containingType, access, modifiers)
		{
			IsNested = isNested;
			UnderlyingType = underlyingType;
			HasFlagsAttribute = hasFlagsAttribute;
		}
		public void AddReferencedMember(string memberName)
		{
			// A name that is already in the set is ignored, so adding the same name twice has no
			// effect.
			if (!referencedMembers.Contains(memberName))
				referencedMembers.Add(memberName);
		}
		public void MarkReferenced()
		{
			IsReferenced = true;
		}
		public void MarkBitwiseUsed()
		{
			bitwiseUsed = true;
		}
		public void MarkNested()
		{
			IsNested = true;
		}
		public void SetUnderlyingType(string underlyingType)
		{
			UnderlyingType = underlyingType;
		}
		/// <summary>
		/// True only when the declaration carries the attribute and MarkBitwiseUsed has also been
		/// called; either one alone gives false.
		/// </summary>
		public bool IsBitwiseFlags {get {return HasFlagsAttribute && bitwiseUsed;}}
		public bool IsMemberReferenced(string memberName)
		{
			return referencedMembers.Contains(memberName);
		}
	}
}
