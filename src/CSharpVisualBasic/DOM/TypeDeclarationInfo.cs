/*
 * Captures everything the converter needs about one type or member declaration. The constructor
 * copies most of its arguments and snapshots namespace and context values from ConverterState. It
 * registers imported namespaces on the first pass, parses generic type parameters and constraints
 * into a TypeParameterInfo, and builds a ModifierInfo from the resulting flags. Clone gives a copy
 * whose parameter list, comment list and modifiers are separate from the original's, while the
 * other reference fields stay shared.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.CodeDom;

namespace CSharpVisualBasic.DOM
{
    class TypeDeclarationInfo
    {
        public string Name;
        public string Namespace;
        public string RootNamespace;
        public string FullNamespace;
        public bool ContextFlag;
        public bool HasScope;
        public bool IsSpecialType;
        public bool HasReturnValue;
        public bool IsStatic;
        public bool IsOverride;
        public bool IsSealed;
        public bool IsDelegate;
        public bool IsExtension;
        public bool IsImported;
        public bool IsConstructor;
        public bool IsHandled;
        public bool IsNestedClass;
        public bool IsFunction;
        public GenericConstraints GenericConstraints;
        public string TypeParamConstraints;
        public bool HasTypeConstraints;
        public bool HasInterface;
        public string InterfaceName;
        public string InterfaceMember;
        public int BaseClassCount;
        public int InterfaceCount;
        public List<IParameter> Parameters;
        public List<string> Comments;
        public bool IsProcessed;
        public ModifierInfo Modifiers;
        public TypeParameterInfo TypeParameters;
        public string ConvertedCode = "";
        public string DelegateReturnType = "";
        public string TypeSyntax = "";

        public TypeDeclarationInfo(
          string typeName, string nameSpace, bool hasScope, bool isSpecialType, string typeParams, string constraintClauses,
          string constraintList, bool returnsValue, bool typeIsStatic, bool hasTypeConstraints, bool typeIsAbstractOVERRIDE, bool typeIsSealed, bool typeIsDelegate,
          bool typeIsExtension, bool isImported, bool hasInterface, string interfaceName, string interfaceMember,
          int baseClassesCount, int interfaceCount, List<string> typeComments, List<IParameter> typeParams2, bool modifierFlag,
          bool typeParamFlag, bool typeIsNestedClass,
          bool typeIsFunc, string delegateReturnType, string typeSyntax, CsTypeParameterListSyntax csTypeParameters, bool isDynamic, string typeParamConstraints, GenericConstraints genericConstraints)
        {
            Name = typeName;
            Namespace = nameSpace;

            // A declaration named New, the VB constructor keyword, is flagged as a constructor;
            // the comparison is case-sensitive.
            IsConstructor = typeName == Keywords.VBNew;

            // Dynamic declarations keep the passed namespace as FullNamespace with no root.
            // Otherwise a non-empty namespace makes both root and full namespace come from
            // ConverterState, which ignores the passed value beyond its length. An empty namespace
            // leaves both empty.
            if (isDynamic)
            {
                RootNamespace = "";
                FullNamespace = nameSpace;
            }
            else if (Namespace.Length > 0)
            {
                RootNamespace = CSharpVisualBasic.ConverterState.RootNamespace;
                FullNamespace = CSharpVisualBasic.ConverterState.CurrentNamespace;
            }
            else
            {
                RootNamespace = "";
                FullNamespace = "";
            }

            // ContextFlag is copied at construction, so later changes in ConverterState do not
            // affect this instance.
            ContextFlag = CSharpVisualBasic.ConverterState.ContextFlag;

            HasScope = hasScope;

            IsSpecialType = isSpecialType;
            HasReturnValue = returnsValue;

            IsStatic = typeIsStatic;
            IsOverride = typeIsAbstractOVERRIDE;


            IsSealed = typeIsSealed;

            IsDelegate = typeIsDelegate;
            IsExtension = typeIsExtension;
            IsImported = isImported;
            IsNestedClass = typeIsNestedClass;

            IsFunction = typeIsFunc;
            HasInterface = hasInterface;
            InterfaceName = interfaceName;
            InterfaceMember = interfaceMember;



            GenericConstraints = genericConstraints;
            TypeParamConstraints = typeParamConstraints;
            HasTypeConstraints = hasTypeConstraints;

            BaseClassCount = baseClassesCount;
            InterfaceCount = interfaceCount;
            Comments = typeComments;
            Parameters = typeParams2;

            DelegateReturnType = delegateReturnType;
            TypeSyntax = typeSyntax;

            // Imported declarations register their full namespace only during pass 0, so building
            // the same declaration on later passes does not register it again.
            if (IsImported && CSharpVisualBasic.ConverterState.PassNumber == 0)
            {
                DOM.ImportRegistry.Register(FullNamespace, true);
            }


            // Type parameters exist only when the raw typeParams text is non-empty, and that text
            // must not be null. The parameter list, the constraint clauses and the constraint list
            // each go through their own converter before being combined.
            if (typeParams.Length > 0)
            {
                string parsedParams = DOM.TypeParameterParser.Parse(typeParams);
                string csharpTypeConstraints = DOM.ConstraintConverter.Convert(constraintClauses);

                string convertedConstraints = DOM.ConstraintParser.Parse(constraintList);
                TypeParameters = new TypeParameterInfo(parsedParams, csharpTypeConstraints, convertedConstraints, csTypeParameters, typeParamFlag);

            }
            else
                TypeParameters = null;

            // The third ModifierInfo argument is true exactly when there is at least one base
            // class; the count itself is passed as well.
            Modifiers = new ModifierInfo(HasReturnValue, IsStatic, IsOverride, (BaseClassCount > 0), BaseClassCount, InterfaceCount, modifierFlag, IsImported);
        }

        public TypeDeclarationInfo Clone
        {
            get
            {
                // MemberwiseClone copies all fields shallowly. The lines below then replace
                // Parameters (cloning each element through its Clone property), Comments and, when
                // present, Modifiers; TypeParameters and GenericConstraints stay shared.
                TypeDeclarationInfo type = (TypeDeclarationInfo)MemberwiseClone();

                type.Parameters = ListHelper.Clone<IParameter>(Parameters, c => c.Clone);

                type.Comments = ListHelper.Clone<string>(Comments, null);

                if (Modifiers != null)
                    type.Modifiers = Modifiers.Clone;
                return type;
            }
        }
    }
}
