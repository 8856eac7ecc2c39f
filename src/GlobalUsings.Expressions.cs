// The main version's numbered names of the expression and generic-type helpers' own types, and the
// names that ExpressionHelper.cs and GenericTypeArguments.cs give existing types.
global using _g1306 = OperatorPrecedence;
// GetBlockType's result (g1305) holds the same block kinds as CodeBlockType, NoBlock and OtherBlock
// included.
global using Copyright_LorriVik_g1305 = CodeBlockType;
global using Copyright_LorriVik_g750 = GenericArgumentMatch;
// The parameter records that BuildTypeArguments pairs with the call arguments.
global using ParameterCandidate = _g1885._g1792;
// The kind of the original expression's data type (AddChkers' unused last parameter).
global using ElementKind = IntrinsicType;
