/*
 * Gives the keyword class a second, global name and a set of get-only static properties on it.
 * Each property reads one of the class's CS, VB or Keyword fields on every call and returns it
 * unchanged. Nothing is stored or computed here, so a numbered name always yields the same text as
 * reading its field directly. Several fields can be reached under more than one name, both here
 * and in the class's other parts. The alias lets any file in the project use that name in place of
 * CSharpVisualBasic.Keywords without a using of its own.
 */
global using Copyright_LorriVik_g1950 = CSharpVisualBasic.Keywords;
namespace CSharpVisualBasic
{
    /// <summary>
    /// The main version's numbered names (g1950) for the keywords; each forwards to the keyword that its
    /// number stands for (declaration order).
    /// </summary>
    static partial class Keywords
    {
        /// <summary>
        /// The names run in ascending number and mix C# fields (CS prefix) freely with VB fields
        /// (VB prefix), so the prefix of the target field, not the position in the list, tells
        /// which language's word a name yields.
        /// </summary>
        public static string _g1962 { get { return CSAbstract; } }
        public static string _g1963 { get { return VBAddressOf; } }
        public static string _g1964 { get { return VBAddHandler; } }
        public static string Copyright_LorriVik_g1965 { get { return CSAdd; } }
        /// <summary>
        /// This reads the same field as Keywords.And, so both names always give one string.
        /// </summary>
        public static string _g1966 { get { return VBAnd; } }
        public static string _g1967 { get { return VBAndAlso; } }
        /// <summary>
        /// This is the C# field; _g2102 further down reads VBAs, a separate field.
        /// </summary>
        public static string _g1968 { get { return CSAs; } }
        public static string Copyright_LorriVik_g1970 { get { return CSBreak; } }
        public static string _g1971 { get { return VBByRef; } }
        public static string _g1972 { get { return VBByVal; } }
        public static string _g1973 { get { return VBCaseElse; } }
        public static string _g1974 { get { return CSCase; } }
        public static string Copyright_LorriVik_g1975 { get { return CSCatch; } }
        public static string _g1978 { get { return CSContinue; } }
        public static string _g1979 { get { return VBContinueDo; } }
        public static string Copyright_LorriVik_g1980 { get { return VBContinueFor; } }
        public static string _g1981 { get { return VBCType; } }
        public static string _g1982 { get { return VBCustom; } }
        public static string _g1983 { get { return CSDefault; } }
        public static string Copyright_LorriVik_g1985 { get { return VBDim; } }
        /// <summary>
        /// CSDo here and VBDo, behind the name ending in g2105, are distinct fields; choosing the
        /// wrong name yields the other language's field.
        /// </summary>
        public static string _g1986 { get { return CSDo; } }
        public static string _g1988 { get { return CSEach; } }
        public static string _g1989 { get { return CSElse; } }
        public static string Copyright_LorriVik_g1990 { get { return CSElseIf; } }
        public static string _g1992 { get { return VBEndClass; } }
        public static string _g1994 { get { return VBEndEvent; } }
        public static string _g1997 { get { return VBEndIf; } }
        public static string Copyright_LorriVik_g2005 { get { return VBEndStructure; } }
        public static string _g2006 { get { return VBEndSub; } }
        public static string _g2011 { get { return CSEvent; } }
        public static string _g2012 { get { return VBExitDo; } }
        public static string _g2013 { get { return VBExitFor; } }
        public static string _g2014 { get { return VBExitSelect; } }
        public static string _g2017 { get { return CSExtern; } }
        public static string _g2018 { get { return CSFalse; } }
        public static string _g2019 { get { return CSFinally; } }
        public static string Copyright_LorriVik_g2020 { get { return CSFixed; } }
        public static string _g2021 { get { return CSFor; } }
        public static string _g2022 { get { return VBFriend; } }
        public static string _g2023 { get { return CSFrom; } }
        public static string _g2024 { get { return VBFunction; } }
        public static string Copyright_LorriVik_g2025 { get { return CSGet; } }
        /// <summary>
        /// This reads the same field as Keywords.If; the VB counterpart, VBIf, is behind the name
        /// ending in g2110.
        /// </summary>
        public static string _g2028 { get { return CSIf; } }
        public static string _g2029 { get { return VBImplements; } }
        public static string _g2031 { get { return VBImports; } }
        public static string _g2036 { get { return CSIs; } }
        public static string _g2037 { get { return VBIsNot; } }
        public static string _g2038 { get { return VBItem; } }
        public static string _g2039 { get { return CSLock; } }
        /// <summary>
        /// This reads the same field as Keywords.Me.
        /// </summary>
        public static string _g2042 { get { return VBMe; } }
        public static string Copyright_LorriVik_g2045 { get { return VBMyBase; } }
        public static string _g2049 { get { return VBNext; } }
        public static string Copyright_LorriVik_g2050 { get { return VBNot; } }
        /// <summary>
        /// This reads VBNothing, while _g2131 reads KeywordNothing, a different field, so the two
        /// names match only if the two fields do.
        /// </summary>
        public static string _g2051 { get { return VBNothing; } }
        public static string Copyright_LorriVik_g2055 { get { return CSObject; } }
        public static string _g2056 { get { return VBOf; } }
        public static string _g2058 { get { return VBOr; } }
        public static string _g2059 { get { return VBOrElse; } }
        public static string Copyright_LorriVik_g2060 { get { return CSOut; } }
        public static string _g2063 { get { return CSOverride; } }
        /// <summary>
        /// This reads the same field as Keywords.Partial, and _g2068 below reads the same field as
        /// Keywords.Private.
        /// </summary>
        public static string _g2067 { get { return CSPartial; } }
        public static string _g2068 { get { return CSPrivate; } }
        public static string _g2072 { get { return VBRaiseEvent; } }
        public static string _g2074 { get { return CSRef; } }
        public static string Copyright_LorriVik_g2075 { get { return VBRemoveHandler; } }
        public static string _g2076 { get { return CSRemove; } }
        public static string _g2077 { get { return CSReturn; } }
        public static string _g2078 { get { return CSSealed; } }
        public static string _g2079 { get { return VBSelectCase; } }
        public static string _g2081 { get { return CSSet; } }
        public static string _g2082 { get { return VBShadows; } }
        public static string _g2083 { get { return VBShared; } }
        /// <summary>
        /// This reads the same field as Keywords.Static.
        /// </summary>
        public static string Copyright_LorriVik_g2085 { get { return CSStatic; } }
        public static string _g2088 { get { return VBStructure; } }
        public static string _g2089 { get { return VBSub; } }
        public static string Copyright_LorriVik_g2090 { get { return CSSwitch; } }
        public static string _g2092 { get { return VBThen; } }
        /// <summary>
        /// This reads the same field as Keywords.Throw.
        /// </summary>
        public static string _g2094 { get { return CSThrow; } }
        public static string _g2096 { get { return CSTrue; } }
        public static string _g2097 { get { return CSTry; } }
        public static string _g2098 { get { return VBTypeOf; } }
        public static string _g2099 { get { return CSUsing; } }
        public static string Copyright_LorriVik_g2100 { get { return CSValue; } }
        public static string _g2101 { get { return CSVar; } }
        public static string _g2102 { get { return VBAs; } }
        public static string _g2103 { get { return VBClass; } }
        public static string _g2104 { get { return VBConst; } }
        public static string Copyright_LorriVik_g2105 { get { return VBDo; } }
        public static string _g2106 { get { return VBElse; } }
        public static string _g2107 { get { return VBElseIf; } }
        public static string _g2108 { get { return VBFalse; } }
        public static string Copyright_LorriVik_g2110 { get { return VBIf; } }
        /// <summary>
        /// "New" is held in three separate fields: this name reads VBNew, Keywords.New reads CSNew,
        /// and _g2132 reads KeywordNew.
        /// </summary>
        public static string _g2111 { get { return VBNew; } }
        public static string _g2113 { get { return VBPrivate; } }
        public static string _g2114 { get { return VBProtected; } }
        public static string Copyright_LorriVik_g2115 { get { return VBPublic; } }
        public static string _g2116 { get { return VBReadOnly; } }
        public static string _g2117 { get { return VBReturn; } }
        public static string _g2118 { get { return VBTrue; } }
        public static string Copyright_LorriVik_g2120 { get { return CSVirtual; } }
        public static string _g2122 { get { return CSWhere; } }
        public static string _g2127 { get { return VBXor; } }
        /// <summary>
        /// This reads the same field as Keywords.Yield.
        /// </summary>
        public static string _g2128 { get { return CSYield; } }
        /// <summary>
        /// The last three names read Keyword-prefixed fields rather than the CS or VB ones used
        /// above.
        /// </summary>
        public static string Copyright_LorriVik_g2130 { get { return KeywordMyBaseObject; } }
        public static string _g2131 { get { return KeywordNothing; } }
        public static string _g2132 { get { return KeywordNew; } }
    }
}
