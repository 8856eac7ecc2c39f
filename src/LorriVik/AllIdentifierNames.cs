using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace LorriVik
{
	internal static class AllIdentifierNames
	{
		#region Cached File Vars

		/// <summary>
		/// Keyed by file key; each list holds one entry per namespace and type pair found in that
		/// file. Only ClearCache ever removes entries.
		/// </summary>
		private static Dictionary<string, List<ClassSpecificMemberUsage>> fileMembers = new Dictionary<string, List<ClassSpecificMemberUsage>>();

		public static void ClearCache()
		{
			fileMembers.Clear();
		}

		#endregion

		/// <summary>
		/// Stores info about a specific instance of an identifier, including its position in the source file.
		/// </summary>
		public static void AddMemberUsage(int lineIndex, int charIndex, string identifier, string text, bool isGlobal)
		{
			// Usages go under whichever file, namespace and type CodeFileInfo reports as current,
			// so those must be set before this is called.
			string key = CodeFileInfo.GetCurrentFileKey();

			ClassSpecificMemberUsage classSpecificMemberUsage = null;

			// Create new file entry, if one doesn't already exist.
			if (!fileMembers.ContainsKey(key))
				fileMembers.Add(key, new List<ClassSpecificMemberUsage>());
			else // Iterate through all existing members for this file.
			{
				// Linear search; a type is matched only when both its name and namespace equal the
				// current ones, so same-named types in different namespaces get separate entries.
				foreach (ClassSpecificMemberUsage member in fileMembers[key])
				{
					// Check if an entry already exists for the current type.
					if (member.TypeName == CodeFileInfo.CurrentTypeName && member.Namespace == CodeFileInfo.CurrentNamespace)
					{
						classSpecificMemberUsage = member;
						break;
					}
				}
			}

			// Create new entry for the current type, if one wasn't found.
			if (classSpecificMemberUsage == null)
			{
				classSpecificMemberUsage = new ClassSpecificMemberUsage(CodeFileInfo.CurrentNamespace, CodeFileInfo.CurrentTypeName);
				fileMembers[key].Add(classSpecificMemberUsage);
			}

			// Store specific instance info.
			int numLines, numCharsLastLine;
			// Only the line count is used; it is stored with the usage so the span the text covers
			// is known later.
			CodeFileInfo.CountLines(text, "", out numLines, out numCharsLastLine);
			classSpecificMemberUsage.AddUsage(new MemberUsage(identifier, lineIndex, charIndex, text, numLines, isGlobal, false));
		}

		/// <summary>
		/// Determines whether usages of an identifier were recorded for the given file.
		/// </summary>
		public static bool IsMemberUsed(string name, string fileKey, int position)
		{
			// Returns false when nothing was recorded for the file, without calling the lookup.
			return fileMembers.ContainsKey(fileKey) && MemberLookup.FindByName<ClassSpecificMemberUsage>(name, position, fileMembers[fileKey]) != null;
		}

		/// <summary>
		/// Returns the recorded usages of an identifier in the given file.
		/// </summary>
		public static List<MemberUsage> GetMemberUsages(string name, string fileKey, int position)
		{
			if (fileMembers.ContainsKey(fileKey))
			{
				ClassSpecificMemberUsage memberUsage = MemberLookup.FindByName<ClassSpecificMemberUsage>(name, position, fileMembers[fileKey]);
				if (memberUsage != null)
					return memberUsage.Usages;
			}
			// Null, not an empty list, means either the file or the identifier had no recorded
			// usages; callers must check for null.
			return null;
		}

		/// <summary>
		/// Returns the recorded usages of an identifier in the file it belongs to.
		/// </summary>
		public static List<MemberUsage> GetMemberUsages(string name, int position)
		{
			// The file is resolved from the identifier name alone, so the name must already be
			// indexed in IdentifierFileIndex.
			string key = IdentifierFileIndex.GetFileKey(name);
			if (fileMembers.ContainsKey(key))
			{
				ClassSpecificMemberUsage memberUsage = MemberLookup.FindByName<ClassSpecificMemberUsage>(name, position, fileMembers[key]);
				if (memberUsage != null)
					return memberUsage.Usages;
			}
			return null;
		}
	}
}
