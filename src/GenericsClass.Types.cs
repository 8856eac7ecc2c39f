/// <summary>
/// ObjectInfo.cs's name for GenericTypeArguments.
/// </summary>
internal static partial class GenericsClass
{
    /// <summary>"&lt;int&gt;" or "(Of Integer)" without the brackets and "Of".</summary>
    public static string RemoveGenericBrackets(string typeArguments) { return GenericTypeArguments.GetTypeArgumentsText(typeArguments); }
}
