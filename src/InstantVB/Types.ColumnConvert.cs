/*
 * Maps type names between C# keyword and VB spellings and classifies them, using static lookup
 * tables. keywordTypes drives both ReplaceKeywordTypes and its reverse, GetKeywordForType.
 * ConvertTypeName combines the keyword table, the dynamic-to-Object substitution and the
 * qualifiedTypes table. The only shared mutable state is the SubstitutedObjectForDynamic flag,
 * which ConvertTypeName sets and Reset clears.
 */
using System.Collections.Generic;

namespace InstantVB
{
    static class TypeNameConverter
    {
        /// <summary>
        /// Short names that are rewritten to their fully qualified form, unless the
        /// _g4155._g3600._g2633 check claims the name.
        /// </summary>
        private static readonly Dictionary<string, string> qualifiedTypes = new Dictionary<string, string>()
        {
            { "Delegate", "System.Delegate" },
            { "Assembly", "System.Reflection.Assembly" },
            { "Module", "System.Reflection.Module" },
            { "Enum", "System.Enum" },
        };

        /// <summary>
        /// C# keyword types mapped to VB type names. The values are distinct, so GetKeywordForType
        /// can reverse the lookup without ambiguity; nint and nuint map to qualified System types
        /// rather than to a VB keyword.
        /// </summary>
        private static readonly Dictionary<string, string> keywordTypes = new Dictionary<string, string>()
        {
            { "int", "Integer" },
            { "double", "Double" },
            { "string", "String" },
            { "bool", "Boolean" },
            { "object", "Object" },
            { "short", "Short" },
            { "long", "Long" },
            { "decimal", "Decimal" },
            { "float", "Single" },
            { "char", "Char" },
            { "byte", "Byte" },
            { "sbyte", "SByte" },
            { "ushort", "UShort" },
            { "uint", "UInteger" },
            { "ulong", "ULong" },
            { "nint", "System.IntPtr" },
            { "nuint", "System.UIntPtr" },
        };

        private static bool substitutedObjectForDynamic;
        public static bool SubstitutedObjectForDynamic
        {
            get { return substitutedObjectForDynamic; }
            // Each assignment of true triggers the _g2137._g2159 call, even if the flag was
            // already set.
            set
            {
                substitutedObjectForDynamic = value;
                if (value)
                    _g2137._g2159(_g493.SubstitutedObjectForDynamic_CSharpToVB);
            }
        }

        public static void Reset()
        {
            // Clears the backing field directly, so resetting bypasses the setter and triggers no
            // notification.
            substitutedObjectForDynamic = false;
        }

        public static string ReplaceKeywordTypes(string text)
        {
            // Replacements run in dictionary order, and each works on the previous result.
            foreach (KeyValuePair<string, string> kv in keywordTypes)
            {
                text = _g2534.Copyright_LorriVik_g2576(text, kv.Key, kv.Value, true, true);
            }

            return text;
        }

        public static string GetKeywordForType(string typeName)
        {
            // Reverse lookup by linear scan: "Single" yields "float", and a name with no keyword
            // yields an empty string.
            foreach (string s in keywordTypes.Keys)
            {
                if (typeName == keywordTypes[s])
                    return s;
            }

            return "";
        }

        public static void QualifyAmbiguousTypes(ref string text)
        {
            Dictionary<string, string> dicCopy = qualifiedTypes;
            foreach (string searchText in dicCopy.Keys)
            {
                // A name is qualified only if it occurs somewhere in text and the _g4155 check
                // does not claim it.
                if (_g2502.Copyright_LorriVik_g2511(text, searchText) > -1 && !_g4155._g3600._g2633(searchText))
                {
                    int s = -1;
                    // Searching resumes one character past the previous hit; the replacement
                    // inside the loop changes only that hit, and the loop checks App._g79 on each
                    // pass and stops early.
                    while ((s = _g2534._g2580(text, searchText, s + 1, true)) > -1)
                    {
                        // Returning here keeps the replacements made so far, since text is passed
                        // by ref.
                        if (App._g79) return;
                        if (_g2199._g2202(text, s, searchText, false))
                        {
                            text = text.Substring(0, s) + dicCopy[searchText] + text.Substring(s + searchText.Length);
                            // Moving to the last character of the inserted name makes the next
                            // search start just past it, so "Enum" inside the new "System.Enum" is
                            // not hit again. A hit at 10 moves s to 20, and the search resumes at
                            // 21.
                            s += dicCopy[searchText].Length - 1;
                        }
                    }
                }
            }
        }

