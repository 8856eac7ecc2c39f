/*
 * Describes a type by its short name, full name, line number and member list, and collects two
 * kinds of entries for it. One is a set of strings added through _g1821; the other is a map of
 * method signatures keyed by _g346._g397. Both collections ignore repeats, so the first entry for
 * a given string or key is the one kept.
 */
using _g1885.Copyright_LorriVik_g744;


namespace _g1885
{
    internal partial class _g1817 : _g1547
    {
        public string _g53;
        private string fullName;
        private int lineNumber;
        public System.Collections.Generic.List<_g1814> _g1818;
        public System.Collections.Generic.HashSet<string> _g1819 = new System.Collections.Generic.HashSet<string>();
        public System.Collections.Generic.Dictionary<string, _g1804> Copyright_LorriVik_g1820 = new System.Collections.Generic.Dictionary<string, _g1804>();


        public _g1817(string name, string fullTypeName, System.Collections.Generic.List<_g1814> members, int line) : base()
        {
            _g53 = name;
            fullName = fullTypeName;
            _g1818 = members;
            lineNumber = line;
        }

        public void _g1821(string strVB)
        {
            if (!_g1819.Contains(strVB))
            {
                _g1819.Add(strVB);
            }
        }

        /// <summary>
        /// parameterCount and parameterTypes are used only to build the key; the stored signature
        /// takes its count and rendered text from parameters instead.
        /// </summary>
        public void _g1822(string name, int parameterCount, System.Collections.Generic.List<string> parameterTypes, string returnType, System.Collections.Generic.List<_g1792> parameters, bool isSubroutine, bool firstOption, bool secondOption, string tag)
        {
            string key;
            key = _g346._g397(name, parameterCount, parameterTypes, returnType);

            // A later call that produces the same key is ignored, even if its parameters or flags
            // differ.
            if (!(Copyright_LorriVik_g1820.ContainsKey(key)))
            {
                Copyright_LorriVik_g1820.Add(key, new _g1804(name, parameters, returnType, isSubroutine, firstOption, secondOption, tag));
            }
        }

        public int Copyright_LorriVik_g215
        {
            get { return lineNumber; }
        }

        public string _g216
        {
            get { return fullName; }
        }
    }
}
