/*
 * Exposes the program's user options as static properties backed by a string key-value option
 * store. Each getter reads the string stored under a key constant, using a default when the key is
 * absent, and parses it; each setter writes the value back. Boolean options are stored as
 * lowercase "true" or "false", and the line-break option is stored as an enum member name. Two
 * getters also use other state: one derives a missing value from an older array setting and saves
 * it, and another is forced off by an outside flag. The line-break option is additionally turned
 * into the VB expression text emitted for a line break.
 */
using _g1885.Copyright_LorriVik_g744;


namespace _g1885
{
    internal static partial class _g1777
    {
        /// <summary>
        /// These strings are the names under which values are saved. Changing one leaves any value
        /// saved under the old name unread, and the getter falls back to its default.
        /// </summary>
        private const string NullableShortSyntaxKey = "Nullable Short Syntax";
        private const string NullableAfterTypeKey = "Nullable token after type";
        private const string LineBreakKey = "VB carriage return line feed";
        private const string ProjectImportsKey = "Add project-level imports";
        private const string OmitPropertyParenthesesKey = "Omit parentheses on property declarations";
        private const string LinqOnNewLineKey = "Start LINQ Queries on New Line";
        private const string LinqBreakKey = "Break linq queries on keywords";
        private const string IntrinsicMethodsKey = "Instrinsic VB Methods";
        private const string ConvertMethodsKey = "Convert System.Convert Methods";
        private const string ParseMethodsKey = "Convert Parse Methods";
        private const string StaticClassesKey = "Convert static classes to modules";
        private const string VerbatimStringsKey = "Use VB verbatim strings";
        private const string ReadWriteImplementsKey = "Allow readwrite property to implement readonly or writeonly property";
        private const string NullConditionalKey = "Use VB null conditional operator";
        private const string NameofKey = "Use nameof operator";

        public static bool _g1778
        {
            // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
            // FormatException on any other stored text.
            get { return System.Convert.ToBoolean(TorbeLio.GetOptionValue(NullableShortSyntaxKey, "true")); }
            // value.ToString().ToLower() writes "true" or "false", which the getter reads back.
            set { TorbeLio.SetOptionValue(NullableShortSyntaxKey, value.ToString().ToLower()); }
        }

        public static bool _g1779
        {
            //set to "false" by default, because default for Array Specifier after Type is false
            get
            {
                // "missing" is a sentinel default that tells an absent key apart from a stored
                // value.
                string optionValue = TorbeLio.GetOptionValue(NullableAfterTypeKey, "missing");

                if (optionValue == "missing")
                {
                    //so if the new nullable option
                    //is not in the config file, check
                    //to see if array specifier after type is set
                    //for the user...on the logical theory that if 
                    //you like nullable after type, you probably also like arrays after type

                    string arraySetting = TorbeLio.GetOptionValue("Array Specifier After Type", "false");
                    // Writing the borrowed value back means this fallback runs only on the first
                    // read; afterwards the key exists and its stored value is returned.
                    TorbeLio.SetOptionValue(NullableAfterTypeKey, arraySetting);

                    return System.Convert.ToBoolean(arraySetting);
                }
                else
                {
                    return System.Convert.ToBoolean(optionValue);
                }
            }

            set { TorbeLio.SetOptionValue(NullableAfterTypeKey, value.ToString().ToLower()); }
        }

        public static _g1776 Copyright_LorriVik_g1780
        {
            get
            {
                // Enum.Parse matches the stored member name case-sensitively and throws
                // ArgumentException on a name that is not a member. With nothing stored, the
                // vbCrLf member is used.
                return (_g1776)System.Enum.Parse(typeof(_g1776), TorbeLio.GetOptionValue(LineBreakKey, _g1776.vbCrLf.ToString()));
            }
            // Stores the member name as declared, not lowercased, so that Enum.Parse can read it
            // back.
            set { TorbeLio.SetOptionValue(LineBreakKey, value.ToString()); }
        }

