/*
 * Holds the parsing state for one code file as it is converted line by line. Two stacks track
 * nesting: TypeDeclarations for enclosing types and CodeBlocks for open blocks, with the top of
 * each taken as the current one. Flags, depth counters and string fields record the surrounding
 * context for later lines. The current* and nearestType* properties read method data from the top
 * type declaration and fall back to a default when no type is open. DeepCopy produces a copy whose
 * stacks can change without touching the original.
 */
using System.Collections.Generic;
using Common;

namespace LorriVik
{
    /// <summary>
    /// Represents the block hierarchy within a code file.
    /// Assumes that the current code block is the one at the top/end of the stack.
    /// </summary>
    internal class BlockStack
    {
        public string namespaceStatementNamespaceValue = "";

        public Stack<TypeDeclaration> TypeDeclarations = new Stack<TypeDeclaration>();
        public Stack<CodeBlock> CodeBlocks = new Stack<CodeBlock>();
        public string currentCaseExpression = "";
        public string currentOptionCompareSetting = "";
        public string currentUsingBlockIdentifier = "";
        public string currentEventHandlerMethod = "";
        public string lastAddHandlerEvent = "";
        public string pendingStatementText = "";

        public bool inEnumBlock;
        public bool inStructBlock;
        public bool inStaticClass;
        public bool inPartialType;
        public bool inInitializeComponent;
        public bool inEventBlock;
        public bool inPropertyBlock;
        public int braceDepth;
        public int switchDepth;
        public int lambdaDepth;
        public bool hasYieldStatements;
        public TypeContext typeContext;

        /// <summary>
        /// Returns an independent snapshot, so a caller can try a change and keep or discard the
        /// copy.
        /// </summary>
        public BlockStack DeepCopy
        {
            get
            {
                // MemberwiseClone copies every field, but the two stack fields would still point
                // at the original stacks.
                BlockStack copy = (BlockStack)this.MemberwiseClone();
                // Each stack is rebuilt from per-element DeepCopy results, so pushing, popping or
                // editing entries on either copy leaves the other unchanged.
                copy.TypeDeclarations = StackHelper.DeepCopy<TypeDeclaration>(this.TypeDeclarations, declaration => declaration.DeepCopy);
                copy.CodeBlocks = StackHelper.DeepCopy<CodeBlock>(this.CodeBlocks, block => block.DeepCopy);
                return copy;
            }
        }

        /// <summary>
        /// Comes from the innermost type declaration; with no type open it gives an empty string
        /// instead of throwing on Peek.
        /// </summary>
        public string currentSelectValueVariableName
        {
            get
            {
                if (this.TypeDeclarations.Count > 0)
                {
                    return this.TypeDeclarations.Peek().currentSelectValueVariableName;
                }
                else
                {
                    return "";
                }
            }
        }

        public bool nearestTypeIsInterface
        {
            get
            {
                return this.TypeDeclarations.Count > 0 && this.TypeDeclarations.Peek().is_interface;
            }
        }

        public bool nearestTypeIsModule
        {
            get
            {
                return this.TypeDeclarations.Count > 0 && this.TypeDeclarations.Peek().isModule;
            }
        }

        public string currentMethodName
        {
            get
            {
                if (this.TypeDeclarations.Count > 0)
                {
                    return this.TypeDeclarations.Peek().methodName;
                }
                else
                {
                    return "";
                }
            }
        }

        public int currentMethodLineIndex
        {
            get
            {
                if (this.TypeDeclarations.Count > 0)
                {
                    return this.TypeDeclarations.Peek().methodLineIndex;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// With no type open this returns a new empty list each time, so lines added to that result
        /// are not stored anywhere.
        /// </summary>
        public List<string> currentMethodCodeLines
        {
            get
            {
                if (this.TypeDeclarations.Count > 0)
                {
                    return this.TypeDeclarations.Peek().methodCodeLines;
                }
                else
                {
                    return new List<string> { };
                }
            }
        }

        public bool currentMethodIsDeclare
        {
            get
            {
                return this.TypeDeclarations.Count > 0 && this.TypeDeclarations.Peek().methodIsDeclare;
            }
        }

        /// <summary>
        /// Does nothing when no type is open, because there is no declaration to mark.
        /// </summary>
        public void SetCurrentMethodIsDeclare()
        {
            if (this.TypeDeclarations.Count > 0)
            {
                this.TypeDeclarations.Peek().methodIsDeclare = true;
            }
        }
    }
}
