namespace _g1885
{
    /// <summary>
    /// The parameter record under the names GenericTypeArguments.BuildTypeArguments reads
    /// (ParameterCandidate).
    /// </summary>
    internal partial class _g1792
    {
        /// <summary>Where the parameter's type refers to a generic parameter.</summary>
        public GenericArgumentMatch GenericMatch { get { return _g61; } }
        /// <summary>The type arguments written on the parameter's own type.</summary>
        public string ExplicitTypeArguments { get { return _g1793; } }
    }
}
