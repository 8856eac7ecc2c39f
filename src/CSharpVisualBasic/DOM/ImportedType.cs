/*
 * Declares an imported-type record that extends BaseType with private usage, static, reference and
 * import flags, a converted name and a set of member names; the constructor assigns none of its
 * arguments, so these fields keep their defaults.
 */
using System.Collections.Generic;

namespace CSharpVisualBasic.DOM
{
    class ImportedType : BaseType
    {
        private bool isUsed;
        private string convertedName;
        private bool isStatic;
        private bool isReferenced;
        private bool isImported;
        private HashSet<string> memberNames = new HashSet<string>();


        public ImportedType(string nameSpace, string fullName, BaseTypeEnum type_, bool used, string converted, bool boolValue_placeholder_fix_removed)
        {
        }
    }
}
