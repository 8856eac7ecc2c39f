/*
 * Fills a dictionary, keyed by ErrorMessageIDs, with the message text, severity and a flag for
 * conversion to VB. Common, shared and language entries are added first by their own methods, then
 * this method adds entries for C# constructs that VB handles differently or lacks. Dictionary.Add
 * throws ArgumentException if a key is already present, so the dictionary passed in must not yet
 * hold any of these IDs, and no two of the adders may add the same one. Texts that name the
 * product read App.ProductName once, when this method runs.
 */
using System;
using System.Collections.Generic;

internal static class VBConversionErrorMessages
{
	/// <summary>
	/// The caller's dictionary is filled in place, and nothing is returned.
	/// </summary>
	public static void AddErrorMessages(Dictionary<ErrorMessageIDs, ErrorMessageInfo> messages)
	{
        // The three helpers run before any local Add. An ID added by one of them and again below
        // would throw at the later Add.
        CommonErrorMessages.AddCommonErrorMessages(messages);
        
		SharedErrorMessages.AddErrorMessages(messages);
		LanguageErrorMessages.AddErrorMessages(messages);
		
        // These four interface-member entries share the same severity and flag, and differ only in
        // the member kind named.
        messages.Add(ErrorMessageIDs.NoEquivalentToInterfaceFields, new ErrorMessageInfo("There is no equivalent in VB to C# interface fields:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToInterfaceDefaultMethods, new ErrorMessageInfo("There is no equivalent in VB to C# default interface methods:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToInterfaceStaticMethods, new ErrorMessageInfo("There is no equivalent in VB to C# static interface methods:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToInterfacePrivateMethods, new ErrorMessageInfo("There is no equivalent in VB to C# private interface methods:", ToDoSeverity.ToDo, false));
        // The third argument is true for some entries and false for others. It is stored as given
        // in ErrorMessageInfo.
        messages.Add(ErrorMessageIDs.NoEquivalentToAwaitForEach, new ErrorMessageInfo("There is no equivalent to 'await foreach' in VB:", ToDoSeverity.ToDo, true));
        // App.ProductName is concatenated into the text now, so a later change to it does not
        // reach this stored message.
        messages.Add(ErrorMessageIDs.PossibleButUnconfirmedEventWireup, new ErrorMessageInfo("The following is a possible conversion of the following statement, but " + App.ProductName + " cannot confirm that the left side is an event or that the right side is a method:", ToDoSeverity.Note, true));
        messages.Add(ErrorMessageIDs.InParameter, new ErrorMessageInfo("VB has no equivalent to C# 'in' parameters, so they will convert the same as by value parameters:", ToDoSeverity.Warning, true));
        messages.Add(ErrorMessageIDs.UnderscoreDiscard, new ErrorMessageInfo("Underscore 'discards' are not converted by " + App.ProductName + ":", ToDoSeverity.ToDo, true));
        messages.Add(ErrorMessageIDs.SwitchExpressionNotConverted, new ErrorMessageInfo("The following 'switch expression' was not converted by " + App.ProductName + ":", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.StaticLambda, new ErrorMessageInfo("VB does not have static lambdas:", ToDoSeverity.Note, true));
        messages.Add(ErrorMessageIDs.ReturnTypeOfAnonymousMethodNotDetermined, new ErrorMessageInfo("The return type of this anonymous method could not be determined by " + App.ProductName + ":", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.LambdaExpressionsNotConvertedIfLocalsReferenced, new ErrorMessageInfo("Lambda expressions and anonymous methods are not converted by " + App.ProductName + " if local variables of the outer method are referenced within the anonymous method:", ToDoSeverity.ToDo, false));
        // Unlike most entries, the three end-of-block texts end with a period instead of a colon.
        // They match the start texts for checked, unchecked and fixed blocks added below, and only
        // the fixed one is a Note.
        messages.Add(ErrorMessageIDs.EndOfCheckedBlock, new ErrorMessageInfo("End of the original C# 'checked' block.", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.EndOfUnCheckedBlock, new ErrorMessageInfo("End of the original C# 'unchecked' block.", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.EndOfFixedBlock, new ErrorMessageInfo("End of the original C# 'fixed' block.", ToDoSeverity.Note, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToReadOnlyStructMembers, new ErrorMessageInfo(App.ProductName + " has no equivalent to readonly struct members:", ToDoSeverity.ToDo, true));
        // Both this entry and the dynamic-typing entries further down tie the conversion to Option
        // Strict Off.
        messages.Add(ErrorMessageIDs.ComparisonInvolvingNullableTypeInstances, new ErrorMessageInfo("Comparisons involving nullable type instances require Option Strict Off:", ToDoSeverity.Warning, false));
        messages.Add(ErrorMessageIDs.MethodHasOverloadWhichDiffersOnlyInParameterByRef, new ErrorMessageInfo("VB does not allow method overloads which differ only in parameter ByVal/ByRef:", ToDoSeverity.ToDo, true));
        messages.Add(ErrorMessageIDs.EventWithNonVoidDelegateType, new ErrorMessageInfo("VB does not allow events to be declared with a delegate type that has a return type:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.ValueTypeComparedWithNull, new ErrorMessageInfo("VB does not allow comparing non-nullable value types with 'null' - they are never equal to 'null':", ToDoSeverity.Warning, true));
        messages.Add(ErrorMessageIDs.InitializeComponentEventWireupsConvertedToHandles, new ErrorMessageInfo("The following InitializeComponent event wireup was converted to a 'Handles' clause:", ToDoSeverity.Note, true));
        messages.Add(ErrorMessageIDs.NoEquivalentToSizeOf, new ErrorMessageInfo("There is no VB equivalent to 'sizeof':", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.VBDoesNotAllowAliasingInterfaces, new ErrorMessageInfo("VB does not allow aliasing interfaces:", ToDoSeverity.Note, false));
        messages.Add(ErrorMessageIDs.CannotAssignToEventsInEventDeclaration, new ErrorMessageInfo("VB does not allow assigning to events in the event declaration:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.ConstructorDeclaredOutsideOfClass, new ErrorMessageInfo("The following constructor is declared outside of its associated class:", ToDoSeverity.Warning, true));
        // Operators, indexers and properties each get their own generic entry, so each can be
        // reported separately.
        messages.Add(ErrorMessageIDs.GenericOperators, new ErrorMessageInfo("Generic operators are not available in VB:", ToDoSeverity.ToDo, true));
        messages.Add(ErrorMessageIDs.GenericIndexers, new ErrorMessageInfo("Generic indexers are not available in VB:", ToDoSeverity.ToDo, true));
        messages.Add(ErrorMessageIDs.GenericProperties, new ErrorMessageInfo("Generic properties are not available in VB:", ToDoSeverity.ToDo, true));
        // Each of the four preprocessor directives has its own entry with the same severity and
        // flag.
        messages.Add(ErrorMessageIDs.NoEquivalentToPreprocessorError, new ErrorMessageInfo("There is no equivalent to #error in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToPreprocessorWarning, new ErrorMessageInfo("There is no equivalent to #warning in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToPreprocessorNullable, new ErrorMessageInfo("There is no equivalent to #nullable in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToPreprocessorLine, new ErrorMessageInfo("There is no equivalent to #line in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToVoidPointerType, new ErrorMessageInfo("There is no equivalent to the 'void*' type in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NoEquivalentToArglistKeyword, new ErrorMessageInfo("There is no equivalent to the undocumented C# '__arglist' keyword in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.FixedBlock, new ErrorMessageInfo("There is no equivalent to a 'fixed' block in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.ExternAlias, new ErrorMessageInfo("There is no equivalent to 'extern alias' in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.NonSerializedAttributeOnEvents, new ErrorMessageInfo("The 'NonSerialized' attribute cannot be used on events in VB:", ToDoSeverity.Note, false));
        messages.Add(ErrorMessageIDs.FixedSizeBuffers, new ErrorMessageInfo("Fixed-size buffers aren't available in VB:", ToDoSeverity.ToDo, false));
        // This is a Warning, since the text asks for possible adjustments rather than marking code
        // as not converted.
        messages.Add(ErrorMessageIDs.DifferentFormatsForEmbeddedResourceNames, new ErrorMessageInfo("VB & C# use different formats for embedded resource names. You may need to adjust references to these names:", ToDoSeverity.Warning, false));
        messages.Add(ErrorMessageIDs.StackAlloc, new ErrorMessageInfo("There is no equivalent to 'stackalloc' in VB:", ToDoSeverity.ToDo, false));
        // This pair covers dynamic typing: one note for the Object substitution on a line, and one
        // for where Option Strict Off is used.
        messages.Add(ErrorMessageIDs.SubstitutedObjectForDynamic, new ErrorMessageInfo("In the following line, " + App.ProductName + " substituted 'Object' for 'dynamic' - this will work in VB with Option Strict Off:", ToDoSeverity.Note, false));
        messages.Add(ErrorMessageIDs.OptionStrictOffForDynamicTyping, new ErrorMessageInfo("'Option Strict Off' is used here since dynamic typing is used:", ToDoSeverity.Note, false));
        messages.Add(ErrorMessageIDs.CheckedBlock, new ErrorMessageInfo("There is no equivalent to a 'checked' block in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.UncheckedBlock, new ErrorMessageInfo("There is no equivalent to an 'unchecked' block in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.BitwiseOperatorsAppliedToNullableTypes, new ErrorMessageInfo("VB does not support usage of the bitwise operators on nullable types:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.OverloadingIncrementOperator, new ErrorMessageInfo("There is no equivalent to overloading the '++' operator in VB:", ToDoSeverity.ToDo, false));
        messages.Add(ErrorMessageIDs.OverloadingDecrementOperator, new ErrorMessageInfo("There is no equivalent to overloading the '--' operator in VB:", ToDoSeverity.ToDo, false));
	}
}
