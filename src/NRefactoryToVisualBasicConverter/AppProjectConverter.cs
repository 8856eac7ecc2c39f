/*
 * Rewrites a block of code so that known member names and category words of one type carry that
 * type's qualifier, and can strip the category qualifier off again. Each StringCategories instance
 * holds one type's name, suffix, namespace, exclusion flag and two optional lists. QualifyMembers
 * scans the code for each listed identifier and splices in the qualified form. UnqualifyMembers
 * reverses only the category part. Both work in place through a ref string and stop early when the
 * application is cancelled, leaving whatever replacements were already made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NRefactoryToVisualBasicConverter
{
    /// <summary>
    /// Qualification data for a single type; when the exclusion flag is set, both methods leave the
    /// code untouched.
    /// </summary>
    class StringCategories
    {
        private string _typeName;
        private string _typeSuffix;
        private string _namespaceName;
        private bool _isExcluded;

        private List<StringCategory> _categories = new List<StringCategory>();
        private List<string> _memberNames = new List<string>();

        /// <summary>
        /// Either list may be null; HasCategories and HasMemberNames report which ones are present,
        /// and the methods skip a null list.
        /// </summary>
        public StringCategories(string typeName, string typeSuffix, bool isExcluded, List<StringCategory> categories, List<string> memberNames, string namespaceName)
        {
            _typeName = typeName;
            _typeSuffix = typeSuffix;
            _categories = categories;
            _namespaceName = namespaceName;
            _memberNames = memberNames;
            _isExcluded = isExcluded;
        }

        public bool HasCategories
        {
            get { return _categories != null; }
        }

        public bool HasMemberNames
        {
            get { return _memberNames != null; }
        }

        /// <summary>
        /// Member names get the full namespace-qualified form, while category texts get only the
        /// type name and suffix, and only when the exclusion checks allow it.
        /// </summary>
        public void QualifyMembers(ref string code, bool strict)
        {
            if (!_isExcluded)
            {
                if (_memberNames != null)
                {
                    for (int oSCIndex = 0; oSCIndex < _memberNames.Count; oSCIndex++)
                    {
                        int oIndex = -1;
                        // Each search starts one past the last hit, so a member name is found
                        // repeatedly until no further occurrence remains.
                        while ((oIndex = StringUtils.IndexOfIdentifier(code, _memberNames[oSCIndex], oIndex + 1, false, true)) > -1)
                        {
                            if (App.IsCancelled) return;

                            // With namespace "N", type "T", suffix "X" and member "M" this yields
                            // "N.TX.M"; an empty namespace gives "TX.M".
                            string oNewValue = (_namespaceName.Length > 0 ? _namespaceName + "." : "") + _typeName + _typeSuffix + "." + _memberNames[oSCIndex];
                            bool oMergeResult;
                            if (AppReplacements.CanQualify(code, oIndex, _memberNames[oSCIndex], oNewValue, out oMergeResult))
                            {
                                // When CanQualify reports a merge, trailing '?' characters are
                                // trimmed from the qualified form before it is spliced in.
                                StringUtils.ReplaceAt(ref code, oIndex, _memberNames[oSCIndex].Length, !oMergeResult ? oNewValue : oNewValue.TrimEnd('?'));
                            }

                            // Moves the next search start past the "TX." prefix, so the member
                            // text that follows it is not matched again at the same place.
                            oIndex += _typeName.Length + _typeSuffix.Length + 1;
                        }
                    }
                }

                if (_categories != null)
                {
                    for (int oSCIndex = 0; oSCIndex < _categories.Count; oSCIndex++)
                    {
                        int oIndex = -1;
                        while ((oIndex = StringUtils.IndexOfIdentifier(code, _categories[oSCIndex].Text, oIndex + 1, false, true)) > -1)
                        {
                            if (App.IsCancelled) return;

                            CharactersLocation oCharacterLocation = _categories[oSCIndex].Location;
                            // Category texts with AnyLocation have a null Location, so the
                            // exclusion test gets no location constraint for them.
                            if (!ConverterReplacements.IsExcluded(code, oIndex, _categories[oSCIndex].Text, "", _categories[oSCIndex].AnyLocation, strict, CodeSource.SystemAssemblyCode, ReplacementScope.Global, oCharacterLocation, true))
                            {
                                // A category text that is a language keyword or a type name ends
                                // the scan for that category at its first match, and nothing is
                                // replaced.
                                if (LanguageKeywords.IsKeyword(_categories[oSCIndex].Text) || LanguageKeywords.IsTypeName(_categories[oSCIndex].Text))
                                    break;

                                StringUtils.ReplaceAt(ref code, oIndex, _categories[oSCIndex].Text.Length, _typeName + _typeSuffix + "." + _categories[oSCIndex].Text);
                                oIndex += _typeName.Length + _typeSuffix.Length + 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the category form "TX.text" is reduced back to "text"; member-name qualifications
        /// added by QualifyMembers are left in place.
        /// </summary>
        public void UnqualifyMembers(ref string code)
        {
            if (!_isExcluded && _categories != null)
            {
                for (int oSCIndex = 0; oSCIndex < _categories.Count; oSCIndex++)
                {
                    int oIndex = -1;
                    while ((oIndex = StringUtils.IndexOfIdentifier(code, _typeName + _typeSuffix + "." + _categories[oSCIndex].Text, oIndex + 1, false, true)) > -1)
                    {
                        if (App.IsCancelled) return;

                        // The whole "TX.text" span is replaced by the shorter "text", so searching
                        // again from one past this index cannot skip a later occurrence.
                        StringUtils.ReplaceAt(ref code, oIndex, _typeName.Length + _typeSuffix.Length + 1 + _categories[oSCIndex].Text.Length, _categories[oSCIndex].Text);
                    }
                }
            }
        }
    }
}
