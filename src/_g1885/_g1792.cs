/*
 * Describes one parameter of a method signature: its name, type name, two type suffixes, optional
 * and by-reference flags, default value and symbol. A type-information object is rebuilt from the
 * type name and suffixes whenever the type is set. It is left null when the symbol has its _g754
 * or _g755 flag set. Callers can get that cached object, a version adjusted for a context and key,
 * or a copy with a cloned symbol.
 */
using _g1885.Copyright_LorriVik_g744;


namespace _g1885
{
    internal partial class _g1792
    {
        public bool Copyright_LorriVik_g1795;
        public bool _g1797;
        public bool _g1436;
        public bool _g1439;
        public bool _g1798;
        private _g2137 typeInfo;
        public Copyright_LorriVik_g750 _g61;
        public string _g53 = "";
        public string _g1434 = "";
        public string _g1793 = "";
        public string _g1794 = "";
        public string _g1796 = "";
        public System.Collections.Generic.HashSet<Copyright_LorriVik_g1375> _g1799 = new System.Collections.Generic.HashSet<Copyright_LorriVik_g1375>();

        public _g1792(string name, string typeName, string firstSuffix, string secondSuffix, bool isOptional, string defaultValue, bool isByRef, Copyright_LorriVik_g750 symbol, bool extraFlag)
        {
            _g53 = name;
            _g1434 = typeName;
            _g1793 = firstSuffix;
            _g1794 = secondSuffix;
            Copyright_LorriVik_g1795 = isOptional;
            _g1796 = defaultValue;
            _g1797 = isByRef;
            _g61 = symbol;
            // Each of these flags is true exactly when its suffix string is non-empty. They are
            // set once here from the constructor's suffixes, and _g1802 leaves them as they were.
            _g1436 = firstSuffix.Length > 0;
            _g1439 = secondSuffix.Length > 0;
            _g1798 = extraFlag;
            InitializeTypeInfo();
        }

        private void InitializeTypeInfo()
        {
            if (_g61._g754 || _g61.Copyright_LorriVik_g755)
            {
                typeInfo = null;
                return;
            }
            typeInfo = new _g2137(_g1434, _g1793, _g1794);
        }

        public _g2137 Copyright_LorriVik_g1800()
        {
            return typeInfo;
        }

        public _g2137 _g1801(string context, string key)
        {
            string typeName = _g1434;
            string firstSuffix = _g1793;
            string secondSuffix = _g1794;
            // Works on local copies, so the stored type fields stay untouched. When _g756 reports
            // an adjustment, a new object is built from the adjusted values; otherwise the cached
            // object, possibly null, is returned.
            if (_g756.Copyright_LorriVik_g760(key, _g61, context, ref typeName, ref firstSuffix, ref secondSuffix))
            {
                return new _g2137(typeName, firstSuffix, secondSuffix);
            }
            return typeInfo;
        }

        public void _g1802(string typeName, string firstSuffix, string secondSuffix)
        {
            // Resets the symbol's _g525 value to -1 before replacing the type and rebuilding the
            // cached type information.
            _g61.Copyright_LorriVik_g525 = -1;
            _g1434 = typeName;
            _g1793 = firstSuffix;
            _g1794 = secondSuffix;
            InitializeTypeInfo();
        }

        public bool _g1803
        {
            get
            {
                // True when no type information was built, or when the built object reports
                // _g2139.
                if (_g61.Copyright_LorriVik_g755 || _g61._g754)
                {
                    return true;
                }
                if (typeInfo != null && typeInfo._g2139)
                {
                    return true;
                }
                return false;
            }
        }

        public _g1792 _g261
        {
            get
            {
                // MemberwiseClone is shallow, so the copy shares the _g1799 set and the cached
                // type information with this instance. Only the symbol is replaced, by the value
                // of its own _g261 property.
                _g1792 copy = (_g1792)MemberwiseClone();
                if (_g61 != null)
                {
                    copy._g61 = _g61._g261;
                }
                return copy;
            }
        }
    }
}
