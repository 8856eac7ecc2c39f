/*
 * Plain holder for a name, a value and an integer position, each set by the constructor and
 * exposed as a public field.
 */
using _g1885.Copyright_LorriVik_g744;


namespace _g1885
{
    internal partial class _g1814
    {
        public string Copyright_LorriVik_g1815;
        public string _g1816;
        public int Copyright_LorriVik_g210;
        public _g1814(string name, string value, int position)
        {
            Copyright_LorriVik_g1815 = name;
            _g1816 = value;
            Copyright_LorriVik_g210 = position;
        }
    }
}
