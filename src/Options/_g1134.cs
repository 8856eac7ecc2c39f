/*
 * Stores assembly-resolution choices: a bool switch, and an AssemblySource value read and written
 * through _g2984. The enum getter sends its key, a fallback string and a string-to-enum dictionary
 * to _g2984.ElvaLin_g2951. The setter passes the enum value to _g2984._g2957.
 */
using System.Collections.Generic;

namespace Options
{
    public static class AssemblyOptions
    {
        private const string BypassAssemblyResolutionDialogsKey = "bypass_assembly_resolution_dialogs";
        public static bool BypassAssemblyResolutionDialogs
        {
            get { return _g2984._g2947(BypassAssemblyResolutionDialogsKey, false); }
            set { _g2984._g2953(BypassAssemblyResolutionDialogsKey, value); }
        }

        private const string AssemblySourceKey = "assembly_source_for_snippet_and_folder_conversion";
        public static AssemblySource AssemblySourceForSnippetAndFolderConversion
        {
            // The "DotNetFramework" string passed here is also a key in AssemblySourceValues.
            // Changing one without the other would stop them matching.
            get { return _g2984.ElvaLin_g2951(AssemblySourceKey, "DotNetFramework", AssemblySourceValues); }
            set { _g2984._g2957(AssemblySourceKey, value); }
        }

        /// <summary>
        /// Maps exactly two strings to the two AssemblySource members. The names match the enum
        /// member names character for character.
        /// </summary>
        private static readonly Dictionary<string, AssemblySource> AssemblySourceValues = new Dictionary<string, AssemblySource>()
        { { "DotNetFramework", AssemblySource.DotNetFramework }, { "DotNetCore", AssemblySource.DotNetCore } };
    }
}

public enum AssemblySource { DotNetFramework, DotNetCore }
