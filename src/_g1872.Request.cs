internal static partial class _g1872
{
    /// <summary>
    /// One conversion handed to the worker: the C# code, whether progress is suppressed, the file
    /// name ("" for a snippet), and the VB result, which stays null when the run is cancelled.
    /// </summary>
    internal class _g1877
    {
        public string _g1873;
        public bool _g1874;
        public string Copyright_LorriVik_g1875;
        public string _g1876;

        public _g1877(string code, bool suppressProgress, string fileName)
        {
            _g1873 = code;
            _g1874 = suppressProgress;
            Copyright_LorriVik_g1875 = fileName;
        }
    }
}
