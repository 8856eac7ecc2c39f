/*
 * Holds string categories gathered while building results, keyed by type name, in two static
 * stores: a global one and one per project file. AddKey must create a key before AddCategory can
 * add entries under it; when the current project has its own store, categories go there and never
 * to the global store. GetCategories looks a namespace-qualified type name up first in these
 * stores, then in framework reference data, then in project reference data. CopyCategories copies
 * the non-private categories of a base key into a derived key. StringReplacementRule is a plain
 * holder for one find/replace setting.
 */
using System;
using System.Collections.Generic;

namespace NRefactoryToVisualBasicConverter
{
    static class ResultBuilder
    {

        /// <summary>
        /// Empties both the global and the per-project stores; nothing else resets them.
        /// </summary>
        public static void Clear()
        {
            _categories.Clear();
            _projectCategories.Clear();
        }

        /// <summary>
        /// Does nothing unless the target key already exists; copied items are new instances, so
        /// later changes to one list do not touch the other.
        /// </summary>
        public static void CopyCategories(string key, string baseKey)
        {
            if (key.Length > 0 && _categories.ContainsKey(key))
            {
                List<StringCategory> oList = null;
                if (_categories.ContainsKey(baseKey))
                {
                    oList = ListUtils.Clone<StringCategory>(_categories[baseKey], null);
                }
                else
                {
                    // Without an exact match for baseKey, the first key in dictionary order that
                    // passes StringExtensions.StartsWith(baseKey, key) is used as the source.
                    foreach (string oKey in _categories.Keys)
                    {
                        if (StringExtensions.StartsWith(baseKey, oKey))
                        {
                            oList = ListUtils.Clone<StringCategory>(_categories[oKey], null);
                            break;
                        }
                    }
                }

                if (oList != null && oList.Count > 0)
                {
                    foreach (StringCategory oRC in oList)
                    {
                        // Private categories are never copied into the derived key.
                        if (!oRC.IsPrivate)
                        {
                            _categories[key].Add(oRC.Copy);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-project keys go under the current project file name and create that project's
        /// dictionary if needed; an existing key is left untouched.
        /// </summary>
        public static void AddKey(string key, bool perProject)
        {
            if (perProject)
            {
                string oFileName = GeneratedFile.CurrentProjectFileName;
                if (!_projectCategories.ContainsKey(oFileName))
                {
                    _projectCategories.Add(oFileName, new Dictionary<string, List<StringCategory>>());
                }
                if (!_projectCategories[oFileName].ContainsKey(key))
                {
                    _projectCategories[oFileName].Add(key, new List<StringCategory>());
                    return;
                }
            }
            else if (!_categories.ContainsKey(key))
            {
                _categories.Add(key, new List<StringCategory>());
            }
        }

        public static void AddCategory(string text, string key, bool anyLocation, bool inCode, bool inStrings, int column, int length, bool isPrivate, bool isShared)
        {
            // Once any project store exists and the current project has one, the category goes
            // only there, and it is dropped if that project lacks the key.
            if (_projectCategories.Count > 0)
            {
                string oFileName = GeneratedFile.CurrentProjectFileName;
                if (_projectCategories.ContainsKey(oFileName))
                {
                    if (_projectCategories[oFileName].ContainsKey(key))
                    {
                        // A column greater than zero marks the category as having a column; zero
                        // or a negative value means no column.
                        _projectCategories[oFileName][key].Add(new StringCategory(text, anyLocation, inCode, inStrings, column > 0, column, length, isPrivate, isShared));
                    }
                    return;
                }
            }

            if (_categories.ContainsKey(key))
            {
                // Keys never registered through AddKey silently receive nothing.
                _categories[key].Add(new StringCategory(text, anyLocation, inCode, inStrings, column > 0, column, length, isPrivate, isShared));
            }
        }

        /// <summary>
        /// Any exception in the lookup chain is swallowed and yields null, the same result as an
        /// unknown type.
        /// </summary>
        public static List<StringCategory> GetCategories(string namespaceName, int memberKind, string typeName)
        {
            try
            {
                List<StringCategory> oStringCategories;

                // For example, namespace "System" and type "String" give the key "System.String";
                // an empty namespace gives just "String".
                string oNamespaceTypeName = (namespaceName.Length > 0 ? namespaceName + "." : "") + typeName;

                if (TryGetCategories(oNamespaceTypeName, out oStringCategories)) return oStringCategories;
                if (ReferenceData.FrameworkTypes.TryGetCategories(oNamespaceTypeName, memberKind, out oStringCategories)) return oStringCategories;
                if (ReferenceData.ProjectTypes.TryGetCategories(oNamespaceTypeName, memberKind, out oStringCategories)) return oStringCategories;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The current project's store is checked before the global store, so a project entry
        /// shadows a global entry with the same key.
        /// </summary>
        private static bool TryGetCategories(string key, out List<StringCategory> categories)
        {
            if (_projectCategories.Count > 0)
            {
                string oFileName = GeneratedFile.CurrentProjectFileName;
                if (_projectCategories.ContainsKey(oFileName) && _projectCategories[oFileName].ContainsKey(key))
                {
                    categories = _projectCategories[oFileName][key];
                    return true;
                }
            }

            if (_categories.ContainsKey(key))
            {
                categories = _categories[key];
                return true;
            }

            categories = null;
            return false;
        }

        /// <summary>
        /// Global store, mapping a type key to its list of categories.
        /// </summary>
        private static Dictionary<string, List<StringCategory>> _categories = new Dictionary<string, List<StringCategory>>();
        /// <summary>
        /// Per-project store, mapping a project file name to that project's own key-to-categories
        /// map.
        /// </summary>
        private static Dictionary<string, Dictionary<string, List<StringCategory>>> _projectCategories = new Dictionary<string, Dictionary<string, List<StringCategory>>>();
    }

    /// <summary>
    /// One replacement setting as loaded from the settings list; StringReplacements decides from
    /// these flags when and how each rule is applied.
    /// </summary>
    class StringReplacementRule
    {
        public string Find;
        public string Replace;
        public bool Enabled;
        public bool AfterConversion;
        public bool MatchCase;
        public bool MatchPartial;
        public bool ApplyToComments;
        public bool IncludeStrings;
        public bool IsRegex;

        public StringReplacementRule(string find, string replace, bool enabled, bool afterConversion, bool matchCase, bool matchPartial, bool applyToComments, bool includeStrings, bool isRegex)
        {
            this.Find = find;
            this.Replace = replace;
            this.Enabled = enabled;
            this.AfterConversion = afterConversion;
            this.MatchCase = matchCase;
            this.MatchPartial = matchPartial;
            this.ApplyToComments = applyToComments;
            this.IncludeStrings = includeStrings;
            this.IsRegex = isRegex;
        }
    }
}
