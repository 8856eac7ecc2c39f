/*
 * Exposes general VB conversion options as static properties backed by DorbevoSettings keys, and
 * derives a few values from them. AppendProperty builds a property-style identifier from
 * IdentifierSettings' symbol and its suffix choice. CarriageReturnLineFeedSyntax turns the stored
 * line-break style into VB source text, choosing its mapping by
 * ConversionSettings.Current.TargetNet. Four string-method options take their default from one
 * private intrinsic-methods flag, which UseVbIntrinsicMethods clears.
 */
using System;
using System.Collections.Generic;

namespace Options
{
    internal static class HelpersSettings
    {
        public static string AppendProperty(string identifier)
        {
            if (IdentifierSettings.UseSuffix)
                return identifier + IdentifierSettings.IdentifierSymbol + "Property";
            if (StringHelper.StartsWithChar(identifier, '@'))
                return IdentifierSettings.IdentifierSymbol + "Property" + identifier.Substring(1);
            else
                return IdentifierSettings.IdentifierSymbol + "Property" + identifier;
        }

        public static bool ReproduceProjectIntegerOverflowSetting
        {
            set => DorbevoSettings.SetBool(BoolSetting, value);
            get => DorbevoSettings.GetBool(BoolSetting, true);
        }
        private const string BoolSetting = "reproduce_project_integer_overflow_setting";

        public static bool UseCSharpDefaultNamespaceAsVbRootNamespace
        {
            set => DorbevoSettings.SetBool(SkipSetting, value);
            get => DorbevoSettings.GetBool(SkipSetting, false);
        }
        private const string SkipSetting = "use_csharp_default_namespace_as_vb_root_namespace";

        public static bool CheckFormHandleStatus
        {
            set => DorbevoSettings.SetBool(BoolSetting2, value);
            get => DorbevoSettings.GetBool(BoolSetting2, true);
        }
        private const string BoolSetting2 = "test_for_winforms_handle_creation_in_event_methods";

        public static bool NullableShortSyntax
        {
            set => DorbevoSettings.SetBool(BoolSetting3, value);
            get => DorbevoSettings.GetBool(BoolSetting3, true);
        }
        private const string BoolSetting3 = "nullable_short_syntax";

        public static bool NullableTokenAfterTypes
        {
            set => DorbevoSettings.SetBool(BoolSetting4, value);
            get => DorbevoSettings.GetBool(BoolSetting4, false);
        }
        private const string BoolSetting4 = "nullable_token_after_type";

        /// <summary>
        /// When nothing is stored, the getter maps the text vbCrLf through enumDictionary, so the
        /// default member is CarriageReturnLineFeedStyle.vbCrLf.
        /// </summary>
        public static CarriageReturnLineFeedStyle CarriageReturnLineFeedVbStyle
        {
            set => DorbevoSettings.SetEnum<CarriageReturnLineFeedStyle>(enumSetting, value);
            get => DorbevoSettings.GetEnum<CarriageReturnLineFeedStyle>(enumSetting, "vbCrLf", enumDictionary);
        }
        private const string enumSetting = "vb_carriage_return_line_feed";

        public static bool AddProjectLevelImports
        {
            set => DorbevoSettings.SetBool(BoolSetting5, value);
            get => DorbevoSettings.GetBool(BoolSetting5, true);
        }
        private const string BoolSetting5 = "add_project_level_imports";

        public static bool OmitParenthesesOnPropertyDeclarations
        {
            set => DorbevoSettings.SetBool(BoolSetting6, value);
            get => DorbevoSettings.GetBool(BoolSetting6, false);
        }
        private const string BoolSetting6 = "omit_parentheses_on_property_declarations";

        public static bool StartLINQQueriesOnNewLine
        {
            set => DorbevoSettings.SetBool(BoolSetting7, value);
            get => DorbevoSettings.GetBool(BoolSetting7, false);
        }
        private const string BoolSetting7 = "start_linq_queries_on_new_line";

        public static bool BreakLINQqueriesOnKeywords
        {
            set => DorbevoSettings.SetBool(BoolSetting8, value);
            get => DorbevoSettings.GetBool(BoolSetting8, true);
        }
        private const string BoolSetting8 = "break_linq_queries_on_keywords";

        /// <summary>
        /// Deletes the stored intrinsic-methods flag rather than setting it, so
        /// VbIntrinsicMethodsOnly drops back to false. The four options that borrow it then default
        /// to false, while any already stored under their own keys keep those values.
        /// </summary>
        public static void UseVbIntrinsicMethods()
        {
            DorbevoSettings.RemoveSetting(ModifierSetting);
        }

        /// <summary>
        /// Private and without a setter; here it serves only as the shared fallback default for the
        /// four string-method options below.
        /// </summary>
        private static bool VbIntrinsicMethodsOnly
        {
            get => DorbevoSettings.GetBool(ModifierSetting, false);
        }
        private const string ModifierSetting = "instrinsic_vb_methods";

