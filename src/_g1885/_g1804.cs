/*
 * Holds one method signature and, at construction, renders its parameter list into two strings.
 * One is a comma-separated list of parameter names; the other is a declaration list giving each
 * parameter's Optional marker, passing-mode text, name, type and default. Both strings and the
 * list of default values are built once from the list passed in, so later changes to that list are
 * not reflected in them. Two flags, derived from the name and the return type, record whether the
 * method is the get_Item accessor and whether it returns a value.
 */
using _g1885.Copyright_LorriVik_g744;


namespace _g1885
{
    internal partial class _g1804
    {
        public string Copyright_LorriVik_g1805;

        private string declarationText = "";
        private string namesText = "";

        public int Copyright_LorriVik_g520;
        public System.Collections.Generic.List<_g1792> Copyright_LorriVik_g65;
        public System.Collections.Generic.List<string> _g1806;
        public string _g1807;
        public bool _g221;
        public bool _g1808;
        public bool _g1809;
        public bool Copyright_LorriVik_g1810;
        public bool _g58;
        public string _g1811;

        public _g1804(string name, System.Collections.Generic.List<_g1792> parameters, string returnType, bool isSubroutine, bool firstOption, bool secondOption, string tag)
        {
            Copyright_LorriVik_g1805 = name;
            Copyright_LorriVik_g65 = parameters;
            _g1807 = returnType;
            _g221 = isSubroutine;
            _g1808 = firstOption;
            _g1809 = secondOption;
            // True only for the exact name "get_Item".
            Copyright_LorriVik_g1810 = Copyright_LorriVik_g1805 == "get_Item";
            // A value is returned only by a non-subroutine whose return type is non-empty and not
            // "Void".
            _g58 = !_g221 && (returnType.Length > 0 && returnType != "Void");
            _g1811 = tag;
            // With a null list the count is 0, the default-value list stays null and both rendered
            // strings stay empty.
            if (Copyright_LorriVik_g65 == null)
            {
                Copyright_LorriVik_g520 = 0;
            }
            else
            {
                Copyright_LorriVik_g520 = Copyright_LorriVik_g65.Count;
                _g1806 = new System.Collections.Generic.List<string>();

                for (int index = 0; index < Copyright_LorriVik_g65.Count; index++)
                {
                    // Separators go before every parameter after the first, so parameters a and b
                    // give the names text "a, b".
                    if (index > 0)
                    {
                        namesText = namesText + ", ";
                        declarationText = declarationText + ", ";
                    }

                    namesText = namesText + Copyright_LorriVik_g65[index]._g53;

                    // Every parameter adds an entry, empty defaults included, so entry i always
                    // belongs to parameter i.
                    _g1806.Add(Copyright_LorriVik_g65[index]._g1796);

                    if (Copyright_LorriVik_g65[index].Copyright_LorriVik_g1795)
                    {
                        declarationText = declarationText + "Optional ";
                    }

                    // By-reference parameters get the _g1971 text and all others get _g1972.
                    if (Copyright_LorriVik_g65[index]._g1797)
                    {
                        declarationText = declarationText + Copyright_LorriVik_g1950._g1971;
                    }
                    else
                    {
                        declarationText = declarationText + Copyright_LorriVik_g1950._g1972;
                    }

                    // Only the type name goes through _g1378._g1416; the two suffixes are appended
                    // unchanged right after it.
                    var typeName = _g1378._g1416(Copyright_LorriVik_g65[index]._g1434);

                    declarationText = declarationText + " " + Copyright_LorriVik_g65[index]._g53 + " " + Copyright_LorriVik_g1950._g2102 + " " + typeName + Copyright_LorriVik_g65[index]._g1793 + Copyright_LorriVik_g65[index]._g1794;

                    // A default is written as " = value" only for an optional parameter whose
                    // default is non-empty.
                    if (Copyright_LorriVik_g65[index].Copyright_LorriVik_g1795 && Copyright_LorriVik_g65[index]._g1796.Length > 0)
                    {
                        declarationText = declarationText + " = " + Copyright_LorriVik_g65[index]._g1796;
                    }
                }
            }
        }

        public string _g1812
        {
            get { return declarationText; }
        }

        public string _g1813
        {
            get { return namesText; }
        }
    }
}