        public static bool IsStringOrObjectLike(string typeName)
        {
            // String and Object are always string-like. For unrecognized names (None), the _g3102
            // check rules a name out before either source's _g179 check can accept it; any other
            // basic type is not string-like.
            switch (Copyright_LorriVik_g2931._g3067(typeName))
            {
                case _g348.String:
                case _g348.Object:
                    return true;
                case _g348.None:
                    if (Copyright_LorriVik_g2931._g3102(typeName))
                        return false;

                    if (_g4155._g3600._g179(typeName))
                        return true;
                    else if (_g3599._g3600._g179(typeName))
                        return true;
                    break;
            }

            return false;
        }

        public static bool IsNonStringType(string typeName)
        {
            // Roughly the reverse of IsStringOrObjectLike: String and Object give false and other
            // basic types give true. Unrecognized names are non-string only if _g3102 or one of
            // the four source checks accepts them.
            switch (Copyright_LorriVik_g2931._g3067(typeName))
            {
                case _g348.String:
                case _g348.Object:
                    return false;
                case _g348.None:
                    if (Copyright_LorriVik_g2931._g3102(typeName))
                        return true;
                    else if (_g4155._g3600.Copyright_LorriVik_g161(typeName) || _g4155._g3600.Copyright_LorriVik_g166(typeName))
                        return true;
                    else if (_g3599._g3600.Copyright_LorriVik_g161(typeName))
                        return true;
                    else if (_g3599._g3600.Copyright_LorriVik_g166(typeName))
                        return true;
                    return false;
            }

            return true;
        }

        public static bool IsXNamespace(string typeName)
        {
            if (typeName == "XNamespace" || typeName == "System.Xml.Linq.XNamespace")
                return true;
            else
                return false;
        }

        public static bool IsSpecialReferenceType(string typeName)
        {
            // Exact, case-sensitive matches of both the short and the System-qualified spelling.
            switch (typeName)
            {
                case "Uri":
                case "System.Uri":
                case "XName":
                case "System.Xml.Linq.XName":
                case "Type":
                case "System.Type":
                case "MethodBase":
                case "System.Reflection.MethodBase":
                case "IDictionary":
                case "System.Collections.IDictionary":
                    return true;
            }
            return false;
        }

        public static bool IsXElement(string typeName)
        {
            if (typeName == "XElement" || typeName == "System.Xml.Linq.XElement")
                return true;
            else
                return false;
        }

        public static bool IsKnownTypeAt(string text, int position)
        {
            // The _g4155 source is consulted before _g3599; either one accepting the position is
            // enough.
            if (_g4155._g3600._g4210(text, position))
                return true;
            else if (_g3599._g3600._g3614(text, position))
                return true;

            return false;
        }

        public static bool IsKnownMemberAt(string text, int position)
        {
            if (_g4155._g3600._g3617(text, position))
                return true;
            else if (_g3599._g3600._g3617(text, position))
                return true;

            return false;
        }

        public static string ConvertTypeName(string typeName)
        {
            // Matching the _g733._g809 constant triggers the _g3465._g3474 call before conversion.
            if (typeName == _g733._g809)
                _g3465._g3474();

            string s;
            string type;
            // A keyword hit is used as is and skips the App._g4 call below; e.g. "uint" yields
            // "UInteger". Otherwise "dynamic" becomes "Object" and sets the flag, and "Enum"
            // becomes "System.Enum" unless the _g4155 check claims it. Other names pass through
            // unchanged.
            if (keywordTypes.TryGetValue(typeName, out type))
                s = type;
            else
            {
                if (typeName == "dynamic")
                {
                    s = "Object";
                    SubstitutedObjectForDynamic = true;
                }
                else if (qualifiedTypes.ContainsKey(typeName) && !_g4155._g3600._g2633(typeName))
                    s = qualifiedTypes[typeName];
                else
                    s = typeName;

                if (s.Length > 0 && App._g4)
                    _g3167._g3174(s);
            }

            return s;
        }

        public static bool IsLegacyCollection(string typeName)
        {
            if (typeName == "ArrayList" || typeName == "Hashtable" || typeName == "Queue" || typeName == "Stack" || typeName == "StringCollection")
                return true;
            else
                return false;
        }

        public static string GetFrameworkTypeName(string typeName)
        {
            // The C# "::" qualifier separator becomes '.', so "global::Foo" is looked up as
            // "global.Foo". Only the six VB integer names map to CLR names here; everything else
            // goes to _g2702._g2753.
            typeName = typeName.Replace("::", ".");
            switch (typeName)
            {
                case "Short":
                    return "Int16";
                case "Integer":
                    return "Int32";
                case "Long":
                    return "Int64";
                case "UShort":
                    return "UInt16";
                case "UInteger":
                    return "UInt32";
                case "ULong":
                    return "UInt64";
                default:
                    return _g2702._g2753(typeName);
            }
        }
    }
}