        /// <summary>
        /// The default is not a constant: with no value under its own key, this option takes
        /// VbIntrinsicMethodsOnly, so one stored flag sets the default for this and three sibling
        /// options, and an explicit value here overrides it.
        /// </summary>
        public static bool ConvertTrimMethodsToVbFunctions
        {
            set => DorbevoSettings.SetBool(ModifierSetting2, value);
            get => DorbevoSettings.GetBool(ModifierSetting2, VbIntrinsicMethodsOnly);
        }
        private const string ModifierSetting2 = "convert_trim_methods_to_vb_functions";

        public static bool ConvertStringToUpperAndToLowerMethodsToVbFunctions
        {
            set => DorbevoSettings.SetBool(ModifierSetting3, value);
            get => DorbevoSettings.GetBool(ModifierSetting3, VbIntrinsicMethodsOnly);
        }
        private const string ModifierSetting3 = "convert_tolower_and_toupper_methods_to_vb_functions";

        public static bool ConvertStringToStringToCstrFunction
        {
            set => DorbevoSettings.SetBool(ModifierSetting4, value);
            get => DorbevoSettings.GetBool(ModifierSetting4, VbIntrinsicMethodsOnly);
        }
        private const string ModifierSetting4 = "convert_tostring_method_to_vb_cstr_cast";

        public static bool ConvertStringLengthToVbLen
        {
            set => DorbevoSettings.SetBool(ModifierSetting5, value);
            get => DorbevoSettings.GetBool(ModifierSetting5, VbIntrinsicMethodsOnly);
        }
        private const string ModifierSetting5 = "convert_string_length_to_vb_len";

        /// <summary>
        /// Unlike the four options above, this one and ConvertParseMethods default to a plain false
        /// and ignore VbIntrinsicMethodsOnly.
        /// </summary>
        public static bool ConvertSystemConvertMethods
        {
            set => DorbevoSettings.SetBool(ModifierSetting6, value);
            get => DorbevoSettings.GetBool(ModifierSetting6, false);
        }
        private const string ModifierSetting6 = "convert_system.convert_methods";

        public static bool ConvertParseMethods
        {
            set => DorbevoSettings.SetBool(ModifierSetting7, value);
            get => DorbevoSettings.GetBool(ModifierSetting7, false);
        }
        private const string ModifierSetting7 = "convert_parse_methods";

        public static bool ConvertStaticClassesToModules
        {
            set => DorbevoSettings.SetBool(BoolSetting9, value);
            get => DorbevoSettings.GetBool(BoolSetting9, true);
        }
        private const string BoolSetting9 = "convert_static_classes_to_modules";

        /// <summary>
        /// Keys equal the enum member names, letting GetEnum turn stored text and the vbCrLf
        /// default into members.
        /// </summary>
        private static readonly Dictionary<string, CarriageReturnLineFeedStyle> enumDictionary = new Dictionary<string, CarriageReturnLineFeedStyle>()
        {
            { "vbCrLf", CarriageReturnLineFeedStyle.vbCrLf },
            { "ControlChars_CrLf", CarriageReturnLineFeedStyle.ControlChars_CrLf },
            { "EnvironmentNewLine", CarriageReturnLineFeedStyle.EnvironmentNewLine }
        };

        /// <summary>
        /// Returns VB source text for a line break. The two branches differ only for
        /// ControlChars_CrLf and the fallback: EnvironmentNewLine gives System.Environment.NewLine
        /// and vbCrLf gives vbCrLf in both.
        /// </summary>
        public static string CarriageReturnLineFeedSyntax
        {
            get
            {
                if (ConversionSettings.Current.TargetNet)
                {
                    switch (CarriageReturnLineFeedVbStyle)
                    {
                        case CarriageReturnLineFeedStyle.vbCrLf: return "vbCrLf";
                        // With TargetNet set, ControlChars_CrLf is emitted as vbCrLf instead of
                        // ControlChars.CrLf.
                        case CarriageReturnLineFeedStyle.ControlChars_CrLf: return "vbCrLf";
                        case CarriageReturnLineFeedStyle.EnvironmentNewLine: return "System.Environment.NewLine";
                        // Reached only for a value outside the three members, such as a cast
                        // integer; the fallback is vbCrLf here and ControlChars.CrLf in the other
                        // branch.
                        default: return "vbCrLf";
                    }
                }
                else
                {
                    switch (CarriageReturnLineFeedVbStyle)
                    {
                        case CarriageReturnLineFeedStyle.vbCrLf: return "vbCrLf";
                        case CarriageReturnLineFeedStyle.ControlChars_CrLf: return "ControlChars.CrLf";
                        case CarriageReturnLineFeedStyle.EnvironmentNewLine: return "System.Environment.NewLine";
                        default: return "ControlChars.CrLf";
                    }
                }
            }
        }
    }
}
