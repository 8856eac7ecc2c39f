/*
 * Exposes nine boolean conversion options as static properties: four default to true and five to
 * false. Each reads and writes one DorbevoSettings key with a fixed default. A helper also inserts
 * blank lines into a converted line list. Stored keys differ from property names
 * (InsertVbBlankLinesForwardsAndBackwards uses use_generous_line_spacing), so changing a key
 * string makes the getter read a different stored entry.
 */
using System;
using System.Collections.Generic;

namespace Options
{
    internal static class CSharpSettings
    {
        public static bool OmitByVal
        {
            set => DorbevoSettings.SetBool(BoolSetting, value);
            get => DorbevoSettings.GetBool(BoolSetting, false);
        }
        private const string BoolSetting = "omit_byval";

        public static bool ArraySpecifierAfterType
        {
            set => DorbevoSettings.SetBool(BoolSetting2, value);
            get => DorbevoSettings.GetBool(BoolSetting2, false);
        }
        private const string BoolSetting2 = "array_specifier_after_type";

        public static bool ImplicitLineContinuations
        {
            set => DorbevoSettings.SetBool(BoolSetting3, value);
            get => DorbevoSettings.GetBool(BoolSetting3, true);
        }
        private const string BoolSetting3 = "implicit_line_continuations";

        public static bool InsertIncludeNextTags
        {
            set => DorbevoSettings.SetBool(BoolSetting4, value);
            get => DorbevoSettings.GetBool(BoolSetting4, true);
        }
        private const string BoolSetting4 = "include_next_tags";

        public static bool InsertVbBlankLinesForwardsAndBackwards
        {
            set => DorbevoSettings.SetBool(BoolSetting5, value);
            get => DorbevoSettings.GetBool(BoolSetting5, false);
        }
        private const string BoolSetting5 = "use_generous_line_spacing";

        /// <summary>
        /// Inserts one empty string when convertedLine is a lone opening brace and the lines on
        /// both sides of conversionLineIndex are non-blank. The ref index is advanced before
        /// inserting so the caller's loop steps past the new line. Example: lines a, {, b with both
        /// indexes at 1 become a, {, empty, b, with outerLoopLineIndex now 2.
        /// </summary>
        public static void InsertBlankLinesInVbStyle(string convertedLine, List<string> linesList, int conversionLineIndex, ref int outerLoopLineIndex)
        {
            // Each bound test precedes the neighbour read it protects and && short-circuits, so a
            // brace on the first or last line adds nothing instead of indexing out of range.
            // Neighbours are found by conversionLineIndex, while the insertion point comes from
            // outerLoopLineIndex.
            if (convertedLine.Trim() == "{" && conversionLineIndex < linesList.Count - 1 && linesList[conversionLineIndex + 1].Trim().Length > 0 && conversionLineIndex > 0 && linesList[conversionLineIndex - 1].Trim().Length > 0)
            {
                outerLoopLineIndex++;
                linesList.Insert(outerLoopLineIndex, "");
            }
        }

        public static bool UseAsNewSyntax
        {
            set => DorbevoSettings.SetBool(BoolSetting6, value);
            get => DorbevoSettings.GetBool(BoolSetting6, true);
        }
        private const string BoolSetting6 = "use_as_new";

        public static bool ConvertArrayCreationToImplicitArrayCreation
        {
            set => DorbevoSettings.SetBool(BoolSetting7, value);
            get => DorbevoSettings.GetBool(BoolSetting7, true);
        }
        private const string BoolSetting7 = "use_implicit_array_creation";

        public static bool OmitBracesForSimpleIfStatements
        {
            set => DorbevoSettings.SetBool(BoolSetting8, value);
            get => DorbevoSettings.GetBool(BoolSetting8, false);
        }
        private const string BoolSetting8 = "single_line_if_statements";

        public static bool OmitParenthesesOnDefaultConstructorCalls
        {
            set => DorbevoSettings.SetBool(BoolSetting9, value);
            get => DorbevoSettings.GetBool(BoolSetting9, false);
        }
        private const string BoolSetting9 = "omit_parentheses_on_default_constructor_calls";
    }
}
