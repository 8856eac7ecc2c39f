/*
 * Holds conversion switches as static bool properties, using the same pattern as the code-style
 * options. Each getter sends a private key constant and a fixed bool to _g2984._g2947. Each setter
 * sends the same constant and the new value to _g2984._g2953. MakePropertyName is the only member
 * that builds text. It places the string "Property" and _g465._g497 around a name, and _g465._g499
 * decides whether the name goes after or before them.
 */
namespace Options
{
    public static class ConversionOptions
    {
        /// <summary>
        /// The constant's name is shorter than the property's, but only the string value is sent to
        /// _g2984. Both accessors use this one constant, so they always use the same key.
        /// </summary>
        private const string ConvertEventWireupsToHandlesKey = "convert_initializecomponent_event_wireups_to_handles";
        /// <summary>
        /// This passes true. ConvertInitializeComponentEventWireupsToHandles,
        /// IncludeProjectsOutsideOfSolutionFolder, ReproduceProjectIntegerOverflowSetting,
        /// TestForWinFormsHandleCreationInEventMethods, NullableShortSyntax,
        /// AddProjectLevelImports, OmitParenthesesOnPropertyDeclarations,
        /// BreakLinqQueriesOnKeywords and ConvertStaticClassesToModules are the only ones here that
        /// do.
        /// </summary>
        public static bool ConvertInitializeComponentEventWireupsToHandles
        {
            get { return _g2984._g2947(ConvertEventWireupsToHandlesKey, true); }
            set { _g2984._g2953(ConvertEventWireupsToHandlesKey, value); }
        }

        private const string IncludeProjectsOutsideOfSolutionFolderKey = "include_projects_outside_of_solution_folder";
        public static bool IncludeProjectsOutsideOfSolutionFolder
        {
            get { return _g2984._g2947(IncludeProjectsOutsideOfSolutionFolderKey, true); }
            set { _g2984._g2953(IncludeProjectsOutsideOfSolutionFolderKey, value); }
        }

        /// <summary>
        /// Builds a name from three parts: name, _g465._g497 and the text "Property". The first
        /// branch puts name first. The other two branches put name last.
        /// </summary>
        internal static string MakePropertyName(string name)
        {
            // When _g465._g499 is true, the name is kept whole, including any leading '@'. For
            // "Foo" the result is "Foo", then _g465._g497, then "Property".
            if (_g465._g499)
                return name + _g465._g497 + "Property";
            else if (_g2600._g2604(name, '@'))
                return _g465._g497 + "Property" + name.Substring(1);

            // In the fallback, name is appended unchanged. For "Foo" the result is _g465._g497,
            // then "Property", then "Foo".
            return _g465._g497 + "Property" + name;
        }

        private const string ReproduceProjectIntegerOverflowSettingKey = "reproduce_project_integer_overflow_setting";
        public static bool ReproduceProjectIntegerOverflowSetting
        {
            get { return _g2984._g2947(ReproduceProjectIntegerOverflowSettingKey, true); }
            set { _g2984._g2953(ReproduceProjectIntegerOverflowSettingKey, value); }
        }

        /// <summary>
        /// The key string and the property name both mention C# and VB, but the constant's name
        /// does not. Renaming the constant alone leaves the key string unchanged.
        /// </summary>
        private const string UseDefaultNamespaceAsRootNamespaceKey = "use_csharp_default_namespace_as_vb_root_namespace";
        public static bool UseCSharpDefaultNamespaceAsVBRootNamespace
        {
            get { return _g2984._g2947(UseDefaultNamespaceAsRootNamespaceKey, false); }
            set { _g2984._g2953(UseDefaultNamespaceAsRootNamespaceKey, value); }
        }

        /// <summary>
        /// As with the other properties, the key string is more specific than its constant's name.
        /// </summary>
        private const string TestForHandleCreationKey = "test_for_winforms_handle_creation_in_event_methods";
        public static bool TestForWinFormsHandleCreationInEventMethods
        {
            get { return _g2984._g2947(TestForHandleCreationKey, true); }
            set { _g2984._g2953(TestForHandleCreationKey, value); }
        }

        /// <summary>
        /// NullableShortSyntax and NullableTokenAfterType are separate flags with separate keys.
        /// They pass different fixed values, true and false, and nothing here keeps them consistent
        /// with each other.
        /// </summary>
        private const string NullableShortSyntaxKey = "nullable_short_syntax";
        public static bool NullableShortSyntax
        {
            get { return _g2984._g2947(NullableShortSyntaxKey, true); }
            set { _g2984._g2953(NullableShortSyntaxKey, value); }
        }

