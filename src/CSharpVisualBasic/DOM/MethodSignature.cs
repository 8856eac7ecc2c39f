/*
 * Records one method's name, return type, source span, comments and parameters. At construction it
 * also builds a VB-style parameter list string and a namespace-qualified name.
 */
using System.Collections.Generic;

using System.CodeDom;

namespace CSharpVisualBasic.DOM
{
    class MethodSignature : TypeBase
    {

        private string fullName;
        private int typeParamCount;

        public string MethodName;
        public string ReturnType;
        public bool HasReturnValue;
        public int StartIndex;
        public int EndIndex;
        public List<string> Comments;
        public List<IParameter> Parameters;

        public int TypeParamCount
        {
            get { return typeParamCount; }
        }

        private string _signature = "";


        public MethodSignature(string methodName, int paramCount, string returnType, int startIndex, int endIndex,
            List<string> typeComments, List<IParameter> parameters)
        {
            MethodName = methodName;
            // The full name uses whatever ConverterState.CurrentNamespace holds at construction
            // time, so the current namespace must already be set; with an empty namespace Foo
            // stays Foo, while inside N.M it becomes N.M.Foo.
            string theNamespace = CSharpVisualBasic.ConverterState.CurrentNamespace;

            if (theNamespace.Length > 0)
                fullName = theNamespace + "." + methodName;
            else
                fullName = methodName;
            // TypeParamCount comes from the paramCount argument, not from Parameters.Count.
            typeParamCount = paramCount;
            ReturnType = returnType;
            // Only the exact text void counts as having no return value.
            HasReturnValue = returnType != "void";
            StartIndex = startIndex;
            EndIndex = endIndex;
            Comments = typeComments;
            Parameters = parameters;

            // With null Parameters the signature stays empty. Otherwise each parameter becomes
            // ByRef or ByVal, then its name, As and the VB type from TypeMapper.ToVBType, followed
            // directly by its TypeSuffix and DefaultValue, with comma-space between parameters.
            // For example, a ref parameter x followed by a parameter s gives ByRef x As T, ByVal s
            // As U.
            if (Parameters != null)
                for (int a = 0; a < Parameters.Count; a++)
                {
                    if (a > 0) _signature += ", ";
                    if (Parameters[a].IsByRef)
                        _signature += CSharpVisualBasic.Keywords.VBByRef;
                    else
                        _signature += CSharpVisualBasic.Keywords.VBByVal;

                    string paramType = CSharpVisualBasic.DOM.TypeMapper.ToVBType(Parameters[a].TypeName);

                    _signature += " " + Parameters[a].Name + " " + CSharpVisualBasic.Keywords.VBAs + " " + paramType
                        + Parameters[a].TypeSuffix + Parameters[a].DefaultValue;
                }
        }


        public string Signature
        {
            get { return _signature; }
        }

        public string FullName
        {
            get { return fullName; }
        }
    }
}
