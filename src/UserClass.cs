/*
 * Extends the base class with module, collection-initializer, constructor and overload state, plus
 * a set of user generic type parameters. The setters only ever turn flags on or replace values;
 * nothing clears them.
 */
using System.Collections.Generic;

class UserClass : _g2488
{
    public bool IsModule { get; private set; }
    public string CollectionInitializer { get; private set; }
    public bool IsConstructorInvokable { get; private set; }

    /// <summary>
    /// Kept separate from the typeParameters list passed to the base constructor.
    /// </summary>
    private readonly HashSet<string> _userGenericTypeParameters = new HashSet<string>();
    private bool _hasOverloads;
    public readonly bool TracksOverloads;

    public UserClass(string name, string fullName, _g363 kind, bool isModule, string collectionInitializer, bool tracksOverloads, List<string> typeParameters)
        : base(name, fullName, kind, typeParameters)
    {
        this.IsModule = isModule;
        this.CollectionInitializer = collectionInitializer;
        this.TracksOverloads = tracksOverloads;
    }

    public void AddUserGenericTypeParameter(string typeParameter)
    {
        if (!this._userGenericTypeParameters.Contains(typeParameter))
            this._userGenericTypeParameters.Add(typeParameter);
    }

    public void SetConstructorInvokable()
    {
        this.IsConstructorInvokable = true;
    }

    public void SetHasOverloads()
    {
        this._hasOverloads = true;
    }

    public void SetIsModule()
    {
        this.IsModule = true;
    }

    public void SetCollectionInitializer(string collectionInitializer)
    {
        this.CollectionInitializer = collectionInitializer;
    }

    /// <summary>
    /// True only when tracking was enabled at construction and SetHasOverloads has been called;
    /// either alone gives false.
    /// </summary>
    public bool HasTrackedOverloads => this.TracksOverloads && this._hasOverloads;

    /// <summary>
    /// Uses the set's default string comparison, so matching is exact and case-sensitive.
    /// </summary>
    public bool IsGenericType(string typeParameter)
    {
        return this._userGenericTypeParameters.Contains(typeParameter);
    }
}