        private const string NullableTokenAfterTypeKey = "nullable_token_after_type";
        public static bool NullableTokenAfterType
        {
            get { return _g2984._g2947(NullableTokenAfterTypeKey, false); }
            set { _g2984._g2953(NullableTokenAfterTypeKey, value); }
        }

        private const string AddProjectLevelImportsKey = "add_project_level_imports";
        public static bool AddProjectLevelImports
        {
            get { return _g2984._g2947(AddProjectLevelImportsKey, true); }
            set { _g2984._g2953(AddProjectLevelImportsKey, value); }
        }

        private const string OmitParenthesesOnPropertyDeclarationsKey = "omit_parentheses_on_property_declarations";
        public static bool OmitParenthesesOnPropertyDeclarations
        {
            get { return _g2984._g2947(OmitParenthesesOnPropertyDeclarationsKey, true); }
            set { _g2984._g2953(OmitParenthesesOnPropertyDeclarationsKey, value); }
        }

        /// <summary>
        /// StartLinqQueriesOnNewLine passes false while BreakLinqQueriesOnKeywords passes true. The
        /// two are read and written independently.
        /// </summary>
        private const string StartLinqQueriesOnNewLineKey = "start_linq_queries_on_new_line";
        public static bool StartLinqQueriesOnNewLine
        {
            get { return _g2984._g2947(StartLinqQueriesOnNewLineKey, false); }
            set { _g2984._g2953(StartLinqQueriesOnNewLineKey, value); }
        }

        private const string BreakLinqQueriesOnKeywordsKey = "break_linq_queries_on_keywords";
        public static bool BreakLinqQueriesOnKeywords
        {
            get { return _g2984._g2947(BreakLinqQueriesOnKeywordsKey, true); }
            set { _g2984._g2953(BreakLinqQueriesOnKeywordsKey, value); }
        }

        /// <summary>
        /// Every property from here through ConvertParseMethods passes false as its fixed argument.
        /// </summary>
        private const string ConvertTrimMethodsKey = "convert_trim_methods_to_vb_functions";
        public static bool ConvertTrimMethodsToVBFunctions
        {
            get { return _g2984._g2947(ConvertTrimMethodsKey, false); }
            set { _g2984._g2953(ConvertTrimMethodsKey, value); }
        }

        private const string ConvertCaseMethodsKey = "convert_tolower_and_toupper_methods_to_vb_functions";
        public static bool ConvertToLowerAndToUpperMethodsToVBFunctions
        {
            get { return _g2984._g2947(ConvertCaseMethodsKey, false); }
            set { _g2984._g2953(ConvertCaseMethodsKey, value); }
        }

        private const string ConvertToStringMethodKey = "convert_tostring_method_to_vb_cstr_cast";
        public static bool ConvertToStringMethodToVBCStrCast
        {
            get { return _g2984._g2947(ConvertToStringMethodKey, false); }
            set { _g2984._g2953(ConvertToStringMethodKey, value); }
        }

        private const string ConvertStringLengthKey = "convert_string_length_to_vb_len";
        public static bool ConvertStringLengthToVBLen
        {
            get { return _g2984._g2947(ConvertStringLengthKey, false); }
            set { _g2984._g2953(ConvertStringLengthKey, value); }
        }

        /// <summary>
        /// The key string contains a dot. It is still one key, handled the same way as every other
        /// key.
        /// </summary>
        private const string ConvertSystemConvertMethodsKey = "convert_system.convert_methods";
        public static bool ConvertSystemConvertMethods
        {
            get { return _g2984._g2947(ConvertSystemConvertMethodsKey, false); }
            set { _g2984._g2953(ConvertSystemConvertMethodsKey, value); }
        }

        private const string ConvertParseMethodsKey = "convert_parse_methods";
        public static bool ConvertParseMethods
        {
            get { return _g2984._g2947(ConvertParseMethodsKey, false); }
            set { _g2984._g2953(ConvertParseMethodsKey, value); }
        }

        /// <summary>
        /// The last property, and one of the few that pass true.
        /// </summary>
        private const string ConvertStaticClassesToModulesKey = "convert_static_classes_to_modules";
        public static bool ConvertStaticClassesToModules
        {
            get { return _g2984._g2947(ConvertStaticClassesToModulesKey, true); }
            set { _g2984._g2953(ConvertStaticClassesToModulesKey, value); }
        }
    }
}
