/*
 * Declares an attribute for classes only and applies it to Report; the named argument overwrites
 * Name, so Report's Author name is "Ann Lee".
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class AuthorAttribute : Attribute
{
    public string Name;

    public AuthorAttribute(string name)
    {
        Name = name;
    }
}

[Serializable]
[Author("Ann", Name = "Ann Lee")]
public class Report
{
    [NonSerialized]
    private int cachedTotal;
}
