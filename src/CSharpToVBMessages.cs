/*
 * Fills a caller-supplied dictionary with one ConversionMessage per MessageType, pairing each key
 * with its text and a MessageSeverity of Task, Note or Warning. Three helper classes add their
 * entries first, and then the remaining entries are added here in a fixed order. Dictionary.Add
 * throws ArgumentException on a key already present, so every key added here must be absent from
 * what the helpers add and from anything the dictionary held before the call. Several texts embed
 * App.ProductName, and each interpolated string is evaluated when its entry is built.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps no state of its own, so all results live in the dictionary passed to its single method.
/// </summary>
internal static class CSharpToVBMessages {
    /// <summary>
    /// A second call on the same dictionary throws ArgumentException at the first repeated key, if
    /// not earlier inside a helper. Entries added before that point stay in the dictionary.
    /// </summary>
    public static void AddAllMessages(System.Collections.Generic.Dictionary<MessageType, ConversionMessage> messages) {
        // The helper calls run before the Add calls below, so a key shared with a helper makes the
        // Add here throw rather than overwrite the helper's entry.
        GeneralMessages.AddGeneralMessages(messages);
        VBLanguageMessages.AddMessages(messages);
        CSharpSourceMessages.AddMessages(messages);
        
        // Because the text is interpolated, it names the running product. For example, this one
        // reads "... is not converted by " followed by App.ProductName and a colon.
        messages.Add(MessageType.CasePatternVariable, new ConversionMessage($"The following 'case' pattern variable is not converted by {App.ProductName}:", MessageSeverity.Task, true));
        messages.Add(MessageType.CaseWhenKeyword, new ConversionMessage($"The 'when' keyword in 'case' statements is not converted by {App.ProductName}:", MessageSeverity.Task, true));
        messages.Add(MessageType.DelegateOptionalParameter, new ConversionMessage("VB does not allow delegate parameter default values:", MessageSeverity.Task, true));
        messages.Add(MessageType.LambdaDefaultParameterValue, new ConversionMessage("VB does not allow lambda parameter default values:", MessageSeverity.Task, true));
        // Unlike the entries above, this one and the interface entries below pass false as the
        // third ConversionMessage argument. The flag is set per entry, so changing one entry
        // leaves the others unaffected.
        messages.Add(MessageType.ResourceManagerConstructor, new ConversionMessage("The ResourceManager constructor call's first argument may need adjustment:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToInterfaceFields, new ConversionMessage("There is no equivalent in VB to C# interface fields:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToInterfaceDefaultMethods, new ConversionMessage("There is no equivalent in VB to C# default interface methods:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToInterfaceStaticMethods, new ConversionMessage("There is no equivalent in VB to C# static interface methods:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToInterfacePrivateMethods, new ConversionMessage("There is no equivalent in VB to C# private interface methods:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToAwaitForEach, new ConversionMessage("There is no equivalent to 'await foreach' in VB:", MessageSeverity.Task, true));
        // One of the Note entries here. Per its text, it reports a conversion that was made but
        // could not be confirmed, rather than a construct left unconverted as with the Task
        // entries around it.
        messages.Add(MessageType.PossibleButUnconfirmedEventWireup, new ConversionMessage($"The following is a possible conversion of the following statement, but {App.ProductName} cannot confirm that the left side is an event or that the right side is a method:", MessageSeverity.Note, true));
        // This is a Warning rather than a Task because, per its text, 'in' parameters still
        // convert, in the same way as by-value parameters.
        messages.Add(MessageType.InParameter, new ConversionMessage("VB has no equivalent to C# 'in' parameters, so they will convert the same as by value parameters:", MessageSeverity.Warning, true));
        messages.Add(MessageType.UnderscoreDiscard, new ConversionMessage($"Underscore 'discards' are not converted by {App.ProductName}:", MessageSeverity.Task, true));
        messages.Add(MessageType.SwitchExpressionNotConverted, new ConversionMessage($"The following 'switch expression' was not converted by {App.ProductName}:", MessageSeverity.Task, false));
        messages.Add(MessageType.StaticLambda, new ConversionMessage("VB does not have static lambdas:", MessageSeverity.Note, true));
        messages.Add(MessageType.ReturnTypeOfAnonymousMethodNotDetermined, new ConversionMessage($"The return type of this anonymous method could not be determined by {App.ProductName}:", MessageSeverity.Task, false));
        messages.Add(MessageType.LambdaExpressionsNotConvertedIfLocalsReferenced, new ConversionMessage($"Lambda expressions and anonymous methods are not converted by {App.ProductName} if local variables of the outer method are referenced within the anonymous method:", MessageSeverity.Task, false));
        // These three end-of-block texts end with a period instead of a colon. They correspond by
        // name to the CheckedBlock, UncheckedBlock and FixedBlock entries further down, and only
        // the 'fixed' one is a Note.
        messages.Add(MessageType.EndOfCheckedBlock, new ConversionMessage("End of the original C# 'checked' block.", MessageSeverity.Task, false));
        messages.Add(MessageType.EndOfUnCheckedBlock, new ConversionMessage("End of the original C# 'unchecked' block.", MessageSeverity.Task, false));
        messages.Add(MessageType.EndOfFixedBlock, new ConversionMessage("End of the original C# 'fixed' block.", MessageSeverity.Note, false));
        messages.Add(MessageType.NoEquivalentToReadOnlyStructMembers, new ConversionMessage($"{App.ProductName} has no equivalent to readonly struct members:", MessageSeverity.Task, true));
        // A Warning because, per its text, these comparisons depend on Option Strict Off rather
        // than needing a rewrite.
        messages.Add(MessageType.ComparisonInvolvingNullableTypeInstances, new ConversionMessage("Comparisons involving nullable type instances require Option Strict Off:", MessageSeverity.Warning, false));
        messages.Add(MessageType.MethodHasOverloadWhichDiffersOnlyInParameterByRef, new ConversionMessage("VB does not allow method overloads which differ only in parameter ByVal/ByRef:", MessageSeverity.Task, true));
        messages.Add(MessageType.EventWithNonVoidDelegateType, new ConversionMessage("VB does not allow events to be declared with a delegate type that has a return type:", MessageSeverity.Task, false));
        messages.Add(MessageType.ValueTypeComparedWithNull, new ConversionMessage("VB does not allow comparing non-nullable value types with 'null' - they are never equal to 'null':", MessageSeverity.Warning, true));
        messages.Add(MessageType.InitializeComponentEventWireupsConvertedToHandles, new ConversionMessage("The following InitializeComponent event wireup was converted to a 'Handles' clause:", MessageSeverity.Note, true));
        messages.Add(MessageType.NoEquivalentToSizeOf, new ConversionMessage("There is no VB equivalent to 'sizeof':", MessageSeverity.Task, false));
        messages.Add(MessageType.VBDoesNotAllowAliasingInterfaces, new ConversionMessage("VB does not allow aliasing interfaces:", MessageSeverity.Note, false));
        messages.Add(MessageType.CannotAssignToEventsInEventDeclaration, new ConversionMessage("VB does not allow assigning to events in the event declaration:", MessageSeverity.Task, false));
        // Among the entries added here, this is one of three that combine Warning with true as the
        // third argument; the other two are InParameter and ValueTypeComparedWithNull.
        messages.Add(MessageType.ConstructorDeclaredOutsideOfClass, new ConversionMessage("The following constructor is declared outside of its associated class:", MessageSeverity.Warning, true));
        messages.Add(MessageType.GenericOperators, new ConversionMessage("Generic operators are not available in VB:", MessageSeverity.Task, true));
        messages.Add(MessageType.GenericIndexers, new ConversionMessage("Generic indexers are not available in VB:", MessageSeverity.Task, true));
        messages.Add(MessageType.GenericProperties, new ConversionMessage("Generic properties are not available in VB:", MessageSeverity.Task, true));
        // The four preprocessor entries are all Task with false. Each directive has its own key,
        // so each one can be reported separately.
        messages.Add(MessageType.NoEquivalentToPreprocessorError, new ConversionMessage("There is no equivalent to #error in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToPreprocessorWarning, new ConversionMessage("There is no equivalent to #warning in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToPreprocessorNullable, new ConversionMessage("There is no equivalent to #nullable in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToPreprocessorLine, new ConversionMessage("There is no equivalent to #line in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToVoidPointerType, new ConversionMessage("There is no equivalent to the 'void*' type in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.NoEquivalentToArglistKeyword, new ConversionMessage("There is no equivalent to the undocumented C# '__arglist' keyword in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.FixedBlock, new ConversionMessage("There is no equivalent to a 'fixed' block in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.ExternAlias, new ConversionMessage("There is no equivalent to 'extern alias' in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.NonSerializedAttributeOnEvents, new ConversionMessage("The 'NonSerialized' attribute cannot be used on events in VB:", MessageSeverity.Note, false));
        messages.Add(MessageType.FixedSizeBuffers, new ConversionMessage("Fixed-size buffers aren't available in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.DifferentFormatsForEmbeddedResourceNames, new ConversionMessage("VB & C# use different formats for embedded resource names. You may need to adjust references to these names:", MessageSeverity.Warning, false));
        messages.Add(MessageType.StackAlloc, new ConversionMessage("There is no equivalent to 'stackalloc' in VB:", MessageSeverity.Task, false));
        // This Note and the next both concern 'dynamic'. The first describes substituting Object
        // for it, and the second describes the Option Strict Off that accompanies that
        // substitution.
        messages.Add(MessageType.SubstitutedObjectForDynamic, new ConversionMessage($"In the following line, {App.ProductName} substituted 'Object' for 'dynamic' - this will work in VB with Option Strict Off:", MessageSeverity.Note, false));
        messages.Add(MessageType.OptionStrictOffForDynamicTyping, new ConversionMessage("'Option Strict Off' is used here since dynamic typing is used:", MessageSeverity.Note, false));
        messages.Add(MessageType.CheckedBlock, new ConversionMessage("There is no equivalent to a 'checked' block in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.UncheckedBlock, new ConversionMessage("There is no equivalent to an 'unchecked' block in VB:", MessageSeverity.Task, false));
        // The final two entries give '++' and '--' overloading separate keys, even though their
        // texts differ only in the operator.
        messages.Add(MessageType.BitwiseOperatorsAppliedToNullableTypes, new ConversionMessage("VB does not support usage of the bitwise operators on nullable types:", MessageSeverity.Task, false));
        messages.Add(MessageType.OverloadingIncrementOperator, new ConversionMessage("There is no equivalent to overloading the '++' operator in VB:", MessageSeverity.Task, false));
        messages.Add(MessageType.OverloadingDecrementOperator, new ConversionMessage("There is no equivalent to overloading the '--' operator in VB:", MessageSeverity.Task, false));
    }
}
