using System.Reflection;

internal static partial class ParameterModifiers
{
    /// <summary>Whether the parameter is passed out, or by reference.</summary>
    public static void GetDirection(ParameterInfo parameter, out bool isOut, out bool isRef)
    {
        CSharp_Support.GetParameterPassingMode(parameter, out isRef, out isOut);
    }
}