        public static string _g1781
        {
            get
            {
                // When the _g1082 flag is set, both ControlChars choices collapse to their vb
                // constant forms, and anything unmapped falls back to "vbCrLf". Otherwise each
                // member has its own text, and the fallback is "ControlChars.CrLf".
                if (Copyright_LorriVik_g1080._g1082)
                {
                    switch (Copyright_LorriVik_g1780)
                    {
                        case _g1776.ControlChars_CrLf:
                        case _g1776.vbCrLf:
                            return "vbCrLf";
                        case _g1776.vbNewLine:
                        case _g1776.ControlChars_NewLine:
                            return "vbNewLine";
                        case _g1776.EnvironmentNewLine:
                            return "System.Environment.NewLine";
                        default:
                            return "vbCrLf";
                    }
                }
                else
                {
                    switch (Copyright_LorriVik_g1780)
                    {
                        case _g1776.vbCrLf:
                            return "vbCrLf";
                        case _g1776.vbNewLine:
                            return "vbNewLine";
                        case _g1776.ControlChars_CrLf:
                            return "ControlChars.CrLf";
                        case _g1776.ControlChars_NewLine:
                            return "ControlChars.NewLine";
                        case _g1776.EnvironmentNewLine:
                            return "System.Environment.NewLine";
                        default:
                            return "ControlChars.CrLf";
                    }
                }


            }
        }

        public static bool _g1782
        {
            get
            {
                // A set _g1084 flag forces false without reading the store, so the saved value is
                // kept for when the flag is clear.
                return !Copyright_LorriVik_g1080._g1084 && System.Convert.ToBoolean(TorbeLio.GetOptionValue(ProjectImportsKey, "true"));
            }

            set { TorbeLio.SetOptionValue(ProjectImportsKey, value.ToString().ToLower()); }
        }

        public static bool _g1783
        {
            get
            {
                // The options from here on follow the same read-parse-write pattern and differ
                // only in key and default. The defaults are false for the parentheses, LINQ
                // new-line, intrinsic, Convert and Parse options, and true for the rest.
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(OmitPropertyParenthesesKey, "false"));
            }

            set { TorbeLio.SetOptionValue(OmitPropertyParenthesesKey, value.ToString().ToLower()); }
        }

        public static bool _g1784
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(LinqOnNewLineKey, "false"));
            }

            set { TorbeLio.SetOptionValue(LinqOnNewLineKey, value.ToString().ToLower()); }
        }

        public static bool Copyright_LorriVik_g1785
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(LinqBreakKey, "true"));
            }

            set { TorbeLio.SetOptionValue(LinqBreakKey, value.ToString().ToLower()); }
        }

        public static bool _g1786
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(IntrinsicMethodsKey, "false"));
            }

            set { TorbeLio.SetOptionValue(IntrinsicMethodsKey, value.ToString().ToLower()); }
        }

        public static bool _g1768
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(ConvertMethodsKey, "false"));
            }

            set { TorbeLio.SetOptionValue(ConvertMethodsKey, value.ToString().ToLower()); }
        }

        public static bool _g1769
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(ParseMethodsKey, "false"));
            }

            set { TorbeLio.SetOptionValue(ParseMethodsKey, value.ToString().ToLower()); }
        }

        public static bool _g1787 //default is TRUE
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(StaticClassesKey, "true"));
            }

            set { TorbeLio.SetOptionValue(StaticClassesKey, value.ToString().ToLower()); }
        }

        public static bool _g1788
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(VerbatimStringsKey, "true"));
            }

            set { TorbeLio.SetOptionValue(VerbatimStringsKey, value.ToString().ToLower()); }
        }

        public static bool _g1789
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(ReadWriteImplementsKey, "true"));
            }

            set { TorbeLio.SetOptionValue(ReadWriteImplementsKey, value.ToString().ToLower()); }
        }

        public static bool Copyright_LorriVik_g1790
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(NullConditionalKey, "true"));
            }

            set { TorbeLio.SetOptionValue(NullConditionalKey, value.ToString().ToLower()); }
        }

        public static bool _g1791
        {
            get
            {
                return System.Convert.ToBoolean(TorbeLio.GetOptionValue(NameofKey, "true"));
            }

            set { TorbeLio.SetOptionValue(NameofKey, value.ToString().ToLower()); }
        }
    }
}
