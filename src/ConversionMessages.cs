using System.Collections.Generic;

internal static class ConversionMessages
{
    /// <summary>
    /// Dictionary.Add throws if either key is already present, so each dictionary can be filled
    /// only once.
    /// </summary>
    public static void AddMessages(Dictionary<Copyright_LorriVik_g855, ConversionMessage> messages)
    {
        messages.Add(Copyright_LorriVik_g855.InvalidSyntax, new ConversionMessage("The following line uses invalid syntax:", _g849.ToDo, false));
        messages.Add(Copyright_LorriVik_g855.ComparisonInvolvingNullableTypeInstances, new ConversionMessage("Comparisons involving nullable type instances require Option Strict Off:", _g849.Warning, false));
    }
}
