/// <summary>
/// Describes one member gathered for conversion and builds, on demand, the MemberExpression that
/// stands in for it. The constructor stores every input, derives line statistics from the converted
/// lines, creates a MethodBodyInfo for methods and properties, and decides whether a replacement is
/// needed. The Replacement property converts the stored access and containing-type expressions on
/// first read and caches the result for later reads. IsUsed starts false and only MarkUsed sets it.
/// </summary>
class MemberReplacement
{
    private MemberExpression _replacement;
    private readonly string _paramNames, _accessExpression, _containingTypeExpression;    
    private readonly bool _paramTypesAreInterfaceTypes;
    private bool _replacementBuilt;

    public readonly string Name;   
    public readonly bool IsSetter;
    public readonly string Access;
    public readonly bool IsConvertingTest;
    public readonly int OriginalParamCount;
    public readonly bool CommentsInMethod;
    public readonly bool IsGetter, NeedsReplacement;  
    public readonly ModifierInfo Modifiers;
    public readonly MethodBodyInfo BodyInfo;
    public readonly int LineCount, IndentCount;  
    public readonly System.Collections.Generic.List<ConvertedLine> Lines;
    public readonly bool LastLineEndsStatement;
    public readonly bool OnlyWritesFalse;
    public readonly bool OnlyWritesZero;
    public readonly bool UseBackingField;
    public readonly System.Collections.Generic.List<string> TypeParamNames;
    public MemberCategory Category { get; private set; }
    public bool IsUsed { get; private set; }    

    public MemberReplacement(MemberCategory mbd, string name, string paramNames, bool memberGetter, bool memberSetter, string access, int originalParamCount, bool onlyWritesFalse, bool onlyWritesZero, string accessExpression, string containingTypeExpression,
                  System.Collections.Generic.List<ConvertedLine> lines, int indentCount, ModifierInfo modifierInfo, bool commentsInMethod, bool paramTypesAreInterfaceTypes, System.Collections.Generic.List<string> typeParamNames, bool useBackingField, bool convertingTest)
    {
          Name = name;
          Category = mbd;
          IsGetter = memberGetter;
          IsSetter = memberSetter;
          Access = access;
          OriginalParamCount = originalParamCount;
          IsConvertingTest = convertingTest;
          Lines = lines;
        // When lines is null, LineCount, IndentCount and LastLineEndsStatement keep their defaults
        // of 0 and false, and indentCount is ignored.
        if (Lines != null)
        {
            LineCount = lines.Count;
            IndentCount = indentCount;                     
            // The LineCount > 0 check keeps an empty list from being indexed at -1; with three
            // lines this reads Lines[2].
            LastLineEndsStatement = (LineCount > 0 && Lines[LineCount - 1].EndsStatement);
        }
          OnlyWritesFalse = onlyWritesFalse;
          OnlyWritesZero = onlyWritesZero;
          Modifiers = modifierInfo;
        // Only Methods and Properties get a MethodBodyInfo, so any other category leaves BodyInfo
        // null. Properties get a fixed body with zero lines whatever lines were passed.
        if (mbd == MemberCategory.Methods)
            BodyInfo = new MethodBodyInfo(commentsInMethod, false, false, LineCount > 0, LineCount, IndentCount, LastLineEndsStatement, memberSetter);
        else if (mbd == MemberCategory.Properties)
            BodyInfo = new MethodBodyInfo(false, false, true, false, 0, 0, false, memberSetter);
          CommentsInMethod = commentsInMethod;
          UseBackingField = useBackingField;
          TypeParamNames = typeParamNames;
          _paramNames = paramNames;
          _paramTypesAreInterfaceTypes = paramTypesAreInterfaceTypes;
          _accessExpression = accessExpression;
          _containingTypeExpression = containingTypeExpression;
            // Fields and properties always qualify, methods only when commentsInMethod is true; an
            // empty paramNames then turns it off, and Replacement stays null.
            NeedsReplacement = commentsInMethod || mbd == MemberCategory.Fields || mbd == MemberCategory.Properties;
        if (NeedsReplacement && _paramNames.Length == 0)
            NeedsReplacement = false;
    }

    public void MarkUsed()
    {
        IsUsed = true;        
    }
    
    /// <summary>
    /// Read from Modifiers, so it can differ from the OriginalParamCount given to the constructor.
    /// </summary>
    public int ParameterCount {
        get {
            return Modifiers.ParameterCount;
        }
    }
    
    public MemberExpression Replacement {
        get {
            // The flag is set even when nothing is built, so the conversion helpers run at most
            // once per instance and later reads return the cached value, which is null when no
            // replacement is needed.
            if (NeedsReplacement && !_replacementBuilt)
            {
                if (_paramNames.Length > 0)
                {
                    string containingTypeName = TypeNameHelper.GetTypeName(_containingTypeExpression);                                              
                    string convertedAccess = ExpressionHelper.Convert(_accessExpression);                    

                    _replacement = new MemberExpression(_paramNames, convertedAccess, containingTypeName, Modifiers, _paramTypesAreInterfaceTypes);                                                  
                }

                _replacementBuilt = true;
            }
            
            return _replacement;
        }
    }
}
