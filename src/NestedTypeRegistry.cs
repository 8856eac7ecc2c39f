/// <summary>
/// Remembers nested type names and the type that encloses each one.
/// </summary>
internal class NestedTypeRegistry
{
    private System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.Dictionary<string, string> enclosingTypes = new System.Collections.Generic.Dictionary<string, string>(); // in cases of nested structs or classes. this allows for converting back to the correct variable context

    public void Add(string name)
    {
        if (!this.names.Contains(name))
            this.names.Add(name);

        // nested structs need a back reference
        string currentFragment = ConversionState.CurrentTypeName;
        // At top level there is no current type, so no enclosing type is stored.
        if (currentFragment.Length > 0)
        {
            // current fragment could already be the enclosing scope so we bypass in that case
            if (currentFragment == name)
                return;

            // parent fragment could be enclosing there could be more levels so we only go back one level
            if (TextMatch.EndsWithText(currentFragment, "." + name))
                currentFragment = currentFragment.Substring(0, currentFragment.LastIndexOf('.'));

            // The first enclosing type recorded wins; adding the same name again keeps the earlier
            // value.
            if (!this.enclosingTypes.ContainsKey(name))
                this.enclosingTypes.Add(name, currentFragment);
        }
    }

    public bool Contains(string name)
    {
        return this.names.Contains(name);
    }

    public string GetEnclosingType(string name)
    {
        // Returns an empty string for types that are not nested.
        if (this.enclosingTypes.ContainsKey(name))
            return this.enclosingTypes[name];
        else
            return "";
    }
}
