/*
 * Holds what the converter records about one delegate declaration: its names, namespace, interface
 * and scope flags, access modifiers, attributes and, once produced, its converted output.
 */
using System.Collections.Generic;

namespace CSharpVisualBasic.DOM
{
    class DelegateDeclaration
    {
        public DelegateDeclaration(string name, string __delegateName2, bool returnsValue, string fullNamespace, bool isImported, string interfaceName, bool hasScope, bool isSpecialType, ModifierInfo accessInfo)
        {
            Name = name;
            DelegateName = __delegateName2;
            ReturnsValue = returnsValue;
            FullNamespace = fullNamespace;
            IsImported = isImported;

            InterfaceName = interfaceName;
            // HasInterface is derived once, here, from the interface name being non-empty;
            // interfaceName must not be null, and later changes to InterfaceName do not update it.
            HasInterface = InterfaceName.Length > 0;
            HasScope = hasScope;
            IsSpecialType = isSpecialType;

            AccessInfo = accessInfo;
        }

        public string Name = "", DelegateName = "", FullNamespace = "", ConvertedCode = "";

        public bool ReturnsValue, IsImported, HasInterface;
        public string InterfaceName = "";
        public bool HasScope, IsSpecialType, IsProcessed;

        public List<string> Attributes;
        public ModifierInfo AccessInfo;

        public DelegateDeclaration Clone
        {
            get
            {
                // MemberwiseClone copies every field shallowly, so AccessInfo stays shared with
                // the original; only Attributes is replaced, with the list that ListHelper.Clone
                // returns.
                DelegateDeclaration type = (DelegateDeclaration)MemberwiseClone();
                type.Attributes = ListHelper.Clone<string>(Attributes, null);
                return type;
            }
        }
    }
}
