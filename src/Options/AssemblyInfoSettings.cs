using System.Collections.Generic;

namespace Options
{
    /// <summary>
    /// Holds the assembly-related conversion options. Every property reads and writes through
    /// DorbevoSettings under its own key, and falls back to the default shown when no value has
    /// been stored.
    /// </summary>
    internal static class AssemblyInfoSettings
    {
        public static bool ConvertVersionAttributesToFields
        {
            set => DorbevoSettings.SetBool(BoolSetting, value);
            get => DorbevoSettings.GetBool(BoolSetting, false);
        }
        private const string BoolSetting = "convert_assemblyinfo_attributes_to_fields";

        public static bool BypassAssemblyResolutionDialogs
        {
            set => DorbevoSettings.SetBool(TABoolSetting, value);
            get => DorbevoSettings.GetBool(TABoolSetting, false);
        }
        private const string TABoolSetting = "bypass_assembly_resolution_dialogs";

        /// <summary>
        /// The default is passed as the string "DotNetFramework" rather than as the enum value, so
        /// it has to match a key in enumDictionary exactly.
        /// </summary>
        public static AssemblySource AssemblySourceForSnippetAndFolderConversion
        {
            set => DorbevoSettings.SetEnum<AssemblySource>(enumSetting, value);
            get => DorbevoSettings.GetEnum<AssemblySource>(enumSetting, "DotNetFramework", enumDictionary);
        }
        private const string enumSetting = "assembly_source_for_snippet_and_folder_conversion";

        /// <summary>
        /// Maps stored strings back to AssemblySource. A new enum member needs an entry here as
        /// well, or it cannot be read back by name.
        /// </summary>
        private static readonly Dictionary<string, AssemblySource> enumDictionary = new Dictionary<string, AssemblySource>()
        {
            { "DotNetFramework", AssemblySource.DotNetFramework },
            { "DotNetCore", AssemblySource.DotNetCore }
        };
    }
}
